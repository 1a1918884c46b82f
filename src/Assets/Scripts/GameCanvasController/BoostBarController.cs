/*
 * Shows how much of the speed boost is left by scaling the first child's Image horizontally. The
 * scale is 1 minus the ratio of the scene controller's boostTimer to boostStopTime. Once the
 * player has collected the boost, isShowing stays set for the rest of the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostBarController : MonoBehaviour {

    private PlayerControllerScript playerInstance;
    private GameSceneContorllerScript gameSceneController;

    public GameObject boostBarImage;
    private bool isShowing;

	// Use this for initialization
	void Start () {
        playerInstance = FindObjectOfType<PlayerControllerScript>();
        gameSceneController = FindObjectOfType<GameSceneContorllerScript>();
        boostBarImage.SetActive(false);
        isShowing = false;
	}
	
	// Update is called once per frame
	void Update () {

        if (playerInstance.collectedPowerUp_Speed && !isShowing)
        {
            isShowing = true;
        }
        if (isShowing)
        {

            // With boostTimer 2 and boostStopTime 8 the scale is 0.75. Past the stop time the
            // ratio exceeds 1, the scale turns negative and the image is hidden.
            float barScale = 1 - (gameSceneController.boostTimer / gameSceneController.boostStopTime);
            transform.GetChild(0).GetComponent<Image>().rectTransform.localScale = new Vector3(barScale, 1, 1);

            if (barScale < 0)
            {
                barScale = 0;
                boostBarImage.SetActive(false);
            }
        }
	}
}
