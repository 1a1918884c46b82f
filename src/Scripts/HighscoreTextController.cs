/*
 * Shows the saved high score as HIGH : value, reading 0 when none is stored; ScoreToZero clears
 * the score and refreshes the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighscoreTextController : MonoBehaviour {

    public Text highscore;

	// Use this for initialization
	void Start () {
        highscore.text = "HIGH" + " : " + PlayerPrefs.GetFloat("Highscore");
    }

    public void ScoreToZero() { // DEBUG
        PlayerPrefs.SetFloat("Highscore", 0);
        highscore.text = "HIGH" + " : " + PlayerPrefs.GetFloat("Highscore");
    }
}
