/*
 * Persists the player's level progress and holds shared references (sound, store, ad integration)
 * that other scripts reach through Singleton<GameController>.Instance.
 */
using UnityEngine;

public class GameController : Singleton<GameController>
{
    public SoundController soundController;

    public StoreManager ref_StoreManager;

    public IntegrationManager integration;

    public int SelectedLevel;

    public string SelectedMissionMode = string.Empty;

    public string CurrentMenu = "MainMenu";

    private void Awake()
    {
        // On first run, 0 is stored as the highest unlocked level and the method returns, leaving
        // SelectedLevel at its default 0.
        if (!PlayerPrefs.HasKey("UnlockedLevel"))
        {
            PlayerPrefs.SetInt("UnlockedLevel", 0);
            return;
        }
        this.SelectedLevel = this.getUnlockedLevels();
    }

    public int getUnlockedLevels()
    {
        return PlayerPrefs.GetInt("UnlockedLevel");
    }

    public void UnlockNextStage()
    {
        int unlockedLevel = PlayerPrefs.GetInt("UnlockedLevel");
        // Unlocks the next level only when the player is on the highest unlocked level, capped at
        // 19. For example, finishing level 3 with 3 unlocked stores 4, while replaying level 2
        // changes nothing.
        if (this.SelectedLevel < 19 && this.SelectedLevel == unlockedLevel)
        {
            PlayerPrefs.SetInt("UnlockedLevel", this.SelectedLevel + 1);
        }
    }
}
