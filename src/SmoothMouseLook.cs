using UnityEngine;

/// <summary>
/// Mouse-look of the player's camera. A sensitivity saved from the pause menu replaces the inspector value
/// at start.
/// </summary>
public class SmoothMouseLook : MonoBehaviour {

	public float sensitivity = 0.5f;

	void Start () {
		if (PlayerPrefs.HasKey ("Sensitivity")) {
			sensitivity = PlayerPrefs.GetFloat ("Sensitivity");
		}
	}
}
