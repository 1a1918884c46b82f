/*
 * Drives the running game scene each frame: it reads the player's power-up flags, times the speed
 * boost, double score and magnet, and moves and rolls the camera. mainSpeed is the distance that
 * tiles, levels and rings add to their x each frame, so every speed change made here moves the
 * whole world. Start must run first, because it finds the player, score, start and pause objects
 * that Update uses. It also starts a self-repeating coroutine that raises the speed. Sounds play
 * through AudioSource components that are added to this object when needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;


public class GameSceneContorllerScript : MonoBehaviour {

    private Rigidbody playerRB;

    public Camera mainCamera;
    private ScoreTextController scoreController;
    private GameStartController gStartController;

    /// <summary>
    /// Starting point of the intro camera move; CameraFollow lerps from here to the CameraPosition1
    /// object.
    /// </summary>
    public Vector3 cameraStartPosition = new Vector3 (9, 3, 0);
    private GameObject playerInstance;
    private float transitionSpeed;
    public float mainSpeed;
    /// <summary>
    /// Holds the speed that SetMainSpeed saved before overwriting mainSpeed; mainSpeed is restored
    /// from it when a boost ends.
    /// </summary>
    public float currentMainSpeed;

    // PowerUps
    public float boostTimer; // Super Boost
    public int boostStopTime = 5;
    private bool boostAnimationStarted; // Adjust Camera and Animations 
    private float cameraRotateValue = 40f;
    private float cameraRotateSpeed = 0.5f;
    public GameObject boostTrailParticle;
    public GameObject boostBar;

    public float twiceScoreTimer; // Twice Score
    public int twiceScoreStopTime = 15;
    private bool twiceScoreStarted; // Twice Score UI
    public GameObject twoXBar;
    private PowerUp2xController powerUp2xInstance;


    // Magnet
    public float magnetTimer;
    public int magnetStopTime = 12;
    public GameObject magnetBar;

    // Sounds
    AudioSource audioSrc;
    public AudioClip themeSound;
    public AudioClip boostSound;

    // UI
    private Canvas pausePanel;

	void Start () {
        PlayThemeSound(); // Play theme sound

        mainSpeed = GlobalVars.playerSpeed;

        gStartController = FindObjectOfType<GameStartController>();
        scoreController = FindObjectOfType<ScoreTextController>();
        playerRB = FindObjectOfType<PlayerControllerScript>().GetComponent<Rigidbody>();
        playerInstance = GameObject.FindGameObjectWithTag("Player");
        pausePanel = FindObjectOfType<PausePanelController>().GetComponent<Canvas>();

        StartCoroutine(IncreaseSpeedAfterWaiting());

        // PlayerPrefs.GetInt returns 0 for a missing key, so sound stays paused until the
        // preference is 1; any other value leaves the listener as it is.
        if (PlayerPrefs.GetInt("SoundEnabled") == 0) { // Enable or Disable Sound
            AudioListener.pause = true;
        } else if (PlayerPrefs.GetInt("SoundEnabled") == 1) {
            AudioListener.pause = false;
        }

        
    }
	
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape)) {
            pausePanel.GetComponent<PausePanelController>().EnablePausePanel();
        }

        // The 2x controller is looked up again on every frame while the player's 2x flag is set.
        if (playerInstance != null && playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_2x) {
            powerUp2xInstance = FindObjectOfType<PowerUp2xController>();
        }

        if (playerRB != null) {
            // On Windows the camera rolls 40 degrees toward the side the player moves along z;
            // Slerp by 0.5 times deltaTime eases only a small share of the way each frame. During
            // a boost it eases back to no roll at 1.5 times that rate.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
                if (!playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_Speed) {

                    if (playerRB.velocity.z < 0) {
                        Quaternion rotation = Quaternion.Euler(0, -90, cameraRotateValue);
                        mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, rotation, cameraRotateSpeed * Time.deltaTime);
                    }

                    if (playerRB.velocity.z > 0) {
                        Quaternion rotation = Quaternion.Euler(0, -90, -cameraRotateValue);
                        mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, rotation, cameraRotateSpeed * Time.deltaTime);
                    }
                } else {
                    Quaternion rotation = Quaternion.Euler(0, -90, 0);
                    mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, rotation, cameraRotateSpeed * Time.deltaTime * 1.5f);
                }
            } else if (Application.platform == RuntimePlatform.Android) {
                // On Android the roll follows the device tilt: Euler builds the rotation, then its
                // raw z quaternion component is overwritten with the negated tilt before easing
                // toward it.
                Quaternion rotation = Quaternion.Euler(0, -90, Input.acceleration.x * -50);
                rotation.z = -Input.acceleration.x;
                mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, rotation, cameraRotateSpeed * Time.deltaTime);
            }



            // Check If Boost Is Taken
            if (playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_Speed) {
                // Set again on every frame of a boost; with the shared values this is 0.18 times
                // 4, which is 0.72.
                mainSpeed = GlobalVars.playerSpeedAfterPower;
            }
        }

        if (playerInstance != null) {
            // Twice Score
            if (playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_2x) {

                // Runs once per 2x pickup: zeroes the timer and shows the bar. The flag lets the
                // timer build up on later frames.
                if (!twiceScoreStarted) {
                    twiceScoreTimer = 0;
                    twoXBar.SetActive(true); // Twice Score UI
                    twiceScoreStarted = true;
                }

                twiceScoreTimer += Time.deltaTime;

                // Twice Score Timer
                if (twiceScoreTimer >= twiceScoreStopTime) {
                    playerInstance.GetComponent<PlayerControllerScript>().isPowerupSoundPlayed = false;
                    Debug.Log("2x Stopped");
                    scoreController.multiplyFactor = 1;
                    twiceScoreStarted = false;
                    playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_2x = false;
                }
            }

            if (playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_Speed) { // Speed Up

                // If the game is paused during a boost, time and speed are stopped and the rest of
                // Update is skipped, including the magnet timer and CameraFollow.
                if (pausePanel.enabled) {
                    Time.timeScale = 0; // Pause The Game
                    mainSpeed = 0;
                    return;
                }

                // Runs once at the start of a boost: sound, animation cross-fade, trail and bar.
                // The flag keeps these from repeating on every frame.
                if (!boostAnimationStarted) {
                    PlayBoostSound(); // Play Sound
                    playerInstance.GetComponent<PlayerControllerScript>()._animator.CrossFade("Boost", 0.3f);
                    Instantiate(boostTrailParticle); // Instantiate Boost Trail
                    boostBar.SetActive(true);
                    boostAnimationStarted = true;
                }
              
                // Moves the camera 4 percent of the remaining distance toward CameraPosition2 each
                // frame.
                mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, GameObject.Find("CameraPosition2").transform.position, 0.04f); // Modify Camera Position

                boostTimer += Time.deltaTime;

                // Boost Timer
                if (boostTimer >= boostStopTime) {
                    playerInstance.GetComponent<PlayerControllerScript>().isPowerupSoundPlayed = false;
                    mainSpeed = currentMainSpeed;
                    playerInstance.GetComponent<Rigidbody>().AddForce(new Vector3(0, 12, 0), ForceMode.Impulse);
                    playerInstance.GetComponent<PlayerControllerScript>()._animator.Play("Flapping");
                    playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_Speed = false;
                    FindObjectOfType<RestartButtonController>().usedBoost = true;
                    boostAnimationStarted = false;
                    Debug.Log("Boost Stopped");
                }
            } else {

                // Outside a boost, once the tap prompt is gone, the camera eases back toward
                // CameraPosition1.
                if (!boostAnimationStarted && !FindObjectOfType<GameStartController>().tapText.enabled) {
                    mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, GameObject.Find("CameraPosition1").transform.position, 0.04f);
                }
            }

            if (playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_Magnet) {
                magnetTimer += Time.deltaTime;
                magnetBar.SetActive(true);
                // Magnet Timer
                if (magnetTimer > magnetStopTime) {
                    playerInstance.GetComponent<PlayerControllerScript>().isPowerupSoundPlayed = false;
                    playerInstance.GetComponent<PlayerControllerScript>().collectedPowerUp_Magnet = false;
                }
            }
        }

        // Camera Override
        if (!gStartController.tapText.enabled) {
            CameraFollow();
        }
    }

    /// <summary>
    /// During the intro (distanceTravelled below noActionTime) the camera moves from
    /// cameraStartPosition to CameraPosition1 while looking at the player. After the intro, only
    /// the camera's z follows the player.
    /// </summary>
    void CameraFollow() {
        if (playerRB != null) {
            if (playerInstance.GetComponent<PlayerControllerScript>().distanceTravelled < playerInstance.GetComponent<PlayerControllerScript>().noActionTime) {

                mainCamera.transform.position = Vector3.Lerp(cameraStartPosition, GameObject.Find("CameraPosition1").transform.position, transitionSpeed);

                // t grows by deltaTime/noActionTime. With noActionTime 4 it gains 0.25 per second,
                // and since Lerp clamps at 1, the camera arrives after 4 seconds.
                transitionSpeed = transitionSpeed + Time.deltaTime * (1 / playerInstance.GetComponent<PlayerControllerScript>().noActionTime);

                mainCamera.transform.LookAt(playerInstance.transform.position);

            } else {
                mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, playerInstance.transform.position.z);
                
            }
        }
    }

    /// <summary>
    /// Each run waits speedIncreaseInterval seconds of scaled time, raises the speed, then starts a
    /// fresh copy of itself. It therefore repeats every 15 seconds for the life of this object and
    /// halts while timeScale is 0.
    /// </summary>
    IEnumerator IncreaseSpeedAfterWaiting() { // Coroutine to Increase Speed
        yield return new WaitForSeconds(GlobalVars.speedIncreaseInterval);
        IncreaseSpeed();
        StartCoroutine(IncreaseSpeedAfterWaiting());
    }

    void IncreaseSpeed() { // Function To Increase Speed
        // The limit is checked before adding, so a speed equal to the 0.72 maximum still rises to
        // 0.78.
        if (mainSpeed <= GlobalVars.maxPlayerSpeed) {
            mainSpeed = mainSpeed + GlobalVars.speedIncreaseAmount;
            Debug.Log(mainSpeed);
        }
    }

    /// <summary>
    /// A rock calls this with 0 when it hits the player. The old speed goes into currentMainSpeed,
    /// and a boost that ends later restores mainSpeed from it.
    /// </summary>
    public void SetMainSpeed(float newSpeed) { // Set new main speed
        currentMainSpeed = mainSpeed;
        mainSpeed = newSpeed;
    }

    #region Sounds

    public void PlayThemeSound() { // Play Theme Sound
        // Each call adds a new looping AudioSource at 0.7 volume.
        audioSrc = gameObject.AddComponent<AudioSource>();
        audioSrc.volume = .7f;
        audioSrc.clip = themeSound;
        audioSrc.loop = true;
        audioSrc.Play();
    }

    /// <summary>
    /// audioSrc holds the most recently added source, and PlayBoostSound replaces it, so this stops
    /// and removes whichever source was added last.
    /// </summary>
    public void StopThemeSound() {
        audioSrc.Stop();
        Destroy(audioSrc);
    }

    void PlayBoostSound() { // Play Boost Sound
        audioSrc = gameObject.AddComponent<AudioSource>();
        audioSrc.clip = boostSound;
        audioSrc.Play();
    }

    #endregion
}
