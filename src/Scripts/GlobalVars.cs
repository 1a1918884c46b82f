/*
 * Holds static tuning values read by the other scripts: base, maximum and boosted player speed,
 * and how much and how often the speed rises.
 */
using UnityEngine;

public class GlobalVars : MonoBehaviour {
    /* Player Speed */
    public static float playerSpeed = 0.18f;
    public static float maxPlayerSpeed = 0.72f;
    public static float dashSpeed = 0.78f;
    public static float playerSpeedAfterPower = GlobalVars.playerSpeed * 4;

    /* Speed Increase Amount */
    public static float speedIncreaseAmount = 0.06f;
    public static int speedIncreaseInterval = 15;

    void Start () {
		
	}
	
	void Update () {
		
	}
}
