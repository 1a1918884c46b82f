/*
 * Keeps the live score and its HUD text, and plays a high-score celebration. Each AddScore call
 * adds scoreAmount times multiplyFactor. The first time the score plus a quarter of the corns
 * beats a saved non-zero high score, fireworks spawn. Update then plays the fireworks sound 1.1
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreTextController : MonoBehaviour {

    public GameObject fireworksInstance;
    bool isFireworkPlayed;

    public Text scoreText;
    private GameStartController gameStart;

    public int playerScore;
    /// <summary>
    /// Reset to 1 in Start. Because it is public, a multiplier can scale every later AddScore gain.
    /// </summary>
    public int multiplyFactor;
    private int scoreAmount = 1;

    private AudioSource audioSrc;
    public AudioClip fireworksSound;
    private bool isSoundPlayed;
    private float soundTimer;
    public CornTextController cornTextInstance;

    private void Start()
    {
        scoreText.enabled = false;
        isFireworkPlayed = false;
        scoreText.text = playerScore.ToString();
        gameStart = FindObjectOfType<GameStartController>();
        multiplyFactor = 1;
    }

    // Update is called once per frame
    void Update()
    {
        ShowScore();
        if (!gameStart.tapText.enabled)
        {
            scoreText.enabled = true;
        }
        if (isFireworkPlayed)
        {
            soundTimer += Time.deltaTime;
            // The timer only runs after the fireworks spawn, and isSoundPlayed limits the sound to
            // a single play.
            if (soundTimer > 1.1f && !isSoundPlayed)
            {
                PlayFireworksSound();
                isSoundPlayed = true;
            }
        }
    }

    public void AddScore()
    {
        if (!scoreText.enabled)
        {
            scoreText.enabled = true;
        }
        playerScore += scoreAmount * multiplyFactor;

        // Uses the same corns/4 bonus as the game-over total, so 10 corns and a score of 50
        // compare 52 against the saved high score.
        if (PlayerPrefs.GetFloat("Highscore") < (cornTextInstance.numberOfCorns/4) + playerScore)
        {
            Debug.Log("Score Hai : " + ((cornTextInstance.numberOfCorns / 4) + playerScore));
            // A saved high score of 0 means none exists yet, so no fireworks appear on a first
            // run. isFireworkPlayed limits them to one per scene.
            if (PlayerPrefs.GetFloat("Highscore") != 0 && !isFireworkPlayed)
            {
                GameObject fireworks = Instantiate(fireworksInstance);
                fireworks.transform.position = new Vector3(-25, -5, 0);
                isFireworkPlayed = true;
            }
        }
    }

    void ShowScore()
    {
        scoreText.text = playerScore.ToString();
    }

    public void PlayFireworksSound()
    {
        // A new AudioSource is added for each call.
        audioSrc = this.gameObject.AddComponent<AudioSource>();
        audioSrc.clip = fireworksSound;
        audioSrc.Play();
    }
}
