using UnityEngine;

/// <summary>
/// The player's weapons, each named as its store entry. Only firstWeapon is active at start.
/// </summary>
public class PlayerWeapons : MonoBehaviour {

	public Transform[] weaponOrder;
	public int firstWeapon;

	void Start () {
		for (int i = 0; i < weaponOrder.Length; i++) {
			weaponOrder [i].gameObject.SetActive (i == firstWeapon);
		}
	}
}
