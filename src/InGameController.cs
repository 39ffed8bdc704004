/*
 * Runs one play session. Awake resets the end flags, finds its helpers, starts the in-game music,
 * hides every mission object and picks the starting weapon. Start then reads MissionManager's
 * selected mission, activates that level's object, moves the player to its spawn point and sets a
 * kill target or countdown. Update counts down survival missions, and ZombiesKilled counts kills
 * toward the primary target. MissionComplete and LevelFailed end the session once, whichever comes
 * first: they stop NPCs, hand the end screen to InGameUIController and log the result.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class InGameController : MonoBehaviour {
	[Header("For Testing Only")]
	public bool isLoadThis;
	public string LoadMission;
	public int loadLevel;
	[Space(25f)]

	public Material[] ZombieTexture;
	public GameObject PlayerObject;
	public InGameUIController ref_InGameUIController;

	/// <summary>
	/// Per mission type, PlayerPos and Missions are indexed by the same level number, so both need
	/// an entry for every level that can be selected.
	/// </summary>
	[System.Serializable]
	public class MissionHandle
	{
		public string MissionName;
		public	Transform[] PlayerPos;
		public	GameObject[] Missions;
	}

	public MissionHandle[] AllMissions;

	/// <summary>
	/// Set only by the first instance to wake; a later one leaves it pointing at the earlier
	/// object.
	/// </summary>
	public static InGameController Instance;
	public string SelectedMission;
	public int levelNo;
	public int TotalEnmey;
	public int TotalEnemiesKilled;
	public float SurvivalTimer;
	public int Xp;
	public int Reward;

	public float minutes;
	public float seconds;

	public Text TotalSurvivalTime;
	public Text TotalEnemiesKilledText;
	public Image[] joystick;
	public GameObject RunButton;

	public bool isMissionComplete;
	public bool isGameOver;

	public Transform PlayerRef;
	public NPCRegistry ref_NPCRegistry;
	public PlayerWeapons ref_PlayerWeapon;


	private void EnableJoyStick (bool isEnable) {

		foreach (Image image in joystick)
		{
			image.enabled = isEnable;
		}
		RunButton.SetActive (isEnable);
	}



	/// <summary>
	/// Every mission object is hidden here so that Start, which runs later, can turn on just the
	/// selected level.
	/// </summary>
	void Awake(){

		isMissionComplete = false;
		isGameOver = false;
		if (Instance == null) {
						Instance = this;
		}

		if (ref_InGameUIController == null) {
			ref_InGameUIController = FindObjectOfType<InGameUIController>();
		}

		if (ref_NPCRegistry == null) {
			ref_NPCRegistry = FindObjectOfType<NPCRegistry>();
		}

		if(ref_PlayerWeapon == null){
			ref_PlayerWeapon = FindObjectOfType<PlayerWeapons>();
		}

		if (Singleton<GameController>.Instance.integration != null) {
			Singleton<GameController>.Instance.integration.LogScreen("InGame Screen");
		}

		if (Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.PlayInGameMusic ();
		}

		SetPlayerWeapon ();
		DisableAllMission ();
	  }
	
	// Use this for initialization
	void Start () {
	SetInitialReference ();
	}
	
	// Update is called once per frame
	void Update () {

		// Once either end flag is set the countdown freezes, and only the survival mission counts
		// down here.
		if (!isGameOver && !isMissionComplete) {
			if (SelectedMission.Equals ("Survival Mission")) {
				SurvivalTimer -= Time.deltaTime;
				// Example: SurvivalTimer 125.4 gives minutes floor(2.09) = 2 and seconds
				// floor(5.4) = 5, shown as "2:05".
				minutes = Mathf.Floor (SurvivalTimer / 60);
				seconds = SurvivalTimer % 60;
				minutes = Mathf.Round (minutes);
				seconds = Mathf.Floor (seconds);

				// Outlasting the countdown is the survival win: at zero or below the display shows
				// 00:00 and the mission completes.
				if (SurvivalTimer > 0) {
					string Displaymin = minutes.ToString ();
					if (seconds < 10) {
						Displaymin = Displaymin + ":0" + seconds + " ";
					} else {
						Displaymin = Displaymin + ":" + seconds + " ";
					}
					TotalSurvivalTime.text = "Survival Time: " + Displaymin;
				} else {
					TotalSurvivalTime.text = "Survival Time: 00:00";
					MissionComplete ();
				}
			}
		}
	}

	/// <summary>
	/// Points firstWeapon at the weaponOrder slot whose object name equals the equipped name saved
	/// by WeaponsStoreController. With no match firstWeapon keeps its value; with several matches
	/// the last one wins.
	/// </summary>
	private void SetPlayerWeapon()
	{
			for(int i = 0; i < ref_PlayerWeapon.weaponOrder.Length; i++){
				if(ref_PlayerWeapon.weaponOrder[i].gameObject.name.Equals(WeaponsStoreController.Instacne.GetEquipedWeapon())){
					ref_PlayerWeapon.firstWeapon = i;
				}
			}
	}

	private void SetInitialReference()
	{

		// Only the entry named like MissionManager's selection is set up; if none matches, these
		// fields keep their previous values.
		foreach (MissionHandle mission in AllMissions) {
						if (mission.MissionName.Equals (MissionManager.Instacne.GetSelectedMission ())) {
								TotalEnemiesKilled = 0;
								SelectedMission = mission.MissionName;
								if(mission.MissionName.Equals("Bonus Mission")){
									// Random.Range with integers excludes its upper bound, so any
									// spawn point can be chosen. This sets the level index that the
									// lines below read.
									MissionManager.Instacne.SelectedLevel = Random.Range(0, mission.PlayerPos.Length);
								}
								 // levelNo must be a valid index into both Missions and PlayerPos
								 // of this entry.
								 levelNo = MissionManager.Instacne.SelectedLevel;

								Xp = MissionManager.Instacne.GetXP (mission.MissionName, levelNo);
								Reward = MissionManager.Instacne.GetReward (mission.MissionName, levelNo);

								mission.Missions[levelNo].SetActive(true);

								// The target and the timer take the same value: primary missions
								// read it as a kill count, survival missions as seconds.
								TotalEnmey = MissionManager.Instacne.ObjectiveTimerOrTotalKill (mission.MissionName, levelNo);
								SurvivalTimer = MissionManager.Instacne.ObjectiveTimerOrTotalKill (mission.MissionName, levelNo);
								PlayerObject.transform.position = mission.PlayerPos [levelNo].position;
								PlayerObject.transform.rotation = mission.PlayerPos [levelNo].rotation;

								mission.Missions[levelNo].SetActive(true);
						}
				}



		// Primary missions show kills against the target and turn the joystick on. Survival shows
		// the countdown and turns it off. Bonus hides the timer text and leaves the joystick as it
		// is.
		if (SelectedMission.Equals ("Primary Mission")) {
						TotalSurvivalTime.gameObject.SetActive(false);
						TotalEnemiesKilledText.text = "Total Kill: " + TotalEnemiesKilled + "/" + TotalEnmey;
						EnableJoyStick (true);
			
				} else {
						TotalEnemiesKilledText.text = "Total Kill: 00";

						if(SelectedMission.Equals ("Bonus Mission")){
								TotalSurvivalTime.gameObject.SetActive(false);
								TotalSurvivalTime.text = "Time Left: " + SurvivalTimer;
						}else{				
						TotalSurvivalTime.gameObject.SetActive(true);
						TotalSurvivalTime.text = "Survival Time: " + SurvivalTimer;
						EnableJoyStick (false);
						}
				}
	}

	public Material GetRandomZombieTexture() {

		// The integer upper bound is excluded, so any texture can be chosen.
		return ZombieTexture [Random.Range (0, ZombieTexture.Length)];
	}

	private void DisableAllMission()
	{
		for (int i = 0; i < AllMissions.Length; i++) {
			for(int j = 0; j < AllMissions[i].Missions.Length; j++){
				AllMissions[i].Missions[j].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Called once per kill. Only a primary mission can end here: with a target of 10, the tenth
	/// call reaches 10 &gt;= 10 and completes it.
	/// </summary>
	public void ZombiesKilled()
	{
		TotalEnemiesKilled = TotalEnemiesKilled + 1;
		if (SelectedMission.Equals ("Primary Mission")) {
			TotalEnemiesKilledText.text = "Total Kill: " + TotalEnemiesKilled + "/" + TotalEnmey;
				if (TotalEnemiesKilled >= TotalEnmey) {
						MissionComplete ();
						
				}
		} else {
			TotalEnemiesKilledText.text = "Total Kill: " + TotalEnemiesKilled;
		}
	}

	public void LevelFailed()
	{
		// Both end paths share this guard, so whichever runs first wins and any later call to
		// either does nothing.
		if (!isMissionComplete && !isGameOver) {
			isGameOver = true;
			Singleton<GameController>.Instance.CurrentMenu = "MissionSelection";
			ref_NPCRegistry.StopNPC ();
			ref_InGameUIController.StopAllCoroutines();
			// The coroutine runs on this component, so the StopAllCoroutines call on the UI
			// controller just before does not stop it.
			StartCoroutine (ref_InGameUIController.LevelFailed ());
			if (Singleton<GameController>.Instance.integration) {
			Singleton<GameController>.Instance.integration.LogEvent ("LevelStatus_"+SelectedMission, "LevelNo"+levelNo, "Failed"); 
			}


		}
	}

	public void MissionComplete()
	{
	
		if (!isMissionComplete && !isGameOver) {
			Singleton<GameController>.Instance.CurrentMenu = "MissionSelection";
			// MissionManager moves on to the next level before the flag is set.
			MissionManager.Instacne.SetNextLevel();
			isMissionComplete = true;
			 ref_NPCRegistry.StopNPC ();
  			 ref_InGameUIController.StopAllCoroutines();
			StartCoroutine(ref_InGameUIController.MissionCompleted());
			if (Singleton<GameController>.Instance.integration) {
				Singleton<GameController>.Instance.integration.LogEvent ("LevelStatus_"+SelectedMission, "LevelNo"+levelNo, "Secussfull"); 
			}

		}
	}
}
