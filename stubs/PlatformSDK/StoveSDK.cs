// Stand-in for the platform SDK (sign-in, billing, launcher UI). Every invoke is answered through the
// registered listener, on the main thread in a later frame, with the JSON the game's listener reads.
// The answers come from sdk-settings.json beside the program (GAME_SERVER_PORT overrides server_port).
// A purchase is never paid: it answers PurchaseReturnCode, which only a test may change.
// The CDN is the folder cdn_aos names under the source tree (a file:// address): the bundle list and bundles.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class StoveSDK
{
    public enum StoveAPI { INITIALIZE, CONFIGINFO, LOGIN, AUTO_GUEST_LOGIN, SETCHARACTER, LOGOUT, UNREGISTER, GETPUSHINFO, SETPUSHINFO, GETGAMEACCESSTOKEN, GETMARKETITEMLIST, PURCHASE, LAUNCHUI }

    // Values apart from the launcher pages the game opens by number (2, 4, 5, 6, 11).
    public enum StoveLaunchUI { EVENT = 1, POPUPNOTICE_AUTO = 3, EXITPOPUP = 7 }

    public interface IStoveSDKListener
    {
        void OnStoveSDKListener(string result);
    }

    public static Dictionary<string, object> Settings = LoadSettings();
    public static int PurchaseReturnCode = 1;

    static IStoveSDKListener listener;
    static bool pushActive = true;
    static int orderNo;

    static Dictionary<string, object> LoadSettings()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "sdk-settings.json");
        Dictionary<string, object> s = (Dictionary<string, object>)StoveMiniJSON.Json.Deserialize(File.ReadAllText(path));
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        if (!string.IsNullOrEmpty(port)) s["server_port"] = long.Parse(port);
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, (string)s["cdn_aos"]))) { s["cdn_aos"] = new Uri(Path.Combine(d.FullName, (string)s["cdn_aos"])).AbsoluteUri; break; }
        return s;
    }

    public static void addListener(IStoveSDKListener l) { listener = l; }

    public static bool getAutologinStatus() { return true; }

    public static void invoke(StoveAPI api, string jsonParams = null)
    {
        Debug.Log("[StoveSDK] " + api + " " + jsonParams);
        Dictionary<string, object> p = (jsonParams != null ? StoveMiniJSON.Json.Deserialize(jsonParams) : null) as Dictionary<string, object> ?? new Dictionary<string, object>();
        Dictionary<string, object> r = new Dictionary<string, object>();
        r["api_id"] = (int)api;
        r["return_code"] = 0;
        switch (api)
        {
            case StoveAPI.CONFIGINFO:
                r["config_info"] = new Dictionary<string, object> { { "server_ip", Settings["server_ip"] }, { "server_port", Settings["server_port"] }, { "cdn_aos", Settings["cdn_aos"] } };
                break;
            case StoveAPI.LOGIN:
                r["login_info"] = new Dictionary<string, object> { { "member_no", Settings["member_no"] }, { "member_id", Settings["member_id"] }, { "nickname", Settings["nickname"] }, { "account_type", Settings["account_type"] }, { "game_access_token", Settings["game_access_token"] } };
                break;
            case StoveAPI.GETGAMEACCESSTOKEN:
                r["game_access_token"] = Settings["game_access_token"];
                break;
            case StoveAPI.SETPUSHINFO:
                if (p.ContainsKey("is_active")) pushActive = Convert.ToBoolean(p["is_active"]);
                break;
            case StoveAPI.GETPUSHINFO:
                r["is_active"] = pushActive;
                break;
            case StoveAPI.GETMARKETITEMLIST:
                r["item_list"] = new List<object>();
                break;
            case StoveAPI.PURCHASE:
                r["return_code"] = PurchaseReturnCode;
                r["order_id"] = PurchaseReturnCode == 0 ? "order-" + (++orderNo) : "";
                break;
            case StoveAPI.LAUNCHUI:
                // The page is shown and closed by the player.
                r["ui_num"] = p.ContainsKey("ui_num") ? p["ui_num"] : 0;
                r["return_message"] = "closed";
                break;
        }
        string result = StoveMiniJSON.Json.Serialize(r);
        Engine.Post(() => { if (listener != null) listener.OnStoveSDKListener(result); });
    }
}
