/*
 * Moves one corn pickup each frame and collects it when the player touches it. With the magnet
 * power-up active and the player within 12 units, it steps toward the player. Otherwise it drifts
 * along +x at half the scene's main speed.
 */
using UnityEngine;

public class CornControllerScript : MonoBehaviour {

    private PlayerControllerScript playerInstance;
    private CornTextController cornTextController;
    private GameSceneContorllerScript gsc;
    private float cornSpeed;
    /// <summary>
    /// Distance moved toward the player on each frame while magnetised. It is not scaled by frame
    /// time.
    /// </summary>
    private float magnetAttractSpeed = 0.4f;

	// Use this for initialization
	void Start () {
        playerInstance = FindObjectOfType<PlayerControllerScript>();
        gsc = FindObjectOfType<GameSceneContorllerScript>();
        cornTextController = FindObjectOfType<CornTextController>();
	}
	
	// Update is called once per frame
	void Update () {
        // The player object is destroyed at game over, so from then on the corn stops moving.
        if (playerInstance != null)
        {
            if (playerInstance.collectedPowerUp_Magnet)
            {
                if (Vector3.Distance(transform.position, playerInstance.transform.position) < 12f)
                {
                    // Normalising the offset makes every step exactly magnetAttractSpeed long,
                    // whatever the distance.
                    transform.Translate((playerInstance.transform.position - transform.position).normalized * magnetAttractSpeed);
                }
                else
                {
                    cornSpeed = gsc.mainSpeed / 2;
                    transform.position = new Vector3(transform.position.x + cornSpeed, transform.position.y, transform.position.z);
                }
            }
            else
            {
                cornSpeed = gsc.mainSpeed / 2;
                transform.position = new Vector3(transform.position.x + cornSpeed, transform.position.y, transform.position.z);
            }
        }
	}

    void OnTriggerEnter(Collider target)
    {
        // Only objects tagged Player collect the corn. The count and the sound both go through the
        // HUD corn counter found in Start.
        if (target.tag == "Player")
        {
            cornTextController.AddCornNumber();
            cornTextController.PlayCornCollectSound();
            Destroy(this.gameObject);
        }
    }
}
