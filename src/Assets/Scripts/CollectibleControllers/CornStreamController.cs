/*
 * Moves a corn stream along +x at half the main speed while a player exists. It destroys the
 * stream once its x passes the main camera's x.
 */
using UnityEngine;

public class CornStreamController : MonoBehaviour {

    private GameObject camera;
    private float streamSpeed;

	// Use this for initialization
	void Start () {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	// Update is called once per frame
	void Update () {
        // The lookup runs every frame. After the player is destroyed the stream stops moving, but
        // the camera check can still remove it.
        if (FindObjectOfType<PlayerControllerScript>() != null)
        {
            streamSpeed = FindObjectOfType<GameSceneContorllerScript>().mainSpeed / 2;
            transform.position = new Vector3(transform.position.x + streamSpeed, transform.position.y, transform.position.z);
        }
        if (transform.position.x > camera.transform.position.x)
        {
            Destroy(this.gameObject);
        }
	}
}
