/*
 * Drives the team editing screen for hero parties as a single instance. When shown, it picks which
 * of the three parties to display, selects the matching tab, and sets up the shared list and the
 * top bar according to the manager's content type. Party changes are sent to the server with
 * Send_C2S_Hero_Team. A coroutine then polls the team UI's update flag before it stores the chosen
 * party and refreshes the view. Party indices are 0-based (0 to 2) for the data and the server,
 * and team numbers are 1-based (1 to 3) for the UI.
 */
using UnityEngine;
using System.Collections;

public class HeroUIStateTeam : HeroUIStateBase
{
    public enum LocalState
    {
        Unknown = 0,
        kParty,
        kMember,
        kSell,
    }

    public enum SellType
    {
        kSuccess = 0,
        kNotForSale,
    }

    /// <summary>
    /// Single live instance; any duplicate destroys itself in Awake.
    /// </summary>
    public static HeroUIStateTeam Instance;

    /// <summary>
    /// Records whether the last send was a party switch or a member edit.
    /// </summary>
    private LocalState _localPacketType = LocalState.Unknown;

    public HeroUIManager _manager; //HeroUIManager.
    public HeroUITeam _ui; //HeroUITeam.
    public HeroUIShareList _uiShareList; //HeroUIShareList.
    public bool _isUpdate;

    /// <summary>
    /// 0-based party index (0 to 2) that is sent as msg.team and stored after the server replies.
    /// </summary>
    private int _selectParty = 0;
    private int[][] _recvPartyData = null;

    ///////////////////////////////////////////////////////////////////////////
    //Monobehaviour variative.

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    ///////////////////////////////////////////////////////////////////////////
    //Monobehaviour main static function.

    protected override void Start()
    {
        base.Start();

        if (HeroTeamUI.Instance != null)
        {
            // Lets the team UI run its setup before this state marks the next show as the first
            // one.
            HeroTeamUI.Instance.Start();
        }

        // Makes the next WaitUntilShowUI take its team from the saved inventory selection instead
        // of the current tab.
        _ui._isFirstShow = true;
    }

    public override void Show()
    {
        base.Show();

        _ui.gameObject.SetActive(true);

        StopCoroutine("WaitUntilShowUI");
        // Restarted by name so that only one setup coroutine runs per Show.
        StartCoroutine("WaitUntilShowUI");
    }

