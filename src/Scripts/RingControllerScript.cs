/*
 * Moves a ring toward the player at the scene's mainSpeed and scores it when the player flies
 * through. Kills the player when an uncollected ring gets past without a boost; during a boost,
 * rings are scored automatically as they pass. A ring removes itself once it is 20 units past the
 * camera's starting x. It also does so when the restart controller reports a used 1Up or boost.
 */
using UnityEngine;

public class RingControllerScript : MonoBehaviour {
    public GameObject smokeInstance; // RingBoostSmoke instance
    private float ringSpeed;
    private float cameraXPos;
    private GameSceneContorllerScript gsc;

    public Material[] ringMaterials;

    private PlayerControllerScript playerInstance;
    private GameObject cameraInstance;
    private ScoreTextController scoreController;
    private RestartButtonController restartButton;
    private float ringOffsetWithPlayer = 1;

    public bool isCollected;

    // Sound
    AudioSource audioSrc;
    public AudioClip deathSound;
    private bool deathSoundPlayed;

    void Start () {
        cameraInstance = GameObject.FindGameObjectWithTag("MainCamera");
        playerInstance = FindObjectOfType<PlayerControllerScript>();
        // Read only once, so later camera moves do not shift the destroy line.
        cameraXPos = cameraInstance.transform.position.x;
        gsc = FindObjectOfType<GameSceneContorllerScript>();
        scoreController = FindObjectOfType<ScoreTextController>();
        restartButton = FindObjectOfType<RestartButtonController>();
        isCollected = false;
        deathSoundPlayed = false;
    }

    void Update () {
        MoveRing();
        DestroyRing();
        InvokeGameOver();
    }

    void MoveRing() {
        if (playerInstance != null) {
            ringSpeed = gsc.mainSpeed;
            transform.position = new Vector3(transform.position.x + ringSpeed, transform.position.y, transform.position.z); // MOVE
        }
    }

    void DestroyRing() {
        float ringPosition = transform.position.x - (20); // OFFSET

        if (ringPosition > cameraXPos) { // If Out Of Bounds --> Destroy Ring
            Destroy(gameObject);
        } else if (restartButton.used1Up || restartButton.usedBoost) { // If User Has 1Up --> Destroy Ring
            
            // Instantiate Boost Smoke Instance
            if (smokeInstance != null && restartButton.usedBoost) {
                Instantiate(smokeInstance, transform.position, Quaternion.Euler(-90, 0, 0));
            }

            Destroy(gameObject);
            restartButton.used1Up = false;

            if (restartButton.usedBoost) {
                Instantiate(smokeInstance, transform.position, Quaternion.Euler(-90, 0, 0));
                restartButton.usedBoost = false;
            }

        }

    }

    void OnTriggerEnter (Collider target) {

        float callScoreOnce = 0;

        if (target.tag == "Player") {
            isCollected = true;        
            // Disabling the collider stops repeat triggers, so each ring is entered only once.
            GetComponent<BoxCollider>().enabled = false;

            // A player already hit by a rock gets no score, but the ring still counts as
            // collected.
            if (isCollected && !playerInstance.isHit && callScoreOnce == 0) {
                scoreController.AddScore();
                GetComponent<Renderer>().material = ringMaterials[0]; // Change Ring Material
                callScoreOnce++;
            }
        } 
    }

    void InvokeGameOver() { // Game Over After Bypass Ring
        float ringPosition = transform.position.x;

        if (playerInstance != null && !playerInstance.collectedPowerUp_Speed) {

            // Runs on every frame while the ring is past player x plus 1 and uncollected, so the
            // impulse and Falling animation repeat; only the sound is guarded.
            if (ringPosition > playerInstance.transform.position.x + ringOffsetWithPlayer && !isCollected) {
                playerInstance.isDead = true;

                // Player Death Sound
                if(!deathSoundPlayed) {
                    PlayDeathSound(); // Play Sound
                    deathSoundPlayed = true;
                }

                playerInstance.rb.AddForce(new Vector3(0, 0.5f, 0), ForceMode.Impulse);

                // Death Animation
                playerInstance._animator.Play("Falling");
                playerInstance.isDashing = false;
            }
           
        } else if (playerInstance != null && playerInstance.collectedPowerUp_Speed) { // Super Boost
            // Boost window: a ring between player x plus 1 and player x plus 2 is scored once.
            // With the player at x 0, a ring at 1.5 scores.
            if (ringPosition > playerInstance.transform.position.x + ringOffsetWithPlayer) {
                if (ringPosition < playerInstance.transform.position.x + ringOffsetWithPlayer + 1) {

                    if (!isCollected) {
                        isCollected = true;
                        scoreController.AddScore();
                    }
                }
            } 
        }
    }

    void PlayDeathSound() { // Play Sound
        audioSrc = gameObject.AddComponent<AudioSource>();
        audioSrc.clip = deathSound;
        audioSrc.Play();
    }
}
