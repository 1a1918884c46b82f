/*
 * Scrolls the water texture diagonally at 0.1 times a random factor from -2 to 2 picked in Start,
 * so each instance moves at its own speed and direction.
 */
using UnityEngine;

public class WaterTextureConroller : MonoBehaviour {

    Renderer rend;
    float multipleFactor;
    float waterMoveSpeed = 0.1f;

	void Start () {
        rend = GetComponent<Renderer>();
        multipleFactor = Random.Range(-2f, 2f);
    }
	
	void Update () {
        rend.material.mainTextureOffset = new Vector2(waterMoveSpeed * Time.time * multipleFactor, waterMoveSpeed * Time.time * multipleFactor); // Water Texture Movement
    }
}
