// Stand-in for what the UIScene file and the screens' prefabs held beyond their objects: the prefab
// assets that screens' inspector fields point at (blank placeholders, as Resources gives for missing
// prefabs, so a clone gets the component the code asks it for), the fields that point at another
// screen's object or at a part of their own, the parts that sit inside a screen's panels, the
// toggles' groups and onChange targets, and the buttons (the lobby's, for screens that no script
// opens, the castle's guardian slots and the bar's back) with what their onClick called.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    // "Type.field[:Component]": a GameObject field that holds a prefab (holding the component, with its arrays).
    static readonly string[] Prefabs = { "AchievementUI._slotRes", "CastleBattleUI._historySlotRes:TownBattleDefenceSlotUI", "EventUI._eventSlotRes",
        "FollowFriendUI._answerWaitSlotUIRes:AnswerWaitFriendSlotUI", "FollowFriendUI._serchFriendSlotUIRes:SearchFriendSlotUI",
        "FriendUI._friendSlotRes:FriendUI+FriendSlot", "GuildSupportUI._slotRes:GuildSupportSlotUI", "HelpUI.pref_ListItem_MainTap", "HelpUI.pref_ListItem_SubTap", "MailUI._mailSlotRes",
        "ShopUI._slotPrefab", "ShopUIPresentPanel._slotUI", "SomeoneHeroInfo._slotPrefabs:SomeOneHeroCard" };

    // "Type.field Other": a GameObject field that is the object of the screen Other.
    static readonly string[] Links = { "ShopUI._presentFriendList ShopUIPresentPanel", "PictureBookUI._assessmentPanel AssessmentUI" };

    // "Type.field": a field of one of the game's component types, a child of the screen holding it.
    static readonly string[] Parts = { "HelpUI.downloadSprite_HelpImage", "TownBattleUI._townObjectHpBar", "TownBattleUI._accessorySkillButton" };

    // "Type.toggles [Handler]": an array of toggles in one group whose onChange calls Type.Handler, or
    // Type.OnClickTab1..n.
    static readonly string[] Tabs = { "ShopUI._toggles", "MailUI._sortToggles OnClickSort", "AchievementUI._tabToggles OnClickTab",
        "TownObjectInfoUI._tabToggle OnSelectTab", "TownObjectPlacementUI._toggle OnToggleClick",
        "GuardianUI._guardianTab OnClickTab" };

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
        // The present panel lays its friend slots out through its list's table; a slot names the friend in Label_User_NickName.
        ShopUIPresentPanel present = Find<ShopUIPresentPanel>();
        present._friendListPanel.AddComponent<UITable>();
        Add<UILabel>("Label_User_NickName", present._slotUI.transform);
        GuildSupportSlotUI support = Find<GuildSupportUI>()._slotRes.GetComponent<GuildSupportSlotUI>();
        foreach (string f in new[] { "_mainHero", "_dispatchHero1", "_dispatchHero2" })
        {
            GuildSupportSlotPortraitUI portrait = Add<GuildSupportSlotPortraitUI>(f, support.transform);
            typeof(GuildSupportSlotUI).GetField(f).SetValue(support, portrait);
            Engine.Wire(portrait);
            UIButtonMessage discard = portrait._discardButton.AddComponent<UIButtonMessage>();
            discard.target = portrait.gameObject;
            discard.functionName = "OnClickDiscard";
        }
        // The member list made its pool in Awake, before its slot prefab was set: it makes it again once the scene is built.
        GuildBattleMemberListUI members = Find<GuildBattleMemberListUI>();
        foreach (Transform t in new System.Collections.Generic.List<Transform>(members.listRoot.transform.Cast<Transform>()))
            UnityEngine.Object.DestroyImmediate(t.gameObject);
        SetPrefab(members, typeof(GuildBattleMemberListUI).GetField("listSlot"), null);
        members.listSlot.AddComponent<UIDragCamera>();
        FillArrays(members.listSlot.AddComponent<GuildBattleMemberSlot>(), members.listSlot.transform);
        Engine.Post(members.CreateListSlot);
        // The building icons, in HeroInven.PlacementEnum's order: the town table's IconID of each building type.
        Find<HeroTeamUI>()._buildingImgs = new[] { "", "town_tree", "town_mine", "town_skin", "town_magic", "town_forge", "town_castle" };
        foreach (GameObject castle in Find<GuildBattleUI>().castleList) FillArrays(castle.AddComponent<GuildBattleCastleUI>(), castle.transform);
        Panel(Find<GuildBattleUI>(), "panel_battle_state_request", false, "static_label_request_ing", "static_label_requset_ing_explain");
        Panel(Find<TutorialUI>(), "_uiObj", false, "_labelTitle", "_labelDialogue");
        Panel(Find<BigSizeEventPopupUI>(), "_uiObj", false, "_label_Name", "_label_Cost");
        Panel(Find<GuildMainUI>(), "_uiObj", true, "_guildTable", "_label_NoGuild");
        MessageBoxUI box = Find<MessageBoxUI>();
        Panel(box, "_priceObj", true, "_spritePriceIcon", "_labelPrice");
        Panel(box, "_btnOk", true, "_labelOkButton");
        Panel(box, "_btnClose", true, "_labelCloseButton");
        TownBattleResultUI result = Find<TownBattleResultUI>();
        Panel(result, "_townBattleObj", true, "_label_Trophy");
        Panel(result, "_missionObj", false, "_label_MissionPoint", "_label_TotalMissionPoint");
        foreach (UILabel l in result._label_GetPoint) l.transform.SetParent(result._townBattleObj.transform, false);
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
        foreach (string p in Parts)
        {
            string[] tf = p.Split('.');
            Component c = Live(tf[0]);
            FieldInfo f = c.GetType().GetField(tf[1]);
            f.SetValue(c, Add(f.FieldType, tf[1], c.transform));
        }
        foreach (GuardianSlotUI slot in Find<TownCastleInfoUI>()._guardianSlots)
            slot.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(slot, "OnGuardianSlotClick"));
        // The lobby's buttons that open a screen straight from the inspector.
        Transform lobby = Find<MainLobbyUI>().transform;
        Add<UIButton>("MailButton", lobby).onClick.Add(new EventDelegate(Find<MailUI>().Show));
        Add<UIButton>("ChatButton", lobby).onClick.Add(new EventDelegate(Find<ChattingUI>().Show));
        HelpEnableObject help = Add<HelpEnableObject>("HelpButton", lobby);
        help.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(help.PlayView));
        Find<TopInfoUI>()._button_BackButton.onClick.Add(new EventDelegate(Find<TopInfoUI>().OnBackButtonClick));
    }

    static Component Live(string type) { return (Component)UnityEngine.Object.FindObjectOfType(typeof(Main).Assembly.GetType(type)); }
}
