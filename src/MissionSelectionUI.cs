using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Mission list. A mission click selects that mission and opens the level grid; Back returns to the main
/// menu.
/// </summary>
public class MissionSelectionUI : MonoBehaviour
{
    public void MissionClicked(string MissionName)
    {
        Singleton<GameController>.Instance.SelectedMissionMode = MissionName;
        base.StartCoroutine(this.clickThenLoadScene("LevelSelection"));
    }

    public void BackClicked()
    {
        Singleton<GameController>.Instance.CurrentMenu = "MainMenu";
        base.StartCoroutine(this.clickThenLoadScene("MainUI"));
    }

    /// <summary>
    /// The 0.1 s delay lets the click sound start before the scene changes.
    /// </summary>
    private IEnumerator clickThenLoadScene(string SceneName)
    {
        if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.PlayButtonClick();
        }
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(SceneName);
    }
}