    private IEnumerator WaitUntilShowUI()
    {
        if ((_manager != null) && (_ui != null) && (_uiShareList != null) && IsActive())
        {
            int teamNum = 1;
            if (_ui._isFirstShow)
            {
                // The inventory stores the party 0-based, and the UI uses 1-based team numbers.
                // For example, selectPartyNumber 2 gives teamNum 3.
                teamNum = (HeroInven.Instance.HeroInvenData.selectPartyNumber + 1);

                if (HeroTeamUI.Instance != null)
                {
                    HeroTeamUI.Instance.SetSelectTeam(teamNum);
                }
                else if (HeroUIManager.Instance != null)
                {
                    HeroUIStateBase heroTeam =
                            HeroUIManager.Instance.GetState(HeroUIConst.StateType.kTeam);
                    // Falls back to the manager's registered team state when HeroTeamUI.Instance
                    // is not set.
                    if(heroTeam != null) 
                    {
                        ((HeroTeamUI)(object)heroTeam).SetSelectTeam(teamNum);   
                    }
                }
            }
            else
            {
                if (HeroTeamUI.Instance != null)
                {
                    teamNum = HeroTeamUI.Instance.GetSelectTeam();
                }
            }

            // Waits until the end of the frame after Show activated _ui, then selects the tab and
            // runs Setup.
            yield return new WaitForEndOfFrame();

            // The tabs are 0-based, so team 3 sets _tabs[2].
            _ui._tabs[teamNum - 1].value = true;
            _ui.Setup(teamNum);

            if ((HeroUIManager.Instance != null) && (TopInfoUI.Instance != null))
            {
                // For the kHero content type the top bar always changes. For the other content
                // types it changes only while the manager's current state is kStateTeam.
                HeroUIConst.StateType curType = HeroUIManager.Instance.GetState();
                if (curType == HeroUIConst.StateType.kStateTeam)
                {
                    _uiShareList.Show();
                    _uiShareList._ui.Setup();
                }

                if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kHero)
                {
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITeam);
                }
                else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kAdv)
                {
                    if (curType == HeroUIConst.StateType.kStateTeam)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdvTeam);
                    }
                }
                else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPvpTeam)
                {
                    if (curType == HeroUIConst.StateType.kStateTeam)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpTeamTeam);
                    }
                }
                else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPvpArena)
                {
                    if (curType == HeroUIConst.StateType.kStateTeam)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpArenaTeam);
                    }
                }
                else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kTownBattle)
                {
                    if (curType == HeroUIConst.StateType.kStateTeam)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITownBattleTeam);
                    }
                }
                else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kGuildBattle)
                {
                    if (curType == HeroUIConst.StateType.kStateTeam)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIGuildBattleTeam);
                    }
                }
            }
        }
    }

    public override void Hide()
    {
        // Does nothing unless every reference is set and the state is active, so repeated Hide
        // calls are harmless.
        if ((_manager != null) && (_ui != null) && (_uiShareList != null) && IsActive())
        {
            base.Hide();

            TopInfoUI.Instance.Hide();

            _uiShareList.Hide();

            NGUITools.SetActiveSelf(_ui.gameObject, false);
        }
    }

    public void Send_C2S_Hero_Team(int selectParty, int[][] party)
    {
        // -1 means a member edit rather than a party switch. Its local party choice becomes 0 when
        // the first slot's hero UID is not positive; otherwise it becomes the saved selection.
        if (selectParty == -1)
        {
            _localPacketType = LocalState.kMember;

            if (HeroInven.Instance != null)
            {
                int heroUID = party[0][0];

                if (heroUID <= 0)
                {
                    selectParty = 0;
                }
                else
                {
                    selectParty = HeroInven.Instance.HeroInvenData.selectPartyNumber;
                }
            }
        }
        else if ((0 <= selectParty) &&
                 (selectParty <= 2))
        {
            _localPacketType = LocalState.kParty;
            _selectParty = selectParty;
        }
        else
        {
            return;
        }

        // The first slot of the first row must hold a positive hero UID; otherwise nothing is
        // sent.
        int aHeroNum = party[0][0];

        if (aHeroNum <= 0)
        {
            return;
        }

        // Cleared before sending so that WaitUntilRecvData waits for a new update rather than an
        // old one.
        HeroTeamUI.Instance._isUpdate = false;

        CPacket packet = new CPacket();
        C2S_Hero_Team msg = new C2S_Hero_Team();
                // msg.team is taken from the _selectParty field, which only the 0 to 2 path
                // updates. On the -1 path it keeps its previous value.
                msg.team = _selectParty;
                msg.party = party;
        packet.AddBsonPacket(msg, PacketType.Hero_Team);
        ClientSocket.Instance.SendPacketWaitRequest(packet);

        StopCoroutine("WaitUntilRecvData");
        StartCoroutine("WaitUntilRecvData");
    }

    private IEnumerator WaitUntilRecvData()
    {
        // Checks twice a second until the team UI's _isUpdate flag is set true again.
        while (HeroTeamUI.Instance._isUpdate == false)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (HeroInven.Instance != null)
        {
            if ((0 <= _selectParty) && 
                (_selectParty <= 2))
            {
                HeroInven.Instance.HeroInvenData.selectPartyNumber = _selectParty;
                // Saves the 0-based party and switches the UI to the 1-based team. For example,
                // _selectParty 1 gives teamChange(2).
                _ui.teamChange(_selectParty + 1);
            }
        }
    }

    public void OnUpdate()
    {
        _isUpdate = false;
    }
}
