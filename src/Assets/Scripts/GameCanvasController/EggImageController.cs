/*
 * Shows the egg icon only while the player holds the 1Up power-up and the restart controller has
 * not yet spent its revive. Both conditions are rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggImageController : MonoBehaviour {

    private PlayerControllerScript playerInstance;
    private RestartButtonController restartButton;
    public Image eggImage;

    // Use this for initialization
    void Start()
    {
        playerInstance = FindObjectOfType<PlayerControllerScript>();
        restartButton = FindObjectOfType<RestartButtonController>();
        eggImage.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (playerInstance.collectedPowerUp_1Up && !restartButton.used1Up)
        {
            eggImage.enabled = true;
        }
        else
        {
            eggImage.enabled = false;
        }
    }
}
