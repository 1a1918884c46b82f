/*
 * Shows the menu canvas and hides the options canvas when the scene starts.
 */
using UnityEngine;

public class MenuOptionsController : MonoBehaviour {

    public Canvas menuCanvas;
    public Canvas optionsCanvas;

    void Start () {
        menuCanvas.enabled = true;
        optionsCanvas.enabled = false;
    }
	
	void Update () {
        
	}
}
