// Stand-in for the in-game community page SDK: it only logs.
using UnityEngine;

public class GLink
{
    static GLink instance = new GLink();

    public static GLink sharedInstance() { return instance; }

    public void executeHome() { Debug.Log("[GLink] executeHome"); }
    public void executeNotice() { Debug.Log("[GLink] executeNotice"); }
}
