/*
 * Shows one of three hero parties on three cards and reacts to the team tabs. Setup first resets
 * every card to the no-team state. It then reads the three hero ids of party[_teamNum] from
 * HeroInven, looks each one up in InfoLists, stamps its 1-based team and slot on the hero and
 * fills the matching card. Callers pass 1-based team numbers, which are stored 0-based in
 * _teamNum, and TeamGet converts back. Tab handlers either send the whole party array through
 * _state or, for an empty team 2 or 3, switch to it locally through teamChange. Instance holds the
 * single live copy.
 */
using UnityEngine;

/// <summary>
/// 영웅 정보(팀).
/// </summary>
public class HeroUITeam : MonoBehaviour
{
    /// <summary>
    /// 인스턴스.
    /// </summary>
    public static HeroUITeam Instance;
    /// <summary>
    /// Localization pairs label i with message id i out of six ids, so labels 0-2 and 3-5 get the
    /// same Team1..Team3 texts.
    /// </summary>
    public UILabel[] _staticLabels;

    /// <summary>
    /// 상태.
    /// </summary>
    public HeroUIStateTeam _state;


    /// <summary>
    /// 0-based index into the party array. Setup(int team) stores team - 1, so team 1 becomes 0.
    /// </summary>
    int _teamNum = 0;

    /*UI*/

    /// <summary>
    /// 영웅 카드.
    /// </summary>
    public HeroUISlotHero[] _heroCards;

    /// <summary>
    /// 선택 아이콘.
    /// </summary>
    public UISprite[] _selectIcons;

    /// <summary>
    /// 탭.
    /// </summary>
    public UIToggle[] _tabs;


    HeroInfo _registerHero;

    /// <summary>
    /// TweenObject.
    /// </summary>
    public TweenPosition[] _tweenObjs;

    /// <summary>
    /// 통합 - 주력 제외 팀.
    /// </summary>
    HeroUIConst.StateTypeTeam _teamType = HeroUIConst.StateTypeTeam.kNormal;

    /// <summary>
    /// 최초 오픈?
    /// </summary>
    public bool _isFirstShow = true;

