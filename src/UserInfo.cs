/*
 * Holds the client's last copy of the account and its side lists for the whole scene through the
 * static Instance. Start binds one receiver per packet type in PacketManager. Every receiver swaps
 * in the freshly read object whole rather than merging, then refreshes only the screens whose
 * Instance exists, and for most of them only while they are active. The getters only read these
 * stored answers. Before a reply arrives they see the empty objects the fields start with, so they
 * report no events, no costume and every content switched on. The user-info reply also chains a
 * guild-skill request.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The account as the server last sent it (UserInfoData), with the lists that hang off it:
/// running events, collect events, friends, costumes, guild skills and switched-off contents.
/// Each Send_ asks the server; its Recv_ keeps the answer and refreshes the screens that show it.
/// </summary>
public class UserInfo : MonoBehaviour
{
    /// <summary>
    /// Marks which caller asked for attendance. It is read when the reply arrives to decide whether
    /// an already-claimed reward is announced.
    /// </summary>
    public enum AttendEventType
    {
        LoginCallEvent,
        MainLobbyCallEvent
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. The screens in this document reach the account
    /// through it.
    /// </summary>
    public static UserInfo Instance = null;

    /// <summary>
    /// Null until the first user-info reply. getAccountLevelIconName and VipUI.Show read it without
    /// checking, so they need that reply first.
    /// </summary>
    public S2C_User_Info UserInfoData = null;
    /// <summary>
    /// Starts as an empty reply so the event lookups work before the first answer. They treat a
    /// null event_list as no events.
    /// </summary>
    public S2C_Event_List _eventList = new S2C_Event_List();
    public S2C_FriendList FriendList = new S2C_FriendList();
    public S2C_FriendRequestList FriendRequestList = new S2C_FriendRequestList();
    public S2C_RecommandFriendList RecommandFriendList = new S2C_RecommandFriendList();
    public S2C_Guild_Skill Guild_Skill = new S2C_Guild_Skill();
    /// <summary>
    /// Kept across requests, and the value present when the reply arrives is the one that counts.
    /// Set it before sending.
    /// </summary>
    public AttendEventType AttendEventCallType = AttendEventType.LoginCallEvent;

    S2C_Event_Gather_List _gatherList = new S2C_Event_Gather_List();
    /// <summary>
    /// Null until the rank-reward reply arrives.
    /// </summary>
    S2C_Event_Gather_RankRewardList _gatherRankRewardList = null;
    S2C_Costume_Inven _costumeInven = new S2C_Costume_Inven();
    S2C_Contents_Switch _contentsSwitch = new S2C_Contents_Switch();

    bool _update = false;

    /// <summary>True once the reply to the last SendUserInfo has arrived.</summary>
    public bool IsUpdate
    {
        get { return _update; }
    }

    /// <summary>
    /// Instance is set here rather than in Start so that other objects' Start methods can already
    /// use it.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Binds each reply type to its receiver. Replies are routed by packet type, not by which
        // Send_ call asked.
        PacketManager.Instance.AddPacket(PacketType.User_Info, Recv_S2C_User_Info);
        PacketManager.Instance.AddPacket(PacketType.Event_List, Recv_S2C_Event_List);
        PacketManager.Instance.AddPacket(PacketType.Event_Gather_List, Recv_S2C_Event_Gather_List);
        PacketManager.Instance.AddPacket(PacketType.Event_Gather_RankRewardList, Recv_S2C_Event_Gather_RankRewardList);
        PacketManager.Instance.AddPacket(PacketType.Friend_List_Mine, Recv_S2C_FriendList);
        PacketManager.Instance.AddPacket(PacketType.Friend_Request_List, Recv_S2C_FriendRequestList);
        PacketManager.Instance.AddPacket(PacketType.Friend_List_Recommand, Recv_S2C_RecommandFriendList);
        PacketManager.Instance.AddPacket(PacketType.Guild_Skill, Recv_S2C_Guild_Skill);
        PacketManager.Instance.AddPacket(PacketType.Costume_Inven, Recv_S2C_Costume_Inven);
        PacketManager.Instance.AddPacket(PacketType.Attend_Event, Recv_S2C_AttendEvent);
        PacketManager.Instance.AddPacket(PacketType.Contents_Switch, Recv_S2C_Contents_Switch);
    }

    void OnDestroy()
    {
        // Clears the static only if it still points at this object, so a newer UserInfo that
        // already ran Awake keeps its reference.
        if (Instance == this)
            Instance = null;
    }

    #region User info
    public void SendUserInfo()
    {
        // Cleared before sending so IsUpdate stays false until a user-info reply arrives after
        // this request.
        _update = false;
        PacketManager.SendRequest(new C2S_User_Info(), PacketType.User_Info);
    }

    void Recv_S2C_User_Info(CPacket packet)
    {
        // Replaces the whole stored account, and nothing from the previous copy is kept.
        UserInfoData = packet.GetBsonPacket<S2C_User_Info>();
        _update = true;

        // A guild member gets a follow-up Guild_Skill request, whose reply lands in
        // Recv_S2C_Guild_Skill. Without a guild the skills are reset so a left guild's values do
        // not linger.
        if (!string.IsNullOrEmpty(UserInfoData.guild_id))
        {
            C2S_Guild_Skill send = new C2S_Guild_Skill();
            send.guild_id = UserInfoData.guild_id;
            PacketManager.SendRequest(send, PacketType.Guild_Skill);
        }
        else
        {
            Guild_Skill = new S2C_Guild_Skill();
        }

        // The gold and gem labels read the new account, so they are refreshed after UserInfoData
        // is replaced.
        if (TopInfoUI.Instance != null)
        {
            TopInfoUI.Instance.UpdateGoldLabel();
            TopInfoUI.Instance.UpdateGemLabel();
        }

        // The account screen is only rebuilt while it is active in the hierarchy.
        if (AccountUI.Instance != null && AccountUI.Instance.gameObject.activeInHierarchy)
        {
            AccountUI.Instance.SetAcountData();
        }

        // The adventure's result and sweep popup wait for the account as the clear left it.
        if (AdvQuestUI.Instance != null)
        {
            AdvQuestUI.Instance.isWait_Recv_UserInfo = false;
        }

        // Unity's object test makes a destroyed LoginMain count as absent. A live one is told that
        // the user-info part of its login answers came in.
        if (LoginMain.Instance)
        {
            LoginMain.Instance.OnRecvLoginInfo(LoginMain.LoginRecvInfoType.kUserInfo);
        }
    }

    public string getAccountLevelIconName()
    {
        // A level with no table row gives an empty icon name instead of null.
        AccountLevelTableData levelData = AccountLevelTable.GetAccountLevelData(UserInfoData.accountInfo.level);
        return levelData != null ? levelData.LevelIcon : string.Empty;
    }

    /// <summary>
    /// The VIP grade the user's VIP points reach: the row with the highest NeedPoint not above them.
    /// Below every row the user has no VIP grade, which grants nothing.
    /// </summary>
    public VipTableData GetVipTableData()
    {
        // Scans every row regardless of order. Example: with NeedPoint rows 0, 100 and 500 and
        // vip_point 300, the loop keeps 0 and then 100, and skips 500 because it is above the
        // points, so the 100 row is returned. Among rows with equal NeedPoint the first one found
        // is kept, since only a strictly higher value replaces the result.
        VipTableData result = null;
        VipTableData[] rows = Table<VipTableData>.DataList;
        if (rows != null && UserInfoData != null)
        {
            for (int i = 0; i < rows.Length; ++i)
            {
                if (rows[i].NeedPoint <= UserInfoData.vip_point && (result == null || rows[i].NeedPoint > result.NeedPoint))
                {
                    result = rows[i];
                }
            }
        }
        // Never returns null. With no table, no account yet, or points below every row, it returns
        // a fresh VipTableData, so callers can read its fields directly.
        return result != null ? result : new VipTableData();
    }

    public bool IsAutoSkillFree()
    {
        // Reads the reached grade's flag, and only the value 1 counts as free.
        return GetVipTableData().AutoSkillFree == 1;
    }
    #endregion

    #region Events
    public void Send_C2S_Event_List()
    {
        PacketManager.SendRequest(new C2S_Event_List(), PacketType.Event_List);
    }

    void Recv_S2C_Event_List(CPacket packet)
    {
        // Replaces the list. The lobby is refreshed only while its own object is active
        // (activeSelf), unlike the account screen's hierarchy test.
        _eventList = packet.GetBsonPacket<S2C_Event_List>();

        if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeSelf)
        {
            MainLobbyUI.Instance.SetVisibleEventListButton();
            MainLobbyUI.Instance.SetEventSprite();
        }

        if (EventUI.Instance != null && EventUI.Instance.gameObject.activeSelf)
        {
            EventUI.Instance.UpdateUI();
        }
    }

    /// <summary>
    /// Compares each running event's event_id with the enum's integer value. Returns false before
    /// the first reply.
    /// </summary>
    public bool IsActiveEvent(EventID eventID)
    {
        if (_eventList.event_list != null)
        {
            for (int i = 0; i < _eventList.event_list.Length; ++i)
            {
                if (_eventList.event_list[i].event_id == (int)eventID)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives 0 while no list has arrived.
    /// </summary>
    public int IsActiveEventCount()
    {
        return _eventList.event_list != null ? _eventList.event_list.Length : 0;
    }

    public void Send_Event_Gather_List()
    {
        PacketManager.SendRequest(new C2S_Event_Gather_List(), PacketType.Event_Gather_List);
    }

    void Recv_S2C_Event_Gather_List(CPacket packet)
    {
        // Replaces the gather list that GetGatherEventInfo searches.
        _gatherList = packet.GetBsonPacket<S2C_Event_Gather_List>();
    }

    /// <summary>
    /// Returns the first entry of that gather type. Gives null when none is listed or no list has
    /// arrived.
    /// </summary>
    public GatherEventInfo GetGatherEventInfo(EventGatherType gatherType)
    {
        if (_gatherList.gather_list != null)
        {
            for (int i = 0; i < _gatherList.gather_list.Length; ++i)
            {
                if (_gatherList.gather_list[i].gather_type == (int)gatherType)
                    return _gatherList.gather_list[i];
            }
        }
        return null;
    }

    public void Send_C2S_Event_Gather_RankRewardList()
    {
        PacketManager.SendRequest(new C2S_Event_Gather_RankRewardList(), PacketType.Event_Gather_RankRewardList);
    }

    void Recv_S2C_Event_Gather_RankRewardList(CPacket packet)
    {
        _gatherRankRewardList = packet.GetBsonPacket<S2C_Event_Gather_RankRewardList>();
    }

    /// <summary>
    /// Asks for the attendance event; the lobby's attendance button asks with MainLobbyCallEvent,
    /// the lobby's opening with LoginCallEvent.
    /// </summary>
    public void Attend_Event_Check()
    {
        // Always marks the request as the login call, replacing any earlier lobby value, so an
        // already-claimed reward is not announced.
        AttendEventCallType = AttendEventType.LoginCallEvent;
        Send_C2S_AttendEvent();
    }

    public void Send_C2S_AttendEvent()
    {
        PacketManager.SendRequest(new C2S_AttendEvent(), PacketType.Attend_Event);
    }

    /// <summary>
    /// Today's reward is announced when this request gave it; the attendance button also shows the
    /// day reached when the reward was already taken.
    /// </summary>
    void Recv_S2C_AttendEvent(CPacket packet)
    {
        S2C_AttendEvent recv = packet.GetBsonPacket<S2C_AttendEvent>();
        // Any nonzero result is dropped without a message.
        if (recv.result != 0)
            return;

        if (recv.is_reward)
        {
            // An item missing from the table leaves its name empty in the message rather than
            // failing. The format receives the day, the item name and the count, in that order.
            ItemTableData itemData = Table<ItemTableData>.GetProperty(recv.reward_item_id);
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_Reward"), recv.attend_day, itemData != null ? itemData.Name : string.Empty, recv.reward_count));
            // The reward changed the account, so user info is asked for again, which also
            // refreshes the gold and gem labels.
            SendUserInfo();
        }
        else if (AttendEventCallType == AttendEventType.MainLobbyCallEvent)
        {
            // Only a lobby call reports the already-claimed day. A login call with nothing new
            // stays silent.
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_Already"), recv.attend_day));
        }
    }
    #endregion

    #region Friends
    public void Send_C2S_FriendList()
    {
        PacketManager.SendRequest(new C2S_FriendList(), PacketType.Friend_List_Mine);
    }

    void Recv_S2C_FriendList(CPacket packet)
    {
        FriendList = packet.GetBsonPacket<S2C_FriendList>();

        // The friend screen is refreshed whenever it exists, but the present panel only while it
        // is active.
        if (FriendUI.Instance != null)
            FriendUI.Instance.UpdateFriendListUI();

        if (ShopUIPresentPanel.Instance != null && ShopUIPresentPanel.Instance.gameObject.activeInHierarchy)
            ShopUIPresentPanel.Instance.UpdateFriendList();
    }

    public void Send_C2S_FriendRequestList()
    {
        PacketManager.SendRequest(new C2S_FriendRequestList(), PacketType.Friend_Request_List);
    }

    void Recv_S2C_FriendRequestList(CPacket packet)
    {
        FriendRequestList = packet.GetBsonPacket<S2C_FriendRequestList>();
        // Shares its screen refresh with RequestFriendListDeleteUser.
        UpdateFriendRequestUI();
    }

    void UpdateFriendRequestUI()
    {
        if (FriendUI.Instance != null)
            FriendUI.Instance.CheckFriendRequestSign();

        // The waiting-answer list is rebuilt only while that screen is active.
        if (FollowFriendUI.Instance != null && FollowFriendUI.Instance.gameObject.activeInHierarchy)
            FollowFriendUI.Instance.UpdateWaitAnswerFriendListUI();
    }

    public void Send_C2S_RecommandFriendList()
    {
        PacketManager.SendRequest(new C2S_RecommandFriendList(), PacketType.Friend_List_Recommand);
    }

    void Recv_S2C_RecommandFriendList(CPacket packet)
    {
        RecommandFriendList = packet.GetBsonPacket<S2C_RecommandFriendList>();

        if (FollowFriendUI.Instance != null && FollowFriendUI.Instance.gameObject.activeInHierarchy)
            FollowFriendUI.Instance.UpdateSearchFriendListUI();
    }

    /// <summary>Drops an answered friend request from the kept list.</summary>
    public void RequestFriendListDeleteUser(string userUID)
    {
        // With no list there is nothing to drop, and no screen refresh happens.
        if (FriendRequestList.friend_request_list == null)
            return;

        List<FriendInfo> list = new List<FriendInfo>(FriendRequestList.friend_request_list);
        // Removes every entry with that uid, duplicates included. An unknown uid leaves the list
        // as it was, but the screens are still refreshed.
        list.RemoveAll(info => info.user_uid == userUID);
        FriendRequestList.friend_request_list = list.ToArray();

        UpdateFriendRequestUI();
    }
    #endregion

    #region Guild, costumes, contents
    void Recv_S2C_Guild_Skill(CPacket packet)
    {
        // Replaces the guild skills. This reply comes from the follow-up request sent in
        // Recv_S2C_User_Info.
        Guild_Skill = packet.GetBsonPacket<S2C_Guild_Skill>();
    }

    public void Send_C2S_Costume_Inven()
    {
        PacketManager.SendRequest(new C2S_Costume_Inven(), PacketType.Costume_Inven);
    }

    void Recv_S2C_Costume_Inven(CPacket packet)
    {
        _costumeInven = packet.GetBsonPacket<S2C_Costume_Inven>();
    }

    /// <summary>The costume worn by heroes of this table ID, or null.</summary>
    public CostumeTableData GetEquipCostume(int heroTableID)
    {
        int costumeID;
        // equip_costume maps a hero table ID to the worn costume's ID. No entry, or no map yet,
        // gives null without a table lookup.
        if (_costumeInven.equip_costume != null && _costumeInven.equip_costume.TryGetValue(heroTableID, out costumeID))
        {
            return Table<CostumeTableData>.GetProperty(costumeID);
        }
        return null;
    }

    public void Send_C2S_Contents_Switch()
    {
        PacketManager.SendRequest(new C2S_Contents_Switch(), PacketType.Contents_Switch);
    }

    void Recv_S2C_Contents_Switch(CPacket packet)
    {
        _contentsSwitch = packet.GetBsonPacket<S2C_Contents_Switch>();
    }

    /// <summary>False, with the game's message, when the server has switched the content off.</summary>
    public bool ContentsCheckMessage(ContentsType contentsType)
    {
        // A missing off_contents means every content counts as on. A listed content pushes the
        // in-preparation message and returns false, so callers can use the result to stop opening
        // it.
        if (_contentsSwitch.off_contents != null && System.Array.IndexOf(_contentsSwitch.off_contents, (int)contentsType) >= 0)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_InPreparation"));
            return false;
        }
        return true;
    }
    #endregion
}
