using UnityEngine;

/// <summary>
/// The hero screens: one HeroUIStateBase per StateType, of which one is shown at a time, and the
/// content (adventure, PvP, town battle, ...) that opened them. Team contents open on the team
/// state, the others on the leader's info state.
/// </summary>
public class HeroUIManager : MonoBehaviour
{
    public static HeroUIManager Instance = null;

    public HeroUIConst.ContentType _contentType = HeroUIConst.ContentType.kHero;

    /// <summary>The states, in StateType order.</summary>
    public HeroUIStateBase[] _states;

    HeroUIConst.StateType _stateType = HeroUIConst.StateType.kStateInfo;

    /// <summary>The highest max level that transcendence reaches (GlobalTable MaxTransLevel).</summary>
    public int MaxTransLevel
    {
        get { return Table<GlobalTableData>.GetProperty("MaxTransLevel").Note; }
    }

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void Show(HeroUIConst.ContentType contentType)
    {
        _contentType = contentType;
        gameObject.SetActive(true);

        switch (contentType)
        {
            case HeroUIConst.ContentType.kAdvTeam:
            case HeroUIConst.ContentType.kPvpTeamTeam:
            case HeroUIConst.ContentType.kPvpArenaTeam:
            case HeroUIConst.ContentType.kTownBattleTeam:
            case HeroUIConst.ContentType.kGuildBattleTeam:
                SwitchState(HeroUIConst.StateType.kStateTeam);
                break;
            default:
                HeroInven.Instance.ActiveHero = HeroInven.Instance.GetHeroInfo(HeroInven.Instance.HeroInvenData.leader_uid);
                SwitchState(HeroUIConst.StateType.kStateInfo);
                break;
        }
        // The guild battle's ready state (potions, auto skill, start) shows over the hero screen.
        if (contentType == HeroUIConst.ContentType.kGuildBattle)
            HeroUIStateGuildBattle.Instance.Show();
    }

    /// <summary>Closes the hero screen: its shown state and the guild battle's ready state.</summary>
    public void Hide()
    {
        HeroUIStateBase current = GetState(_stateType);
        if (current != null && current.IsActive())
            current.Hide();
        HeroUIStateGuildBattle.Instance.Hide();
        gameObject.SetActive(false);
    }

    public void SwitchState(HeroUIConst.StateType stateType)
    {
        HeroUIStateBase current = GetState(_stateType);
        if (current != null && current.IsActive())
            current.Hide();

        _stateType = stateType;

        HeroUIStateBase next = GetState(stateType);
        if (next != null)
            next.Show();
    }

    public HeroUIConst.StateType GetState()
    {
        return _stateType;
    }

    public HeroUIStateBase GetState(HeroUIConst.StateType stateType)
    {
        int index = (int)stateType;
        return index < _states.Length ? _states[index] : null;
    }
}
