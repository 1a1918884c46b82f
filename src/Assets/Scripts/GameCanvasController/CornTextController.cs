/*
 * Keeps the in-game corn count along with its HUD text and icon. Corns call AddCornNumber and
 * PlayCornCollectSound on pickup. Update redraws the text every frame and reveals the text and
 * icon once the start tap text is disabled. The game-over code reads numberOfCorns.
 */
using UnityEngine;
using UnityEngine.UI;

public class CornTextController : MonoBehaviour {

    public Text cornText;
    public Image cornImage;
    private GameStartController gameStart;
    private AudioSource audioSrc;
    public AudioClip cornCollectSound;
    public int numberOfCorns;

    // Use this for initialization
    void Start () {
        gameStart = FindObjectOfType<GameStartController>();
        numberOfCorns = 0;
        cornText.enabled = false;
        cornImage.enabled = false;
        cornText.text = "x" + numberOfCorns;
	}

    // Update is called once per frame
    void Update()
    {
        ShowCornNumber();
        // gameStart is found in Start, so a scene without a GameStartController fails here.
        if (!gameStart.tapText.enabled)
        {
            cornText.enabled = true;
            cornImage.enabled = true;
        }
    }

    public void AddCornNumber()
    {
        if (!cornText.enabled)
        {
            cornText.enabled = true;
        }
        numberOfCorns++;
    }

    void ShowCornNumber()
    {
        cornText.text = "x" + numberOfCorns;
    }

    public void PlayCornCollectSound()
    {
        // Each call adds a new AudioSource to this object, so overlapping pickups each play their
        // own copy of the clip.
        audioSrc = this.gameObject.AddComponent<AudioSource>();
        audioSrc.clip = cornCollectSound;
        audioSrc.Play();
    }
}
