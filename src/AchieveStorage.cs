/*
 * Keeps the player's achievement list in step with the server and caches it in PlayerPrefs.
 * Send_C2S_Achieve_List sends the last known update time, and Execute_Achieve_List handles the
 * reply according to _updateType. It either rebuilds the list with SetList or merges it with
 * UpdateList. Any ids with no local AchievementTableData row are requested through the extend
 * packet, and SaveData runs once those definitions arrive. Every failure path sets _updateTime to
 * 0 and raises the reset flag, both in the field and in the KEY_RSTDATA pref, so the next list
 * request asks with time 0 and the reply is rebuilt from scratch. Reward claims go out through
 * Send_C2S_Achieve_Reward and end with a kReward list refresh. Per-tab "new sign" timestamps are
 * kept alongside. SetUserAchieve has to run before loading or saving so the per-user keys carry
 * the user id.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton MonoBehaviour. Awake keeps the first instance and destroys any later copy, and the
/// packet handlers are registered in Start.
/// </summary>
public class AchieveStorage : MonoBehaviour
{
    #region Enum
    /// <summary>
    /// Decides how Execute_Achieve_List treats a list reply and which UI refresh follows. kBegin
    /// rebuilds and saves with no UI call. kNewSign merges with no UI call. kButton ends in
    /// AchievementUI.Show, and kReward ends in UpdateItemList plus UpdateProgress. No branch
    /// handles kUnknown, so a reply under that type only records the update time.
    /// </summary>
    public enum UpdateType
    {
        kUnknown        = 0,
        kBegin          = 1,
        kNewSign        = 2,
        kButton         = 3,
        kReward         = 4,
    }
    #endregion

    #region Variables
    /// <summary>
    /// These four tab keys get the user id prepended at each use rather than by SetUserAchieve.
    /// Each holds the server time, in seconds, at which that tab was last marked seen; they map to
    /// slots 0 to 3 of _newSignUpdateTimes.
    /// </summary>
    private const string KEY_DAILY = "_AchieveTabDailyUpdateTime";
    private const string KEY_WEEK = "_AchieveTabWeekUpdateTime";
    private const string KEY_CONTINUE = "_AchieveTabContinueUpdateTime";
    private const string KEY_EVENT = "_AchieveTabEventUpdateTime";

    /// <summary>
    /// Assigned in Awake. A second copy of the component destroys its GameObject before it can
    /// overwrite this.
    /// </summary>
    public static AchieveStorage Instance;

    /// <summary>
    /// Set by Send_C2S_Achieve_List and read when the reply arrives, both in Execute_Achieve_List
    /// and in Execute_Achieve_List_Extend. A second list request sent before the first reply is
    /// handled replaces it.
    /// </summary>
    public UpdateType _updateType;

    /// <summary>
    /// Snapshot of the rows as last loaded or fully saved. Index i matches the pref key KEY_ID + i,
    /// which lets single-row writes in SaveData(AchieveInfo) and UpdateList find the key to
    /// overwrite.
    /// </summary>
    private AchieveInfo[] _infoDatas;
    /// <summary>
    /// Definitions received from the server for ids that are missing from the local table. The list
    /// is persisted as Base64 under KEY_EXTDATA and read back by Util_LoadExtendData.
    /// </summary>
    private List<AchievementTableData> _extendDataList;
    /// <summary>
    /// Ids whose AchievementTableData is still unknown. LoadData, SetList and UpdateList refill it,
    /// and UpdateListData clears it once definitions are attached.
    /// </summary>
    private List<int> _reqTableDataList = new List<int>();

    /// <summary>
    /// Update time from the last list reply. A value of 0 means there is no usable cache: SaveData
    /// refuses to write, and LoadData treats a stored 0 as missing data.
    /// </summary>
    private long _updateTime;
    /// <summary>
    /// The live list that the UI and the lookups read. After SetList it holds the received
    /// AchieveInfo objects themselves; after LoadData it holds the same objects as _infoDatas.
    /// </summary>
    private List<AchieveInfo> _infoList;
    
    private bool _isLoaded;
    private bool _isUpdate;

    private S2C_Achieve_List _prAchieveList;
    private S2C_Achieve_List_Extend _prAchieveListExtend;
    private S2C_Achieve_Reward _prAchieveReward;

    /// <summary>
    /// Id of the claim in flight. Recv_S2C_Achieve_Reward passes this value on instead of reading
    /// an id from the reply, so it must stay unchanged until the reply arrives.
    /// </summary>
    private int _rewardId;

    /// <summary>
    /// These keys are not const because SetUserAchieve prepends the user id to them in place.
    /// KEY_ID is a prefix: row i is stored under KEY_ID + i as "id,count,rewardFlag,updateTime",
    /// with rewardFlag written as 0 or 1.
    /// </summary>
    private string KEY_ID = "_AchieveID_";
    private string KEY_NUM = "_AchieveNum";
    private string KEY_UPTIME = "_AchieveUpdateTime";
    /// <summary>
    /// Comma-separated ids that reached their condition count. UpdateList adds to it, and
    /// Util_GetCompleteList consumes it.
    /// </summary>
    private string KEY_COMPLETE = "_AchieveComplete";
    private string KEY_EXTDATA = "_AchieveExtendData";
    /// <summary>
    /// Persistent copy of _isResetStorageData, 1 or 0. LoadData reads it back so a resync still
    /// pending at shutdown survives a restart.
    /// </summary>
    private string KEY_RSTDATA = "_AchieveResetData";
    
    /// <summary>
    /// True once LoadNewSignUpdateTime has filled _newSignUpdateTimes. It is never set back to
    /// false, so later checks reuse the array without reading prefs again.
    /// </summary>
    private bool _isUpdateTimeNewSign;
    private EventDelegate _delegate = new EventDelegate();
    /// <summary>
    /// Slot order: 0 daily, 1 weekly, 2 continue, 3 all three event types. The same mapping is used
    /// by CheckNewSign and SetUpdateTimeNewSign.
    /// </summary>
    private long[] _newSignUpdateTimes = new long[4];

    /// <summary>
    /// When true, the next Send_C2S_Achieve_List sends time 0, and the list handlers rebuild with
    /// SetList instead of merging.
    /// </summary>
    private bool _isResetStorageData;
    #endregion

    #region Properties
    public List<AchieveInfo> InfoList
    {
        get { return _infoList; }
    }

    /// <summary>
    /// Returns a copy made with ToArray, so callers cannot change the pending-request list.
    /// </summary>
    public int[] RequestTableDatas { get { return _reqTableDataList.ToArray(); } }
    
    /// <summary>
    /// The setter clamps negative input to 0; for example, -5 is stored as 0. The internal methods
    /// write _updateTime directly and skip this clamp.
    /// </summary>
    public long UpdateTime
    {
        get { return _updateTime; }
        set
        {
            if (value < 0) 
                _updateTime = 0;
            else
                _updateTime = value;
        }
    }

    public bool IsLoaded { get { return _isLoaded; } }
    public bool IsUpdate { get { return _isUpdate; } }
    #endregion

    #region Protected Override Functions
    protected void Awake()
    {
        // The singleton test runs before Instance is assigned, so the destroyed duplicate never
        // replaces the live instance.
        if (Instance)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        Instance = this;
        
        // Starts without a pending reset. LoadData may raise it again from the KEY_RSTDATA pref,
        // or when the cache fails validation.
        _isResetStorageData = false;
    }

    // Use this for initialization
    void Start()
    {
        // Binds the three reply packet types to their handlers. Replies only reach this object
        // after Start has run.
        PacketManager.Instance.AddPacket(PacketType.Achieve_List, Recv_S2C_Achieve_List);
        PacketManager.Instance.AddPacket(PacketType.Achieve_List_Extend, Recv_S2C_Achieve_List_Extend);
        PacketManager.Instance.AddPacket(PacketType.Achieve_Reward, Recv_S2C_Achieve_Reward);
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// Prefixes the user id only when a login result with a non-empty id exists; otherwise the keys
    /// stay unprefixed. The change is made in place, so the keys keep the prefix for the life of
    /// the component.
    /// </summary>
    public void SetUserAchieve()
    {
        if (ClientSocket.Instance != null && 
            ClientSocket.Instance._loginResult != null && 
            !string.IsNullOrEmpty(ClientSocket.Instance._loginResult.userID))
        {
            string uid = ClientSocket.Instance._loginResult.userID;

            KEY_ID = uid + KEY_ID;
            KEY_NUM = uid + KEY_NUM;
            KEY_UPTIME = uid + KEY_UPTIME;
            KEY_COMPLETE = uid + KEY_COMPLETE;
            KEY_EXTDATA = uid + KEY_EXTDATA;
            KEY_RSTDATA = uid + KEY_RSTDATA;
        }
    }
    #endregion

    #region Packet Functions

    public void Send_C2S_Achieve_List(UpdateType updateType)
    {
        // Stored before sending so the reply handler knows which branch to take.
        _updateType = updateType;

        // A pending reset forces time 0. For example, with a cached time of 5000 and the flag set,
        // the packet carries 0 instead of 5000.
        if (_isResetStorageData)
            _updateTime = 0;

        CPacket packet = new CPacket();
        C2S_Achieve_List cPacket = new C2S_Achieve_List();
        cPacket.update_time = _updateTime;

        packet.AddBsonPacket(cPacket, PacketType.Achieve_List);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    void Recv_S2C_Achieve_List(CPacket packet)
    {
        // A null packet is ignored, and the stored reply and all state stay as they were.
        if (packet != null)
        {
            _prAchieveList = packet.GetBsonPacket<S2C_Achieve_List>();
            
            Execute_Achieve_List();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Dispatches a list reply by _updateType. Every branch follows the same pattern: rebuild when
    /// a reset is pending, otherwise merge. Ids that still need definitions go out in an extend
    /// request, and the save and UI refresh wait for that reply. The final save or UI call happens
    /// here only when no request is pending.
    /// </summary>
    void Execute_Achieve_List()
    {
        // A reply with a null infos array is dropped entirely, and the update time is not
        // recorded.
        if (_prAchieveList != null && _prAchieveList.infos != null)
        {
            // The time is taken and persisted before the list is validated, so even a reply that
            // later fails SetList leaves its time under KEY_UPTIME.
            _updateTime = _prAchieveList.update_time;
            PlayerPrefs.SetString(KEY_UPTIME, _updateTime.ToString());

            if (_updateType == UpdateType.kBegin)
            {
                // In kBegin an empty reply does nothing: no save and no flag change.
                if (0 < _prAchieveList.infos.Length)
                {
                    if (SetList(_prAchieveList))
                    {
                        // When definitions are missing, saving is left to
                        // Execute_Achieve_List_Extend, which runs SaveData after attaching them.
                        if (0 < _reqTableDataList.Count)
                        {
                            Send_C2S_Achieve_List_Extend(_reqTableDataList.ToArray());
                        }
                        else
                        {
                            if (Instance.SaveData())
                            {
                                // The reset flag is cleared only after a successful save. The pref
                                // is written back to 0 only if the key already exists.
                                _isResetStorageData = false;

                                if (PlayerPrefs.HasKey(KEY_RSTDATA))
                                {
                                    PlayerPrefs.SetInt(KEY_RSTDATA, 0);
                                    PlayerPrefs.Save();
                                }
                            }
                        }
                    }
                }
            }
            else if (_updateType == UpdateType.kNewSign)
            {
                // A pending reset is cleared before SetList runs, unlike kBegin, which clears it
                // only after saving. SetList and SaveData raise it again if they fail.
                if (_isResetStorageData)
                {
                    _isResetStorageData = false;

                    if (PlayerPrefs.HasKey(KEY_RSTDATA))
                    {
                        PlayerPrefs.SetInt(KEY_RSTDATA, 0);
                        PlayerPrefs.Save();
                    }

                    if (SetList(_prAchieveList))
                    {
                        if (0 < _reqTableDataList.Count)
                        {
                            Send_C2S_Achieve_List_Extend(_reqTableDataList.ToArray());
                        }
                        else
                        {
                            Instance.SaveData();
                        }
                    }
                }
                else if (0 < _prAchieveList.infos.Length)
                {
                    if (UpdateList(_prAchieveList))
                    {
                        // An entry with id 0 in the merged list starts a full resync. The time is
                        // zeroed, the reset flag is raised in memory and in prefs, and the same
                        // request type is sent again, so the next reply takes the SetList branch.
                        if (_infoList.Exists(data => data.id == 0))
                        {
                            _updateTime = 0;

                            _isResetStorageData = true;

                            PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                            PlayerPrefs.Save();

                            Send_C2S_Achieve_List(UpdateType.kNewSign);
                        }
                        else if (0 < _reqTableDataList.Count)
                        {
                            Send_C2S_Achieve_List_Extend(_reqTableDataList.ToArray());
                        }
                    }
                }
            }
            else if (_updateType == UpdateType.kButton)
            {
                // An empty reply in kButton skips all list handling and just shows the UI.
                if (0 < _prAchieveList.infos.Length)
                {
                    if (_isResetStorageData)
                    {
                        _isResetStorageData = false;

                        if (PlayerPrefs.HasKey(KEY_RSTDATA))
                        {
                            PlayerPrefs.SetInt(KEY_RSTDATA, 0);
                            PlayerPrefs.Save();
                        }
                        
                        if (SetList(_prAchieveList))
                        {
                            if (0 < _reqTableDataList.Count)
                            {
                                Send_C2S_Achieve_List_Extend(_reqTableDataList.ToArray());
                            }
                            else
                            {
                                // The save result is not checked here, so the UI opens even if
                                // SaveData refused to write.
                                Instance.SaveData();
                                
                                if (AchievementUI.Instance != null)
                                    AchievementUI.Instance.Show();
                            }
                        }
                    }
                    else if (UpdateList(_prAchieveList))
                    {
                        if (_infoList.Exists(data => data.id == 0))
                        {
                            _updateTime = 0;

                            _isResetStorageData = true;

                            PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                            PlayerPrefs.Save();

                            Send_C2S_Achieve_List(UpdateType.kButton);
                        }
                        else if (0 < _reqTableDataList.Count)
                        {
                            Send_C2S_Achieve_List_Extend(_reqTableDataList.ToArray());
                        }
                        else
                        {
                            if (AchievementUI.Instance != null)
                                AchievementUI.Instance.Show();
                        }
                    }
                }
                else
                {
                    if (AchievementUI.Instance != null)
                        AchievementUI.Instance.Show();
                }
            }
            else if (_updateType == UpdateType.kReward)
            {
                // kReward mirrors kButton, except the UI refresh is UpdateItemList plus
                // UpdateProgress rather than Show.
                if (0 < _prAchieveList.infos.Length)
                {
                    if (_isResetStorageData)
                    {
                        _isResetStorageData = false;

                        if (PlayerPrefs.HasKey(KEY_RSTDATA))
                        {
                            PlayerPrefs.SetInt(KEY_RSTDATA, 0);
                            PlayerPrefs.Save();
                        }

                        if (SetList(_prAchieveList))
                        {
                            if (0 < _reqTableDataList.Count)
                            {
                                Send_C2S_Achieve_List_Extend(_reqTableDataList.ToArray());
                            }
                            else
                            {
                                Instance.SaveData();

                                if (AchievementUI.Instance != null)
                                {
                                    AchievementUI.Instance.UpdateItemList();
                                    AchievementUI.Instance.UpdateProgress();
                                }
                            }
                        }
                    }
                    else if (UpdateList(_prAchieveList))
                    {
                        if (_infoList.Exists(data => data.id == 0))
                        {
                            _updateTime = 0;
                            
                            _isResetStorageData = true;

                            PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                            PlayerPrefs.Save();

                            Send_C2S_Achieve_List(UpdateType.kReward);
                        }
                        else if (0 < _reqTableDataList.Count)
                        {
                            Send_C2S_Achieve_List_Extend(_reqTableDataList.ToArray());
                        }
                        else
                        {
                            if (AchievementUI.Instance != null)
                            {
                                AchievementUI.Instance.UpdateItemList();
                                AchievementUI.Instance.UpdateProgress();
                            }
                        }
                    }
                }
                else
                {
                    if (AchievementUI.Instance != null)
                    {
                        AchievementUI.Instance.UpdateItemList();
                        AchievementUI.Instance.UpdateProgress();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Asks the server for definitions of the given ids. The reply is handled by
    /// Recv_S2C_Achieve_List_Extend and uses whatever _updateType was last set.
    /// </summary>
    public void Send_C2S_Achieve_List_Extend(int[] ids)
    {
        CPacket packet = new CPacket();
        C2S_Achieve_List_Extend cPacket = new C2S_Achieve_List_Extend();
        cPacket.ids = ids;

        packet.AddBsonPacket(cPacket, PacketType.Achieve_List_Extend);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    void Recv_S2C_Achieve_List_Extend(CPacket packet)
    {
        if (packet != null)
        {
            _prAchieveListExtend = packet.GetBsonPacket<S2C_Achieve_List_Extend>();

            Execute_Achieve_List_Extend();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Applies the received definitions and saves. Short-circuit evaluation means SaveData runs
    /// only when UpdateListData succeeded.
    /// </summary>
    void Execute_Achieve_List_Extend()
    {
        if (_prAchieveListExtend != null)
        {
            if (UpdateListData(_prAchieveListExtend) && SaveData())
            {
                // Only kButton and kReward refresh UI here; kBegin and kNewSign finish silently.
                if (_updateType == UpdateType.kButton && AchievementUI.Instance != null)
                {
                    AchievementUI.Instance.Show();
                }
                else if (_updateType == UpdateType.kReward && AchievementUI.Instance != null)
                {
                    AchievementUI.Instance.UpdateItemList();
                    AchievementUI.Instance.UpdateProgress();
                }

                _isResetStorageData = false;

                if (PlayerPrefs.HasKey(KEY_RSTDATA))
                {
                    PlayerPrefs.SetInt(KEY_RSTDATA, 0);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                _updateTime = 0;

                _isResetStorageData = true;

                PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                PlayerPrefs.Save();

                Send_C2S_Achieve_List(UpdateType.kBegin);
            }
        }
    }

    /// <summary>
    /// Ids of 0 or below are ignored without sending anything or showing a message.
    /// </summary>
    public void Send_C2S_Achieve_Reward(int id)
    {
        if (0 < id)
        {
            _isUpdate = false;
            CPacket packet = new CPacket();
            C2S_Achieve_Reward cPacket = new C2S_Achieve_Reward();
            cPacket.id = id;

            packet.AddBsonPacket(cPacket, PacketType.Achieve_Reward);
            ClientSocket.Instance.SendPacketWaitRequest(packet);

            // Recorded after the send call so the reply handler can look the entry up.
            _rewardId = id;
        }
    }

    void Recv_S2C_Achieve_Reward(CPacket packet)
    {
        if (packet != null)
        {
            _prAchieveReward = packet.GetBsonPacket<S2C_Achieve_Reward>();

            Execute_Achieve_Reward(_rewardId);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Handles a claim reply by its result code. Code 0 needs both the entry and its reward item
    /// row; it clears the entry's reward flag, refreshes user info, saves that one row and shows
    /// the reward box. It then schedules a kReward list request. Code 1 clears the flag, saves the
    /// row and shows a message. Codes 2 and 99 and any other code only show messages. Any failure
    /// to find the entry or item shows the generic error box and changes nothing.
    /// </summary>
    void Execute_Achieve_Reward(int id)
    {
        string msg = string.Empty;

        if (_prAchieveReward != null && 0 < id)
        {
            if (_prAchieveReward.result == 0)
            {
                AchieveInfo achieveData = Util_GetAchieveInfo(id);

                if (achieveData != null)
                {
                    ItemTableData itemData = Table<ItemTableData>.GetProperty(achieveData.Data.ItemID);
                    if (itemData != null)
                    {
                        // The flag is cleared in memory before the single-row save, so the stored
                        // row records the claim.
                        achieveData.reward = false;
                        UserInfo.Instance.SendUserInfo();

                        // SaveData(AchieveInfo) fails when no snapshot slot or pref key matches
                        // the id. A resync is then flagged, so the kReward request scheduled below
                        // takes the SetList branch.
                        if (!SaveData(achieveData))
                        {
                            _updateTime = 0;

                            _isResetStorageData = true;

                            PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                            PlayerPrefs.Save();
                        }

                        string strGetRewards = string.Empty;

                        // The experience line is added only when AccountEXP is positive, while the
                        // item line is always appended. "N0" adds group separators and no
                        // decimals; for example, 12345 renders as "12,345" under an English
                        // culture.
                        if (0 < achieveData.Data.AccountEXP)
                            strGetRewards = string.Format(
                                InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxGetExp"),
                                achieveData.Data.AccountEXP.ToString("N0"));

                        strGetRewards += string.Format(
                            InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxGetItem"),
                            itemData.name, achieveData.Data.ItemCount.ToString("N0"));

                        msg = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxTitle");
                        
                        // The refresh is scheduled only when the title text exists; without it an
                        // error box is shown and no list request follows.
                        if (!string.IsNullOrEmpty(msg))
                        {
                            MessageBoxUI.Instance.PushMessageBoxForGameOption(msg, strGetRewards, null, string.Empty, string.Empty);

                            // Stopping by name first leaves at most one pending WaitAchieveReward,
                            // even when two claims are confirmed in quick succession.
                            StopCoroutine("WaitAchieveReward");
                            StartCoroutine("WaitAchieveReward");
                        }
                        else
                        {
                            msg = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveMsgBoxGetRewardError");
                            if (!string.IsNullOrEmpty(msg))
                            {
                                MessageBoxUI.Instance.PushMessageBox(msg);
                            }
                        }
                    }
                    else
                    {
                        msg = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveMsgBoxGetRewardError");
                        if (!string.IsNullOrEmpty(msg))
                        {
                            MessageBoxUI.Instance.PushMessageBox(msg);
                        }
                    }
                }
                else
                {
                    msg = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveMsgBoxGetRewardError");
                    if (!string.IsNullOrEmpty(msg))
                    {
                        MessageBoxUI.Instance.PushMessageBox(msg);
                    }
                }
            }
            else if (_prAchieveReward.result == 1)
            {
                AchieveInfo achieveData = Util_GetAchieveInfo(id);

                if (achieveData != null)
                {
                    achieveData.reward = false;

                    // Same single-row save and resync rule as code 0.
                    if (!SaveData(achieveData))
                    {
                        _updateTime = 0;

                        _isResetStorageData = true;

                        PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                        PlayerPrefs.Save();
                    }

                    msg = InGameMessageTable.GetPropertyFromLanguage("AchieveStorage_AlreadyGetReward"); // 이미 보상을 받은 업적입니다.
                    if (!string.IsNullOrEmpty(msg))
                    {
                        MessageBoxUI.Instance.PushMessageBox(msg);
                    }
                    AchievementUI.Instance.UpdateItemList();
                }
            }
            else if (_prAchieveReward.result == 2)
            {
                msg = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveMsgBoxNotEnoughGetReward");
                if (!string.IsNullOrEmpty(msg))
                {
                    // The box is given this GameObject and the method name ResetStorageData.
                    MessageBoxUI.Instance.PushMessageBox(msg, this.gameObject, "ResetStorageData");
                }
            }
            else if (_prAchieveReward.result == 99)
            {
                msg = InGameMessageTable.GetPropertyFromLanguage("AchieveStorage_GetRewardError");
                if (!string.IsNullOrEmpty(msg))
                {
                    MessageBoxUI.Instance.PushMessageBox(msg);
                }
            }
            else
            {
                msg = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveMsgBoxGetRewardError");
                if (!string.IsNullOrEmpty(msg))
                {
                    MessageBoxUI.Instance.PushMessageBox(msg);
                }
            }
        }
        else
        {
            msg = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveMsgBoxGetRewardError");
            if (!string.IsNullOrEmpty(msg))
            {
                MessageBoxUI.Instance.PushMessageBox(msg);
            }
        }
    }

    /// <summary>
    /// Waits for one fixed-update step, then refreshes the list as kReward, which ends in
    /// UpdateItemList and UpdateProgress. Deactivating the GameObject stops this coroutine before
    /// it sends.
    /// </summary>
    IEnumerator WaitAchieveReward()
    {
        yield return new WaitForFixedUpdate();

        Send_C2S_Achieve_List(UpdateType.kReward);
    }
    #endregion

    #region Get & Save
    /// <summary>
    /// Rebuilds the list from PlayerPrefs. It needs KEY_NUM and KEY_UPTIME to be present, a
    /// positive stored time and a positive row count. Every row must split into exactly four fields
    /// with id above 0 and count at least 0. CheckModifyTable must then pass. Any failure returns
    /// false after zeroing the time and raising the reset flag. On success, definitions come from
    /// the local table, then from the cached extend data, and any still missing are requested from
    /// the server.
    /// </summary>
    public bool LoadData()
    {
        if (PlayerPrefs.HasKey(KEY_NUM) && PlayerPrefs.HasKey(KEY_UPTIME))
        {   
            string strTime = PlayerPrefs.GetString(KEY_UPTIME);
            if (!string.IsNullOrEmpty(strTime))
            {
                // TryParse writes straight into _updateTime, so a successful parse changes it even
                // if a later check rejects the cache. The failure path then zeroes it anyway.
                if (long.TryParse(strTime, out _updateTime))
                {
                    if (0 < _updateTime)
                    {
                        int num = PlayerPrefs.GetInt(KEY_NUM);
                        if (0 < num)
                        {
                            string saveKey = string.Empty;
                            string saveValue = string.Empty;

                            int id = 0;
                            int count = 0;
                            int rewardFlag = 0;
                            long updatedTime = 0;

                            _infoDatas = new AchieveInfo[num];
                            for (int i = 0; i < num; i++)
                            {
                                saveKey = KEY_ID + i.ToString();
                                saveValue = PlayerPrefs.GetString(saveKey);

                                if (!string.IsNullOrEmpty(saveValue))
                                {
                                    string[] values = saveValue.Split(',');

                                    if (values.Length == 4)
                                    {
                                        id = int.Parse(values[0]);
                                        count = int.Parse(values[1]);
                                        rewardFlag = int.Parse(values[2]);
                                        updatedTime = long.Parse(values[3]);
                                        
                                        // Row rule: id must be positive and count non-negative.
                                        // For example, "12,3,1,900" loads with reward true, while
                                        // "0,3,1,900" rejects the whole cache.
                                        if (0 < id && 0 <= count)
                                        {
                                            _infoDatas[i] = new AchieveInfo();
                                            _infoDatas[i].id = id;
                                            _infoDatas[i].count = count;
                                            _infoDatas[i].reward = Convert.ToBoolean(rewardFlag);
                                            _infoDatas[i].update_time = updatedTime;
                                        }
                                        else
                                        {
                                            _updateTime = 0;

                                            _isResetStorageData = true;

                                            PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                                            PlayerPrefs.Save();

                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        _updateTime = 0;

                                        _isResetStorageData = true;

                                        PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                                        PlayerPrefs.Save();

                                        return false;
                                    }
                                }
                                else
                                {
                                    _updateTime = 0;

                                    _isResetStorageData = true;

                                    PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                                    PlayerPrefs.Save();

                                    return false;
                                }
                            }

                            // Rejects the cache when any local table row is missing from it. This
                            // reloads from the server after the table gains achievements.
                            if (!CheckModifyTable())
                            {
                                _updateTime = 0;

                                _isResetStorageData = true;

                                PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                                PlayerPrefs.Save();

                                return false;
                            }

                            // Cached extend definitions are loaded first, so ids that the local
                            // table lacks can be resolved without a server request.
                            Util_LoadExtendData();

                            _reqTableDataList.Clear();

                            AchievementTableData infoData = null;
                            for (int i = 0; i < _infoDatas.Length; i++)
                            {
                                if (_infoDatas[i] != null)
                                {
                                    infoData = Table<AchievementTableData>.GetProperty(_infoDatas[i].id);
                                    if (infoData != null)
                                    {
                                        _infoDatas[i].Data = infoData;
                                    }
                                    else
                                    {
                                        infoData = _extendDataList.Find(data => data.ID == _infoDatas[i].id);
                                        if (infoData != null)
                                        {
                                            _infoDatas[i].Data = infoData;
                                        }
                                        else
                                        {
                                            _reqTableDataList.Add(_infoDatas[i].id);
                                        }
                                    }
                                }
                            }

                            if (_infoList != null)
                            {
                                _infoList.Clear();
                                _infoList = null;
                            }

                            // The List constructor copies the element references. _infoList and
                            // _infoDatas therefore share the AchieveInfo objects, but removals
                            // from _infoList leave the snapshot unchanged.
                            _infoList = new List<AchieveInfo>(_infoDatas);

                            // Login is notified here only when nothing is pending. Otherwise the
                            // extend reply's SaveData sends that notification.
                            if (0 < _reqTableDataList.Count)
                            {
                                Send_C2S_Achieve_List_Extend(_reqTableDataList.ToArray());
                            }
                            else
                            {
                                if (LoginMain.Instance != null)
                                    LoginMain.Instance.OnRecvLoginInfo(LoginMain.LoginRecvInfoType.kAchieve);
                            }

                            // The saved flag decides whether the next list request resyncs: 1
                            // means true and any other stored value means false. Without the key,
                            // the flag stays as it was.
                            if (PlayerPrefs.HasKey(KEY_RSTDATA))
                            {
                                int resetFlag = 0;
                                resetFlag = PlayerPrefs.GetInt(KEY_RSTDATA);

                                if (resetFlag == 1)
                                {
                                    _isResetStorageData = true;
                                }
                                else
                                {
                                    _isResetStorageData = false;
                                }
                            }

                            _isLoaded = true;
                            return true;
                        }
                    }
                }
            }
        }

        // Reached when any precondition at the top fails, for example a missing key, an unparsable
        // or zero time, or a zero row count.
        _updateTime = 0;

        _isResetStorageData = true;

        PlayerPrefs.SetInt(KEY_RSTDATA, 1);
        PlayerPrefs.Save();

        return false;
    }


    /// <summary>
    /// Writes the whole list to PlayerPrefs. Expired entries are dropped first. The list must be
    /// non-null, the time positive and the snapshot non-empty, and CheckData must pass. Rows beyond
    /// the new count are then deleted and every row rewritten, followed by the count and the time.
    /// Last, the snapshot is replaced and login is notified. Returns true only when all of this
    /// completed.
    /// </summary>
    public bool SaveData()
    {
        bool isSave = false;

        RemoveExpireList();

        // _infoDatas holds the saved layout (filled from _infoList when it is still null, and
        // replaced after each full save); it is used to know how many old rows exist beyond the
        // new count.
        if (_infoDatas == null)
            _infoDatas = _infoList.ToArray();

        if (_infoList != null && 0 < _updateTime && 0 < _infoDatas.Length && CheckData())
        {
            // Deletes rows left over from a longer earlier save. For example, 10 saved rows and 8
            // current ones delete KEY_ID + "8" and KEY_ID + "9".
            if (_infoList.Count < _infoDatas.Length)
            {
                string saveKey = string.Empty;
                for (int i = _infoList.Count; i < _infoDatas.Length; i++)
                {
                    saveKey = KEY_ID + i.ToString();
                    if (PlayerPrefs.HasKey(saveKey))
                        PlayerPrefs.DeleteKey(saveKey);
                }
            }

            string saveKey1 = string.Empty;
            string saveValue = string.Empty;

            // If writing fails partway, rows already written stay in prefs. The time stored in
            // prefs becomes "0", so LoadData will reject this cache.
            try
            {
                for (int i = 0; i < _infoList.Count; i++)
                {
                    saveKey1 = KEY_ID + i.ToString();
                    saveValue = string.Format("{0},{1},{2},{3}", _infoList[i].id, _infoList[i].count,
                        Convert.ToInt32(_infoList[i].reward), _infoList[i].update_time);

                    PlayerPrefs.SetString(saveKey1, saveValue);
                }
            }
            catch
            {
                _updateTime = 0;
                _isResetStorageData = true;

                PlayerPrefs.SetInt(KEY_RSTDATA, 1);
                PlayerPrefs.SetString(KEY_UPTIME, "0");
                PlayerPrefs.Save();
            }

            // Checked again because the catch block zeroes the time. In that case the count and
            // snapshot are not updated and false is returned.
            if (0 < _updateTime)
            {
                PlayerPrefs.SetInt(KEY_NUM, _infoList.Count);
                PlayerPrefs.SetString(KEY_UPTIME, _updateTime.ToString());

                PlayerPrefs.Save();
                _infoDatas = _infoList.ToArray();

                if (LoginMain.Instance != null)
                    LoginMain.Instance.OnRecvLoginInfo(LoginMain.LoginRecvInfoType.kAchieve);

                isSave = true;
            }
        }
        else
        {
            // Validation failed, so nothing is written and a resync is flagged.
            _updateTime = 0;
            _isResetStorageData = true;

            PlayerPrefs.SetInt(KEY_RSTDATA, 1);
            PlayerPrefs.Save();
        }

        return isSave;
    }

    /// <summary>
    /// Rewrites one existing row in place at the index the snapshot gives for this id. Nothing is
    /// written when the id or the pref key is absent. PlayerPrefs.Save is not called here.
    /// </summary>
    bool SaveData(AchieveInfo achieveData)
    {
        bool isSave = false;

        if (achieveData != null)
        {
            int index = 0;
            // Array.FindIndex throws if _infoDatas is null; a null slot left by a failed load is
            // passed over.
            index = Array.FindIndex<AchieveInfo>(_infoDatas, infoData => infoData != null && infoData.id == achieveData.id);
            
            if (0 <= index)
            {
                if (PlayerPrefs.HasKey(KEY_ID + index.ToString()))
                {
                    PlayerPrefs.SetString(KEY_ID + index.ToString(),
                        string.Format("{0},{1},{2},{3}", achieveData.id, achieveData.count, Convert.ToInt32(achieveData.reward),
                        achieveData.update_time));
                    isSave = true;
                }
            }
        }

        return isSave;
    }

    /// <summary>
    /// Returns true only if every entry is non-null, has a definition, has a positive id and has an
    /// id equal to its definition's ID. An empty list passes.
    /// </summary>
    bool CheckData()
    {
        bool isFound = true;

        AchieveInfo info = null;
        for (int i = 0; i < _infoList.Count; i++)
        {
            info = _infoList[i];
            if (info == null || info.Data == null ||
                info.id <= 0 || info.id != info.Data.ID)
            {
                isFound = false;
                break;
            }
        }

        return isFound;
    }

    /// <summary>
    /// Replaces the list with the received entries. Entries with id 0 or below, negative counts, or
    /// null slots are removed after the scan. Entries with no local definition stay in the list,
    /// and their ids are queued for an extend request. An empty reply, a null reply or a
    /// non-positive time leaves _infoList null, flags a resync and returns false.
    /// </summary>
    public bool SetList(S2C_Achieve_List recv_AchieveList)
    {
        bool isSet = false;

        if (_infoList != null)
        {
            _infoList.Clear();
            _infoList = null;
        }

        _reqTableDataList.Clear();

        if (recv_AchieveList != null && recv_AchieveList.infos != null &&
            0 < recv_AchieveList.infos.Length && 0 < recv_AchieveList.update_time)
        {
            _infoList = new List<AchieveInfo>(recv_AchieveList.infos);

            _updateTime = recv_AchieveList.update_time;

            AchieveInfo infoData = null;
            AchievementTableData achieveData = null;

            List<AchieveInfo> removeInfoList = new List<AchieveInfo>();

            for (int i = 0; i < _infoList.Count; i++)
            {
                infoData = _infoList[i];
                if (infoData != null && 0 < infoData.id && 0 <= infoData.count)
                {
                    achieveData = Table<AchievementTableData>.GetProperty(infoData.id);
                    if (achieveData != null)
                    {
                        infoData.Data = achieveData;
                        // Status is reset to 0 only on entries whose definition was found locally.
                        infoData.status = 0;
                    }
                    else
                    {
                        _reqTableDataList.Add(infoData.id);
                    }
                }
                else
                {
                    // Removal happens after the loop so the index-based scan is not disturbed.
                    // List.Remove drops the first matching reference.
                    removeInfoList.Add(infoData);
                }
            }

            if (0 < removeInfoList.Count)
            {
                for (int i = 0; i < removeInfoList.Count; i++)
                {
                    _infoList.Remove(removeInfoList[i]);
                }
            }

            _isLoaded = true;

            isSet = true;
        }
        else
        {
            _updateTime = 0;
            _isResetStorageData = true;

            PlayerPrefs.SetInt(KEY_RSTDATA, 1);
            PlayerPrefs.Save();
        }

        return isSet;
    }

    /// <summary>
    /// Merges the received entries into the current list and returns true whenever the reply is
    /// non-empty with a positive time. Existing entries with a definition change only for status 1
    /// or 3: count, reward and time are copied, and the stored row at the snapshot index is
    /// rewritten. Unknown ids are appended as received. Any status above 1 queues the id for a
    /// definition request, so status 3 both updates the entry and queues it.
    /// </summary>
    public bool UpdateList(S2C_Achieve_List recv_AchieveList)
    {
        bool isUpdate = false;

        _reqTableDataList.Clear();

        if (recv_AchieveList != null && recv_AchieveList.infos != null && 
            0 < recv_AchieveList.infos.Length && 0 < recv_AchieveList.update_time)
        {
            AchieveInfo[] recv_info = recv_AchieveList.infos;
            
            AchieveInfo recvInfo = null;
            AchieveInfo localInfo = null;

            List<int> completeList = new List<int>();

            for (int i = 0; i < recv_info.Length; i++)
            {
                recvInfo = recv_info[i];
                
                localInfo = _infoList.Find(data => data.id == recvInfo.id);

                if (recvInfo != null)
                {
                    if (localInfo != null && localInfo.Data != null)
                    {
                        if (recvInfo.status == 1 || recvInfo.status == 3)
                        {
                            localInfo.count = recvInfo.count;
                            
                            // The store achievement is reported only when the reward flag turns
                            // from false to true and its StoreAchievementID is not "0".
                            if(recvInfo.reward && !localInfo.reward && !localInfo.Data.StoreAchievementID.Equals("0")) 
                            {
                                SocialManager.Instance.AchievementFinish(localInfo.Data.StoreAchievementID, 100.0); 
                            }                            

                            localInfo.reward = recvInfo.reward;
                            localInfo.update_time = recvInfo.update_time;

                            int index = 0;
                            index = Array.FindIndex<AchieveInfo>(_infoDatas, infoaData => infoaData != null && infoaData.id == recvInfo.id);

                            // A row is rewritten only if the id has a snapshot slot and its key
                            // exists. Entries appended after the last full save are not persisted
                            // here.
                            if (0 <= index)
                            {
                                if (PlayerPrefs.HasKey(KEY_ID + index.ToString()))
                                {
                                    PlayerPrefs.SetString(KEY_ID + index.ToString(),
                                        string.Format("{0},{1},{2},{3}", recvInfo.id, recvInfo.count, Convert.ToInt32(recvInfo.reward),
                                        recvInfo.update_time));
                                }
                            }

                            // Counts at or above the condition count are recorded as complete. For
                            // example, ConditionCount 10 with a received count of 10 adds the id.
                            if (localInfo.Data.ConditionCount <= recvInfo.count)
                            {
                                completeList.Add(localInfo.id);
                            }
                        }
                    }
                    else
                    {
                        _infoList.Add(recvInfo);
                    }

                    if (1 < recvInfo.status)
                    {
                        _reqTableDataList.Add(recvInfo.id);
                    }
                }
            }

            if (0 < completeList.Count)
            {
                Util_AddCompleteList(completeList.ToArray());
            }

            // A single Save flushes the row writes from the loop and the completion list.
            PlayerPrefs.Save();

            isUpdate = true;
        }

        return isUpdate;
    }

    /// <summary>
    /// Attaches each received definition to the entry with the same id, caches all received
    /// definitions, and clears the pending-request list. Returns false for a null or empty reply,
    /// which makes Execute_Achieve_List_Extend start a resync.
    /// </summary>
    public bool UpdateListData(S2C_Achieve_List_Extend recv_AchieveListExtend)
    {
        bool isUpdate = false;
        
        if (recv_AchieveListExtend != null && recv_AchieveListExtend.datas != null && 0 < recv_AchieveListExtend.datas.Length)
        {
            AchieveInfo achieveInfo = null;
            AchievementTableData infoData = null;

            List<int> updateDataIDList = new List<int>();

            for (int i = 0; i < recv_AchieveListExtend.datas.Length; i++)
            {
                infoData = recv_AchieveListExtend.datas[i];
                if (infoData != null)
                {
                    achieveInfo = _infoList.Find(data => data.id == infoData.ID);
                    if (achieveInfo != null)
                    {
                        achieveInfo.Data = infoData;
                        updateDataIDList.Add(achieveInfo.id);
                    }
                }
            }

            // This second pass runs only when fewer entries matched than definitions arrived. For
            // each unmatched id it looks the entry up again and removes the result.
            if (updateDataIDList.Count < recv_AchieveListExtend.datas.Length)
            {
                int recv_id = 0;
                for (int i = 0; i < recv_AchieveListExtend.datas.Length; i++)
                {
                    recv_id = recv_AchieveListExtend.datas[i].ID;
                    if (updateDataIDList.Exists(data => data == recv_id) == false)
                    {
                        achieveInfo = _infoList.Find(data => data.id == recv_id);
                        _infoList.Remove(achieveInfo);
                    }
                }
            }

            // The whole batch replaces the cached extend data. Definitions cached earlier but
            // absent from this batch are dropped from memory and from prefs.
            Util_SaveExtendData(recv_AchieveListExtend.datas);

            _reqTableDataList.Clear();
            updateDataIDList.Clear();

            isUpdate = true;
        }

        return isUpdate;
    }

    /// <summary>
    /// Removes entries whose definition has a 12-character Edate earlier than the current UTC time.
    /// Entries with no definition or another Edate length are kept. DateTime comparison uses ticks
    /// only, so the parsed local-format value is compared as if it were UTC.
    /// </summary>
    public void RemoveExpireList()
    {
        DateTime _baseTime = new DateTime(1970, 1, 1, 0, 0, 0);
        DateTime _localTime = DateTime.UtcNow;

        List<int> removeIndexList = new List<int>();

        string strEdate = string.Empty;

        // An entry with no Data yet has no end date and is kept; CheckData then rejects the save.
        for (int i = 0; i < _infoList.Count; i++)
        {
            strEdate = _infoList[i].Data != null ? _infoList[i].Data.Edate : null;

            if (!string.IsNullOrEmpty(strEdate) && strEdate.Length == 12)
            {
                // For example, "251231235959" becomes "2025/12/31 23:59:59".
                _baseTime = Util_ConvertStrToTime(strEdate);
                
                if (_baseTime < _localTime)
                {
                    removeIndexList.Add(i);
                }
            }
        }

        if (0 < removeIndexList.Count)
        {
            // Removal runs from the highest index down so earlier removals do not shift the
            // indices still to be removed. For example, indices 1 and 3 remove 3 first, then 1.
            for (int i = removeIndexList.Count - 1; 0 <= i; i--)
            {
                _infoList.RemoveAt(removeIndexList[i]);
            }
        }
    }

    /// <summary>
    /// Splits a 12-character string into six two-character blocks and reads them as year, month,
    /// day, hour, minute and second, with "20" prepended to the year. Any other input returns
    /// 1970-01-01 00:00:00. DateTime.Parse uses the current culture and throws on text it cannot
    /// read.
    /// </summary>
    DateTime Util_ConvertStrToTime(string strTime)
    {
        DateTime returnTime = new DateTime(1970, 1, 1, 0, 0, 0);

        if (!string.IsNullOrEmpty(strTime) && strTime.Length == 12)
        {
            string[] blocks = new string[6];
            for (int i = 0; i < blocks.Length; i++)
            {
                blocks[i] = strTime.Substring(i * 2, 2);
            }
            
            string basestr = "20{0}/{1}/{2} {3}:{4}:{5}";
            basestr = string.Format(basestr, blocks[0], blocks[1], blocks[2], blocks[3], blocks[4], blocks[5]);

            returnTime = DateTime.Parse(basestr);
        }

        return returnTime;
    }

    /// <summary>
    /// Appends each positive id that is present in the current list to the stored comma list.
    /// Duplicates are not filtered here; Util_GetCompleteList removes them. The pref is rewritten
    /// even when nothing was appended.
    /// </summary>
    void Util_AddCompleteList(int[] ids)
    {
        if (_infoList != null && 0 < ids.Length)
        {
            string completeIDList = string.Empty;

            if (PlayerPrefs.HasKey(KEY_COMPLETE))
            {
                completeIDList = PlayerPrefs.GetString(KEY_COMPLETE);
            }

            for (int i = 0; i < ids.Length; i++)
            {
                if (0 < ids[i] && _infoList.Exists(data => data.id == ids[i]))
                {
                    if (string.IsNullOrEmpty(completeIDList))
                    {
                        completeIDList = ids[i].ToString();
                    }
                    else
                    {
                        completeIDList += string.Format(",{0}", ids[i]);
                    }
                }
            }

            PlayerPrefs.SetString(KEY_COMPLETE, completeIDList);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Returns the stored completed ids that are still in the list, with duplicates removed, and
    /// then clears the pref so each id is reported once. If no stored id matches the list, it
    /// returns null and leaves the pref untouched. For example, "5,7,5" with 5 and 7 present
    /// returns {5, 7}.
    /// </summary>
    public int[] Util_GetCompleteList()
    {
        if (PlayerPrefs.HasKey(KEY_COMPLETE))
        {
            string completeIDList = string.Empty;
            completeIDList = PlayerPrefs.GetString(KEY_COMPLETE);

            if (!string.IsNullOrEmpty(completeIDList))
            {
                string[] idList = completeIDList.Split(',');
                if (0 < idList.Length)
                {
                    List<int> retIdList = new List<int>();

                    int completeId = 0;
                    for (int i = 0; i < idList.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(idList[i]))
                        {
                            completeId = int.Parse(idList[i]);

                            if (_infoList.Exists(data => data.id == completeId))
                            {
                                if (!retIdList.Contains(completeId))
                                    retIdList.Add(completeId);
                            }
                        }
                    }

                    if (0 < retIdList.Count)
                    {
                        PlayerPrefs.SetString(KEY_COMPLETE, string.Empty);
                        PlayerPrefs.Save();

                        return retIdList.ToArray();
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Replaces the cached definitions with this batch; a repeated ID within the batch keeps the
    /// later copy. Only definitions missing from the local table are serialized: records joined by
    /// "|", each with 22 comma fields in the order Util_LoadExtendData reads. The result is stored
    /// as Base64 of the UTF-8 text. An empty batch clears the in-memory list but leaves the pref
    /// unchanged.
    /// </summary>
    void Util_SaveExtendData(AchievementTableData[] extDatas)
    {
        if (_extendDataList == null)
        {
            _extendDataList = new List<AchievementTableData>();
        }
        else
        {
            _extendDataList.Clear();
        }

        if (extDatas != null && 0 < extDatas.Length)
        {
            int index = 0;
            for (int i = 0; i < extDatas.Length; i++)
            {
                if (extDatas[i] != null)
                {
                    index = _extendDataList.FindIndex(data => data.ID == extDatas[i].ID);
                    if (0 <= index)
                    {
                        _extendDataList[index] = extDatas[i];
                    }
                    else
                    {
                        _extendDataList.Add(extDatas[i]);
                    }
                }
            }

            string extData = string.Empty;
            AchievementTableData tableData = null;
            for (int i = 0; i < _extendDataList.Count; i++)
            {
                tableData = _extendDataList[i];
                if (tableData != null && Table<AchievementTableData>.GetProperty(tableData.ID) == null)
                {
                    // A Title or Text containing "," or "|" changes how the text splits, so on
                    // load that record no longer has 22 fields and is skipped.
                    if (!string.IsNullOrEmpty(extData))
                    {
                        extData += "|";
                    }

                    extData += tableData.ID.ToString();
                    extData += string.Format(",{0}", tableData.MissionType);
                    extData += string.Format(",{0}", tableData.KindType);
                    extData += string.Format(",{0}", tableData.Sdate);
                    extData += string.Format(",{0}", tableData.Edate);
                    extData += string.Format(",{0}", tableData.Step);
                    extData += string.Format(",{0}", tableData.NextMission);
                    extData += string.Format(",{0}", tableData.ConditionType);
                    extData += string.Format(",{0}", tableData.ConditionDetail);
                    extData += string.Format(",{0}", tableData.ConditionCount);
                    extData += string.Format(",{0}", tableData.ConditionComplete);
                    extData += string.Format(",{0}", tableData.Title);
                    extData += string.Format(",{0}", tableData.Text);
                    extData += string.Format(",{0}", tableData.AccountEXP);
                    extData += string.Format(",{0}", tableData.ItemID);
                    extData += string.Format(",{0}", tableData.ItemCount);
                    extData += string.Format(",{0}", tableData.HeroID);
                    extData += string.Format(",{0}", tableData.PetID);
                    extData += string.Format(",{0}", tableData.RewardIcon_1);
                    extData += string.Format(",{0}", tableData.RewardText_1);
                    extData += string.Format(",{0}", tableData.RewardIcon_2);
                    extData += string.Format(",{0}", tableData.RewardText_2);
                }
            }

            PlayerPrefs.SetString(KEY_EXTDATA, Convert.ToBase64String(Encoding.UTF8.GetBytes(extData)));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Returns true only if every non-null row of the local achievement table, from index 1 up, has
    /// an entry in the snapshot. A missing or empty table, or a null snapshot, returns false. When
    /// LoadData calls this, every snapshot slot is filled, because any bad row already returned
    /// earlier.
    /// </summary>
    bool CheckModifyTable()
    {
        if (Table<AchievementTableData>.DataList != null && 0 < Table<AchievementTableData>.DataList.Length && _infoDatas != null)
        {
            AchievementTableData achieveData = null;
            for (int i = 1; i < Table<AchievementTableData>.DataList.Length; i++)
            {
                achieveData = Table<AchievementTableData>.DataList[i];
                if (achieveData != null)
                {
                    if (Array.Exists<AchieveInfo>(_infoDatas, (info => info.id == achieveData.ID)) == false)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the cached definitions from KEY_EXTDATA. Records must split into exactly 22 fields
    /// and have a positive ID, or they are skipped. Convert.FromBase64String throws if the stored
    /// text is not valid Base64.
    /// </summary>
    void Util_LoadExtendData()
    {
        if (_extendDataList == null)
        {
            _extendDataList = new List<AchievementTableData>();
        }
        else
        {
            _extendDataList.Clear();
        }

        if (PlayerPrefs.HasKey(KEY_EXTDATA))
        {
            string[] datas;
            string[] values;

            string originData = PlayerPrefs.GetString(KEY_EXTDATA);
            
            string preData = Encoding.UTF8.GetString(Convert.FromBase64String(originData));
            if (!string.IsNullOrEmpty(preData))
            {
                datas = preData.Split('|');
                if (0 < datas.Length)
                {
                    for (int i = 0; i < datas.Length; i++)
                    {
                        values = datas[i].Split(',');

                        AchievementTableData tableData = null;
                        if (values.Length == 22)
                        {
                            tableData = new AchievementTableData();
                            
                            tableData.ID = int.Parse(values[0]);
                            tableData.MissionType = int.Parse(values[1]);
                            tableData.KindType = int.Parse(values[2]);
                            tableData.Sdate = values[3];
                            tableData.Edate = values[4];
                            tableData.Step = int.Parse(values[5]);
                            tableData.NextMission = int.Parse(values[6]);
                            tableData.ConditionType = int.Parse(values[7]);
                            tableData.ConditionDetail = int.Parse(values[8]);
                            tableData.ConditionCount = int.Parse(values[9]);
                            tableData.ConditionComplete = int.Parse(values[10]);
                            tableData.Title = values[11];
                            tableData.Text = values[12];
                            tableData.AccountEXP = int.Parse(values[13]);
                            tableData.ItemID = int.Parse(values[14]);
                            tableData.ItemCount = int.Parse(values[15]);
                            tableData.HeroID = int.Parse(values[16]);
                            tableData.PetID = int.Parse(values[17]);
                            tableData.RewardIcon_1 = values[18];
                            tableData.RewardText_1 = values[19];
                            tableData.RewardIcon_2 = values[20];
                            tableData.RewardText_2 = values[21];
                        }

                        if (tableData != null && 0 < tableData.ID)
                        {
                            _extendDataList.Add(tableData);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first entry with this id, or null for a non-positive id, a null list or no
    /// match.
    /// </summary>
    public AchieveInfo Util_GetAchieveInfo(int id)
    {
        if (0 < id && _infoList != null)
        {
            AchieveInfo info = _infoList.Find(data => data.id == id);
            if (info != null)
            {
                return info;
            }
        }

        return null;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Deactivating the GameObject also stops any pending WaitAchieveReward coroutine.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills _newSignUpdateTimes from the four per-user tab keys. A missing key is seeded with the
    /// current server time and saved. Returns 0 when the list, the login result, the user id or the
    /// server time is unavailable. Returns 1 when any key had to be seeded and 2 when all four were
    /// read.
    /// </summary>
    private int LoadNewSignUpdateTime()
    {
        int ret = 0;

        if (_infoList != null && ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
        {
            string userID = ClientSocket.Instance._loginResult.userID;
            long serverTime = GameUtil.GetServerTimeToSeconds();

            if (!string.IsNullOrEmpty(userID) && 0 < serverTime)
            {
                ret = 2;
                
                if (PlayerPrefs.HasKey(userID + KEY_DAILY))
                {
                    _newSignUpdateTimes[0] = long.Parse(PlayerPrefs.GetString(userID + KEY_DAILY));
                }
                else
                {
                    _newSignUpdateTimes[0] = serverTime;
                    PlayerPrefs.SetString(userID + KEY_DAILY, serverTime.ToString());
                    ret = 1;
                }

                if (PlayerPrefs.HasKey(userID + KEY_WEEK))
                {
                    _newSignUpdateTimes[1] = long.Parse(PlayerPrefs.GetString(userID + KEY_WEEK));
                }
                else
                {
                    _newSignUpdateTimes[1] = serverTime;
                    PlayerPrefs.SetString(userID + KEY_WEEK, serverTime.ToString());
                    ret = 1;
                }

                if (PlayerPrefs.HasKey(userID + KEY_CONTINUE))
                {
                    _newSignUpdateTimes[2] = long.Parse(PlayerPrefs.GetString(userID + KEY_CONTINUE));
                }
                else
                {
                    _newSignUpdateTimes[2] = serverTime;
                    PlayerPrefs.SetString(userID + KEY_CONTINUE, serverTime.ToString());
                    ret = 1;
                }

                if (PlayerPrefs.HasKey(userID + KEY_EVENT))
                {
                    _newSignUpdateTimes[3] = long.Parse(PlayerPrefs.GetString(userID + KEY_EVENT));
                }
                else
                {
                    _newSignUpdateTimes[3] = serverTime;
                    PlayerPrefs.SetString(userID + KEY_EVENT, serverTime.ToString());
                    ret = 1;
                }

                // Set for both 1 and 2. A first run that seeds keys still lets later CheckNewSign
                // calls go ahead without reloading.
                _isUpdateTimeNewSign = true;
                
                if (ret == 1)
                    PlayerPrefs.Save();
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns 0 when no entry has a pending reward, and 1 as soon as a pending reward's update
    /// time is later than its tab's stored time. Returns 2 when rewards are pending but none is
    /// newer. For example, a daily time of 1000 and a daily entry with reward pending at time 1200
    /// gives 1. On a first load that seeds keys, the return of 1 fails the "1 &lt;" test and this
    /// call returns 0.
    /// </summary>
    public int CheckNewSign()
    {
        int ret = 0;

        if (_isUpdateTimeNewSign || 1 < LoadNewSignUpdateTime())
        {
            AchieveInfo info = null;
            for (int i = 0; i < _infoList.Count; i++)
            {
                info = _infoList[i];
                if (info != null && info.reward && info.Data != null)
                {
                    if (ret == 0)
                        ret = 2;

                    // Mission types outside these six cases can only produce 2, never 1.
                    switch ((AchievementUI.MissionTypeEnum)info.Data.MissionType)
                    {
                        case AchievementUI.MissionTypeEnum.kDaily:
                            if (0 < info.update_time && _newSignUpdateTimes[0] < info.update_time)
                                return 1;
                            break;
                        case AchievementUI.MissionTypeEnum.kWeekly:
                            if (0 < info.update_time && _newSignUpdateTimes[1] < info.update_time)
                                return 1;
                            break;
                        case AchievementUI.MissionTypeEnum.kContinue:
                            if (0 < info.update_time && _newSignUpdateTimes[2] < info.update_time)
                                return 1;
                            break;
                        case AchievementUI.MissionTypeEnum.kDailyEvent:
                        case AchievementUI.MissionTypeEnum.kWeeklyEvent:
                        case AchievementUI.MissionTypeEnum.kContinueEvent:
                            if (0 < info.update_time && _newSignUpdateTimes[3] < info.update_time)
                                return 1;
                            break;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns the internal array itself, not a copy, so writes by a caller change the stored
    /// times. Returns null when the times cannot be loaded.
    /// </summary>
    public long[] GetUpdateTimeNewSign()
    {
        if (_isUpdateTimeNewSign)
        {
            return _newSignUpdateTimes;
        }
        else
        {
            if (0 < LoadNewSignUpdateTime())
            {
                return _newSignUpdateTimes;
            }
        }

        return null;
    }

    /// <summary>
    /// Stamps the chosen tab with the current server time, so its rewards updated at or before now
    /// no longer count as new in CheckNewSign. All three event types share slot 3.
    /// </summary>
    public void SetUpdateTimeNewSign(int tabType)
    {
        if (ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
        {
            string userID = ClientSocket.Instance._loginResult.userID;
            long serverTime = GameUtil.GetServerTimeToSeconds();

            switch ((AchievementUI.MissionTypeEnum)tabType)
            {
                case AchievementUI.MissionTypeEnum.kDaily:
                    _newSignUpdateTimes[0] = serverTime;
                    PlayerPrefs.SetString(userID + KEY_DAILY, serverTime.ToString());
                    PlayerPrefs.Save();
                    break;
                case AchievementUI.MissionTypeEnum.kWeekly:
                    _newSignUpdateTimes[1] = serverTime;
                    PlayerPrefs.SetString(userID + KEY_WEEK, serverTime.ToString());
                    PlayerPrefs.Save();
                    break;
                case AchievementUI.MissionTypeEnum.kContinue:
                    _newSignUpdateTimes[2] = serverTime;
                    PlayerPrefs.SetString(userID + KEY_CONTINUE, serverTime.ToString());
                    PlayerPrefs.Save();
                    break;
                case AchievementUI.MissionTypeEnum.kDailyEvent:
                case AchievementUI.MissionTypeEnum.kWeeklyEvent:
                case AchievementUI.MissionTypeEnum.kContinueEvent:
                    _newSignUpdateTimes[3] = serverTime;
                    PlayerPrefs.SetString(userID + KEY_EVENT, serverTime.ToString());
                    PlayerPrefs.Save();
                    break;
            }
        }
    }

    /// <summary>
    /// Only raises the flag; Send_C2S_Achieve_List zeroes the time when it next runs. The
    /// achievement screen is backed out of if TopInfoUI is currently showing it.
    /// </summary>
    public void ResetStorageData()
    {
        _isResetStorageData = true;

        PlayerPrefs.SetInt(KEY_RSTDATA, 1);
        PlayerPrefs.Save();

        if (TopInfoUI.Instance != null && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kAchievementUI)
        {
            TopInfoUI.Instance.OnBackButtonClick();
        }
    }
    #endregion
}
