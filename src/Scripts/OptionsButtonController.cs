/*
 * Switches between the menu and options canvases and toggles the sound and vibration preferences,
 * updating their icons to match. Also plays a click-through story: the Story image found by name
 * in Start shows the current frame. ShowStory makes the image visible, and each click in Update
 * advances it until the frames run out.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsButtonController : MonoBehaviour {

    public Canvas menuCanvas;
    public Canvas optionsCanvas;

    public Sprite enableSprite; 
    public Sprite disableSprite;

    public Image soundImage;
    public Image vibrateImage;

    // Story
    private Image currentFrame;
    public Sprite[] frames;
    private int i; // Current Frame

	void Start () {
        currentFrame = GameObject.Find("Story").GetComponent<Image>();
        currentFrame.enabled = false;

        // A stored 0 means off; any other value shows the enabled icon.
        if (PlayerPrefs.GetInt("SoundEnabled") == 0) {
            soundImage.sprite = disableSprite;
        } else {
            soundImage.sprite = enableSprite;
        }

        if (PlayerPrefs.GetInt("VibrateEnabled") == 0) {
            vibrateImage.sprite = disableSprite;
        } else {
            vibrateImage.sprite = enableSprite;
        }

    }

	void Update () {

        // The sound icon follows the listener's actual pause state on every frame, not the stored
        // preference.
        if (AudioListener.pause) {
            soundImage.sprite = disableSprite;
        } else {
            soundImage.sprite = enableSprite;
        }

        // Story
        if (currentFrame.enabled && Input.GetKeyDown(KeyCode.Mouse0)) {

            // With 3 frames, ShowStory shows frame 0 and clicks show frames 1 and 2. The third
            // click resets i to 0 and hides the image, so the next ShowStory starts over.
            if (++i < frames.Length) {
                currentFrame.sprite = frames[i];
            } else {
                i = 0;
                currentFrame.enabled = false;
            }
            
        }
    }

    public void ShowOptions() { // Menu Button
        menuCanvas.enabled = false;
        optionsCanvas.enabled = true;
    }

    public void GotoMenu() {
        menuCanvas.enabled = true;
        optionsCanvas.enabled = false;
    }

    public void ToggleSound() {
        // Any non-zero stored value counts as on and is turned off here.
        if(PlayerPrefs.GetInt("SoundEnabled") == 0) {
            PlayerPrefs.SetInt("SoundEnabled", 1);            
            AudioListener.pause = false;
            soundImage.sprite = enableSprite;
        } else {
            PlayerPrefs.SetInt("SoundEnabled", 0);           
            AudioListener.pause = true;
            soundImage.sprite = disableSprite;
        }

        Debug.Log(PlayerPrefs.GetInt("SoundEnabled"));
    }

    public void ToggleVibration() {
        if (PlayerPrefs.GetInt("VibrateEnabled") == 0) {
            PlayerPrefs.SetInt("VibrateEnabled", 1);
            vibrateImage.sprite = enableSprite;
        } else {
            PlayerPrefs.SetInt("VibrateEnabled", 0);
            vibrateImage.sprite = disableSprite;
        }
    }

    public void ShowStory() {
        currentFrame.sprite = frames[i]; // Show First Frame
        currentFrame.enabled = true;
    }

}
