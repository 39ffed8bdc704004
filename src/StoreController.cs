using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's coins text and the panel shown after a store rewarded video.
/// </summary>
public class StoreController : MonoBehaviour {

	public GameObject rewardedVideoPanel;
	public Text TotalCoinsText;

	public void updateTotalCoinsText(){
		TotalCoinsText.text = Singleton<GameController>.Instance.ref_StoreManager.GetTotalCoins ().ToString ();
	}
}
