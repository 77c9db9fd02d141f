// Stand-in for the NGUI widget library: UICamera, which turns a player's touch into NGUI's messages
// (here the Player's clicks, through UICamera.Click), and RealTime, NGUI's unscaled clock.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Sends funcName to every component of go, as NGUI's UICamera.Notify does.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // A touch on go: press, release, then click. The components answer (UIButton runs onClick when
    // enabled, UIEventListener its onClick, UIToggle flips, UIButtonMessage sends its function, and
    // the game's own OnClick handlers run).
    public static void Click(GameObject go)
    {
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
    }
}

public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
