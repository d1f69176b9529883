/*
 * Drives the main menu as a set of mutually exclusive panels: each button handler turns on one of
 * the five panels and turns off the other four. Starting a game passes through two intro panels in
 * order, OnStartGame and then OnOverlayDismissed, before OnOverlayDismissed2 loads the gameplay
 * scene. BackToMenu returns to the start panel from any of them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSceneLogic : MonoBehaviour {

    public GameObject scoresPanel;
    public GameObject startPanel;
    public GameObject creditsPanel;
    public GameObject beforeStartPanel;
    public GameObject beforeStartPanel2;
    public GameObject quitButton;

    // Use this for initialization
    void Start () {
        // The end screen and the pause leave time frozen when they load this scene.
        Time.timeScale = 1;
        // Resets every panel, so the menu opens on the start panel however the panels were left
        // active in the scene.
        BackToMenu();       
    }

    public void BackToMenu()
    {
        startPanel.SetActive(true);
        scoresPanel.SetActive(false);
        creditsPanel.SetActive(false);
        beforeStartPanel.SetActive(false);
        beforeStartPanel2.SetActive(false);
    }

    public void OnCreditsButtonClick()
    {
        startPanel.SetActive(false);
        scoresPanel.SetActive(false);
        creditsPanel.SetActive(true);
        beforeStartPanel.SetActive(false);
        beforeStartPanel2.SetActive(false);
    }

    public void OnScoresButtonClick()
    {
        startPanel.SetActive(false);
        scoresPanel.SetActive(true);
        creditsPanel.SetActive(false);
        beforeStartPanel.SetActive(false);
        beforeStartPanel2.SetActive(false);
    }

    public void OnQuit()
    {
        Application.Quit();
    }

    public void OnStartGame()
    {
        startPanel.SetActive(false);
        scoresPanel.SetActive(false);
        creditsPanel.SetActive(false);
        beforeStartPanel.SetActive(true);
        beforeStartPanel2.SetActive(false);
    }

    public void OnOverlayDismissed()
    {
        startPanel.SetActive(false);
        scoresPanel.SetActive(false);
        creditsPanel.SetActive(false);
        beforeStartPanel.SetActive(false);
        beforeStartPanel2.SetActive(true);
    }

    public void OnOverlayDismissed2()
    {
        // The scene name must match a scene included in the build settings, or loading fails.
        SceneManager.LoadScene("MainScene");
    }
}
