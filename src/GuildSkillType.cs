/// <summary>
/// The kind of a guild skill row (GuildSkillTable's SkillType).
/// </summary>
public enum GuildSkillType
{
    kNone,
    kBattle,
    kTown
}
