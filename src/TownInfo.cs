/*
 * Keeps the latest server replies about the player's town in public fields that other screens read
 * directly. Start registers one handler per packet type; each handler replaces its field with the
 * reply and sometimes refreshes an open screen. Upgrade, instant-finish and cancel replies lead to
 * a fresh town info request on success, or a localized error message on failure. The load methods
 * switch scenes through LoadingUI, and some pass a callback that opens a particular screen.
 */
using UnityEngine;

/// <summary>
/// The player's town as the server last sent it (buildings, shield, town battle grade, attacks on
/// it, guardians), and the trips back from a battle map to the lobby or the castle. The first town
/// info after the lobby bridge opens the main lobby.
/// </summary>
public class TownInfo : MonoBehaviour
{
    public static TownInfo Instance = null;

    public S2C_Town_Info TownInfoData = null;
    public S2C_Town_Battle_Info TownBattleInfoData = new S2C_Town_Battle_Info();
    public S2C_Town_Check_Attck TownCheckUnderAttack = new S2C_Town_Check_Attck();
    public S2C_Town_Battle_History TownBattleHistory = new S2C_Town_Battle_History();
    public S2C_Town_Battle_SomeoneHero TownBattleSomeoneHero = null;
    public S2C_Guardian_List GuardianListData = new S2C_Guardian_List();

    /// <summary>The guardian just opened by an upgrade, for its "new" mark; 0 when none.</summary>
    public int save_open_guardian_uid = 0;

