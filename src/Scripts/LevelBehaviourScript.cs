/*
 * Moves a level object along +x by the scene's mainSpeed on each frame once the tap prompt is
 * hidden. Destroys the level once its far spawn point is more than 100 units past the player.
 */
using UnityEngine;

public class LevelBehaviourScript : MonoBehaviour {

    private PlayerControllerScript playerInstance; // Player Instance
    private GameStartController gStartController;
    private GameSceneContorllerScript gSceneController;

    private void Start () {
        playerInstance = FindObjectOfType<PlayerControllerScript>(); 
        gStartController = FindObjectOfType<GameStartController>();
        gSceneController = FindObjectOfType<GameSceneContorllerScript>();
    }
	
	void Update () {
        MoveLevel();
        DeleteTile();
    }

    void MoveLevel() {
        if (!gStartController.tapText.enabled && playerInstance != null) {
            transform.position = new Vector3(transform.position.x + gSceneController.mainSpeed, transform.position.y, transform.position.z); // MOVE
        }
    }

    void DeleteTile() {
        // SpawnPoint_04 under the fourth child marks the level's end, so deletion waits until even
        // that point is 100 units beyond the player's x.
        Vector3 tilePosition = transform.GetChild(3).FindChild("SpawnPoint_04").transform.position;
        if (playerInstance != null) {
            if (tilePosition.x - 100 > playerInstance.transform.position.x) { // OFFSET
                Destroy(gameObject); // Delete Level If Player Can't See In FOV
            }
        }
    }
}
