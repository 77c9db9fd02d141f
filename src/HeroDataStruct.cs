/// <summary>
/// Hero enums for display mode, ordering, sorting, upgrade result and role. Ordering and sorting
/// start at kUnknown and end at kMax, and HeroUpEnum sets explicit limits of 5 and 7.
/// </summary>
public enum HeroDisplayTypeEnum
{
	kUnknown,
	kHeroSimpleInfo,
	kHeroFullInfo,
	kHeroSkillInfo,
	kHeroInventory
}
public enum HeroOrderTypeEnum
{
	kUnknown,
	kGrade,
	kLevel,
	kTid,
	kMax
}
public enum HeroSkillUpgradeResult
{
	kSuccess,
	kNotEnoughHeart,
	kMaxGrade
}
public enum HeroSortTypeEnum
{
	kUnknown,
	kFormation,
	kAttack,
	kDefense,
	kSupport,
	kAllround,
	kAll,
	kMaterial,
	kMax
}
public enum HeroType
{
	kAttack,
	kDefence,
	kSupport,
	kAllaround
}
public enum HeroUpEnum
{
	kMaxUseItemNO = 5,
	kMaxToolTip = 7
}
