using UnityEngine;

/// <summary>
/// Holds per mission and level the XP, the cash reward and the objective: the kills to make, or the
/// seconds to survive in a Survival mission. The selected mission and level and the unlocked progress are
/// kept in GameController; this class hands on to them.
/// </summary>
public class MissionManager : MonoBehaviour {

	[System.Serializable]
	public class Mission {
		public string MissionName;
		public int[] XP;
		public int[] Reward;
		public int[] Objective;
	}
	public Mission[] AllMissions;
	private static bool ObjCreated;
	public static MissionManager _instacne = null;
	public static MissionManager Instacne
	{
		get
		{
			if(_instacne == null)
			{
				_instacne = FindObjectOfType(typeof(MissionManager)) as MissionManager;
			}
			return _instacne;
		}
	}

	public int SelectedLevel
	{
		get { return Singleton<GameController>.Instance.SelectedLevel; }
		set { Singleton<GameController>.Instance.SelectedLevel = value; }
	}

	void Awake(){
		if (ObjCreated == false) {
			DontDestroyOnLoad (gameObject);
			_instacne = this;
			ObjCreated = true;
		} else {
			Destroy (gameObject);
		}
	}

	public string GetSelectedMission()
	{
		return Singleton<GameController>.Instance.SelectedMissionMode;
	}

	public void SetNextLevel()
	{
		Singleton<GameController>.Instance.UnlockNextStage ();
	}

	/// <summary>
	/// All missions share one progress, so a level above 0 is open only once a first level was cleared.
	/// </summary>
	public bool CheckToSeeIfAnyLevelOneCleared()
	{
		return Singleton<GameController>.Instance.getUnlockedLevels () > 0;
	}

	public int GetXP(string MissionName, int level)
	{
		return GetMission (MissionName).XP [level];
	}

	public int GetReward(string MissionName, int level)
	{
		return GetMission (MissionName).Reward [level];
	}

	public int ObjectiveTimerOrTotalKill(string MissionName, int level)
	{
		return GetMission (MissionName).Objective [level];
	}

	private Mission GetMission(string MissionName)
	{
		foreach (Mission mission in AllMissions) {
			if (mission.MissionName.Equals (MissionName)) {
				return mission;
			}
		}
		return null;
	}
}
