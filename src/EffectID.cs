/// <summary>
/// Effects of the effect table. Table columns (HitEffectID, BuffEffectCode, StateEffectID,
/// a monster's EffectList) name these members, and the effect rows are found by them.
/// </summary>
public enum EffectID
{
    kNone,
    kHit,
    kTargeting,
    kPlayer_mark,
    kFriend_mark,
    kBoss_mark,
    kPlayer_Change,
    kLevelUp,
    kCommon_Heal,
    kDirection_Sign,
}
