using UnityEngine;

/// <summary>
/// The scene's zombies. StopNPC takes them all out of play once the mission has ended.
/// </summary>
public class NPCRegistry : MonoBehaviour {

	public GameObject[] NPCs;

	public void StopNPC(){
		foreach (GameObject npc in NPCs) {
			npc.SetActive (false);
		}
	}
}
