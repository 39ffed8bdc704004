/*
 * Plays missions end to end: StartLevel walks from the main menu into a mission level, Kills
 * repeats the kill event, and waits let countdowns, pauses and the delay before the end screen
 * run. Checks fall on the HUD and popups in each show, on analytics and ad lines in the output,
 * and on coins, XP and the unlocked level in the save file.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Mission selection, the missions, the end screen and pause.</summary>
public class MissionTests
{
    [Fact]
    public void LevelGridIgnoresLockedLevels_AndAnOpenOneLoadsTheMission()
    {
        // Level 3 is locked on a new save, so clicking it leaves the grid in place; only level 0
        // is open, so the 19 levels after it show as locked.
        string output = Game.Play(Game.NewSave(), "MainUIController.PlayClicked", "MissionSelectionUI.MissionClicked Primary Mission", "wait 0.2",
            "LevelSelectionUI.LevelClicked 3", "wait 0.5", "show", "LevelSelectionUI.BackClicked", "wait 0.2", "show",
            "MissionSelectionUI.MissionClicked Primary Mission", "wait 0.2", "LevelSelectionUI.LevelClicked 0", "show", "wait 0.5", "show");
        string[] screens = Game.Screens(output);
        Assert.StartsWith("LevelSelection", screens[0]);
        Assert.DoesNotContain("Level 0: locked", screens[0]);
        Assert.Equal(19, Game.Count(screens[0], ": locked"));
        Assert.StartsWith("MissionSelection", screens[1]);
        // Loading starts at once with the bar at 0, and half a second later the screen starts with
        // CCC instead of a menu.
        Assert.Contains("[Panel] LoadingPanel\nLoadingBar: 0", screens[2]);
        Assert.StartsWith("CCC", screens[3]);
    }

    [Fact]
    public void MissionStartsAtTheLevelsSpawn_WithTheHudOfItsMode()
    {
        string primary = Game.Screens(Game.Play(Game.NewSave(), Game.StartLevel("Primary Mission", 0, "show")))[0];
        Assert.Contains("[Player] Player at (0, 0, 5)", primary);
        Assert.Contains("[Level] Level 0", primary);
        Assert.Equal(1, Game.Count(primary, "[Level]"));
        Assert.Contains("[Model] Pistol M1911", primary);
        Assert.Contains("Kills: Total Kill: 0/5", primary);
        Assert.Contains("Joystick: on", primary);
        Assert.DoesNotContain("SurvivalTime", primary);

        string survival = Game.Screens(Game.Play(Game.NewSave(), Game.StartLevel("Survival Mission", 0, "show")))[0];
        Assert.Contains("SurvivalTime: Survival Time: 0:59", survival);
        Assert.Contains("Joystick: off", survival);
        Assert.DoesNotContain("RunButton", survival);

        string bonus = Game.Screens(Game.Play(Game.NewSave(), Game.StartLevel("Bonus Mission", 0, "show")))[0];
        // Bonus shows a two-digit count with no target, unlike primary's 0/5.
        Assert.Contains("Kills: Total Kill: 00", bonus);
        Assert.Equal(1, Game.Count(bonus, "[Level]"));
        Assert.DoesNotContain("SurvivalTime", bonus);
    }

    [Fact]
    public void PrimaryCountsKills_AndTheLastOneCompletesItOnce()
    {
        // Four kills leave 4/5, and the fifth completes the level and clears the zombies. A
        // further kill and a death after that must change nothing, so the output holds one
        // LevelStatus_ event and no failure.
        string output = Game.Play(Game.NewSave(), Game.StartLevel("Primary Mission", 0, Game.Kills(4))
            .Concat(new[] { "show", "InGameController.ZombiesKilled", "show", "InGameController.ZombiesKilled", "InGameController.LevelFailed" }).ToArray());
        string[] screens = Game.Screens(output);
        Assert.Contains("Kills: Total Kill: 4/5", screens[0]);
        Assert.DoesNotContain("MissionComplete", screens[0]);
        Assert.Contains("[PopUp] MissionComplete", screens[1]);
        Assert.DoesNotContain("[Zombie]", screens[1]);
        Assert.Equal(1, Game.Count(output, "analytics: LevelStatus_"));
        Assert.DoesNotContain("MissionFailed", output);
    }

    [Fact]
    public void SurvivalTimerShowsWholeSeconds_AndCompletesAtZero()
    {
        // Whole seconds are cut, not rounded: just after loading almost a minute is left, which
        // shows 0:59 and never 0:60. After 58 seconds it shows 0:01, and two more seconds reach
        // zero, printed as 00:00, and complete the mission.
        string output = Game.Play(Game.NewSave(), "MainUIController.PlayClicked", "MissionSelectionUI.MissionClicked Survival Mission", "wait 0.2",
            "LevelSelectionUI.LevelClicked 0", "wait 0.15", "show", "wait 58", "show", "wait 2", "show");
        string[] screens = Game.Screens(output);
        Assert.Contains("Survival Time: 0:59 ", screens[0]);
        Assert.Contains("Survival Time: 0:01 ", screens[1]);
        Assert.DoesNotContain(":60", output);
        Assert.Contains("Survival Time: 00:00", screens[2]);
        Assert.Contains("[PopUp] MissionComplete", screens[2]);
    }

    [Fact]
    public void DeathFailsOnce_AndTheFailedScreenCreditsAFifth()
    {
        string save = Game.NewSave();
        // Dying twice fails the level only once, and the five kills after that no longer complete
        // it. A failed level pays a fifth of the completion reward, 10 of 50 cash and 5 of 25 XP,
        // so the save holds 1510 coins and keeps level 0 as the highest open.
        string output = Game.Play(save, Game.StartLevel("Primary Mission", 0, "InGameController.LevelFailed", "InGameController.LevelFailed")
            .Concat(Game.Kills(5)).Concat(new[] { "wait 12", "show" }).ToArray());
        string screen = Game.Screens(output).Last();
        Assert.Contains("[PopUp] MissionFailed", screen);
        Assert.DoesNotContain("MissionComplete", output);
        Assert.Equal(1, Game.Count(output, "analytics: LevelStatus_"));
        Assert.Contains("Cash: 10", screen);
        Assert.Contains("XP: 5", screen);
        Assert.Contains("TotalCoins\t1510", File.ReadAllText(save));
        Assert.Contains("UnlockedLevel\t0", File.ReadAllText(save));
    }

    [Fact]
    public void EndScreenCreditsAndUnlocks_ThenReplayHomeAndTheVideoButtonWork()
    {
        string save = Game.NewSave();
        string[] complete = Game.StartLevel("Primary Mission", 0, Game.Kills(5)).Concat(new[] { "wait 12", "show" }).ToArray();
        string output = Game.Play(save, complete.Concat(new[] { "BaseUI.ShowRewardVideos", "show", "BaseUI.Replay", "wait 1.5", "show" }).ToArray());
        string[] screens = Game.Screens(output);
        Assert.Contains("TitleText: MISSION COMPLETE", screens[0]);
        // The newline pins the whole kill count, so a longer number such as 50 would not match.
        Assert.Contains("Kills: 5\n", screens[0]);
        Assert.Contains("XP: 25", screens[0]);
        Assert.Contains("Cash: 50", screens[0]);
        Assert.Contains("[Button] ReplayAndHome", screens[0]);
        Assert.Contains("ad: AdMob interstitial", output);
        // The reward video adds five grenades, from 5 to 10, and shows its popup; 1500 + 50 coins
        // and level 1 are saved after this single clear.
        Assert.Contains("Grenades: 10", screens[1]);
        Assert.Contains("[PopUp] GrenadeRewardPopUp", screens[1]);
        Assert.Contains("Kills: Total Kill: 0/5", screens[2]);
        Assert.DoesNotContain("[PopUp]", screens[2]);
        string saved = File.ReadAllText(save);
        Assert.Contains("TotalCoins\t1550", saved);
        Assert.Contains("TotalXP\t25", saved);
        Assert.Contains("UnlockedLevel\t1", saved);

        output = Game.PlayWithNoFill(Game.NewSave(), "unity,admob", complete.Concat(new[] { "BaseUI.ShowRewardVideos", "show", "BaseUI.Home", "wait 1.5", "show" }).ToArray());
        Assert.Contains("[PopUp] VideoFailedPopUp", output);
        Assert.StartsWith("MissionSelection", Game.Screens(output).Last());
    }

    [Fact]
    public void UnlockAdvancesOnlyFromTheHighestOpenLevel_UpToLevel19()
    {
        string save = Game.NewSave();
        string[] clearLevel0 = Game.StartLevel("Primary Mission", 0, Game.Kills(5));
        // Level 0 is cleared twice, yet only level 1 opens, because the replay clears level 0
        // again and it is no longer the highest open level.
        Game.Play(save, clearLevel0.Concat(new[] { "BaseUI.Replay", "wait 1.5" }).Concat(Game.Kills(5)).ToArray());
        Assert.Contains("UnlockedLevel\t1", File.ReadAllText(save));

        // The save is replaced by one that holds only UnlockedLevel 19; clearing that level with
        // 24 kills must not open a level 20.
        File.WriteAllText(save, "UnlockedLevel\t19\n");
        Game.Play(save, Game.StartLevel("Primary Mission", 19, Game.Kills(24)));
        Assert.Contains("UnlockedLevel\t19", File.ReadAllText(save));
    }

    [Fact]
    public void BonusEndsInGameOver_WithTenMoreCashAndXpAKill()
    {
        string output = Game.Play(Game.NewSave(), Game.StartLevel("Bonus Mission", 0, "show")
            .Concat(Game.Kills(3)).Concat(new[] { "InGameController.LevelFailed", "wait 12", "show" }).ToArray());
        // The bonus level is read from the output rather than fixed. With 3 kills worth 10 each,
        // level 2 would give XP 20 + 10 + 30 = 60 and cash 40 + 50 + 30 = 120.
        int level = int.Parse(Regex.Match(output, @"\[Level\] Level (\d+)").Groups[1].Value);
        string screen = Game.Screens(output).Last();
        Assert.Contains("TitleText: GAME OVER", screen);
        Assert.Contains("Kills: Total Kill: 3", screen);
        Assert.Contains("XP: " + (20 + 5 * level + 30), screen);
        Assert.Contains("Cash: " + (40 + 25 * level + 30), screen);
    }

    [Fact]
    public void PauseFreezesAndShowsAnAd_ResumeGoesOn_AndTheSliderSetsSensitivity()
    {
        string save = Game.NewSave();
        // One second into survival, pausing shows 0:58, sensitivity 0.5 and an interstitial, and
        // three paused seconds still leave 0:58. After the slider sets 0.7 and play resumes, two
        // seconds give 0:56, and the second pause must show 0.7, which the save also keeps.
        string output = Game.Play(save, Game.StartLevel("Survival Mission", 0, "wait 1", "BaseUI.PauseClicked", "show", "wait 3", "show",
            "BaseUI.SensitivityBar 0.7", "BaseUI.Resume", "wait 2", "show", "BaseUI.PauseClicked", "show", "BaseUI.GoToHome", "wait 1.5", "show"));
        string[] screens = Game.Screens(output);
        Assert.Contains("[PopUp] PauseMenu", screens[0]);
        Assert.Contains("Sensitivity: 0.5", screens[0]);
        Assert.Contains("ad: AdMob interstitial", output);
        Assert.Contains("Survival Time: 0:58 ", screens[0]);
        Assert.Contains("Survival Time: 0:58 ", screens[1]);
        Assert.Contains("Survival Time: 0:56 ", screens[2]);
        Assert.DoesNotContain("PauseMenu", screens[2]);
        Assert.Contains("Sensitivity: 0.7", screens[3]);
        Assert.Contains("Sensitivity\t0.7", File.ReadAllText(save));
        Assert.StartsWith("MainUI", screens[4]);
    }

    [Fact]
    public void RandomZombieTextureCanBeAnyOfThem()
    {
        // Sixty draws should show all three skins. The stub's int Random.Range never returns its
        // upper bound, so a skin left outside the drawn range would never print.
        string output = Game.Play(Game.NewSave(), Game.StartLevel("Primary Mission", 0,
            Enumerable.Repeat("InGameController.GetRandomZombieTexture", 60).ToArray()));
        for (int skin = 1; skin <= 3; skin++) Assert.Contains("-> Zombie Skin " + skin, output);
    }
}
