// Stand-in for the AppsFlyer attribution SDK, which is not rebuilt here: it only keeps whether
// tracking was stopped.
using UnityEngine;

public class AppsFlyerEventHelper
{
    public static bool TrackingStopped = false;

    public static void StopTracking()
    {
        Debug.Log("AppsFlyerEventHelper: tracking stopped");
        TrackingStopped = true;
    }
}
