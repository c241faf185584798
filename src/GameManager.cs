/*
 * Keeps the most recently awoken GameManager as Instance and shows or hides the WJUtils banner,
 * skipping the show whenever GameData reports no-ads.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowBannerAds()
    {
        if (GameData.GetNoAds())
        {
            return;
        }
        WJUtils.ShowBanner();
    }

    public void HideBannerAds()
    {
        WJUtils.HideBanner();
    }
}