    /// <summary>
    /// True until the first Town_Info reply, so only that first reply opens the main lobby.
    /// </summary>
    bool _isEnterLobby = true;
    /// <summary>
    /// Set by Send_C2S_Town_Battle_History and cleared by the next history reply. A later send
    /// overwrites it before that reply arrives.
    /// </summary>
    bool _isShowBattleHistory = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Replies are handled only after these registrations, which happen in Start and not in
        // Awake.
        PacketManager.Instance.AddPacket(PacketType.Town_Info, Recv_S2C_Town_Info);
        PacketManager.Instance.AddPacket(PacketType.Town_Battle_Info, Recv_S2C_Town_Battle_Info);
        PacketManager.Instance.AddPacket(PacketType.Guardian_List, Recv_S2C_Guardian_List);
        PacketManager.Instance.AddPacket(PacketType.Town_Check_Attck, Recv_S2C_Town_Check_Attck);
        PacketManager.Instance.AddPacket(PacketType.Town_Battle_History, Recv_S2C_Town_Battle_History);
        PacketManager.Instance.AddPacket(PacketType.Town_Object_Update, Recv_S2C_Town_Object_Update);
        PacketManager.Instance.AddPacket(PacketType.Town_Object_Upgrade_Normal, Recv_S2C_UpgradeTownObject);
        PacketManager.Instance.AddPacket(PacketType.Town_Object_Upgrade_Cash, Recv_S2C_ImmediateUpgradeTownObject);
        PacketManager.Instance.AddPacket(PacketType.Town_Object_Upgrade_Cancel, Recv_S2C_TownObjectUpgradeCancel);
        PacketManager.Instance.AddPacket(PacketType.Town_Battle_SomeoneHero, Recv_S2C_Town_Battle_SomeoneHero);
    }

    void OnDestroy()
    {
        // Another TownInfo that has since taken Instance is left in place.
        if (Instance == this)
            Instance = null;
    }

    #region Town
    public void Send_C2S_TownInfo()
    {
        PacketManager.SendRequest(new C2S_Town_Info(), PacketType.Town_Info);
    }

    void Recv_S2C_Town_Info(CPacket packet)
    {
        // The whole town is replaced, so any TownObjectInfo held elsewhere is now an old copy.
        // That is why the open screens below look their building up again by uid.
        TownInfoData = packet.GetBsonPacket<S2C_Town_Info>();

        // An open building screen follows its building's new data.
        if (TownObjectInfoUI.Instance != null && TownObjectInfoUI.Instance.gameObject.activeSelf && GetTownObject(TownObjectInfoUI.Instance._info.uid) != null)
            TownObjectInfoUI.Instance.UpdateInfo(GetTownObject(TownObjectInfoUI.Instance._info.uid));
        // The castle screen gets the new TownObjectInfo object, not merged data. If its uid is no
        // longer in the town, the screen keeps the old copy and is not redrawn.
        if (TownCastleInfoUI.Instance != null && TownCastleInfoUI.Instance.gameObject.activeSelf && GetTownObject(TownCastleInfoUI.Instance._info.uid) != null)
        {
            TownCastleInfoUI.Instance._info = GetTownObject(TownCastleInfoUI.Instance._info.uid);
            TownCastleInfoUI.Instance.UpdateUI();
        }

        if (_isEnterLobby)
        {
            _isEnterLobby = false;
            MainLobbyUI.Instance.isOpenAnimationSet = true;
            MainLobbyUI.Instance.Show();
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
        }
    }

    public TownObjectInfo GetTownObject(int uid)
    {
        // Array.Find returns the first building with that uid, or null when there is none. With no
        // town data yet the method also returns null.
        return TownInfoData == null || TownInfoData.town_objects == null ? null : System.Array.Find(TownInfoData.town_objects, val => val.uid == uid);
    }

    public TownObjectInfo GetTownObjectFromType(TownObjectTypeEnum townObjectType)
    {
        if (TownInfoData == null || TownInfoData.town_objects == null)
            return null;
        // Buildings with no tableData are skipped. The first match by type is returned, so only
        // one building per type is ever found.
        return System.Array.Find(TownInfoData.town_objects, val => val.tableData != null && val.tableData.TownObjectType == townObjectType);
    }

    /// <summary>The uid of the building of that type, 0 when the town has none.</summary>
    public int GetTownObjectUidFromType(TownObjectTypeEnum townObjectType)
    {
        TownObjectInfo info = GetTownObjectFromType(townObjectType);
        return info != null ? info.uid : 0;
    }

    public TownObjectInfo GetCastleTownObjectInfo()
    {
        return GetTownObjectFromType(TownObjectTypeEnum.kCastle);
    }

    /// <summary>The building that makes this item; its save_point is the amount held.</summary>
    public TownObjectInfo GetTownObjectFromMakePoint(int itemID)
    {
        if (TownInfoData == null || TownInfoData.town_objects == null)
            return null;
        // Matches on MakeItem, so an itemID that no building makes gives null.
        return System.Array.Find(TownInfoData.town_objects, val => val.tableData != null && val.tableData.MakeItem == itemID);
    }

    public void Send_C2S_Town_Object_Update()
    {
        PacketManager.SendRequest(new C2S_Town_Object_Update(), PacketType.Town_Object_Update);
    }

    void Recv_S2C_Town_Object_Update(CPacket packet)
    {
        S2C_Town_Object_Update recv = packet.GetBsonPacket<S2C_Town_Object_Update>();
        // Only town_objects is replaced, and only on result 0 with town data already present. Open
        // screens are not redrawn here, and any other result is dropped without a message.
        if (recv.result == 0 && TownInfoData != null)
        {
            TownInfoData.town_objects = recv.town_objects;
        }
    }

    public void Send_C2S_UpgradeTownObject(int uid)
    {
        C2S_UpgradeTownObject send = new C2S_UpgradeTownObject();
        send.uid = uid;
        PacketManager.SendRequest(send, PacketType.Town_Object_Upgrade_Normal);
    }

    void Recv_S2C_UpgradeTownObject(CPacket packet)
    {
        S2C_UpgradeTownObject recv = packet.GetBsonPacket<S2C_UpgradeTownObject>();
        // On success the new building state comes from a full town info request, whose reply
        // redraws any open building screen, plus a user info refresh.
        if ((UpgradeTownObjectResult)recv.result == UpgradeTownObjectResult.kSuccess)
        {
            Send_C2S_TownInfo();
            UserInfo.Instance.SendUserInfo();
        }
        else
        {
            // The error text is found under "UpgradeTownObjectResult." followed by the result's
            // enum name.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("UpgradeTownObjectResult." + ((UpgradeTownObjectResult)recv.result).ToString()));
        }
    }

    // An upgrade finished at once for gems, or cancelled with its price given back.
    void Recv_S2C_ImmediateUpgradeTownObject(CPacket packet)
    {
        // Both replies are read as S2C_UpgradeTownObject. Each casts the result to its own enum
        // only to build the message key.
        UpgradeDone(packet, "ImmediateUpgradeTownObjectResult." + (ImmediateUpgradeTownObjectResult)packet.GetBsonPacket<S2C_UpgradeTownObject>().result);
    }

    void Recv_S2C_TownObjectUpgradeCancel(CPacket packet)
    {
        UpgradeDone(packet, "TownObjectUpgradeCancelResult." + (TownObjectUpgradeCancelResult)packet.GetBsonPacket<S2C_UpgradeTownObject>().result);
    }

    void UpgradeDone(CPacket packet, string resultKey)
    {
        ConnectUI.Instance.Hide();
        // The packet is read again here; 0 counts as success for both reply types. The key is
        // built even on success but used only on failure.
        if (packet.GetBsonPacket<S2C_UpgradeTownObject>().result == 0)
        {
            Send_C2S_TownInfo();
            UserInfo.Instance.SendUserInfo();
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage(resultKey));
        }
    }

    public void Send_C2S_Guardian_List(string userID)
    {
        C2S_Guardian_List send = new C2S_Guardian_List();
        send.user_id = userID;
        PacketManager.SendRequest(send, PacketType.Guardian_List);
    }

    void Recv_S2C_Guardian_List(CPacket packet)
    {
        // TownCastleInfoUI fills its guardian slots from this list in order.
        GuardianListData = packet.GetBsonPacket<S2C_Guardian_List>();

        if (LoginMain.Instance)
        {
            LoginMain.Instance.OnRecvLoginInfo(LoginMain.LoginRecvInfoType.kGuardianInfo);
        }
    }
    #endregion

    #region Town battle
    public void Send_C2S_Town_Battle_Info()
    {
        PacketManager.SendRequest(new C2S_Town_Battle_Info(), PacketType.Town_Battle_Info);
    }

    void Recv_S2C_Town_Battle_Info(CPacket packet)
    {
        TownBattleInfoData = packet.GetBsonPacket<S2C_Town_Battle_Info>();
    }

    public void Send_C2S_CheckUnderAttack()
    {
        PacketManager.SendRequest(new C2S_Town_Check_Attck(), PacketType.Town_Check_Attck);
    }

    void Recv_S2C_Town_Check_Attck(CPacket packet)
    {
        TownCheckUnderAttack = packet.GetBsonPacket<S2C_Town_Check_Attck>();

        // The lobby is checked only while it is open; otherwise the reply is only stored.
        if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeSelf)
        {
            MainLobbyUI.Instance.CheckMyCastleAttack();
        }
    }

    /// <summary>showHistory opens the looted history with the reply.</summary>
    public void Send_C2S_Town_Battle_History(bool showHistory)
    {
        // The flag is kept so that the reply, which carries no request context, knows whether to
        // open LootedHistoryUI.
        _isShowBattleHistory = showHistory;
        PacketManager.SendRequest(new C2S_Town_Battle_History(), PacketType.Town_Battle_History);
    }

    void Recv_S2C_Town_Battle_History(CPacket packet)
    {
        TownBattleHistory = packet.GetBsonPacket<S2C_Town_Battle_History>();

        if (_isShowBattleHistory)
        {
            _isShowBattleHistory = false;
            LootedHistoryUI.Instance.Show();
        }
    }

    void Recv_S2C_Town_Battle_SomeoneHero(CPacket packet)
    {
        TownBattleSomeoneHero = packet.GetBsonPacket<S2C_Town_Battle_SomeoneHero>();
    }
    #endregion

    #region Loading back from a battle map
    public void LoadTownLobby()
    {
        // Every trip back to the town uses the main_lobby_01 scene. The methods below differ only
        // in LoadingUI's state and in the callback passed to LoadSecene.
        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
    }

    public void LoadTownWithHeroManager()
    {
        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby, () => MainLobbyUI.Instance.OnClickHeroManagement());
    }

    public void LoadTownWithAdvLobby()
    {
        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kSelectStage);
    }

    public void LoadTownWithAdvReplay()
    {
        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kSelectStage, () => QuestLobbyUI.Instance.AdvReplay());
    }

    public void LoadTownWithAdvNextPlay()
    {
        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kSelectStage, () => QuestLobbyUI.Instance.NextAdvPlay());
    }

    public void LoadTownWithAdvPrevPlay()
    {
        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kSelectStage, () => QuestLobbyUI.Instance.PrevAdvPlay());
    }

    public void LoadTowerWithCTopTowerUI()
    {
        // This and the next method pass the same callback, which requests challenge info with the
        // QuestLobby type.
        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kSelectStage, () => ChallengeTowerUI.Instance.Send_ChallengeInfo(ChallengeTowerUI.ChallengeInItType.QuestLobby));
    }

    public void LoadTowerWithCtopReadyIU()
    {
        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kSelectStage, () => ChallengeTowerUI.Instance.Send_ChallengeInfo(ChallengeTowerUI.ChallengeInItType.QuestLobby));
    }

    /// <summary>As the lobby's castle button: the town's data first, then the castle map.</summary>
    public void LoadTownWithTownCastle()
    {
        // The three requests go out before the scene load starts. Their replies land in this
        // object's fields through the handlers registered in Start.
        Send_C2S_TownInfo();
        Send_C2S_Town_Battle_Info();
        Send_C2S_Guardian_List(ClientSocket.Instance._loginResult.userID);
        LoadCastleLobby();
    }

    public void LoadCastleLobby()
    {
        LoadingUI.Instance.LoadSecene("castle_lobby", LoadingUI.LoadingUIState.kCastleLobby);
    }

    public void LoadCastleMission()
    {
        // The fight's enemy info closes, as the way back to the PvP mode choice closes it.
        CastleMissionEnemyInfoUI.Instance.Hide();
        // The callback asks CastleLobbyUI for the castle mission info.
        LoadingUI.Instance.LoadSecene("castle_lobby", LoadingUI.LoadingUIState.kCastleLobby, () => CastleLobbyUI.Instance.Send_C2S_Castle_Mission_Info());
    }
    #endregion
}
