/*
 * Runs host.dll as a separate dotnet process, with its own save file in PLAYERPREFS_FILE and a
 * NO_AD_FILL list. It sends all input lines at once, closes input and returns the whole printed
 * output. The other helpers split that output into screens or build common command lists.
 */
using System.Diagnostics;

/// <summary>Runs the built game as a player does: typed lines in, what it prints out.</summary>
static class Game
{
    /// <summary>
    /// A fresh temp path for each call keeps runs from sharing PlayerPrefs; the file does not exist
    /// yet, so the game starts with no keys.
    /// </summary>
    public static string NewSave() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    public static string Play(string save, params string[] lines) => PlayWithNoFill(save, "", lines);

    public static string PlayWithNoFill(string save, string noAdFill, params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["PLAYERPREFS_FILE"] = save;
        start.Environment["NO_AD_FILL"] = noAdFill;
        using Process game = Process.Start(start);
        game.StandardInput.Write(string.Join("\n", lines) + "\n");
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output;
    }

    /// <summary>What each `show` printed, in order.</summary>
    public static string[] Screens(string output) => output.Split("screen: ").Skip(1).ToArray();

    /// <summary>
    /// n occurrences split the text into n + 1 pieces, so two "[Model]" lines count 2.
    /// </summary>
    public static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>From the main menu into a level of a mission.</summary>
    public static string[] StartLevel(string mission, int level, params string[] then) => new[]
    {
        "MainUIController.PlayClicked", "MissionSelectionUI.MissionClicked " + mission, "wait 0.2",
        "LevelSelectionUI.LevelClicked " + level, "wait 0.5",
    }.Concat(then).ToArray();

    public static string[] Kills(int count) => Enumerable.Repeat("InGameController.ZombiesKilled", count).ToArray();
}
