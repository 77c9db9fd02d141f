// Stand-in for what the UIScene file held for the lobby's and the options screen's parts: the options'
// toggle groups and the handlers their onChange called in the inspector, the parts inside their windows,
// message boxes and credits, and the prefabs these screens clone.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    static void StartScreens()
    {
        SetPrefab(Find<LootedHistoryUI>(), typeof(LootedHistoryUI).GetField("_slotRes"), typeof(TownBattleDefenceSlotUI));
        MainLobbyUI l = Find<MainLobbyUI>();
        On(new[] { l.tgl_shop, l.tgl_castle, l._subMenuToggle }, 0, l.OnClickToggleShop, l.OnClickToggleCastle, l.OnSubMenuToggle);
        // The hero places are the lobby map's (CH_Position_Group), which this scene cannot point at,
        // so the field is left empty once the wiring has run.
        Engine.Post(() => l._ch_Position_Group = null);
        GameOptionsUI o = Find<GameOptionsUI>();
        UIToggle[] tab = o._toggleMainOptions, gfx = o._toggleOptionGraphic, fps = o._toggleOptionFrame, type = o._toggleOptionType;
        On(tab, 21, o.OnClickGameOption, o.OnClickInfoOption);
        On(gfx, 22, o.OnClickedQualityLow, o.OnClickedQualityMedium, o.OnClickedQualityHigh);
        On(fps, 23, o.OnClickedTargetFpsLow, o.OnClickedTargetFpsMedium, o.OnClickedTargetFpsHigh);
        On(type, 0, o.OnClickedBGMTurnOnOff, o.OnClickedSoundTurnOnOff, o.OnClickedScreenTurnOnOff, o.OnClickedAlertEndBattleOnOff);
        Into(o._windowMainOptions[0], o, "_toggleOptionGraphic _toggleOptionFrame _toggleOptionType labels_Graphic_Option labels_Frame_Option label_Graphic " +
            "label_Frame label_Bgm label_EffectSound label_ScreenOff label_EndBattle label_PushAllam label_Bgm_OnOff label_SoundEffecf_OnOff " +
            "label_Screen_OnOff label_Vibrate_OnOff label_PushAllam_OnOff sprite_push_on sprite_push_off label_Country label_CountryChage " +
            "label_Language label_LanguageChange label_playerLanguage _countryIcon _btnCountrySet");
        Into(o._windowMainOptions[1], o, "label_Qna lable_Stove label_Version label_Google label_GameNews label_Guide label_Cafe label_Staff " +
            "label_ScenarioTutorial label_Unsubscribe label_Logout label_PlayerID Obj_StoveRegister _btnCoupon");
        Into(o.Obj_StoveRegister, o, "label_StoveRegister");
        Into(o._btnCoupon.gameObject, o, "label_Coupon");
        Into(o._msgBoxObjType[1], o, "lable_MsgBoxCommon_Message lable_MsgBoxCommon_Leftbtn label_MsgBoxCommon_Rightbtn");
        Into(o._msgBoxObjType[2], o, "lable_MsgBoxCountry_Title lable_MsgBoxCountry_Btn table_Country draggableCam_Country");
        Into(o._msgBoxObjType[3], o, "lable_MsgBoxOnebtn_Message label_MsgBoxOnebtn_Btn");
        Into(o.obj_credit, o, "table_Staff");
        o.obj_credit.SetActive(false);
        SetPrefab(o, typeof(GameOptionsUI).GetField("pref_StaffObj"), typeof(GameOptionSlotStaff));
        SetPrefab(o, typeof(GameOptionsUI).GetField("pref_CountryObj"), typeof(GameOptionSlotRegion));
        GameOptionSlotRegion region = o.pref_CountryObj.GetComponent<GameOptionSlotRegion>();
        region._toggleSlot.group = 24;
        region._toggleSlot.onChange.Add(new EventDelegate(region, "OnClickSlot"));
    }

    // Toggles of a group (0: none), the i-th calling the i-th handler when it changes.
    static void On(UIToggle[] toggles, int group, params EventDelegate.Callback[] handlers)
    {
        for (int i = 0; i < handlers.Length; i++)
        {
            toggles[i].group = group;
            toggles[i].onChange.Add(new EventDelegate(handlers[i]));
        }
    }

    // Moves the owner's parts (fields, or each element of array fields) inside the panel, as the scene held them.
    static void Into(GameObject panel, Component owner, string parts)
    {
        foreach (string part in parts.Split(' '))
        {
            object v = owner.GetType().GetField(part).GetValue(owner);
            foreach (object x in v is System.Array a ? a : new[] { v })
                (x is GameObject g ? g.transform : ((Component)x).transform).SetParent(panel.transform, false);
        }
    }
}
