// Stand-in for the battle maps' scene files (their art is not shipped): what each map holds for the
// code that runs on it. Adventure and tower maps: the heroes' "StartPos", "Step1", "Step2" whose
// children are the monsters' places, "BossPos" in the last step and a warp zone at the end of each
// step but the last. The raid map: "MainCamPos", "PartyPos0..4", "BossPos". "PVP_3" (arena, team
// battle, skill test): the arena's start zones, "TeamPos0..2"/"EnemyPos0..2" and the skill test's places
// (its hero's start, and "SkillTest" at the origin, which holds its hero and its dummies' places
// "SkillTestEnemyPos0..2").
// The test scenes ("MapTestScene", "TestScene") hold their main object (and the map its ground).
// Also what the battle's screens held in the UI scene: the prefabs they point at (LinkObjects' and the
// slot lists'; loaded blank prefabs, each holding its component with its arrays where the code reads
// them at once), their own sub-slots, the shard panel inside the adventure lobby and the handlers
// that its tabs and the team reward list's tabs called with themselves.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    static void RegisterBattle()
    {
        for (int area = 1; area <= 6; area++) Engine.RegisterScene("adv_map_" + area, QuestMap);
        Engine.RegisterScene("tower_scene01", QuestMap);
        Engine.RegisterScene("raid_scene01", RaidMap);
        Engine.RegisterScene("PVP_3", PvpMap);
        // The developers' test scenes: a map walked by clicks under an orbiting camera, and a frame counter.
        Engine.RegisterScene("MapTestScene", () => { BattleMap(); Add<BoxCollider>("Ground").size = new Vector3(100, 0, 100); Add<MotionBlur>("MotionBlur"); Add<MapTestSceneMain>("MapTestSceneMain"); });
        Engine.RegisterScene("TestScene", () => Add<TestScene>("TestScene"));
    }

    // "Type.field[:Component]": a GameObject field that holds a prefab.
    static readonly string[] BattlePrefabs = { "StageDataPanel.obj_stage_list_slot:AdvStageSllot",
        "AdvFriendListUI._advFriendSlotUIRes:AdvFriendSlotUI", "AdvReadyUI.obj_monster_list_slot", "AdvReadyUI.obj_reward_item_list_slot",
        "AdvReadyUI._portionPrefab", "AdvQuestUI._prefabGuildBuffUI:GuildBuffToolTip", "ChallengeTowerUI._slotObj:ChallengeSlot", "ChallengeTowerUI._towerBottomObj",
        "ChallengeTowerUI._towerTopObj", "ChallengeTowerReady._heroCardPrefabs", "BossRaidReadyUI._heroCardPrefabs", "PvpTeamBattleUI._prefabBuffToolTip:BattleBuffToolTip",
        "PvpTeamBattleUI._prefabGuildBuffUI:GuildBuffToolTip", "PvpTeamRewardList._itemPrefab:PvpTeamRewardListItem" };

    // "Type.field": a field of one of the game's component types that each instance's own child held.
    static readonly string[] BattleParts = { "AdvQuestUI._accessorySkillButton", "PvpTeamHeroSlot._heroAccSkillSlot",
        "PvpTeamHeroSlot._heroEquipWeaponSlot", "PvpTeamHeroSlot._heroEquipArmorSlot", "PvpTeamHeroSlot._heroEquipAccessorySlot", "PvpTeamRankUI._myRankSlot",
        "PvpArenaBattleUI._accessorySkillButton", "PvpArenaBattleUI._arenaBattleRankListPlayer", "AdvQuestResultUI._result_Tip_UI",
        "AdvQuestTipUI._detailTipUI", "AdvQuestDetailTipUI._label_Tip_Image" };

    static void BattleScreens()
    {
        LinkObjects links = Find<LinkObjects>();
        foreach (FieldInfo f in typeof(LinkObjects).GetFields())
            if (f.FieldType == typeof(GameObject)) SetPrefab(links, f, null);
        foreach (string p in BattlePrefabs)
        {
            string[] tf = p.Split('.', ':');
            Component c = (Component)Object.FindObjectOfType(typeof(Main).Assembly.GetType(tf[0]));
            SetPrefab(c, c.GetType().GetField(tf[1]), tf.Length > 2 ? typeof(Main).Assembly.GetType(tf[2]) : null);
        }
        foreach (string p in BattleParts)
        {
            string[] tf = p.Split('.');
            FieldInfo f = typeof(Main).Assembly.GetType(tf[0]).GetField(tf[1]);
            foreach (Component c in Object.FindObjectsOfType(f.DeclaringType)) f.SetValue(c, Add(f.FieldType, f.Name, c.transform));
        }
        // A team battle or party hero slot's enchant label sits on its own backing, which the slot hides at +0.
        foreach (UILabel enchant in Object.FindObjectsOfType<PvpTeamHeroSlot>().Select(s => s._label_Enchant).Concat(Object.FindObjectsOfType<PartyHeroSlot>().Select(s => s._lblEnchant)))
            enchant.transform.SetParent(Place("EnchantBG", 0, 0, enchant.transform.parent).transform, false);
        // A friend slot's "with" toggle picks its friend as the helper.
        AdvFriendSlotUI friendSlot = Find<AdvFriendListUI>()._advFriendSlotUIRes.GetComponent<AdvFriendSlotUI>();
        friendSlot._withButton.onChange.Add(new EventDelegate(friendSlot, "OnToggleClick"));
        // The shard panel is part of the adventure lobby; its area tabs and get buttons pass themselves.
        ShardUI shard = Find<ShardUI>();
        Engine.Wire(shard);
        shard.transform.SetParent(Find<QuestLobbyUI>().transform, false);
        Find<QuestLobbyUI>()._shardPanel = shard._shardPanel;
        for (int i = 0; i < shard._TabArea.Length; i++)
        {
            shard._TabArea[i].name = "Tab_ShardMenu_Group" + i;
            shard._tabAreaName[i].transform.SetParent(shard._TabArea[i].transform, false);
            UIEventListener.Get(shard._TabArea[i]).onClick = shard.OnClickTab;
        }
        foreach (string button in new[] { "GetNormalButton", "GetBossButton" })
            UIEventListener.Get(Place(button, 0, 0, shard._shardPanel.transform)).onClick = shard.OnClickGetMonster;
        // The team battle reward list's tabs: each toggle, by its name, switches the list when it turns on.
        PvpTeamRewardList rewards = Find<PvpTeamRewardList>();
        Engine.Wire(rewards);
        foreach (GameObject list in new[] { rewards._groupRankList, rewards._allRankList }) Place("ViewportDummy", 0, 0, list.transform);
        foreach (FieldInfo f in new[] { "_tab_GroupRank", "_tab_AllRank", "_tab_RankGrade" }.Select(typeof(PvpTeamRewardList).GetField))
        {
            GameObject tab = (GameObject)f.GetValue(rewards);
            tab.name = "T" + f.Name.Substring(2);
            UIToggle toggle = tab.GetComponent<UIToggle>();
            toggle.group = 31;
            toggle.onChange.Add(new EventDelegate(() => { if (toggle.value) rewards.OnClickMenu(tab); }));
        }
        // A party slot reads its number from its name.
        foreach (PartyHeroSlot[] slots in new[] { Find<AdvQuestUI>()._partyHeroSlot, Find<PvpArenaBattleUI>()._partyHeroSlot })
            for (int i = 0; i < slots.Length; i++) slots[i].name = "PartyHeroSlot" + (i + 1);
        // The battle's auto-repeat button, the result's auto-repeat popup and its success, fail and tower fail panels hold their parts.
        Find<AdvQuestUI>()._label_autoRepeatButton.transform.SetParent(Find<AdvQuestUI>()._autoRepeatObj.transform, false);
        AdvQuestResultUI result = Find<AdvQuestResultUI>();
        foreach (UILabel l in new[] { result._staticlabel_Popup_Title, result._staticlabel_popup1, result._staticlabel_popup2, result._staticlabel_popupOk, result._label_autoRepeatCount })
            l.transform.SetParent(result._autoRepeat_Popup.transform, false);
        Into(result._successPanel, result, "_label_Success_Gold _label_Success_GetExp _label_Success_VipGold _label_Success_VipGetExp _label_Success_CurrentArea _buttonLabel_Success_NextArea " +
            "_staticButtonLabel_Ok _staticButtonLabel_Replay _staticButtonLabel_Select_Stage _static_Success_ClearTime _label_Success_ClearTime _label_Success_AccountExp _successHeroSlot _getStar _getStarBG");
        Into(result._failPanel, result, "_label_Fail_Gold _label_Fail_GetExp _label_Fail_VipGold _label_Fail_VipGetExp _label_Fail_EventGold _label_Fail_CurrentArea _buttonLabel_Fail_NextArea " +
            "_staticButtonLabel_Fail_Ok _staticButtonLabel_Fail_Replay _staticButtonLabel_Fail_Select_Stage _failHeroSlot _result_Tip_UI");
        Into(result._challengeFailButtonObj, result, "_label_challenge_Fail_OK _label_challenge_Fail_TowerUI _label_challenge_Fail_ReadyUI");
        result._result_Tip_UI._detailTipUI.gameObject.SetActive(false); // the fail tip's details popup, opened by a click on the tip
        // The ready screen's reward boxes (inspector-filled [Serializable] parts) and its one group of team toggles.
        AdvReadyUI ready = Find<AdvReadyUI>();
        ready.first_clear_reward = (AdvReadyUI.FirstClearReward)Element(ready.transform, typeof(AdvReadyUI.FirstClearReward), "first_clear_reward");
        ready.repeat_clear_reward = (AdvReadyUI.RepeatClearReward)Element(ready.transform, typeof(AdvReadyUI.RepeatClearReward), "repeat_clear_reward");
        foreach (UIToggle t in ready._advTeamSelect) t.group = 32;
        // The dropped coin's prefab holds its drop clip (playing from the start, as its default clip) and its get clip.
        Animation coin = Resources.Load<InstantCoin>("Resources/Arts/Effect/Instant_Coin/Instant_Coin")._animation;
        foreach (string clip in new[] { "get", "drop" }) coin.AddClip(new AnimationClip { name = clip }, clip);
        coin.Play("drop");
    }

    static void SetPrefab(Component owner, FieldInfo f, System.Type component)
    {
        Object.DestroyImmediate((GameObject)f.GetValue(owner));
        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + owner.GetType().Name + "." + f.Name);
        if (component != null) FillArrays(prefab.GetComponent(component), prefab.transform);
        f.SetValue(owner, prefab);
    }

    // Every battle map: its camera (BattleManager and PlayerManager live in UIScene: the lobby reads them).
    static void BattleMap()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
    }

    static GameObject Place(string name, float x, float z, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, 0, z);
        return g;
    }

    static void QuestMap()
    {
        BattleMap();
        Place("StartPos", 0, 0);
        for (int step = 1; step <= 2; step++)
        {
            Transform s = Place("Step" + step, 0, 14 * step - 8).transform;
            for (int i = 0; i < 3; i++) Place("MonsterPos" + i, 2 * i - 2, 4, s);
            if (step == 2) { Place("BossPos", 0, 6, s); continue; }
            WarpZone warp = Add<WarpZone>("WarpZone" + step);
            warp.transform.localPosition = new Vector3(0, 0, 14 * step - 1);
            warp._step = step;
            warp._warpRange = 2;
        }
    }

    static void RaidMap()
    {
        BattleMap();
        Place("MainCamPos", 0, -8);
        for (int i = 0; i < 5; i++) Place("PartyPos" + i, 2 * i - 4, 0);
        Place("BossPos", 0, 8);
    }

    static void PvpMap()
    {
        BattleMap();
        PvpArenaPositionInfo arena = Add<PvpArenaPositionInfo>("PvpArenaPositionInfo");
        arena.StartPosition = new GameObject[4];
        for (int i = 0; i < 4; i++) arena.StartPosition[i] = Place("StartZone" + i, i % 2 == 0 ? -10 : 10, i < 2 ? -10 : 10, arena.transform);
        for (int i = 0; i < 3; i++) { Place("TeamPos" + i, 2 * i - 2, -6); Place("EnemyPos" + i, 2 * i - 2, 6); }
        Place("PvpTeamStartPos_2", 0, -6);
        Place("Summon_Position_0", 0, -6);
        Transform skillTest = Place("SkillTest", 0, 0).transform;
        for (int i = 0; i < 3; i++) Place("SkillTestEnemyPos" + i, 2 * i - 2, -2, skillTest);
    }
}
