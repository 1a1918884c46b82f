/*
 * Hides the start tap text at scene start. Other HUD scripts treat the disabled text as the signal
 * to show themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartController : MonoBehaviour {

    public Text tapText;

	// Use this for initialization
	void Start ()
    {
        tapText = FindObjectOfType<GameStartController>().GetComponent<Text>();
        tapText.enabled = false;
    }
}
