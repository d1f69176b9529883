using UnityEngine;

/// <summary>
/// Every pulseInterval frames, sends OnPulse to all enemies, giving each a burst of speed.
/// </summary>
public class Pulser : MonoBehaviour {

    /** Interval between two send of "attract" message to enemies, in number of frames.
    **/
    public int pulseInterval;
    private long lastPulse = 0;
    AudioSource heartbeat;

    void Start () {
        heartbeat = GetComponent<AudioSource> ();
    }
    // Update is called once per frame
    void Update () {
		// Counted in frames, so the pulse rate follows frame rate, not time.
		if (Time.frameCount - lastPulse > pulseInterval)
        {
			// Only the sound depends on IsRunning; enemies are pulsed even while paused.
			if (FindObjectOfType<GameLogic>().IsRunning)
				heartbeat.Play();
			lastPulse = Time.frameCount;
            sendMessageToEnemies("OnPulse");
		}
	}


    void sendMessageToEnemies(string msg)
    {
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject obj in objectsWithTag)
        {
            obj.SendMessage(msg);
        }
    }
}
