/*
 * On Android only, shows the dash and jump button images once the start tap text is disabled.
 * isEnabled makes this happen just once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchControlsScript : MonoBehaviour {

    public GameStartController gameStartController;
    bool isEnabled;

    public Image dashButtonImage;
    public Image jumpButtonImage;

    // Use this for initialization
    void Start ()
    {
        dashButtonImage.enabled = false;
        jumpButtonImage.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Application.platform == RuntimePlatform.Android && !gameStartController.tapText.enabled && !isEnabled)
        {
            dashButtonImage.enabled = true;
            jumpButtonImage.enabled = true;
            isEnabled = true;
        }
	}
}
