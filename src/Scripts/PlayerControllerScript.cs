/*
 * Flies the chicken. Once the tap prompt goes, each frame adds time to distanceTravelled, turns
 * gravity on after noActionTime unless the speed power-up is active, ends a dash after dashTime,
 * and reads Space, LeftShift, the arrows or Android tilt. Flap and Dash, also bound to on-screen
 * buttons, do nothing during the hover, after death or while boosting. OnTriggerEnter turns
 * power-up tags into flags and timers on GameSceneContorllerScript, and plays the pickup sound
 * while isPowerupSoundPlayed is false.
 */
using UnityEngine;

public class PlayerControllerScript : MonoBehaviour {

    public Rigidbody rb;
    public Animator _animator;

    public float distanceTravelled; // Game Time Since Start
    public float noActionTime = 3f; // Hover Until Then

    public bool isDead;
    public bool isHit;
    public bool isDashing;
    public bool isPowerupSoundPlayed;

    // PowerUps
    public bool collectedPowerUp_Speed;
    public bool collectedPowerUp_2x;
    public bool collectedPowerUp_Magnet;
    public bool collectedPowerUp_1Up;

    // Controls
    public float flapForce = 25f; // Impulse, For A Rigidbody Of Mass 5
    public float steerSpeed = 8f;
    public float dashTime = 0.5f;
    private float dashTimer;
    public GameObject featherParticle;

    private GameStartController gStartController;
    private GameSceneContorllerScript gsc;

    // Sound
    AudioSource audioSrc;
    public AudioClip powerUpSound;

    void Start () {
        rb = GetComponent<Rigidbody>();
        _animator = GetComponent<Animator>();
        gStartController = FindObjectOfType<GameStartController>();
        gsc = FindObjectOfType<GameSceneContorllerScript>();
        rb.useGravity = false;
    }

    void Update () {
        // distanceTravelled does not grow while the prompt shows, so the hover time counts from
        // the tap.
        if (gStartController.tapText.enabled) {
            return;
        }

        distanceTravelled += Time.deltaTime;
        // The test is strict: at exactly 3 s gravity stays off, and it comes on in the first frame
        // after.
        rb.useGravity = distanceTravelled > noActionTime && !collectedPowerUp_Speed; // Hover, And Fly Level While Boosting

        if (isDashing) {
            dashTimer += Time.deltaTime;
            if (dashTimer >= dashTime) {
                isDashing = false;
                gsc.mainSpeed = gsc.currentMainSpeed;
            }
        }

        if (distanceTravelled <= noActionTime || isDead) {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space)) {
            Flap();
        }
        if (Input.GetKeyDown(KeyCode.LeftShift)) {
            Dash();
        }

        // Steer Left And Right
        float steer = Application.platform == RuntimePlatform.Android ? Input.acceleration.x : 0;
        if (Input.GetKey(KeyCode.LeftArrow)) {
            steer = -1;
        } else if (Input.GetKey(KeyCode.RightArrow)) {
            steer = 1;
        }
        // x is held at 0 and z is replaced each frame, while y keeps gravity and flaps.
        rb.velocity = new Vector3(0, rb.velocity.y, steer * steerSpeed);
    }

    public void Flap() { // Jump Button
        if (distanceTravelled <= noActionTime || isDead || collectedPowerUp_Speed) {
            return;
        }
        // Zeroing y first makes each flap give the same rise, 25 / 5 = 5 upward with the scene's
        // mass 5, however fast the chicken falls.
        rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
        rb.AddForce(new Vector3(0, flapForce, 0), ForceMode.Impulse);
        _animator.Play("Flapping");
        Instantiate(featherParticle, transform.position, Quaternion.identity);
    }

    public void Dash() { // Dash Button
        if (distanceTravelled <= noActionTime || isDead || isDashing || collectedPowerUp_Speed) {
            return;
        }
        isDashing = true;
        dashTimer = 0;
        // The dash ends in Update after dashTime, which puts mainSpeed back to
        // gsc.currentMainSpeed.
        gsc.SetMainSpeed(GlobalVars.dashSpeed);
    }

    void OnTriggerEnter (Collider target) { // PowerUps
        if (target.tag == "PowerUp_Speed") {
            if (!collectedPowerUp_Speed) { // A Pickup While Boosting Changes Nothing
                gsc.SetMainSpeed(GlobalVars.playerSpeedAfterPower); // Restored When Boost Stops
                gsc.boostTimer = 0;
            }
            collectedPowerUp_Speed = true;
            rb.velocity = Vector3.zero;
        } else if (target.tag == "PowerUp_Magnet") {
            collectedPowerUp_Magnet = true;
            // The magnet timer restarts on every pickup, even while the magnet is already active.
            gsc.magnetTimer = 0;
        } else if (target.tag == "PowerUp_1Up") {
            collectedPowerUp_1Up = true;
        } else if (target.tag != "PowerUp_2x") { // 2x Is Taken By PowerUp2xController
            return;
        }

        if (!isPowerupSoundPlayed) {
            PlayPowerupSound();
            isPowerupSoundPlayed = true;
        }
        // Reached for all four power-up tags, 2x included, so that item is destroyed here as well.
        Destroy(target.gameObject);
    }

    void PlayPowerupSound() { // Play Sound
        audioSrc = gameObject.AddComponent<AudioSource>();
        audioSrc.clip = powerUpSound;
        audioSrc.Play();
    }
}
