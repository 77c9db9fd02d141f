// Stand-in for what the UIScene file and the screens' prefabs held beyond their objects: the prefab
// assets that screens' inspector fields point at (blank placeholders, as Resources gives for missing
// prefabs, so a clone gets the component the code asks it for), the fields that point at another
// screen's object, the message box's and the event links' parts inside their objects, the toggles'
// groups and onChange targets, and the lobby's buttons for screens that no script opens.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    // "Type.field[:Component]": a GameObject field that holds a prefab (holding the component, with its arrays).
    static readonly string[] Prefabs = { "AchievementUI._slotRes", "EventUI._eventSlotRes",
        "FollowFriendUI._answerWaitSlotUIRes:AnswerWaitFriendSlotUI", "FollowFriendUI._serchFriendSlotUIRes:SearchFriendSlotUI",
        "FriendUI._friendSlotRes:FriendUI+FriendSlot", "HelpUI.pref_ListItem_MainTap", "HelpUI.pref_ListItem_SubTap", "MailUI._mailSlotRes",
        "ShopUI._slotPrefab", "ShopUIPresentPanel._slotUI" };

    // "Type.field Other": a GameObject field that is the object of the screen Other.
    static readonly string[] Links = { "ShopUI._presentFriendList ShopUIPresentPanel" };

    // "Type.toggles [Handler]": an array of toggles in one group whose onChange calls Type.Handler, or
    // Type.OnClickTab1..n.
    static readonly string[] Tabs = { "ShopUI._toggles", "MailUI._sortToggles OnClickSort", "AchievementUI._tabToggles OnClickTab" };

    static void ScreenParts()
    {
        foreach (string p in Prefabs)
        {
            string[] tf = p.Split('.', ':');
            Component c = Live(tf[0]);
            SetPrefab(c, c.GetType().GetField(tf[1]), tf.Length > 2 ? typeof(Main).Assembly.GetType(tf[2]) : null);
        }
        foreach (string p in Links)
        {
            string[] tf = p.Split('.', ' ');
            Component c = Live(tf[0]);
            FieldInfo f = c.GetType().GetField(tf[1]);
            UnityEngine.Object.DestroyImmediate((GameObject)f.GetValue(c));
            f.SetValue(c, Live(tf[2]).gameObject);
        }
        MessageBoxUI box = Find<MessageBoxUI>();
        Panel(box, "_priceObj", true, "_spritePriceIcon", "_labelPrice");
        Panel(box, "_btnOk", true, "_labelOkButton");
        Panel(box, "_btnClose", true, "_labelCloseButton");
        EventLinkUI links = Find<EventLinkUI>();
        for (int i = 0; i < links._linkObj.Length; i++) links._sprite_Link[i].transform.SetParent(links._linkObj[i].transform, false);
        foreach (string p in Tabs)
        {
            string[] tf = p.Split('.', ' ');
            MonoBehaviour c = (MonoBehaviour)Live(tf[0]);
            UIToggle[] toggles = (UIToggle[])c.GetType().GetField(tf[1]).GetValue(c);
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].group = 100 + Array.IndexOf(Tabs, p);
                EventDelegate.Add(toggles[i].onChange, new EventDelegate(c, tf.Length > 2 ? tf[2] : "OnClickTab" + (i + 1)));
            }
        }
        HelpUI helpUI = Find<HelpUI>();
        helpUI.downloadSprite_HelpImage = Add<DownloadSprite>("downloadSprite_HelpImage", helpUI.transform);
        // The lobby's buttons that open a screen straight from the inspector.
        Transform lobby = Find<MainLobbyUI>().transform;
        Add<UIButton>("MailButton", lobby).onClick.Add(new EventDelegate(Find<MailUI>().Show));
        HelpEnableObject help = Add<HelpEnableObject>("HelpButton", lobby);
        help.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(help.PlayView));
    }

    static Component Live(string type) { return (Component)UnityEngine.Object.FindObjectOfType(typeof(Main).Assembly.GetType(type)); }
}
