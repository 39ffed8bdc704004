/*
 * Keeps the player's coins, medikits, XP and grenades in PlayerPrefs, so the values survive
 * restarts. The first instance persists across scene loads and registers itself on GameController,
 * while later copies destroy their object.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour {

	 public int[] mediKitItemPrice = new int[]{300,500,800};
	 public int[] mediKitItemCount = new int[]{1,3,5};
	 /// <summary>
	 /// Static, so it outlives scene loads and records that a persistent instance already exists.
	 /// </summary>
	 private static bool isCreated = false;

	void Awake(){

		// Runs even in a copy about to be destroyed. The SetInitialCurrency marker limits seeding
		// to once: 1500 coins, 5 medikits and 0 XP.
		defualtCoins ();

		if(!isCreated){
			isCreated = true;
			DontDestroyOnLoad (this);
			Singleton<GameController>.Instance.ref_StoreManager = this;
		}else{
			Destroy(gameObject);
		}
	}
		
	private void defualtCoins()
	{
		if (!PlayerPrefs.HasKey ("SetInitialCurrency")) {
			PlayerPrefs.SetInt ("TotalCoins", 1500);
			PlayerPrefs.SetInt ("mediKitPack",5);
			PlayerPrefs.SetInt ("TotalXP",0);
			PlayerPrefs.SetString ("SetInitialCurrency", "Set");
		} 
	}


	public int GetTotalXP(){
		return PlayerPrefs.GetInt ("TotalXP");
	}

	public void AddXP(int Xp)
	{
		int TotalXP = GetTotalXP ();
		PlayerPrefs.SetInt ("TotalXP", TotalXP + Xp);
	}


	public void GiveMediKit(int quantity){
		int kitCount = PlayerPrefs.GetInt ("mediKitPack");
		PlayerPrefs.SetInt ("mediKitPack",kitCount + quantity);
	}

	public int GetMediKit(){
		return PlayerPrefs.GetInt ("mediKitPack");
	}

	/// <summary>
	/// Grenades use the InitialGrenade key, the same one WeaponsStoreController reads and writes,
	/// so both classes share one count.
	/// </summary>
	public void GiveGrenade(int quantity)
	{
		int count = PlayerPrefs.GetInt ("InitialGrenade");
		PlayerPrefs.SetInt ("InitialGrenade", quantity + count);
	}

	public int GetGrenadeCount()
	{
		return PlayerPrefs.GetInt ("InitialGrenade");
	}

	/// <summary>
	/// With 2 stored, the default call leaves 1; with 0 or less stored, it writes 0.
	/// </summary>
	public void consumeGrenade(int quantity = 1)
	{
		int count = PlayerPrefs.GetInt ("InitialGrenade");
		if (count > 0) {
			PlayerPrefs.SetInt ("InitialGrenade", count - quantity);
		} else {
			PlayerPrefs.SetInt ("InitialGrenade", 0);
		}
	}

	public int GetTotalCoins()
	{
		return PlayerPrefs.GetInt ("TotalCoins",0);
	}

	public void addCoins(int quantity)
	{
		int coins = PlayerPrefs.GetInt ("TotalCoins");
		PlayerPrefs.SetInt ("TotalCoins", coins + quantity);
	}

	public void consumeCoins(int quantity)
	{
		int coins = PlayerPrefs.GetInt ("TotalCoins");
		// A negative stored balance is read as 0 before subtracting. The purchase methods in
		// WeaponUIController check coins >= price before calling this.
		if (coins < 0) {
			coins = 0;
		}
		PlayerPrefs.SetInt ("TotalCoins", coins-quantity);
	}

	public void consumeMediKit(int quantity)
	{
		int total = PlayerPrefs.GetInt ("mediKitPack");
		if (total < 0) {
			total = 0;
		}
		PlayerPrefs.SetInt ("mediKitPack", total - quantity);

	}
	
}
