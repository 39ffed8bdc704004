/*
 * Holds the weapon catalogue and grenade pricing set in the Inspector, and stores weapon
 * ownership, the equipped weapon and the grenade count in PlayerPrefs. Each weapon's name doubles
 * as its PlayerPrefs key. That key holds NON until the weapon is bought and "Purchase" afterwards.
 * One instance persists across scenes, and the Instacne property falls back to a scene search when
 * none has registered.
 */
using UnityEngine;
using System.Xml.Serialization;


public class WeaponsStoreController : MonoBehaviour {


	[System.Serializable]
	public class Weapons {
		public string WeaponName;
		public int Price;
		public int Damage;
		public int Accuracy;
		public int Reload;
		public int FireRate;
	
	}
	public Weapons[] AllWeapons;
	public int GrenadePrice;
	public int GrenadeCount;
	private static bool ObjCreated;
	public static WeaponsStoreController _instacne = null;
	public static WeaponsStoreController Instacne
	{
		get
		{
			// FindObjectOfType gives null when no such component exists in the scene, so callers
			// then get null.
			if(_instacne == null)
			{
					_instacne = FindObjectOfType(typeof(WeaponsStoreController)) as WeaponsStoreController;
			}
			
			return _instacne;
		}
	}

	void Awake(){

		// A later copy is destroyed, but SetInitialReference still runs for it. That method writes
		// only missing keys, so the rerun changes nothing.
		if (ObjCreated == false) {
			DontDestroyOnLoad (gameObject);
			if (_instacne == null) {
				_instacne = this;
			}
			ObjCreated = true;
		} else {
			Destroy (gameObject);
		}

		SetInitialReference ();
	}

	public void EquipWeapon(string WeaponName)
	{
		PlayerPrefs.SetString ("_Equiped", WeaponName);
	}


	public string GetEquipedWeapon()
	{
		return PlayerPrefs.GetString ("_Equiped");
	}

	private void SetInitialReference()
	{
		foreach (Weapons weapon in AllWeapons) {
			if(!PlayerPrefs.HasKey(weapon.WeaponName))
				{
					PlayerPrefs.SetString(weapon.WeaponName, "NON");
				}
		}

		// The SetWeaponsRef marker limits this seeding to once: five grenades and no equipped
		// weapon, stored as NON.
		if (!PlayerPrefs.HasKey ("SetWeaponsRef")) {
			PlayerPrefs.SetInt("InitialGrenade", 5);
			PlayerPrefs.SetString("_Equiped","NON"); 
			PlayerPrefs.SetString ("SetWeaponsRef", "Set");
		}
	}

	public void PurchaseWeapon(string WeaponName)
	{
		PlayerPrefs.SetString (WeaponName, "Purchase");
	}

	public string GetWeaponStatus(string WeaponName)
	{
		return PlayerPrefs.GetString (WeaponName);
	}

	/// <summary>
	/// Like the four getters below, this scans every entry and returns the last match, or 0 when
	/// the name is absent.
	/// </summary>
	public int GetWeaponPrice(string WeaponName)
	{
		int Price = 0;

		foreach (Weapons weapon in AllWeapons) {
			if(weapon.WeaponName.Equals(WeaponName)){
				Price = weapon.Price;
			}
		}
		return Price;
	}
	public int GetWeaponDamage(string WeaponName)
	{
		int Damage = 0;
		
		foreach (Weapons weapon in AllWeapons) {
			if(weapon.WeaponName.Equals(WeaponName)){
				Damage = weapon.Damage;
			}
		}
		return Damage;
	}
	public int GetWeaponAccuracy(string WeaponName)
	{
		int Acc = 0;
		
		foreach (Weapons weapon in AllWeapons) {
			if(weapon.WeaponName.Equals(WeaponName)){
				Acc = weapon.Accuracy;
			}
		}
		return Acc;
	}
	public int GetWeaponReload(string WeaponName)
	{
		int reload = 0;
		
		foreach (Weapons weapon in AllWeapons) {
			if(weapon.WeaponName.Equals(WeaponName)){
				reload = weapon.Reload;
			}
		}
		return reload;
	}
	public int GetWeaponFireRate(string WeaponName)
	{
		int FireRate = 0;
		
		foreach (Weapons weapon in AllWeapons) {
			if(weapon.WeaponName.Equals(WeaponName)){
				FireRate = weapon.FireRate;
			}
		}
		return FireRate;
	}

	public void GiveGrenade(int quantity)
	{
		int count = PlayerPrefs.GetInt ("InitialGrenade");
		PlayerPrefs.SetInt ("InitialGrenade", quantity + count);
	}
	
	public int GetGrenadeCount()
	{
		return PlayerPrefs.GetInt ("InitialGrenade");
	}

	public void consumeGrenade(int quantity = 1)
	{
		int count = PlayerPrefs.GetInt ("InitialGrenade");
		if (count > 0) {
			PlayerPrefs.SetInt ("InitialGrenade", count - quantity);
		} else {
			PlayerPrefs.SetInt ("InitialGrenade", 0);
		}
	}

}
