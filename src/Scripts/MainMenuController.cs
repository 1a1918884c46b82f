/*
 * Runs the main menu: writes default sound and vibration settings on first launch and plays
 * looping theme music. Applies the sound setting on every frame and loads the game scene on Play.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {

    // Sound
    AudioSource audioSrc;
    public AudioClip themeSound;

    // Loading Screen
    public GameObject loadingScreen;

    // Use this for initialization
    void Start () {
        // A missing MenuFirst key reads as 0, so the defaults are written only once.
        if (PlayerPrefs.GetInt("MenuFirst") == 0) {
            PlayerPrefs.SetInt("SoundEnabled", 1);
            PlayerPrefs.SetInt("VibrateEnabled", 1);
            PlayerPrefs.SetInt("MenuFirst", 1);
        }

        PlayThemeSound();
        loadingScreen.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {

        if (PlayerPrefs.GetInt("SoundEnabled") == 0) {
            AudioListener.pause = true;
        } else if (PlayerPrefs.GetInt("SoundEnabled") == 1) {
            AudioListener.pause = false;
        }
    }

    void PlayThemeSound() {
        audioSrc = gameObject.AddComponent<AudioSource>();
        audioSrc.clip = themeSound;
        audioSrc.volume = .7f;
        audioSrc.loop = true;
        audioSrc.Play();
    }

    public void PlayGame() { // Play Button
        // LoadScene is synchronous, so the loading screen is turned on before the load starts.
        loadingScreen.SetActive(true);
        SceneManager.LoadScene("GameScene");
    }

}
