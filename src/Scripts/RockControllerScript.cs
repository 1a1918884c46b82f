/*
 * Handles the player touching a rock. A dashing or boosted player blasts it with sound, animation
 * and smoke; otherwise the player dies. A death stops the world by setting the scene speed to 0
 * and marks the player as hit, which also blocks ring scoring.
 */
using UnityEngine;

public class RockControllerScript : MonoBehaviour {

    private bool isBroken;
    private PlayerControllerScript playerInstance;
    private GameSceneContorllerScript gsc;

    // For Rock Blast
    public Animator rockAnimator;
    public GameObject blastSmoke;

    // Sound
    AudioSource audioSrc;
    public AudioClip stoneBlastSound;
    public AudioClip stoneHitSound;

    void Start () {
        isBroken = false;
        playerInstance = FindObjectOfType<PlayerControllerScript>();
        gsc = FindObjectOfType<GameSceneContorllerScript>();
    }

    void Update () {
		
	}

    void OnTriggerEnter(Collider target) {
        if(target.tag == "Player") {
            // isBroken stays true after a blast, so touching the broken rock later cannot kill the
            // player.
            if (playerInstance.isDashing || playerInstance.collectedPowerUp_Speed) {
                PlayBlastSound();
                rockAnimator.Play("StoneBlastAnimation");
                isBroken = true;
                GameObject blastSmokeIns = Instantiate(blastSmoke, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), Quaternion.identity);
                // The smoke is parented to the rock's parent rather than the rock, so it outlasts
                // DestroyRock.
                blastSmokeIns.transform.SetParent(transform.parent);
            } else if (!isBroken) {
                playerInstance.isDead = true;
                PlayHitSound();
                playerInstance._animator.Play("StoneHit");
                playerInstance.isHit = true;

                // Vibration needs both an Android device and the stored preference equal to 1.
                if (Application.platform == RuntimePlatform.Android && PlayerPrefs.GetInt("VibrateEnabled") == 1) { // Only for Android Devices
                    Handheld.Vibrate();
                }

                // The player is pushed one frame's worth of mainSpeed along x before the speed is
                // saved and zeroed.
                playerInstance.transform.position = new Vector3(playerInstance.transform.position.x + gsc.mainSpeed, playerInstance.transform.position.y, playerInstance.transform.position.z);
                gsc.SetMainSpeed(0);
            }
        }
    }

    public void DestroyRock() { // Called by Animator
        Destroy(gameObject);
    }    

    void PlayBlastSound() { // Play Blast Sound
        audioSrc = gameObject.AddComponent<AudioSource>();
        audioSrc.clip = stoneBlastSound;
        audioSrc.Play();
    }

    void PlayHitSound() { // Play Hit Sound
        audioSrc = gameObject.AddComponent<AudioSource>();
        audioSrc.clip = stoneHitSound;
        audioSrc.volume = .7f;
        audioSrc.Play();
    }
}
