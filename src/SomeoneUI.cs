using UnityEngine;

/// <summary>
/// Another player's heroes: asked for by user id, shown with the player's nickname through
/// SomeoneHeroInfo. The shop can be opened from it for a present (gotoMailUI), and it comes back
/// after (returnSomeOneUI).
/// </summary>
public class SomeoneUI : MonoBehaviour
{
    public static SomeoneUI Instance = null;

    public GameObject _uiObj;
    public UILabel _label_Nickname;
    public SomeoneHeroInfo _someoneHeroInfo;

    public S2C_Someone_Hero _prSomeoneHero = null;
    public int _select_team_num = 0;
    public bool _isGotoMail = false;

    string _nickname = string.Empty;

    public bool IsEnable
    {
        get { return gameObject.activeSelf; }
    }

    void Awake()
    {
        Instance = this;
        PacketManager.Instance.AddPacket(PacketType.Someone_Hero, Recv_S2C_Someone_Hero);
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void Send_C2S_Someone_Hero(string userUID, string nickname)
    {
        _nickname = nickname;

        C2S_Someone_Hero send = new C2S_Someone_Hero();
        send.user_uid = userUID;
        CPacket packet = new CPacket();
        packet.AddBsonPacket(send, PacketType.Someone_Hero);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    void Recv_S2C_Someone_Hero(CPacket packet)
    {
        _prSomeoneHero = packet.GetBsonPacket<S2C_Someone_Hero>();

        gameObject.SetActive(true);
        _label_Nickname.text = _nickname;
        _someoneHeroInfo.Show();
    }

    /// <summary>Hidden while the hero list covers it.</summary>
    public void ui_Enabled(bool isEnable)
    {
        _uiObj.SetActive(isEnable);
    }

    public void gotoMailUI()
    {
        _isGotoMail = true;
        gameObject.SetActive(false);
    }

    public void returnSomeOneUI()
    {
        _isGotoMail = false;
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        if (_someoneHeroInfo.gameObject.activeSelf)
            _someoneHeroInfo.Hide();
        _prSomeoneHero = null;
        gameObject.SetActive(false);
        // The info's close hid the bar's title and back button: the screen under it gets its bar back.
        TopInfoUI.Instance.ChangeState(TopInfoUI.Instance._state);
    }
}
