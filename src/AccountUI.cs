using UnityEngine;

/// <summary>
/// The account panel of the lobby: nickname, level with its icon, and experience. It remembers
/// the level before an adventure (SetAdvBeforeLevel), so that a level gained meanwhile shows as a
/// level-up (_advBeforeLevel to _advAfterLevel). It also asks whether the castle battle is open.
/// </summary>
public class AccountUI : MonoBehaviour
{
    public static AccountUI Instance = null;

    public UILabel _label_Nickname;
    public UILabel _label_Level;
    public UILabel _label_Exp;
    public UISprite _sprite_Exp;
    public UISprite _sprite_LevelIcon;

    public int _advBeforeLevel = 0;
    public int _advAfterLevel = 0;
    public bool _isAccountLevelUp = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PacketManager.Instance.AddPacket(PacketType.Account_Check_TownBattle, Recv_S2C_CheckTownBattleJoin);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void SetAcountData()
    {
        if (UserInfo.Instance == null || UserInfo.Instance.UserInfoData == null)
            return;

        S2C_User_Info data = UserInfo.Instance.UserInfoData;
        _label_Nickname.text = data.nickname;
        _label_Level.text = data.accountInfo.level.ToString();
        _label_Exp.text = string.Format("{0} / {1}", data.accountInfo.exp, data.accountInfo.nextLevelExp);
        _sprite_Exp.fillAmount = data.accountInfo.nextLevelExp > 0 ? (float)data.accountInfo.exp / data.accountInfo.nextLevelExp : 0f;
        _sprite_LevelIcon.spriteName = UserInfo.Instance.getAccountLevelIconName();

        if (_advBeforeLevel > 0 && data.accountInfo.level > _advBeforeLevel)
        {
            _isAccountLevelUp = true;
            _advAfterLevel = data.accountInfo.level;
        }
    }

    public void SetAdvBeforeLevel()
    {
        _advBeforeLevel = UserInfo.Instance.UserInfoData.accountInfo.level;
        _advAfterLevel = _advBeforeLevel;
        _isAccountLevelUp = false;
    }

    public void SendCheckTownBattleJoin()
    {
        CPacket packet = new CPacket();
        packet.AddBsonPacket(new C2S_CheckTownBattleJoin(), PacketType.Account_Check_TownBattle);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>Open: the castle battle screen replaces the lobby or the PvP choice; else the level it needs.</summary>
    void Recv_S2C_CheckTownBattleJoin(CPacket packet)
    {
        S2C_CheckTownBattleJoin recv = packet.GetBsonPacket<S2C_CheckTownBattleJoin>();
        if (recv.result != 0)
        {
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_Lock_Notice"), recv.limitLevel));
            return;
        }

        if (PvpModeUI.Instance != null && PvpModeUI.Instance.gameObject.activeSelf)
            PvpModeUI.Instance.Hide();
        if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeSelf)
            MainLobbyUI.Instance.Hide();

        TownInfo.Instance.Send_C2S_Town_Battle_Info();
        CastleBattleUI.Instance.Show();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleBattleReadyUI);
    }
}
