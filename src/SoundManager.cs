using UnityEngine;

/// <summary>
/// The player's sound setting, saved under "Sound" as 1 (on) or 0 (off); sound is on until turned off.
/// </summary>
public static class SoundManager
{
    public static bool isSoundOn()
    {
        return PlayerPrefs.GetInt("Sound", 1) == 1;
    }
}
