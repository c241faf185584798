// Stand-in for the event analytics SDK, which is not rebuilt here: it logs each event and keeps
// it for the host and tests to read.
using System.Collections.Generic;
using UnityEngine;

public class EventTrackingHelper
{
    public static List<string> Events = new List<string>();

    public static void TrackEvent(string eventName)
    {
        Debug.Log("EventTrackingHelper: " + eventName);
        Events.Add(eventName);
    }
}
