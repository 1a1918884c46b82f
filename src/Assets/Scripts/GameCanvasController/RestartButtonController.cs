/*
 * Checks each frame whether the player has fallen below y -12. Without a 1Up, it ends the run: it
 * records the final corns and score, updates the saved high score, shows an interstitial ad and
 * the final panel, reveals the restart image, freezes time and destroys the player. With a 1Up, it
 * revives the player once by sending them back to the origin with an upward impulse. The final
 * corn and score texts read finalCorns and scoreFinal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RestartButtonController : MonoBehaviour {

    private GameSceneContorllerScript gsc;
    private ScoreTextController scoreTextInstance;
    private CornTextController cornTextInstance;
    private FinalCornTextController finalCornTextInstance;
    private Image restartButton;
    
    public GameObject finalScore;
    public int finalCorns;
    public GameObject playerInstance;
    public bool used1Up;
    public bool usedBoost;
    public float scoreFinal;
    public AdController chartboostInterstitialAd;
    /// <summary>
    /// Player height below which a fall counts as a death.
    /// </summary>
    float fallDistance = -12f;

	// Use this for initialization
	void Start () {
        gsc = FindObjectOfType<GameSceneContorllerScript>();
        scoreTextInstance = FindObjectOfType<ScoreTextController>();
        cornTextInstance = FindObjectOfType<CornTextController>();
        restartButton = FindObjectOfType<RestartButtonController>().GetComponent<Image>();
        finalCornTextInstance = FindObjectOfType<FinalCornTextController>();
        restartButton.enabled = false;
        finalScore.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        GameOver();
	}

    void GameOver()
    {
        if (playerInstance!=null)
        {
            if (playerInstance.transform.position.y < fallDistance)
            {
                if (!playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_1Up)
                {
                    finalCorns = cornTextInstance.numberOfCorns;
                    // Each corn adds a quarter point under integer division: 10 corns and a score
                    // of 50 give 52.
                    scoreFinal = (cornTextInstance.numberOfCorns / 4) + scoreTextInstance.playerScore;
                    // GetFloat returns 0 when no high score is saved, so any positive score is
                    // stored on the first run.
                    if (PlayerPrefs.GetFloat("Highscore") < scoreFinal)
                    {
                        PlayerPrefs.SetFloat("Highscore", scoreFinal);
                    }
                    chartboostInterstitialAd.ShowInterstitialAd();
                    finalScore.SetActive(true);
                    restartButton.enabled = true;
                    GamePause();
                    // Once the player is destroyed, playerInstance compares equal to null, so
                    // later frames skip the check and game over runs once.
                    Destroy(playerInstance);
                }
                else
                {
                     // used1Up is only reset by a scene load, so the revive happens at most once
                     // per run. EggImageController also reads this flag.
                     if (!used1Up)
                     {
                        used1Up = true;
                        playerInstance.transform.position = new Vector3(0f, 0f, 0f);
                        // Clearing the velocity first means the upward impulse of 12 is not
                        // cancelled by the fall speed.
                        playerInstance.GetComponent<PlayerControllerScript>().rb.velocity = new Vector3(0f, 0f, 0f);
                        playerInstance.GetComponent<Rigidbody>().AddForce(new Vector3(0f, 12f, 0f),ForceMode.Impulse);
                        playerInstance.GetComponent<PlayerControllerScript>()._animator.Play("Flapping");
                        playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_1Up = false;
                        playerInstance.GetComponent<PlayerControllerScript>().isDead = false;
                        // The revived speed depends on the speed at the fall: below 0.6 it becomes
                        // twice GlobalVars.playerSpeed, otherwise three times.
                        gsc.mainSpeed = gsc.mainSpeed < 0.6f ? GlobalVars.playerSpeed * 2: GlobalVars.playerSpeed * 3;
                     }
                }
            }
        }
    }

    public void RestartGame()
    {
        gsc.StopThemeSound();
        // GamePause left time frozen, and timeScale survives the scene load, so it is restored
        // first.
        Time.timeScale = 1;
        SceneManager.LoadScene("GameScene");
    }

    void GamePause()
    {
        Time.timeScale = 0f;
    }

}
