// Stand-in for the RenveVan ad analytics SDK, which is not rebuilt here: it logs each ad event
// and keeps it for the host and tests to read.
using System.Collections.Generic;
using UnityEngine;

public class RenveVanHelper
{
    public enum ADS_FAILED
    {
        None,
        Cooldown,
        NetworkNotReachable,
        NotReady,
        UserCancel,
    }

    public static List<(string adsName, int action, int source, ADS_FAILED failed)> Tracked = new List<(string, int, int, ADS_FAILED)>();

    public static void TrackADS(string adsName, int action, int source, ADS_FAILED failed)
    {
        Debug.Log("RenveVanHelper: " + adsName + " action " + action + " source " + source + " " + failed);
        Tracked.Add((adsName, action, source, failed));
    }
}
