/*
 * Drives the guild battle screen. It registers network handlers, sends guild battle requests, and
 * turns server replies into panel visibility, labels, castle slots and message boxes. The _state
 * field picks which set of panels UpdateUI shows. The battle, view-mode and start-wait states run
 * a coroutine, once per second, that counts down the shared GuildBattleTownInfo.fight_limit_time
 * and asks for fresh info when it reaches zero. _deployState chooses whose castles are listed;
 * changing it sends a deploy-list request whose reply fills castleList slot by slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleUI : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to wake; later instances leave it as it is.
    /// </summary>
    public static GuildBattleUI Instance;
    
    public GameObject _uiObj;

    public GameObject btn_battle_request;
    public GameObject btn_battle_result;
    public GameObject btn_member_list;
    public GameObject btn_area_change;

    public GameObject panel_member_list;
    public GameObject panel_battle_result;
    public GameObject panel_enemy_info;
    public GameObject panel_battle_state_wait;
    public GameObject panel_battle_state_battle;
    public GameObject panel_battle_state_end;
    public GameObject panel_battle_state_startWait;
    public GameObject panel_battle_state_request;
    public GameObject panel_guild_battle_viewMode;
    
    /// <summary>
    /// One entry per castle slot, each with a GuildBattleCastleUI component.
    /// Recv_S2C_Guild_Battle_Deploy_List fills entry i from server slot i, so there must be at
    /// least as many entries as the server sends slots.
    /// </summary>
    public GameObject[] castleList;

    /// <summary>
    /// Last member list reply, exposed through GuildBattleTownMemberList.
    /// </summary>
    S2C_Guild_Battle_Town_Member_List _guild_battle_town_member_list;
    /// <summary>
    /// Last battle info from the server. The countdown coroutine decrements its fight_limit_time in
    /// place, so every later reader sees the seconds still left, not the value first received.
    /// </summary>
    S2C_Guild_Battle_Town_Info _guild_battle_info;

    public UILabel label_my_battle_count;
    public UILabel label_my_star_count;
    public UILabel label_my_guild_name;
    public UILabel label_enemy_guild_name;
    public UILabel label_battle_time;
    public UILabel label_my_guild_battle_count;
    public UILabel label_my_guild_star_count;
    public UILabel label_enemy_guild_battle_count;
    public UILabel label_enemy_guild_star_count;
    public UILabel static_label_request_ing;
    public UILabel static_label_guild_battle_viewMode;
    public UILabel static_label_guild_battle_explain01;
    public UILabel static_label_guild_battle_explain02;

    public UILabel label_guild_name;
    public UILabel label_guild_ally;

    public UILabel label_wait_my_guild_name;
    public UILabel label_wait_enemy_guild_name;
    public UILabel label_wait_my_star_count;
    public UILabel label_wait_enemy_star_count;
    public UILabel label_wait_limit_time;

    public UILabel static_label_wait_limit_time;
    public UILabel static_label_join_title;
    public UILabel static_label_try_battle_count;
    public UILabel static_label_get_star_count;
    public UILabel static_label_guild_battle_member;

    public UILabel static_label_requset_ing_explain;
    public UILabel static_label_guild_battle_menu_request;
    public UILabel static_label_guild_battle_request_end;
    public UILabel static_label_guild_battle_menu_wait;
    public UILabel static_label_guild_battle_request;
    public UILabel static_label_guild_battle_history;

    /// <summary>
    /// Chooses the branch UpdateUI takes. Nothing in this class assigns it, so whoever sets it must
    /// call UpdateUI or Show afterwards for the view to follow.
    /// </summary>
    public GuildBattleState _state;
    /// <summary>
    /// Whose castles are on display, the own guild's or the enemy's. The battle and view-mode
    /// states reset it to kMyGuild.
    /// </summary>
    public GuildBattleUIDeployState _deployState = GuildBattleUIDeployState.kMyGuild;

    public S2C_Guild_Battle_Town_Member_List GuildBattleTownMemberList { get { return _guild_battle_town_member_list; } }
    public S2C_Guild_Battle_Town_Info GuildBattleTownInfo
    {
        get { return _guild_battle_info; }
        set { _guild_battle_info = value; }
    }

    public GameObject bg_camera;
    /// <summary>
    /// These only hold the TweenPosition looked up by MoveBgAni and StopBgAni.
    /// </summary>
    TweenPosition tp1;
    TweenPosition tp2;

    /// <summary>
    /// The first instance registers itself and hides its object until Show is called. Handler
    /// registration below runs on every Awake, whether or not Instance was already set.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }

        // Replies to these five packet types are routed into the matching Recv methods below.
        PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_Request, Recv_S2C_Guild_Battle_Request);
        PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_Reward, Recv_S2C_Guild_Battle_Reward);
        PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_Deploy_List, Recv_S2C_Guild_Battle_Deploy_List);
        PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_Member_List, Recv_S2C_Guild_Battle_Member_List);
        PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_Info_Change, Recv_S2C_Guild_Battle_Info_Change);
    }

    void Start()
    {
        // _uiObj is switched on the first time this object becomes active, before any state view
        // shows or hides its panels.
        _uiObj.SetActive(true);

        // Each static label is filled from the language table only if it is assigned; unassigned
        // ones are skipped. The menu-request and menu-wait labels share one text key.
        if (static_label_wait_limit_time != null)
        {
            static_label_wait_limit_time.text = InGameMessageTable.GetPropertyFromLanguage("static_label_wait_limit_time");
        }
        if (static_label_join_title != null)
        {
            static_label_join_title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_battle_join_title");
        }
        if (static_label_try_battle_count != null)
        {
            static_label_try_battle_count.text = InGameMessageTable.GetPropertyFromLanguage("static_label_try_battle_count");
        }
        if (static_label_get_star_count != null)
        {
            static_label_get_star_count.text = InGameMessageTable.GetPropertyFromLanguage("static_label_get_star_count");
        }
        if (static_label_guild_battle_member != null)
        {
            static_label_guild_battle_member.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_battle_member");
        }
        if (static_label_request_ing != null)
        {
            static_label_request_ing.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_battle_request");
        }
        if (static_label_requset_ing_explain != null)
        {
            static_label_requset_ing_explain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_requset_ing_explain");
        }
        if (static_label_guild_battle_menu_request != null)
        {
            static_label_guild_battle_menu_request.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_battle_menu");
        }
        if (static_label_guild_battle_menu_wait != null)
        {
            static_label_guild_battle_menu_wait.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_battle_menu");
        }
        if (static_label_guild_battle_request_end != null)
        {
            static_label_guild_battle_request_end.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_battle_request_end");
        }
        if (static_label_guild_battle_explain01 != null)
        {
            static_label_guild_battle_explain01.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildBattle_Battle_WaitTime");
        }
        if (static_label_guild_battle_explain02 != null)
        {
            static_label_guild_battle_explain02.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildBattle_Battle_Explain");
        }

        if (static_label_guild_battle_request != null)
            static_label_guild_battle_request.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Request");

        if (static_label_guild_battle_history != null)
            static_label_guild_battle_history.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_History");
    }

    /// <summary>
    /// Hides the guild screen's background sprites and whichever guild area is open, activates this
    /// panel, and switches the top bar to guild battle mode. It then rebuilds the view for the
    /// current _state through UpdateUI.
    /// </summary>
    public void Show()
    {
        if (GuildUI.Instance != null)
        {
            if (GuildUI.Instance.sp_info_bg != null)
            {
                GuildUI.Instance.sp_info_bg.gameObject.SetActive(false);
            }
            if (GuildUI.Instance.sp_info_back_bg != null)
            {
                GuildUI.Instance.sp_info_back_bg.gameObject.SetActive(false);
            }
            if (GuildUI.Instance.obj_guild_area.gameObject.activeSelf)
                GuildUI.Instance.obj_guild_area.gameObject.SetActive(false);
            if (GuildUI.Instance.obj_normal_area.gameObject.activeSelf)
                GuildUI.Instance.obj_normal_area.gameObject.SetActive(false);
        }

        gameObject.SetActive(true);

        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildBattleUI);
        // When the town battle result screen is open, the top bar is hidden right after being
        // switched, so it does not sit over that result.
        if (TownBattleResultUI.Instance != null && TownBattleResultUI.Instance.gameObject.activeSelf)
        {
            if (TopInfoUI.Instance != null)
            {
                TopInfoUI.Instance.Hide();   
            }
        }
        UpdateUI();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Every branch first stops the countdown coroutine, so at most one copy runs. A restarted
    /// second copy would decrement fight_limit_time twice a second. The coroutine is started by its
    /// string name so that StopCoroutine with the same string can stop it.
    /// </summary>
    public void UpdateUI()
    {
        switch (_state)
        {
            // The waiting and requesting states show their panels over a moving background and
            // leave the countdown stopped.
            case GuildBattleState.kWait:
                StopCoroutine("CoBattleLimitTime");
                ViewBattleWait();
                MoveBgAni();
                break;
            case GuildBattleState.kRequestIng:
                StopCoroutine("CoBattleLimitTime");
                ViewBattleRequestIng();
                MoveBgAni();
                break;
            // Battle and view mode both show the battle panel, on this player's own side, and ask
            // for the castle list of this player's own guild. View mode keeps the background
            // moving, while battle stops it and puts it back at x = 0.
            case GuildBattleState.kBattle:
                StopCoroutine("CoBattleLimitTime");
				StartCoroutine("CoBattleLimitTime");
                _deployState = GuildBattleUIDeployState.kMyGuild;
                ViewBattleIng();
                StopBgAni();
                Send_C2S_Guild_Battle_Deploy_List(UserInfo.Instance.UserInfoData.guild_id);
                break;
            // Ending stops the countdown and leaves the background where it is.
            case GuildBattleState.kEnd:
                StopCoroutine("CoBattleLimitTime");
                ViewBattleEnd();
                break;
            // Start-wait restarts the countdown, which writes to label_wait_limit_time while in
            // this state.
            case GuildBattleState.kStartWait:
                StopCoroutine("CoBattleLimitTime");
				StartCoroutine("CoBattleLimitTime");
                ViewBattleStartWiat();
                MoveBgAni();
                break;
            case GuildBattleState.kViewMode:
                StopCoroutine("CoBattleLimitTime");
				StartCoroutine("CoBattleLimitTime");
                _deployState = GuildBattleUIDeployState.kMyGuild;
                ViewBattleIng();
                Send_C2S_Guild_Battle_Deploy_List(UserInfo.Instance.UserInfoData.guild_id);
                break;
            // Any other state falls back to the wait panel without touching the background.
            default:
                StopCoroutine("CoBattleLimitTime");
                ViewBattleWait();
                break;
        }
    }

    /// <summary>
    /// Only a guild grade of 2 may go on; any other grade gets the NoMaster message. The request
    /// itself is sent only when the confirm button calls Send_C2S_Guild_Battle_Request on this
    /// object by name.
    /// </summary>
    public void OnClickBattleRequest()
    {
        if (GuildUI.Instance.GuildInfo.my_grade != 2)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Battle_Request_NoMaster"));
            return;
        }

        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Battle_Request_Ask"),
            gameObject, 
            "Send_C2S_Guild_Battle_Request",
            InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
    }

    public void OnClickBattleResult()
    {
        Send_C2S_Guild_Battle_Reward();
    }

    /// <summary>
    /// Asks for the own guild's member list and hides the request, result and battle views at once.
    /// The list panel itself opens when the reply reaches Recv_S2C_Guild_Battle_Member_List.
    /// </summary>
    public void OnClickMemberList()
    {
        Send_C2S_Guild_Battle_Member_List(UserInfo.Instance.UserInfoData.guild_id);

        if (btn_battle_request != null)
        {
            btn_battle_request.gameObject.SetActive(false);
        }

        if (btn_battle_result != null)
        {
            btn_battle_result.gameObject.SetActive(false);
        }

        if (panel_battle_state_battle != null)
        {
            panel_battle_state_battle.gameObject.SetActive(false);
        }

        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildBattleMemberListUI);
    }

    /// <summary>
    /// When the deploy state changes, the castle list is requested for the guild named in the new
    /// state: kEnemyGuild asks for the enemy guild, and kMyGuild for this player's own guild.
    /// </summary>
    public void OnClickAreaChange()
    {
        // Moving to the enemy side needs GuildBattleTownInfo for the enemy guild id. Without it
        // the state stays kMyGuild and nothing is sent.
        if (_deployState == GuildBattleUIDeployState.kMyGuild)
        {
            if (GuildBattleTownInfo != null)
            {
                _deployState = GuildBattleUIDeployState.kEnemyGuild;
                Send_C2S_Guild_Battle_Deploy_List(GuildBattleTownInfo.enemy_guild_id);
            }
        }
        else if (_deployState == GuildBattleUIDeployState.kEnemyGuild)
        {
            _deployState = GuildBattleUIDeployState.kMyGuild;
            Send_C2S_Guild_Battle_Deploy_List(UserInfo.Instance.UserInfoData.guild_id);
        }
        // Relabels the camp name immediately, before the deploy list reply arrives. With no info
        // it returns without changes.
        UpdateGuildInfoUI();
    }

    /// <summary>
    /// Opens the hero UI in guild battle mode; nothing happens when no hero UI manager exists.
    /// </summary>
    public void OnClickCastle()
    {
        if (HeroUIManager.Instance != null)
        {
            HeroUIManager.Instance.Show(HeroUIConst.ContentType.kGuildBattle);
        }
    }

    #region Send

    /// <summary>
    /// Every Send method wraps one BSON request in a CPacket and sends it with
    /// SendPacketWaitRequest. This one targets the enemy user and guild stored on
    /// TownBattleManager, so those must be set beforehand.
    /// </summary>
    public void Send_C2S_Guild_Battle_Start()
    {
        CPacket packet = new CPacket();
        C2S_Guild_Battle_Town_Start data = new C2S_Guild_Battle_Town_Start();
        data.user_id = TownBattleManager.Instance.guildBattleEnemyUID;
        data.guild_id = TownBattleManager.Instance.guildBattleEnemyGID;

        packet.AddBsonPacket(data, PacketType.Guild_Battle_Town_Start);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Send_C2S_Guild_Battle_Request()
    {
        CPacket packet = new CPacket();
        C2S_Guild_Battle_Town_Request data = new C2S_Guild_Battle_Town_Request();
        data.guild_id = UserInfo.Instance.UserInfoData.guild_id;

        packet.AddBsonPacket(data, PacketType.Guild_Battle_Town_Request);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Send_C2S_Guild_Battle_Reward()
    {
        CPacket packet = new CPacket();
        C2S_Guild_Battle_Town_Reward data = new C2S_Guild_Battle_Town_Reward();
        data.guild_id = UserInfo.Instance.UserInfoData.guild_id;

        packet.AddBsonPacket(data, PacketType.Guild_Battle_Town_Reward);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Send_C2S_Guild_Battle_Deploy_List(string guild_id)
    {
        CPacket packet = new CPacket();
        C2S_Guild_Battle_Town_Deploy_List data = new C2S_Guild_Battle_Town_Deploy_List();
        data.guild_id = guild_id;

        packet.AddBsonPacket(data, PacketType.Guild_Battle_Town_Deploy_List);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Send_C2S_Guild_Battle_Member_List(string guild_id)
    {
        CPacket packet = new CPacket();
        C2S_Guild_Battle_Town_Member_List data = new C2S_Guild_Battle_Town_Member_List();
        data.guild_id = guild_id;

        packet.AddBsonPacket(data, PacketType.Guild_Battle_Town_Member_List);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// Requests the battle info snapshot for the given guild id.
    /// </summary>
    public void Send_C2S_Guild_Battle_Info(string guild_id)
    {
        CPacket packet = new CPacket();
        C2S_Guild_Battle_Town_Info data = new C2S_Guild_Battle_Town_Info();
        data.guild_id = guild_id;

        packet.AddBsonPacket(data, PacketType.Guild_Battle_Town_Info);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    #endregion

    #region Recv

    /// <summary>
    /// Handles the start reply. The result code is cast to GuildBattleStartResult, and codes
    /// outside the named cases are shown raw as "Error : [n]".
    /// </summary>
    public void Recv_S2C_Guild_Battle_Start(CPacket packet)
    {
        var data = packet.GetBsonPacket<S2C_Guild_Battle_Town_Start>();

        switch ((GuildBattleStartResult)data.guild_battle_start_result)
        {
            case GuildBattleStartResult.kSuccess:
                // Success loads the battle scene named by the town table row; with no row for
                // town_table_id nothing happens. Both guild panels are hidden only when both
                // instances exist.
                TownTableData tbTownBattle = Table<TownTableData>.GetProperty(data.town_table_id);
                if (tbTownBattle != null)
                {
                    LoadingUI.Instance.LoadSecene(tbTownBattle.BGSceneName, LoadingUI.LoadingUIState.kTownBattle);
                    if (GuildUI.Instance != null && Instance != null)
                    {
                        GuildUI.Instance.Hide();
                        Instance.Hide();
                    }
                }
                break;
            case GuildBattleStartResult.kAttackCountOver:
                // Running out of attacks offers a purchase: the message box button calls BuyKey on
                // this object by name.
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"), 
                                                     gameObject, "BuyKey",
                                                    InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
                break;
            case GuildBattleStartResult.kNotFoundEnemy:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleManager_valNotFoundPerson"));
                break;
            case GuildBattleStartResult.kViewMode:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_GuildBattleViewMode"));
                break;
            default:
                MessageBoxUI.Instance.PushMessageBox(string.Format("Error : [{0}]", data.guild_battle_start_result.ToString()));
                break;
        }
    }

    /// <summary>
    /// Each result code maps to one message. The success message's button calls SendGuildBattleInfo
    /// to refresh the info. Code 3 is matched by number and shows the NoMaster text, and any
    /// unknown code is shown as "Err Code : n". A null packet or parse shows nothing.
    /// </summary>
    public void Recv_S2C_Guild_Battle_Request(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Battle_Town_Request data = packet.GetBsonPacket<S2C_Guild_Battle_Town_Request>();

            if (data != null)
            {
                if (data.result == (int)GuildBattleRequestResult.kSuccess)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Battle_Request_Success"), gameObject, "SendGuildBattleInfo");
                }
                else if (data.result == (int)GuildBattleRequestResult.kFail)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Battle_Request_Fail"));
                }
                else if (data.result == (int)GuildBattleRequestResult.kMemberLack)
                {
                    // The enum's name itself is used as the language table key.
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildBattleRequestResult.kMemberLack"));
                }
                else if (data.result == 3)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Battle_Request_NoMaster"));
                }
                else
                {
                    MessageBoxUI.Instance.PushMessageBox(string.Format("Err Code : {0}", data.result));
                }
            }
        }
    }

    /// <summary>
    /// A kNone battle result means there is no record: a message is shown and the result screen
    /// stays closed. Otherwise the whole reply is handed to the score result UI before it is shown.
    /// </summary>
    public void Recv_S2C_Guild_Battle_Reward(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Battle_Town_Reward data = packet.GetBsonPacket<S2C_Guild_Battle_Town_Reward>();
            if (data.battle_result == (int)GuildBattleResult.kNone)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Battle_Result_NoRecord"));
                return;
            }

            if (GuildBattleScoreResultUI.Instance != null)
            {
                GuildBattleScoreResultUI.Instance.SetResultData(data);
                GuildBattleScoreResultUI.Instance.Show();
            }
        }
    }

    /// <summary>
    /// Fills castle i from reply slot i. A three-slot reply, for example, updates castleList[0] to
    /// castleList[2] and leaves any further castles with the data they last had.
    /// </summary>
    public void Recv_S2C_Guild_Battle_Deploy_List(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Battle_Town_Deploy_List data = packet.GetBsonPacket<S2C_Guild_Battle_Town_Deploy_List>();

            if (data != null)
            {
                for (int i = 0; i < data.guild_map_list_slot.Length; i++)
                {
                    castleList[i].GetComponent<GuildBattleCastleUI>().SetDate(data.guild_map_list_slot[i]);
                }
            }
        }
    }

    /// <summary>
    /// The list is stored before the member list UI is shown, so GuildBattleTownMemberList already
    /// holds it. A null parse leaves the field null and opens nothing.
    /// </summary>
    public void Recv_S2C_Guild_Battle_Member_List(CPacket packet)
    {
        if (packet != null)
        {
            _guild_battle_town_member_list = packet.GetBsonPacket<S2C_Guild_Battle_Town_Member_List>();
            if (_guild_battle_town_member_list != null)
            {
                if (GuildBattleMemberListUI.Instance != null)
                {
                    GuildBattleMemberListUI.Instance.Show();
                }
            }
        }
    }

    /// <summary>
    /// Stores the info and rebuilds the whole screen through Show. A null parse stores null and
    /// shows nothing.
    /// </summary>
    public void Recv_S2C_Guild_Battle_Info(CPacket packet)
    {
        if (packet != null)
        {
            _guild_battle_info = packet.GetBsonPacket<S2C_Guild_Battle_Town_Info>();

            if (_guild_battle_info != null)
            {
                Show();
            }
        }
    }

    /// <summary>
    /// Change notices carry nothing read here; they only trigger a fresh info request, and only
    /// while this panel is active, so a hidden panel ignores them.
    /// </summary>
    public void Recv_S2C_Guild_Battle_Info_Change(CPacket packet)
    {
        if (packet != null)
        {
            if (Instance != null && Instance.gameObject.activeSelf)
            {
                SendGuildBattleInfo();
            }
        }
    }

    #endregion

    #region Func

    /// <summary>
    /// Copies the info snapshot into every assigned label, and returns untouched when there is no
    /// info. The own battle count is written as used over the table cap: 2 battles with a
    /// GuildAttackCount note of 5 gives "2/5".
    /// </summary>
    public void UpdateGuildInfoUI()
    {
        if (GuildBattleTownInfo == null)
        {
            return;
        }

        if (label_battle_time != null)
        {
            label_battle_time.text = GameUtil.GetTimeString(GuildBattleTownInfo.fight_limit_time);
        }
        if (label_my_battle_count != null)
        {
            label_my_battle_count.text = string.Format("{0}/{1}", GuildBattleTownInfo.my_battle_count, Table<GlobalTableData>.GetProperty("GuildAttackCount").Note);
        }
         
        if ( label_my_star_count != null )
        {
            label_my_star_count.text = GuildBattleTownInfo.my_star_count.ToString();
        }

        if (label_enemy_guild_battle_count != null)
        {
            label_enemy_guild_battle_count.text = GuildBattleTownInfo.enemy_guild_battle_count.ToString();
        }

        if (label_enemy_guild_name != null)
        {
            label_enemy_guild_name.text = GuildBattleTownInfo.enemy_guild_name;
        }

        if (label_enemy_guild_star_count != null)
        {
            label_enemy_guild_star_count.text = GuildBattleTownInfo.enemy_guild_star_count.ToString();
        }

        if (label_my_guild_battle_count != null)
        {
            label_my_guild_battle_count.text = GuildBattleTownInfo.my_guild_battle_count.ToString();
        }

        if (label_my_guild_name != null)
        {
            label_my_guild_name.text = GuildBattleTownInfo.my_guild_name;
        }

        if (label_my_guild_star_count != null)
        {
            label_my_guild_star_count.text = GuildBattleTownInfo.my_guild_star_count.ToString();
        }
        
        // The camp name follows _deployState, and the ally label's text key swaps with it. Any
        // other deploy state leaves both labels as they were.
        if (_deployState == GuildBattleUIDeployState.kMyGuild)
        {
            if (label_guild_name != null)
            {
                label_guild_name.text = string.Format("{0} {1}", GuildBattleTownInfo.my_guild_name, InGameMessageTable.GetPropertyFromLanguage("GuildCamp"));
            }

            if (label_guild_ally != null)
            {
                label_guild_ally.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Ally_EnemyGuild");
            }
        }
        else if (_deployState == GuildBattleUIDeployState.kEnemyGuild)
        {
            if (label_guild_name != null)
            {
                label_guild_name.text = string.Format("{0} {1}", GuildBattleTownInfo.enemy_guild_name, InGameMessageTable.GetPropertyFromLanguage("GuildCamp"));
            }

            if (label_guild_ally != null)
            {
                label_guild_ally.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Ally_MyGuild");
            }
        }
    }

    /// <summary>
    /// Shows only the wait panel among the five it toggles; panel_battle_state_end is not touched.
    /// </summary>
    public void ViewBattleWait()
    {
        if (panel_battle_state_wait != null)
        {
            panel_battle_state_wait.gameObject.SetActive(true);
        }

        if (panel_battle_state_battle != null)
        {
            panel_battle_state_battle.gameObject.SetActive(false);
        }

        if (panel_battle_state_startWait != null)
        {
            panel_battle_state_startWait.gameObject.SetActive(false);
        }

        if (panel_guild_battle_viewMode != null)
        {
            panel_guild_battle_viewMode.gameObject.SetActive(false);
        }

        if (panel_battle_state_request != null)
        {
            panel_battle_state_request.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the request-in-progress panel and hides the wait, battle, start-wait and
    /// view-mode panels.
    /// </summary>
    public void ViewBattleRequestIng()
    {
        if (panel_battle_state_wait != null)
        {
            panel_battle_state_wait.gameObject.SetActive(false);
        }

        if (panel_battle_state_battle != null)
        {
            panel_battle_state_battle.gameObject.SetActive(false);
        }

        if (panel_battle_state_startWait != null)
        {
            panel_battle_state_startWait.gameObject.SetActive(false);
        }

        if (panel_guild_battle_viewMode != null)
        {
            panel_guild_battle_viewMode.gameObject.SetActive(false);
        }

        if (panel_battle_state_request != null)
        {
            panel_battle_state_request.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the battle panel and adds the view-mode banner only when _state is kViewMode, then
    /// refreshes the info labels.
    /// </summary>
    public void ViewBattleIng()
    {
        if (panel_battle_state_wait != null)
        {
            panel_battle_state_wait.gameObject.SetActive(false);
        }

        if (panel_battle_state_battle != null)
        {
            panel_battle_state_battle.gameObject.SetActive(true);
        }

        if (panel_battle_state_startWait != null)
        {
            panel_battle_state_startWait.gameObject.SetActive(false);
        }

        if (panel_battle_state_request != null)
        {
            panel_battle_state_request.gameObject.SetActive(false);
        }

        if (panel_guild_battle_viewMode != null)
        {
            if (_state == GuildBattleState.kViewMode)
            {
                panel_guild_battle_viewMode.gameObject.SetActive(true);
                if (static_label_guild_battle_viewMode != null)
                {
                    static_label_guild_battle_viewMode.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_battle_viewMode");
                }
            }
            else
            {
                panel_guild_battle_viewMode.gameObject.SetActive(false);
            }
        }

        UpdateGuildInfoUI();
    }

    /// <summary>
    /// Shows the wait panel again and hides the battle, start-wait and view-mode panels; the
    /// request and end panels keep their current state.
    /// </summary>
    public void ViewBattleEnd()
    {
        if (panel_battle_state_wait != null)
        {
            panel_battle_state_wait.gameObject.SetActive(true);
        }

        if (panel_battle_state_battle != null)
        {
            panel_battle_state_battle.gameObject.SetActive(false);
        }

        if (panel_battle_state_startWait != null)
        {
            panel_battle_state_startWait.gameObject.SetActive(false);
        }

        if (panel_guild_battle_viewMode != null)
        {
            panel_guild_battle_viewMode.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the start-wait panel and fills its labels from GuildBattleTownInfo. That info is read
    /// without a check, so it must be set before this runs.
    /// </summary>
    public void ViewBattleStartWiat()
    {
        if (panel_battle_state_wait != null)
        {
            panel_battle_state_wait.gameObject.SetActive(false);
        }
        
        if (panel_battle_state_startWait != null)
        {
            panel_battle_state_startWait.gameObject.SetActive(true);
        }

        if (panel_battle_state_battle != null)
        {
            panel_battle_state_battle.gameObject.SetActive(false);
        }

        if (panel_battle_state_end != null)
        {
            panel_battle_state_end.gameObject.SetActive(false);
        }

        if (panel_guild_battle_viewMode != null)
        {
            panel_guild_battle_viewMode.gameObject.SetActive(false);
        }

        if (label_wait_my_guild_name != null)
        {
            label_wait_my_guild_name.text = GuildBattleTownInfo.my_guild_name;
        }
        if (label_wait_my_star_count != null)
        {
            label_wait_my_star_count.text = GuildBattleTownInfo.my_star_count.ToString();
        }
        if (label_wait_enemy_guild_name != null)
        {
            label_wait_enemy_guild_name.text = GuildBattleTownInfo.enemy_guild_name;
        }
        if (label_wait_enemy_star_count != null)
        {
            label_wait_enemy_star_count.text = GuildBattleTownInfo.enemy_guild_star_count.ToString();
        }
        if (label_wait_limit_time != null)
        {
            label_wait_limit_time.text = GameUtil.GetTimeString(GuildBattleTownInfo.fight_limit_time);
        }
    }

    /// <summary>
    /// Each pass shows the remaining seconds on the label for the current state, subtracts one and
    /// waits a second. Trace from 3: it shows 3, drops to 2 and waits; shows 2, drops to 1 and
    /// waits; shows 1, drops to 0, requests new info and ends. Starting at 0 or below requests info
    /// at once and shows nothing. In other states the count still runs, but no label changes.
    /// </summary>
    IEnumerator CoBattleLimitTime()
    {
        do
        {
            if (GuildBattleTownInfo.fight_limit_time > 0)
            {
                if (_state == GuildBattleState.kBattle || _state == GuildBattleState.kViewMode)
                {
                    label_battle_time.text = GameUtil.GetTimeString(GuildBattleTownInfo.fight_limit_time);
                }
                else if (_state == GuildBattleState.kStartWait)
                {
                    label_wait_limit_time.text = GameUtil.GetTimeString(GuildBattleTownInfo.fight_limit_time);
                }

                GuildBattleTownInfo.fight_limit_time--;

                if (GuildBattleTownInfo.fight_limit_time <= 0)
                {
                    SendGuildBattleInfo();
                    break;
                }
            }
            else
            {
                SendGuildBattleInfo();
                break;
            }
            yield return new WaitForSeconds(1f);
        }
        while (GuildBattleTownInfo.fight_limit_time > 0);
    }

    /// <summary>
    /// Starts a 90-second ping-pong tween of the background camera toward (3840, 10000, 0), but
    /// only if the camera has no TweenPosition yet. An existing tween, including one that StopBgAni
    /// disabled, is left as it is.
    /// </summary>
    public void MoveBgAni()
    {
        if (bg_camera != null)
        {
            tp1 = bg_camera.gameObject.GetComponent<TweenPosition>();
            if (!tp1)
            {
                TweenPosition tp = TweenPosition.Begin(bg_camera, 90f, new Vector3(3840, 10000, 0));
                tp.style = UITweener.Style.PingPong;
            }
        }
    }

    /// <summary>
    /// Disables any position tween on the camera and keeps its y and z when resetting x.
    /// </summary>
    public void StopBgAni()
    {
        if (bg_camera != null)
        {
            tp2 = bg_camera.gameObject.GetComponent<TweenPosition>();
            if (tp2)
            {
                tp2.enabled = false;
            }

            bg_camera.transform.localPosition = new Vector3(0, bg_camera.transform.localPosition.y, bg_camera.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Info refreshes go through GuildUI's request; nothing is sent when GuildUI.Instance is null.
    /// </summary>
    public void SendGuildBattleInfo()
    {
        if (GuildUI.Instance != null)
        {
            GuildUI.Instance.Send_C2S_Guild_Battle_Town_Info();
        }
    }
    #endregion
}
