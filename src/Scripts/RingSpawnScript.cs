/*
 * Spawns rings on a repeating timer at a fixed x with random height and side offset; each ring is
 * followed 2.5 seconds later by a corn stream.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RingSpawnScript : MonoBehaviour {

    public CornManagerScript cornManagerInstance; // Corn Manager Script

    public float ringSpawnTime = 5f; // Spawn after X seconds

    public GameObject[] ringPrefabs; // Different Ring Prefabs

    private float maxZ = 7f;
    private float maxY = 6f;
    private float maxX = -82; // Ring will be spawned at this x coordinate

    private int prevRingIndex;

	void Start () {
        StartCoroutine(WaitAndSpawn());
	}
	
	void Update () {
		
	}

    IEnumerator WaitAndSpawn() {
        yield return new WaitForSeconds(ringSpawnTime);
        SpawnRing();
        // The next cycle starts before the 2.5 second wait. With ringSpawnTime 5, rings appear at
        // 5, 10 and 15 seconds and corn streams at 7.5 and 12.5.
        StartCoroutine(WaitAndSpawn());
        yield return new WaitForSeconds(2.5f); // Time Between Ring And Corn Stream
        cornManagerInstance.SpawnCornStream();
    }

    void SpawnRing() {
        float spawnZ = Random.Range(-maxZ, maxZ);
        float spawnY = Random.Range(-0.5f, maxY);

        int randomRingIndex = Random.Range(0, ringPrefabs.Length);

        // Prefab 1 never appears twice in a row; a repeat becomes prefab 0.
        while (prevRingIndex == 1 && randomRingIndex == 1) {
            randomRingIndex = 0;
        }

        GameObject ring = Instantiate(ringPrefabs[randomRingIndex]);
        prevRingIndex = randomRingIndex;

        ring.transform.position = new Vector3(maxX, spawnY, spawnZ);
        ring.transform.SetParent(transform);
    }
}
