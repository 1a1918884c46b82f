/*
 * Quits the application while Escape is held, checked every frame, or when ExitWithUI is called,
 * for example by a UI button.
 */
using UnityEngine;

public class ExitButtonController : MonoBehaviour {

    
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        ExitGame();
	}

    public void ExitGame() {
        if (Input.GetKey(KeyCode.Escape)) {
            Application.Quit();
        }
    }

    public void ExitWithUI () {
        Application.Quit();
    }

}
