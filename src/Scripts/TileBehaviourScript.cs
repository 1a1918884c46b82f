/*
 * Moves a track tile along +x at the scene's mainSpeed and deletes it once it is far enough past
 * the player. Deletion lowers the manager's tile count so a replacement spawns.
 */
using UnityEngine;

public class TileBehaviourScript : MonoBehaviour {

    private PlayerControllerScript playerInstance; // Player Instance
    private GameStartController gStartController;
    private GameSceneContorllerScript gSceneController;
    private LevelManagerScript levelManager;
    private Rigidbody rb;

    private void Start () {
        playerInstance = FindObjectOfType<PlayerControllerScript>();
        gStartController = FindObjectOfType<GameStartController>();
        gSceneController = FindObjectOfType<GameSceneContorllerScript>();
        levelManager = FindObjectOfType<LevelManagerScript>();
    }
	
	void Update () {
        MoveLevel();
        DeleteTile();
    }

    void MoveLevel() {
        // Movement starts 2 units of distance before the intro ends. Once distance reaches 120,
        // tiles also rise by 0.0035 on each frame.
        if (!gStartController.tapText.enabled && playerInstance != null && playerInstance.distanceTravelled > playerInstance.noActionTime - 2) {

            if (playerInstance.distanceTravelled >= 120) {
                transform.position = new Vector3(transform.position.x + gSceneController.mainSpeed, transform.position.y + .0035f, transform.position.z); // MOVE
            } else {
                transform.position = new Vector3(transform.position.x + gSceneController.mainSpeed , transform.position.y, transform.position.z); // MOVE
            }
        }
    }

    void DeleteTile() {
        Vector3 tilePosition = transform.GetChild(0).FindChild("SpawnPoint").transform.position;
        if (playerInstance != null) {
            // The tile's SpawnPoint must be more than 150 units past the player's x. The count is
            // lowered before Destroy, so LevelManagerScript refills on its next Update.
            if (tilePosition.x - 150 > playerInstance.transform.position.x) { // OFFSET
                levelManager.numberOfTiles--;
                Destroy(gameObject); // Delete Level If Player Can't See In FOV
            }
        }
    }
}
