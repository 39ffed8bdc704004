using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game HUD: the medikit and grenade counts, the grenade reward panel, the pause menu and the end
/// screens, which open from their prefabs inside the HUD canvas.
/// </summary>
public class InGameUIController : MonoBehaviour {

	public SmoothMouseLook ref_SmoothMouseLook;
	public GameObject Canvas;
	public GameObject PauseMenuPrefab;
	public GameObject MissionCompletePrefab;
	public GameObject MissionFailedPrefab;
	public Text MediKitText;
	public Text GrenadeText;
	public GameObject GrenadeRewardPanel;
	private GameObject pauseMenu;

	void Start () {
		updateMediKitText ();
		UpdateGrenadeText ();
	}

	/// <summary>
	/// Game time stays frozen until BaseUI.Resume or a way home sets it back.
	/// </summary>
	public void PauseMenu(){
		pauseMenu = OpenScreen (PauseMenuPrefab);
		Time.timeScale = 0f;
	}

	public void DistroyThis(){
		Destroy (pauseMenu);
	}

	public IEnumerator MissionCompleted(){
		BaseUI endScreen = OpenScreen (MissionCompletePrefab).GetComponent<BaseUI> ();
		endScreen.StartCoroutine (endScreen.GameStatusUI ("Complete"));
		yield break;
	}

	public IEnumerator LevelFailed(){
		BaseUI endScreen = OpenScreen (MissionFailedPrefab).GetComponent<BaseUI> ();
		endScreen.StartCoroutine (endScreen.GameStatusUI ("Failed"));
		yield break;
	}

	private GameObject OpenScreen(GameObject prefab){
		GameObject screen = Instantiate (prefab);
		screen.transform.SetParent (Canvas.transform, false);
		return screen;
	}

	public void updateMediKitText(){
		MediKitText.text = Singleton<GameController>.Instance.ref_StoreManager.GetMediKit ().ToString ();
	}

	public void UpdateGrenadeText(){
		GrenadeText.text = Singleton<GameController>.Instance.ref_StoreManager.GetGrenadeCount ().ToString ();
	}

	public void OpenVideoSuccessful(){
		GrenadeRewardPanel.SetActive (true);
		UpdateGrenadeText ();
	}
}
