using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main menu. It shows the coins and the reward panel after a rewarded video. Play opens mission
/// selection, and so does coming back from a mission, when GameController.CurrentMenu says so.
/// </summary>
public class MainUIController : MonoBehaviour {

	public GameObject PopUp;
	public Text TotalCoinsText;
	public GameObject RewardPanel;

	void Start () {
		updateTotalCoinsText ();
		if (Singleton<GameController>.Instance.CurrentMenu.Equals ("MissionSelection")) {
			SceneManager.LoadScene ("MissionSelection");
		}
	}

	public void updateTotalCoinsText(){
		TotalCoinsText.text = Singleton<GameController>.Instance.ref_StoreManager.GetTotalCoins ().ToString ();
	}

	public void ShowRewardSecuessPopUp(){
		RewardPanel.SetActive (true);
		updateTotalCoinsText ();
	}

	public void PlayClicked(){
		if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.PlayButtonClick();
		}
		SceneManager.LoadScene ("MissionSelection");
	}
}
