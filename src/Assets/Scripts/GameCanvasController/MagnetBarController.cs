/*
 * Shows how much of the magnet power-up is left by scaling the first child's Image horizontally.
 * The scale is 1 minus the ratio of the scene controller's magnetTimer to magnetStopTime. After
 * the first magnet pickup, isShowing stays set for the rest of the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagnetBarController : MonoBehaviour
{

    private PlayerControllerScript playerInstance;
    private GameSceneContorllerScript gameSceneController;

    public GameObject magnetImage;
    private bool isShowing;

    // Use this for initialization
    void Start()
    {
        playerInstance = FindObjectOfType<PlayerControllerScript>();
        gameSceneController = FindObjectOfType<GameSceneContorllerScript>();
        magnetImage.SetActive(false);
        isShowing = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (playerInstance.collectedPowerUp_Magnet && !isShowing)
        {
            isShowing = true;
        }
        if (isShowing)
        {

            // With magnetTimer 3 and magnetStopTime 6 the scale is 0.5. Once the timer passes the
            // stop time, the scale goes negative and the image is hidden.
            float barScale = 1 - (gameSceneController.magnetTimer / gameSceneController.magnetStopTime);
            transform.GetChild(0).GetComponent<Image>().rectTransform.localScale = new Vector3(barScale, 1, 1);

            if (barScale < 0)
            {
                barScale = 0;
                magnetImage.SetActive(false);
            }
        }
    }
}
