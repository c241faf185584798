/*
 * Sound counts as on while the Voice pref is 1 or unset.
 */
using UnityEngine;

public class Voice
{
    private const string KEY_VOICE = "Voice";

    public static bool GetVoice()
    {
        return PlayerPrefs.GetInt(KEY_VOICE, 1) == 1;
    }
}
