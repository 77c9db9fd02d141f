using UnityEngine;

/// <summary>
/// The adventure stage map, ten stages a page, and the start of an adventure: a normal start or
/// a sweep (clean-up) of a cleared stage, asked of the server with the potions, auto skill and
/// helper friend chosen on the ready screen.
/// </summary>
public class QuestStagePanel : MonoBehaviour
{
    public static QuestStagePanel Instance = null;

    public enum StartType
    {
        Normal,
        CleanUp_1,
        CleanUp_5,
        kAdv,
    }

    public enum QuestStageState
    {
        NORMAL,
        SHARDPANEL,
    }

    /// <summary>
    /// The story map's zoomed-out view is the panel's normal state.
    /// </summary>
    public static class QuestStoryState
    {
        public const QuestStageState kZoomOut = QuestStageState.NORMAL;
    }

    public QuestStageButton[] _stageButtons;
    public GameObject[] _bgPages;
    public GameObject _clearRewardObj;
    public UISprite _sprite_ClearRewardIcon;
    public UILabel _label_ClearRewardCount;

    public StartType _startType = StartType.Normal;
    public QuestStageState _state = QuestStageState.NORMAL;

    public int _beforeAccountExp;
    public int _beforeAccountLevel;

    private int _stageIdx;
    private int _cleanUpCount;
    private S2C_AdvStart _advStart;
    public S2C_AdvStart AdvStart { get { return _advStart; } }

    void Awake()
    {
        Instance = this;
        PacketManager.Instance.AddPacket(PacketType.Adv_Start, Recv_S2C_AdvStart);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public int GetStageIdx()
    {
        return _stageIdx;
    }

    /// <summary>
    /// Shows page stageIdx: a button for each of its stages that the table holds.
    /// </summary>
    public void SetStage(int stageIdx)
    {
        _stageIdx = stageIdx;
        for (int i = 0; i < _stageButtons.Length; i++)
        {
            if (Table<AdvStageTableData>.GetProperty(GetStageID(_stageButtons[i]._idx)) != null)
            {
                _stageButtons[i].Show();
            }
            else
            {
                _stageButtons[i].Hide();
            }
        }
        HideClearReward();
    }

    public void MoveBGImmediate()
    {
        for (int i = 0; i < _bgPages.Length; i++)
        {
            _bgPages[i].SetActive(i == _stageIdx);
        }
    }

    /// <summary>
    /// Stage IDs run from 10001, ten a page; idx is the button's place on its page.
    /// </summary>
    private int GetStageID(int idx)
    {
        return 10000 + _stageIdx * 10 + idx;
    }

    public void ShowClearReward(int idx)
    {
        AdvRewardTableData reward = Table<AdvRewardTableData>.GetProperty(GetStageID(idx));
        if (reward == null)
        {
            return;
        }
        _clearRewardObj.SetActive(true);
        _sprite_ClearRewardIcon.spriteName = Table<ItemTableData>.GetProperty(reward.FirstRewardItemID).IconID;
        _label_ClearRewardCount.text = reward.FirstRewardItemCount.ToString();
    }

    public void HideClearReward()
    {
        _clearRewardObj.SetActive(false);
    }

    public void StartAdventure(int advIdx)
    {
        _cleanUpCount = 0;
        SendAdvStart(advIdx);
    }

    public void StartCleanUpStage(int advIdx, int count)
    {
        _cleanUpCount = count;
        SendAdvStart(advIdx);
    }

    /// <summary>
    /// The account's level and experience are kept from before the run for the result screen.
    /// </summary>
    private void SendAdvStart(int advIdx)
    {
        _beforeAccountExp = UserInfo.Instance.UserInfoData.accountInfo.exp;
        _beforeAccountLevel = UserInfo.Instance.UserInfoData.accountInfo.level;

        C2S_AdvStart send = new C2S_AdvStart();
        send.advIdx = advIdx;
        send.portion_uids = System.Array.FindAll(AdvReadyUI.Instance.GetSelectPortion(), portion => portion != 0);
        send.is_auto_skill = AdvReadyUI.Instance.IsAutoSkill;
        send.use_frined_uid = AdvFriendListUI.Instance.WithFriendUID;
        send.clean_up = _cleanUpCount;

        CPacket packet = new CPacket();
        packet.AddBsonPacket(send, PacketType.Adv_Start);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// A started run goes into battle; a started sweep is cleared at once, and its result comes
    /// back on Adv_Clear to the adventure screen.
    /// </summary>
    public void Recv_S2C_AdvStart(CPacket packet)
    {
        _advStart = packet.GetBsonPacket<S2C_AdvStart>();
        if (_advStart.advStartResult != 0)
        {
            MessageBoxUI.Instance.PushMessageBox("Server Error !!\nCode : " + _advStart.advStartResult);
            return;
        }

        if (_cleanUpCount > 0)
        {
            C2S_AdvClear clear = new C2S_AdvClear();
            clear.is_clear = true;
            clear.clean_up = _cleanUpCount;
            clear.portion_uids = System.Array.FindAll(AdvReadyUI.Instance.GetSelectPortion(), portion => portion != 0);
            clear.auth_key = _advStart.auth_key;

            CPacket send = new CPacket();
            send.AddBsonPacket(clear, PacketType.Adv_Clear);
            ClientSocket.Instance.SendPacketWaitRequest(send);
            return;
        }

        _startType = StartType.kAdv;
        QuestManager.Instance.StartAdvQuest(_advStart.advIdx);

        QuestLobbyUI.Instance.Hide();
        AdvReadyUI.Instance.Hide();
        TopInfoUI.Instance.Hide();

        UserInfo.Instance.SendUserInfo();
    }
}
