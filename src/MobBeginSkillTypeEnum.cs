/// <summary>
/// Mob skill start conditions, in the same order and with the same values as
/// HeroBeginSkillTypeEnum.
/// </summary>
public enum MobBeginSkillTypeEnum
{
	kActiveRate,
	kHitPoint,
	kAttackDistanceOut,
	kAttackDistanceIn,
	kAgroTime,
	kCheckTeamDebuff
}
