/*
 * Static helpers that pass interstitial requests to WJUtils, load and play a sound clip at the
 * origin, and read the audit-package flag from GameSetting.
 */
using UnityEngine;

public class Common
{
    public static void ShowInterstitial()
    {
        WJUtils.ShowInterstitial();
    }

    /// <summary> "SFX:button" plays the clip SFX/button. </summary>
    public static void PlaySoundEffect(string soundKey)
    {
        AudioClip clip = Resources.Load<AudioClip>(soundKey.Replace(':', '/'));
        AudioSource.PlayClipAtPoint(clip, Vector3.zero);
    }

    public static bool IsAuditPackage()
    {
        return GameSetting.IsAuditPackage;
    }
}
