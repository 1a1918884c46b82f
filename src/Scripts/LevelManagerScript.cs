/*
 * Builds the track from random tile prefabs, placing each new tile at the previous tile's
 * SpawnPoint child and parenting it here. Start lays 3 tiles, and Update adds one whenever the
 * count drops below 4; the count falls as tiles delete themselves.
 */
using UnityEngine;

public class LevelManagerScript : MonoBehaviour {
    public GameObject levelPrefab; // Level 

    private int numberOfLevels; // Number Of Levels

    private float levelLength = 4750f;

    public int numberOfTiles;
    public GameObject[] tilePrefabs;
    private GameObject currentTile;
    private int currentTileIndex;

    private void Start () {
        for (int i = 0; i < 3; i++) { // 3 Initial Tiles
            ChooseRandomTileAndSpawn();
        }
	}

    void Update () {
        if (numberOfTiles < 4)
            ChooseRandomTileAndSpawn();
    }

    void SpawnLevel () {
        GameObject newLevel = Instantiate(levelPrefab);
        // Each level is placed levelLength further toward -x; with 2 levels already placed, the
        // next sits 9500 units behind this object.
        newLevel.transform.position = new Vector3(transform.position.x - (numberOfLevels * levelLength), transform.position.y, transform.position.z);
        newLevel.transform.SetParent(transform);
        numberOfLevels++;
    }

    void SpawnTile(int tileNumber = -1) {
        // The first tile is always prefab 0, whatever index is passed in.
        if (numberOfTiles == 0) {
            currentTile = Instantiate(tilePrefabs[0]); // First level 
            currentTileIndex = 0;
        } else {
            currentTile = Instantiate(tilePrefabs[tileNumber], currentTile.transform.GetChild(0).FindChild("SpawnPoint").position, Quaternion.identity);
            currentTileIndex = tileNumber;
        }

        currentTile.transform.SetParent(transform);
        numberOfTiles++;
    }

    void ChooseRandomTileAndSpawn() {
        int randomTileIndex = Random.Range(0, tilePrefabs.Length);
        // Rerolls until the index differs from the last tile's; with only one prefab it allows the
        // repeat instead of looping forever.
        while (randomTileIndex == currentTileIndex && tilePrefabs.Length > 1) { // Don't spawn tile two times in a row
            randomTileIndex = Random.Range(0, tilePrefabs.Length);
        }
        SpawnTile(randomTileIndex);
    }
}
