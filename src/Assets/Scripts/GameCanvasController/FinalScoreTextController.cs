/*
 * Drives the game-over score text. Until the restart controller is enabled, score mirrors the live
 * player score. After that, score climbs by one per frame up to scoreFinal, counting through the
 * corn bonus on the frozen game-over screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalScoreTextController : MonoBehaviour {

    public ScoreTextController scoreTextInstance;
    private RestartButtonController restartButton;
    private Text finalScoreText;
    public float score;
    private AudioSource audioSrc;
    public AudioClip countingSound;

    // Use this for initialization
    void Start()
    {
        restartButton = FindObjectOfType<RestartButtonController>();
        finalScoreText = GetComponent<Text>();
        ShowScore();
    }

    // Update is called once per frame
    void Update()
    {
        // With a score of 50 and 10 corns, scoreFinal is 52, and over two frames the text reads
        // 50, 51, then 52.
        if (restartButton.enabled && score < restartButton.scoreFinal)
        {
            score++;
        }
        ShowScore();
    }

    void ShowScore()
    {
        if (!restartButton.enabled)
        {
            score = scoreTextInstance.playerScore;
        }
        // The cast drops any fraction of the float score before display.
        finalScoreText.text = "Score : " + (int)score ;
    }

    void PlayCountingSound()
    {
        audioSrc = this.gameObject.AddComponent<AudioSource>();
        audioSrc.clip = countingSound;
        audioSrc.Play();
    }
}
