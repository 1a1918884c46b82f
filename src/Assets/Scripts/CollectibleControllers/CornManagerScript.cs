/*
 * Spawns one corn stream per call, using a random prefab at a random entry of position, and
 * parents it under the game scene controller.
 */
using UnityEngine;

public class CornManagerScript : MonoBehaviour {
    
    public Vector3[] position;
    public GameObject[] cornStreamPrefabs;

    public void SpawnCornStream () {

        // Integer Random.Range excludes its maximum, so indices run from 0 to Length-1. Both
        // arrays must be non-empty.
        int num = Random.Range(0, position.Length);
        int selectStreamPrefab = Random.Range(0, cornStreamPrefabs.Length);
        GameObject cornStream = Instantiate(cornStreamPrefabs[selectStreamPrefab]);
        cornStream.transform.position = position[num];
        cornStream.transform.SetParent(FindObjectOfType<GameSceneContorllerScript>().transform);
    }
}
