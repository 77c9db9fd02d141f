// Stand-in for the ad/attribution tracking SDK: it only logs.
using UnityEngine;

public static class Partytrack
{
    /// <summary>
    /// These calls only log here; the real SDK reports to its tracking service.
    /// </summary>
    public static void start(int appId, string appKey) { Debug.Log("[Partytrack] start " + appId); }
    public static void openDebugInfo() { Debug.Log("[Partytrack] openDebugInfo"); }
    public static void sendEvent(int eventId) { Debug.Log("[Partytrack] sendEvent " + eventId); }
    public static void sendPayment(string itemName, float itemNum, string currency, double price) { Debug.Log("[Partytrack] sendPayment " + itemName + " " + price + " " + currency); }
}
