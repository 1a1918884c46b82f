/*
 * Gives the player the 2x power-up on contact by setting its flag and a score multiplier of 2,
 * then removes itself.
 */
using UnityEngine;

public class PowerUp2xController : MonoBehaviour {

    void OnTriggerEnter (Collider target) {
        if (target.tag == "Player") {
            target.GetComponent<PlayerControllerScript>().collectedPowerUp_2x = true;
            FindObjectOfType<ScoreTextController>().multiplyFactor = 2; // Set Back To 1 By GameSceneContorllerScript
            Destroy(gameObject);
        }
    }
}
