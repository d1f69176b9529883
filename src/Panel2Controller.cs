/*
 * Runs a tutorial step. The player first reaches a dot, which spawns a single enemy to shoot, and
 * a kill reported through KilledPlusPlus ends the step. The state field records progress as 0, 1
 * and 3, and txt shows the hint for each stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel2Controller : GameLogicStub
{

    public Text txt;
    public GameObject dot;
    public GameObject enemyPrefab;
    public int state;

	// Use this for initialization
	void Start ()
    {
        state = 0;
        FindObjectOfType<Panel2Controller>().IsRunning = true;
        txt.text = "Move to the dot using the arrow keys, ASDW or your joystick";
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void DotTouched()
    {
        state = 1;
        txt.text = "Use your mouse to fire a medication";
        for (int i = 0; i < 1; i++) // only one
        {
            GameObject enemy = Instantiate(enemyPrefab);
            Enemy enemyScript = enemy.GetComponent<Enemy>();
            // The enemy chases the object tagged Player; if no object has that tag, the target is
            // null.
            enemyScript.target = GameObject.FindGameObjectWithTag("Player");
            enemyScript.SetBehaviour(new EnemyBehaviour(enemyScript));
        }
    }

    public override void KilledPlusPlus()
    {
        state = 3;        
        txt.text = "Nice!";
    }
   
}
