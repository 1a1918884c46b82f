/*
 * Drives the game-over corn text, which always shows finalCorns minus corns. While the restart
 * controller is disabled, corns follows the live corn count. Once it is enabled, corns rises by
 * one per frame toward finalCorns, with the counting sound played at each step.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalCornTextController : MonoBehaviour
{

    public RestartButtonController restartButton;
    public CornTextController cornTextInstance;
    private Text finalCornText;
    public int corns;
    private AudioSource audioSrc;
    public AudioClip countingSound;

    // Use this for initialization
    void Start ()
    {
        finalCornText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		// Update keeps running while Time.timeScale is 0, so this counting continues on the frozen
		// game-over screen.
		if (restartButton.enabled && corns<restartButton.finalCorns)
        {
            corns++;
            PlayCountingSound();
        }
        ShowCorns();
	}

    void ShowCorns()
    {
        if (!restartButton.enabled)
        {
            corns = cornTextInstance.numberOfCorns;
        }
        finalCornText.text = "Corns : " + (restartButton.finalCorns - corns);
    }

    void PlayCountingSound()
    {
        // A new AudioSource is added for every step, so each increment gets its own playback.
        audioSrc = this.gameObject.AddComponent<AudioSource>();
        audioSrc.clip = countingSound;
        audioSrc.Play();
    }
}
