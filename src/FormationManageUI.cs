/*
 * Lets the player place heroes into the formation of the chosen tab. The tab, adventure team and
 * defence type toggles store their indexes. RefreshHeroList then redraws one reusable card per
 * owned hero with its team mark, and the matching Refresh*Toggle fills the slot events from
 * HeroInven's stored party arrays. Members are read from HeroInven on every refresh; this class
 * keeps only indexes and cards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The formation screen, a management screen with one tab per formation (TGLFORMATIONENUM order:
/// adventure teams, team battle, plunder attack, town defence). The hero list holds a card per
/// hero; each formation's slots are FormationManageEvents that show the heroes placed there and
/// take a dragged or tapped card (_eveAdvFormation stands for the slot a tapped card goes to).
/// </summary>
public class FormationManageUI : ManagementBase
{
    /// <summary>The tab index of each formation (the boss raid fights with the team battle team).</summary>
    public enum FormationScroll
    {
        kFormationID_Adv,
        kFormationID_Team,
        kFormationID_PlunderAttack,
        kFormationID_PlunderDefence,
        kFormationID_BossRaid = kFormationID_Team
    }

    /// <summary>Defence place numbers (1-based, as HeroInven's placement order) of _tglDefenceTypes.</summary>
    static readonly int[] DefencePlaceNums = { 6, 4, 3, 2, 1, 5 };

    public static FormationManageUI Instance = null;

    public UIToggle[] _tglFormationBtns;
    public GameObject[] _objFormations;
    public UIToggle[] _tglAdvTeams;
    /// <summary>
    /// _tglDefenceTypes lines up index for index with DefencePlaceNums and _objDefenceTeams.
    /// </summary>
    public UIToggle[] _tglDefenceTypes;
    public GameObject[] _objDefenceTeams;

    public FormationManageEvent _eveAdvFormation;
    public FormationManageEvent[] _eveAdvTeams;
    public FormationManageEvent[] _eveTeamBattleTeams;
    public FormationManageEvent[] _evePlunderAttackMainTeams;
    public FormationManageEvent[] _evePlunderAttackSupportTeams;
    public FormationManageEvent[] _eveDefenceCastleTeam;
    public FormationManageEvent[] _eveDefenceSmithTeam;
    public FormationManageEvent[] _eveDefenceElixirTeam;
    public FormationManageEvent[] _eveDefenceLeatherTeam;
    public FormationManageEvent[] _eveDefenceMineTeam;
    public FormationManageEvent[] _eveDefenceAttributeTeam;

    /// <summary>Marks the slots a tapped card can go to.</summary>
    public GameObject _objFormationClickTeams;
    public GameObject _objTeamBattleClickTeams;

    public GameObject _heroListRoot;
    public GameObject _prefabHeroCard;

    /// <summary>
    /// Cards in list order: index i shows the i-th smallest uid, and cards past the hero count are
    /// hidden.
    /// </summary>
    List<ManageHeroCard> _listHeroCards = new List<ManageHeroCard>();
    /// <summary>
    /// The selected formation tab, cast to TGLFORMATIONENUM by the refresh and mark code.
    /// </summary>
    int _formationNum = 0;
    int _advTeamIndex = 0;
    int _defenceTypeIndex = 0;

    /// <summary>
    /// The constructor sets the base class's screen type, layer and top bar state.
    /// </summary>
    FormationManageUI()
    {
        _manageType = ManagementUI.ManageType.kFormationManageUI;
        _layerType = ManagementUI.LayerType.kNGUI;
        _topInfoData = TopInfoUI.TopInfoUIState.kFormationManageUI;
    }

    public override void AwakeUI()
    {
        Instance = this;
    }

    /// <summary>The formation of the selected tab (TGLFORMATIONENUM).</summary>
    public int FormationNum
    {
        get { return _formationNum; }
    }

    public HeroEnum.Position GetAdvTeam
    {
        // Example: the third adventure toggle gives index 2, so the result is kTeam1 + 2.
        get { return HeroEnum.Position.kTeam1 + _advTeamIndex; }
    }

    /// <summary>The selected adventure team's members, the inventory's own array.</summary>
    public int[] GetAdvTeamMembers
    {
        get { return HeroInven.Instance.HeroInvenData.party[_advTeamIndex]; }
    }

    public int SelectDefencePlaceNum
    {
        // Example: the first defence toggle gives index 0, which is place 6.
        get { return DefencePlaceNums[_defenceTypeIndex]; }
    }

    public override void Show()
    {
        // The base Show runs first, then the list and the current tab's slots are drawn.
        base.Show();
        RefreshHeroList();
        RefreshFormation();
    }

    /// <summary>The tabs' toggle callback: shows the selected formation.</summary>
    public void OnClickFormationTab()
    {
        // When several toggles report on, the highest index wins.
        for (int i = 0; i < _tglFormationBtns.Length; ++i)
        {
            if (_tglFormationBtns[i].value)
                _formationNum = i;
        }
        for (int i = 0; i < _objFormations.Length; ++i)
            _objFormations[i].SetActive(i == _formationNum);

        // The tap selection and the shown tap targets are cleared, so nothing chosen on the old
        // tab carries over.
        ManageHeroCard.TempSelectUID = 0;
        FormationManageEvent.FormationClickEventCard = null;
        HideFormationClickTeams();
        RefreshHeroList();
        RefreshFormation();
    }

    public void OnClickAdvTeam()
    {
        for (int i = 0; i < _tglAdvTeams.Length; ++i)
        {
            if (_tglAdvTeams[i].value)
                _advTeamIndex = i;
        }
        // Changing the adventure team redraws the list and the adventure slots only.
        RefreshHeroList();
        RefreshAdvToggle();
    }

    public void OnClickDefenceType()
    {
        for (int i = 0; i < _tglDefenceTypes.Length; ++i)
        {
            if (_tglDefenceTypes[i].value)
                _defenceTypeIndex = i;
        }
        // Only the panel of the chosen defence type stays active.
        for (int i = 0; i < _objDefenceTeams.Length; ++i)
            _objDefenceTeams[i].SetActive(i == _defenceTypeIndex);
        RefreshDefenceToggle();
    }

    void RefreshFormation()
    {
        switch ((TGLFORMATIONENUM)_formationNum)
        {
            // Any other tab number draws no slots.
            case TGLFORMATIONENUM.kAdv: RefreshAdvToggle(); break;
            case TGLFORMATIONENUM.kTeam: RefreshPvpTeamBattleToggle(); break;
            case TGLFORMATIONENUM.kPlunderAttack: RefreshPlunderToggle(); break;
            case TGLFORMATIONENUM.kPlunderDefence: RefreshDefenceToggle(); break;
        }
    }

    /// <summary>
    /// One list card per hero of the inventory; a hero in the shown formation carries its team
    /// mark (the adventure team number, or a mark without number).
    /// </summary>
    public void RefreshHeroList()
    {
        // Uids are sorted ascending, so each card keeps the same hero across refreshes while the
        // inventory is unchanged.
        List<int> uids = new List<int>(HeroInven.Instance.InfoLists.Keys);
        uids.Sort();

        // Cards are only ever added, never destroyed; the list grows to the largest hero count
        // seen.
        while (_listHeroCards.Count < uids.Count)
        {
            ManageHeroCard card = NGUITools.AddChild(_heroListRoot, _prefabHeroCard).GetComponent<ManageHeroCard>();
            card._heroCardType = ManageHeroCard.HeroCardType.kFormationList;
            _listHeroCards.Add(card);
        }

        for (int i = 0; i < _listHeroCards.Count; ++i)
        {
            ManageHeroCard card = _listHeroCards[i];
            // Surplus cards from a larger earlier list lose their uid and are hidden.
            if (i >= uids.Count)
            {
                card.ClearUID();
                card.Hide();
                continue;
            }

            card.UpdateCard(uids[i]);
            card.Show();
            // The card matching the pending tap selection is marked.
            card.SelectCardTemp(uids[i] == ManageHeroCard.TempSelectUID);
            card.SelectCardTeam(TeamOf(uids[i]));
        }
    }

    /// <summary>The team mark of a hero in the shown formation: -1 when it is not in it.</summary>
    int TeamOf(int uid)
    {
        switch ((TGLFORMATIONENUM)_formationNum)
        {
            case TGLFORMATIONENUM.kAdv:
                // In the adventure tab the mark is the team index t, so a hero in the second party
                // gets 1.
                int[][] party = HeroInven.Instance.HeroInvenData.party;
                for (int t = 0; t < party.Length; ++t)
                {
                    if (party[t] != null && System.Array.IndexOf(party[t], uid) >= 0)
                        return t;
                }
                return -1;
            case TGLFORMATIONENUM.kTeam:
                // 100 is the single mark used for formations without team numbers.
                return Contains(HeroInven.Instance.HeroInvenData.teamBattle_party, uid) ? 100 : -1;
            case TGLFORMATIONENUM.kPlunderAttack:
                int[][] plunder = HeroInven.Instance.HeroInvenData.plunder_party;
                // A hero in either the main party or the support party gets the plunder mark.
                return plunder != null && (Contains(plunder[0], uid) || Contains(plunder[1], uid)) ? 100 : -1;
            default:
                // Every placement from kAttribute up to kMax is searched, so a hero in any defence
                // place gets the mark.
                for (HeroInven.PlacementEnum place = HeroInven.PlacementEnum.kAttribute; place < HeroInven.PlacementEnum.kMax; ++place)
                {
                    if (Contains(HeroInven.Instance.GetPlaceHerosFromType(place), uid))
                        return 100;
                }
                return -1;
        }
    }

    static bool Contains(int[] members, int uid)
    {
        // A null member array counts as not containing the uid.
        return members != null && System.Array.IndexOf(members, uid) >= 0;
    }

    public ManageHeroCard GetListHeroCard(int uid)
    {
        // Returns null when no card holds the uid.
        return _listHeroCards.Find(card => card.Uid == uid);
    }

    static void UpdateSlots(FormationManageEvent[] slots, int[] members)
    {
        // A slot past the end of members, or any slot when members is null, gets uid 0.
        for (int i = 0; i < slots.Length; ++i)
            slots[i].UpdateCard(members != null && i < members.Length ? members[i] : 0);
    }

    public void RefreshAdvToggle()
    {
        UpdateSlots(_eveAdvTeams, GetAdvTeamMembers);
    }

    public void RefreshPvpTeamBattleToggle()
    {
        UpdateSlots(_eveTeamBattleTeams, HeroInven.Instance.HeroInvenData.teamBattle_party);
    }

    public void RefreshPlunderToggle()
    {
        int[][] plunder = HeroInven.Instance.HeroInvenData.plunder_party;
        UpdateSlots(_evePlunderAttackMainTeams, plunder != null ? plunder[0] : null);
        // The support slots take the second array only when it exists.
        UpdateSlots(_evePlunderAttackSupportTeams, plunder != null && plunder.Length > 1 ? plunder[1] : null);
    }

    public void RefreshDefenceToggle()
    {
        // Each defence place fills its own slot array, whether or not its panel is active.
        UpdateSlots(_eveDefenceCastleTeam, HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kCastle));
        UpdateSlots(_eveDefenceSmithTeam, HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kSmith));
        UpdateSlots(_eveDefenceElixirTeam, HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kElixir));
        UpdateSlots(_eveDefenceLeatherTeam, HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kLeather));
        UpdateSlots(_eveDefenceMineTeam, HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kMine));
        UpdateSlots(_eveDefenceAttributeTeam, HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kAttribute));
    }

    public void ShowFormationClickTeams()
    {
        _objFormationClickTeams.SetActive(true);
    }

    public void ShowFormationTeamBattleMembers()
    {
        _objTeamBattleClickTeams.SetActive(true);
    }

    public void HideFormationClickTeams()
    {
        // Hiding clears both kinds of tap target at once.
        _objFormationClickTeams.SetActive(false);
        _objTeamBattleClickTeams.SetActive(false);
    }
}
