/*
 * Pauses and resumes play from the pause panel, and handles restart and return to the menu.
 * Pausing saves the main speed, zeroes it and stops time. Resuming restores both, so
 * DisablePausePanel relies on an earlier EnablePausePanel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PausePanelController : MonoBehaviour {

    float currSpeed;

    PlayerControllerScript playerInstance;
    GameSceneContorllerScript gsc;
    Canvas pausePanel;

    bool isEnabled;

	// Use this for initialization
	void Start () {
        playerInstance = FindObjectOfType<PlayerControllerScript>();
        gsc = FindObjectOfType<GameSceneContorllerScript>();
        pausePanel = GetComponent<Canvas>();
        pausePanel.enabled = false;
	}
	

    public void EnablePausePanel()
    {
        // Pausing is refused until distanceTravelled exceeds noActionTime. A second call while
        // paused is ignored, so the saved speed is not overwritten with zero.
        if (playerInstance.distanceTravelled > playerInstance.noActionTime && !isEnabled)
        {
            currSpeed = gsc.mainSpeed;
            pausePanel.enabled = true;
            gsc.mainSpeed = 0f;
            Time.timeScale = 0f;
            isEnabled = true;
        }
    }

    public void DisablePausePanel()
    {
        if (isEnabled)
        {
            pausePanel.enabled = false;
            gsc.mainSpeed = currSpeed;
            Time.timeScale = 1f;
            isEnabled = false;
        }
    }

    public void RestartGame()
    {
        // Restores the scene controller's currentMainSpeed before the reload.
        gsc.mainSpeed = gsc.currentMainSpeed;
        Time.timeScale = 1;
        // Time.timeScale persists across scene loads, so it is reset before reloading.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void GoToMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MenuScene");
    }
}
