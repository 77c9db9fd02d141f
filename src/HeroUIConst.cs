/// <summary>
/// Constants of the hero screens (HeroUIManager and its states).
/// </summary>
public class HeroUIConst
{
    /// <summary>A hero's computed attack, defense and hp, as the hero screens show them.</summary>
    public class HeroStatus : global::HeroStatus
    {
    }

    /// <summary>Which content opened the hero screens.</summary>
    public enum ContentType
    {
        kHero,
        kAdv,
        kAdvTeam,
        kPvpTeam,
        kPvpTeamTeam,
        kPvpArena,
        kPvpArenaTeam,
        kTownBattle,
        kTownBattleTeam,
        kGuildBattle,
        kGuildBattleTeam,
        kTownEquip
    }

    /// <summary>HeroUIManager's states, in the order of its _states array.</summary>
    public enum StateType
    {
        kStateInfo,
        kStateTeam,
        kTeam,
        kStateTransLevel
    }

    /// <summary>HeroUIEquip's states; its heroUIEquipStates array holds them from 1.</summary>
    public enum EquipStateType
    {
        kNone,
        kStateInfo,
        kStateUp,
        kStateMix
    }

    /// <summary>HeroUIEquip's sub states; its heroUIEquipSubStates array holds them from 1.</summary>
    public enum EquipStateSubType
    {
        kNone,
        kSubInfo
    }

    public enum StateTypeTeam
    {
        kNormal,
        kSelect
    }

    public enum StateTypeCard
    {
        kNormal,
        kActive,
        kSelect,
        kNoTeamCard
    }

    public enum ModelType
    {
        Hero,
        HeroAddition
    }
}
