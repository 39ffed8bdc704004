/*
 * Drives the weapon and grenade shop screen. It steps through the weapon models in AlWeapons and
 * shows each one's stats from WeaponsStoreController. It picks the Purchase, Equip or Equipped
 * state by comparing the saved status with the equipped name. Purchases check the StoreManager
 * coin balance, spend coins, record ownership and refresh the coin text through MainUIController,
 * or else open a not-enough-coins popup. CurrentWeaponName and CurrentWeaponIndex form the cursor:
 * browsing moves it, and purchase and equip act on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUIController : MonoBehaviour {


	public GameObject GenericPopUp;
	public GameObject Canvas;
	[Header("WeaponsStats")]
	[Space(5f)]
	public Text WeaponNameText;
	public Text WeaponPriceText;
	public Text WeaponDamageText;
	public Text WeaponAccuracyText;
	public Text WeaponReloadText;
	public Text WeaponFireRateText;
	public Button WeaponPurchaseButton;
	public Button EquipedButton;
	public Text Equiped;

	[Header("GrenadeStats")]
	[Space(5f)]
	public Text GrenadePriceText;
	public Text GrenadeCountText;
	public Text TotalGrenadeText;
	[Space(5f)]
	public GameObject[] AlWeapons;
	/// <summary>
	/// Browsing keeps this in step with AlWeapons[CurrentWeaponIndex].
	/// </summary>
	private string CurrentWeaponName;
	private int CurrentWeaponIndex;
	public MainUIController ref_MainUIController;
	public GameObject GrenadeLock;

	private void Start()
	{
		// No weapon model shows yet: WeaponStoreMain hides them all, and the pistol is drawn only
		// when WeaponsScreen is called.
		CurrentWeaponIndex = 0;
		CurrentWeaponName = "Pistol M1911";
		WeaponStoreMain ();
		if (ref_MainUIController == null) {
			ref_MainUIController = FindObjectOfType<MainUIController>();
		}

		// Grenade buying stays locked until MissionManager reports a cleared level one.
		if (MissionManager.Instacne.CheckToSeeIfAnyLevelOneCleared()) {
			GrenadeLock.SetActive (false);
		}else{
			GrenadeLock.SetActive (true);
		}
	}

	public void WeaponStoreMain(){
		UpdateGrenadeUI ();
		// A name that matches no AlWeapons object makes EnableThisWeapon hide every model.
		EnableThisWeapon("Non");

	}

	public void SetWeaponToMP5ForTutorial()
	{
		// The index follows the MP5's place in AlWeapons, so Next or Previous moves on from it.
		CurrentWeaponName = "Rifle MP5";
		CurrentWeaponIndex = System.Array.FindIndex (AlWeapons, weapon => weapon.name.Equals (CurrentWeaponName));
		UpdateWeaponUI (CurrentWeaponName);
	}

	public void WeaponsScreen(){
		UpdateWeaponUI(CurrentWeaponName);
	}

	private void EnableThisWeapon(string WeaponName)
	{
		foreach (GameObject weapon in AlWeapons) {

			if (weapon.name.Equals (WeaponName)) {
				weapon.SetActive (true);
			} else {
				weapon.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Stats come from the WeaponsStoreController entry with the same name. If none matches, the
	/// texts keep what the previous weapon showed.
	/// </summary>
	private void UpdateWeaponUI(string WeaponName )
	{
		CurrentWeaponName = WeaponName;
		WeaponNameText.text = WeaponName;
		foreach (WeaponsStoreController.Weapons weapon in WeaponsStoreController.Instacne.AllWeapons) {
			if (weapon.WeaponName.Equals(WeaponName)) {
				WeaponPriceText.text = weapon.Price.ToString();
				WeaponDamageText.text = weapon.Damage + "%";
				WeaponAccuracyText.text = weapon.Accuracy + "%";
				WeaponReloadText.text = weapon.Reload + "SEC";
				WeaponFireRateText.text = weapon.FireRate + "%";
			}
		}
		EnableThisWeapon (WeaponName);
		string weaponStatus = WeaponsStoreController.Instacne.GetWeaponStatus (WeaponName);
		string EquipedWeaponName = WeaponsStoreController.Instacne.GetEquipedWeapon ();
	

		// Three states. An already equipped weapon shows only the Equipped label. Status
		// "Purchase", written when bought, means owned and offers Equip. Any other status, such as
		// the initial NON, offers Purchase.
		if (EquipedWeaponName.Equals (WeaponName)) {
			WeaponPurchaseButton.gameObject.SetActive (false);
			EquipedButton.gameObject.SetActive (false);
			Equiped.gameObject.SetActive (true);
		}else if(weaponStatus.Equals("Purchase")){
			WeaponPurchaseButton.gameObject.SetActive(false);
			EquipedButton.gameObject.SetActive(true);
			Equiped.gameObject.SetActive(false);
		}else{
			WeaponPurchaseButton.gameObject.SetActive(true);
			EquipedButton.gameObject.SetActive(false);
			Equiped.gameObject.SetActive(false);
		}
	}

	private void UpdateGrenadeUI()
	{
		GrenadePriceText.text = "PRICE " +WeaponsStoreController.Instacne.GrenadePrice;
		GrenadeCountText.text = "QUANTITY " +WeaponsStoreController.Instacne.GrenadeCount;
		TotalGrenadeText.text = "TOTAL GRENADE " +WeaponsStoreController.Instacne.GetGrenadeCount();

	}

	public void PurchaseGrenade()
	{
		if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.PlayButtonClick();
		}
		int coins = Singleton<GameController>.Instance.ref_StoreManager.GetTotalCoins ();
		int price = WeaponsStoreController.Instacne.GrenadePrice;
		int count = WeaponsStoreController.Instacne.GrenadeCount;

		// Example: with price 200, count 3 and 250 coins, the player ends with 50 coins and three
		// more grenades.
		if (coins >= price) 
		{
			Singleton<GameController>.Instance.ref_StoreManager.consumeCoins(price);
			WeaponsStoreController.Instacne.GiveGrenade(count);
			ref_MainUIController.updateTotalCoinsText();
			UpdateGrenadeUI ();
		} 
		else 
		{
			NotEnoughCoinsPopUp();

		}
	}

	public void PurchaseWeapon()
	{
		if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.PlayButtonClick();
		}
		int coins = Singleton<GameController>.Instance.ref_StoreManager.GetTotalCoins ();
		// GetWeaponPrice gives 0 for a name with no catalogue entry.
		int price = WeaponsStoreController.Instacne.GetWeaponPrice (CurrentWeaponName);

		if (coins  >= price) {
			Singleton<GameController>.Instance.ref_StoreManager.consumeCoins(price);
			// Buying also equips, so the buttons go straight to the Equipped state without another
			// UpdateWeaponUI pass.
			WeaponsStoreController.Instacne.PurchaseWeapon (CurrentWeaponName);
			WeaponsStoreController.Instacne.EquipWeapon (CurrentWeaponName);
			ref_MainUIController.updateTotalCoinsText ();
			WeaponPurchaseButton.gameObject.SetActive(false);
			EquipedButton.gameObject.SetActive(false);
			Equiped.gameObject.SetActive(true);
		}else{
			NotEnoughCoinsPopUp ();
		}
	}

	private void NotEnoughCoinsPopUp(){
		GameObject popUp = Instantiate (this.GenericPopUp);
		// Passing false keeps the popup's local layout, so it sits inside the canvas instead of
		// keeping its world position.
		popUp.transform.SetParent (Canvas.transform, false);
		popUp.GetComponent<GenericPopUp> ().SetPopUp ("NOT ENOUGH COINS","WATCH VIDEO TO GET 500 FREE CASH", "WATCH VIDEO", "WatchVideo",true);
	}

	public void EquipWeapon()
	{
		if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.PlayButtonClick();
		}
		WeaponsStoreController.Instacne.EquipWeapon (CurrentWeaponName);
		WeaponPurchaseButton.gameObject.SetActive(false);
		EquipedButton.gameObject.SetActive(false);
		Equiped.gameObject.SetActive(true);

	}


	public void NextWeopon(){
		if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.PlayButtonClick();
		}
		CurrentWeaponIndex++;
		// The clamp stops at the ends without wrapping: with four weapons, Next at index 3 stays
		// at 3, and PreWeapon at 0 stays at 0.
		CurrentWeaponIndex = Mathf.Clamp (CurrentWeaponIndex, 0, AlWeapons.Length - 1);
		string weaponName = AlWeapons [CurrentWeaponIndex].name;
		UpdateWeaponUI (weaponName);

	}

	public void PreWeapon(){
		if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.PlayButtonClick();
		}
		CurrentWeaponIndex--;
		CurrentWeaponIndex = Mathf.Clamp (CurrentWeaponIndex, 0, AlWeapons.Length - 1);
		string weaponName = AlWeapons [CurrentWeaponIndex].name;
		UpdateWeaponUI (weaponName);
	}

}
