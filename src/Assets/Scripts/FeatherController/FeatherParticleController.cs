/*
 * Drifts a feather right and down each frame by fractions of GlobalVars.maxPlayerSpeed and
 * destroys it once 2.5 seconds have passed.
 */
using UnityEngine;

public class FeatherParticleController : MonoBehaviour {

    private float destroyTimer;
    private float particleLife = 2.5f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        MoveFeathers();
        destroyTimer += Time.deltaTime;
        if (destroyTimer > particleLife)
        {
            DestroyFeather();
        }
	}

    void MoveFeathers()
    {
        // If maxPlayerSpeed were 3, each frame would move the feather 0.1 right and 0.06 down. The
        // step is per frame, not per second.
        transform.position = new Vector3(transform.position.x + GlobalVars.maxPlayerSpeed/30, transform.position.y - GlobalVars.maxPlayerSpeed/50, transform.position.z);
    }

    void DestroyFeather()
    {
        Destroy(this.gameObject);
    }
}