    //-------------------------------------------------------------------------------------------------
    //Unity Function.
    void Awake()
    {
        // A second copy destroys its own GameObject, and Instance keeps pointing at the first one.
        if (Instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    void Start()
    {
        Localization();
    }


    void Localization()
    {
        // Each team name appears twice, so label i and label i + 3 show the same text.
        string[] messageId = new string[6]
        {
            "Team1", "Team2", "Team3",
            "Team1", "Team2", "Team3",
        };

        for (int i = 0; i < _staticLabels.Length; ++i)
        {
            // Null labels are skipped. An empty lookup result leaves the label's existing text in
            // place.
            if (_staticLabels[i] == null || messageId[i] == null) 
            {
                continue;
            }

            string msg = InGameMessageTable.GetPropertyFromLanguage(messageId[i]);
            
            if (!string.IsNullOrEmpty(msg))
            {
                _staticLabels[i].text = msg;
            }
        }
    }
    //-------------------------------------------------------------------------------------------------
    /// <summary>
    /// 초기화.
    /// </summary>
    public void Setup()
    {
        // Without HeroUIManager nothing is reset or loaded, and the cards keep whatever they
        // showed before.
        if (HeroUIManager.Instance != null)
        {
            // Resetting first means a slot whose id is 0 or missing from InfoLists stays in the
            // no-team state instead of showing the previous team's hero.
            CardInit();

            HeroInfo hero;
            int heroId;

            int firstSlotState = 0;

            if(HeroInven.Instance != null && HeroInven.Instance.ActiveHero != null)
            {
                firstSlotState = HeroInven.Instance.ActiveHero.hero_table_id;
            }

            for (int i = 0; i < 3; ++i)
            {
                // The party is indexed [team][slot], and an id of 0 marks an empty slot.
                heroId = HeroInven.Instance.HeroInvenData.party[_teamNum][i];

                if (heroId != 0)
                {
                    if (HeroInven.Instance.InfoLists.ContainsKey(heroId) == true)
                    {
                        hero = HeroInven.Instance.InfoLists[heroId];
                        if (hero != null)
                        {
                            // PartySet takes 1-based numbers, so team index 1 and slot index 2
                            // become PartySet(2, 3).
                            hero.PartySet(_teamNum + 1, i + 1);
                            _heroCards[i].Setup(hero);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    /// <param name="team">team 번호.</param>
    public void Setup(int team)
    {
        // For example, team 2 is stored as _teamNum 1 before the cards are reloaded.
        _teamNum = team - 1;
        Setup();
    }

    public void Setup(HeroUIConst.StateTypeTeam teamType, int team)
    {
        // The type is stored before the party is loaded, so StateGet already reports it during
        // Setup.
        _teamType = teamType;
        Setup(team);
    }

    /// <summary>
    /// 카드 초기화.
    /// </summary>
    void CardInit()
    {
        // The reset only runs when both arrays hold exactly three entries. Otherwise the cards
        // keep their current state.
        if (_heroCards.Length == _selectIcons.Length && _heroCards.Length == 3)
        {
            for (int i = 0; i < _heroCards.Length; ++i)
            {
                _heroCards[i].ChangeState(HeroUIConst.StateTypeCard.kNoTeamCard);
                _selectIcons[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Team1 버튼 클릭.
    /// </summary>
    public void OnClickTeamOne()
    {
        // Only acts while this tab's toggle is on.
        if(_tabs[0].value == true)
        {
            // While _isFirstShow is set, the selection sends nothing. Whichever tab handler runs
            // first clears the flag.
            if (_isFirstShow == false)
            {
                // Team 1 is sent without checking its first slot, unlike teams 2 and 3.
                _state.Send_C2S_Hero_Team(0, HeroInven.Instance.HeroInvenData.party);
            }

            _isFirstShow = false;
        }
    }

    /// <summary>
    /// Team2 버튼 클릭.
    /// </summary>
    public void OnClickTeamTwo()
    {
        if (_tabs[1].value == true)
        {
            if (_isFirstShow == false)
            {
                // A positive id in the first slot counts as an existing team, and the party array
                // is sent. Otherwise teamChange(2) shows the empty team locally without sending.
                if (0 < HeroInven.Instance.HeroInvenData.party[1][0])
                {
                    _state.Send_C2S_Hero_Team(1, HeroInven.Instance.HeroInvenData.party);
                }
                else
                {
                    teamChange(2);
                }
            }

            _isFirstShow = false;
        }
    }

    /// <summary>
    /// Team3 버튼 클릭.
    /// </summary>
    public void OnClickTeamThree()
    {
        if (_tabs[2].value == true)
        {
            if (_isFirstShow == false)
            {
                // Same rule as team 2: with no hero in slot 0, team 3 is only switched to locally.
                if (0 < HeroInven.Instance.HeroInvenData.party[2][0])
                {
                    _state.Send_C2S_Hero_Team(2, HeroInven.Instance.HeroInvenData.party);
                }
                else
                {
                    teamChange(3);
                }
            }

            _isFirstShow = false;
        }
    }

    public void teamChange(int team)
    {
        // Resets the type to kNormal, reloads the cards for the 1-based team, then refreshes
        // HeroUIShare if it exists.
        SwitchTeamState(HeroUIConst.StateTypeTeam.kNormal);
        Setup(team);

        if (HeroUIShare.Instance != null)
        { 
            HeroUIShare.Instance.Setup();
        }
    }

    public void OnClickSlot(HeroUISlotHero selectCard)
    {
    }

    public int TeamGet()
    {
        // Converts the stored 0-based index back to the 1-based team number.
        return _teamNum + 1;
    }

    public void SwitchTeamState (HeroUIConst.StateTypeTeam state)
    {
        _teamType = state;
    }

    public HeroUIConst.StateTypeTeam StateGet()
    {
        return _teamType;
    }

    public void ClearPartyRegisterHero()
    {
        // Zeroes the first two partyData entries of _registerHero when one is set.
        if(_registerHero != null)
        {
            _registerHero.partyData[0] = 0;
            _registerHero.partyData[1] = 0;
        }
    }

    public void OnClickTeamManage()
    {
        if (HeroUIManager.Instance != null && MainLobbyUI.Instance != null)
        {
            // Checks the state panels in this fixed order and opens the team content of the first
            // active one. MainLobbyUI is hidden even when no panel matched.
            if (HeroUIStateAdv.Instance != null && HeroUIStateAdv.Instance.gameObject.activeSelf == true)
            { 
                HeroUIManager.Instance.Show(HeroUIConst.ContentType.kAdvTeam);
            }
            else if (HeroUIStatePvpTeam.Instance != null && HeroUIStatePvpTeam.Instance.gameObject.activeSelf == true)
            {
                HeroUIManager.Instance.Show(HeroUIConst.ContentType.kPvpTeamTeam);
            }
            else if (HeroUIStatePvpArena.Instance != null && HeroUIStatePvpArena.Instance.gameObject.activeSelf == true)
            {
                HeroUIManager.Instance.Show(HeroUIConst.ContentType.kPvpArenaTeam);
            }
            else if (HeroUIStateTownBattle.Instance != null && HeroUIStateTownBattle.Instance.gameObject.activeSelf == true)
            {
                HeroUIManager.Instance.Show(HeroUIConst.ContentType.kTownBattleTeam);
            }
            else if (HeroUIStateGuildBattle.Instance != null && HeroUIStateGuildBattle.Instance.gameObject.activeSelf == true)
            {
                HeroUIManager.Instance.Show(HeroUIConst.ContentType.kGuildBattleTeam);
            }

            MainLobbyUI.Instance.Hide();
        }
    }
}
