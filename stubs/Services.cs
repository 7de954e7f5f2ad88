// Plain stand-ins for the analytics service (FlurryAndroid) and the ad service (AddMobController):
// each prints what it is asked to do; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool reportLocation, bool reportCrashes) { Console.WriteLine("[analytics] session started"); }
    public static void setLogEnabled(bool enabled) { }
    public static void logEvent(string eventName, Dictionary<string, string> parameters)
    {
        Console.WriteLine("[analytics] " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}

public class AddMobController
{
    public static readonly AddMobController Instance = new AddMobController();
    public void CreateTopCenterBanner() { Console.WriteLine("[ads] banner created at top center"); }
    public void CreateBottomCenterBanner() { Console.WriteLine("[ads] banner created at bottom center"); }
    public void DestroyBanner() { Console.WriteLine("[ads] banner destroyed"); }
}
