/*
 * Concrete game controller. It counts kills and the best multi-kill for the on-screen counter,
 * toggles pause from the button or Cancel, and runs the game-over sequence. EndGame records the
 * survival seconds and stats, then triggers the player's Die animation. Update waits for the Dead
 * state before hiding the player and showing the replay panel, which freezes time. With no player
 * animator, the panel appears at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLogic : GameLogicStub {

	public GameObject replayPanel;
	public GameObject pausePanel;
	public GameObject overlayInfoPanel;
	public Button pauseButton;
	public Text statsCounter;
	public Text endBlaBla;
	
	public int EnemiesKilled = 0;
	public int MaxEnemiesAtOnce = 0;

	private Animator playerAnimator;
	private bool endAnimRunning = false;
	private float startTime;
	private int score;

	// Use this for initialization
	void Start () {
		pauseButton.enabled = true;
		pauseButton.onClick.AddListener(OnPause);
		// Restores the button, which showEndMenu hides by setting its alpha to 0.
		pauseButton.GetComponentInChildren<CanvasRenderer>().SetAlpha(1);
		
		// Time scale persists across scene loads, and both pause and the end menu leave it at 0.
		Time.timeScale = 1;
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		if (playerObject)
			playerAnimator = playerObject.GetComponent<Animator>();
		
		pausePanel.SetActive(false);
		replayPanel.SetActive(false);

		updateStatsCounter();
		IsRunning = true;
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Cancel toggles pause, except while the replay panel is up.
		if(!replayPanel.activeSelf && Input.GetButtonDown("Cancel"))
			OnPause();
		
		if (endAnimRunning) {
			if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Dead")) {
				endAnimRunning = false;
				playerAnimator.gameObject.SetActive(false);
				showEndMenu();
			}
		}
	}

	public override void KilledPlusPlus()
	{
		EnemiesKilled++;
		updateStatsCounter();
	}

	public override void KilledAtOnce(int count)
	{
		if (MaxEnemiesAtOnce < count)
		{
			MaxEnemiesAtOnce = count;
			updateStatsCounter();
		}
	}


	public override void EndGame()
	{
		// Only while IsRunning is true are the sound, score and stats stored, so a repeated
		// EndGame call adds nothing.
		if (IsRunning)
		{
			GetComponent<AudioSource> ().Play ();
			IsRunning = false;
			// The score is the whole seconds survived; e.g. 125.7 becomes 125.
			score = (int) (Time.time - startTime);
			ScoringData.Instance.AddScore(score, new int[]{EnemiesKilled, MaxEnemiesAtOnce});
		}
		if (playerAnimator != null)
		{
			endAnimRunning = true;
			playerAnimator.SetTrigger("Die");
		}
		else
		{
			showEndMenu();
		}
	}

	void showEndMenu()
	{
		pauseButton.enabled = false;
		pauseButton.GetComponentInChildren<CanvasRenderer>().SetAlpha(0);

		Time.timeScale = 0;
		overlayInfoPanel.SetActive(false);
		// For a score of 125, the first line reads 2:05 minutes.
		endBlaBla.text = string.Format("{0} minutes,\n{1} purges,\nmaximum of {2} infected cells purged at once.", 
			Utils.FormatTime(score), EnemiesKilled, MaxEnemiesAtOnce);
		replayPanel.SetActive(true);
	}

	string generateBlabla(int score)
	{
		if (score < 60)
			return string.Format("Mmh, you got overwhelmed quite quickly, just {0} seconds.\n" + 
						"Let's get it another try, shall we?", score);

		if (score < 240)
			return string.Format("You faught honorably for a straight {0} minutes\n and purged {1} malignous cells at a rate of ~{2}/sec . Nice!",
					Utils.FormatTime(score), EnemiesKilled, EnemiesKilled / score);

		return string.Format("You are just awesome. {0} minutes! \nYour purge rate was ~ {1}/sec. Very good!", 
					Utils.FormatTime(score), EnemiesKilled / score);
	}

	public void OnPause()
	{
		if (pausePanel.activeSelf)
		{
			pausePanel.SetActive(false);
			Time.timeScale = 1;
			// Resuming sets IsRunning back only if no death animation is pending.
			IsRunning = !endAnimRunning;
		}
		else
		{
			pausePanel.SetActive(true);
			Time.timeScale = 0;
			IsRunning = false;
		}
	}

	public void OnReplayButtonPressed()
	{
		SceneManager.LoadScene("MainScene");	
	}

	public void OnBackButtonPressed()
	{
		SceneManager.LoadScene("MenuScene");	
	}

	private void updateStatsCounter()
	{
		statsCounter.text = string.Format("Purges: {0}\nMax: {1}", EnemiesKilled, MaxEnemiesAtOnce);
	}
}
