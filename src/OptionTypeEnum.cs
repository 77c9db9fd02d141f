/// <summary>
/// Stat and effect option codes, numbered implicitly in declaration order from kNONE_OPTION at 0 to
/// kGUILD_BUILD_MAXHP_RATE at 66. The order runs through stat pluses and rates, then combat effects
/// such as stun or knockback, then economy rates and elements, then plunder, inventory and shield,
/// and finally guild stats. Because the values are implicit, inserting a member shifts every later
/// code.
/// </summary>
public enum OptionTypeEnum
{
	kNONE_OPTION,
	kATTACK_PLUS,
	kATTACK_RATE,
	kDEFENCE_PLUS,
	kDEFENCE_RATE,
	kDAMAGE_PLUS,
	kDAMAGE_RATE,
	kGET_DAMAGE_PLUS,
	kGET_DAMAGE_RATE,
	kMAX_HP_PLUS,
	kMAX_HP_RATE,
	kACCURACY_PLUS,
	kEVASION_PLUS,
	kCRITICAL_PLUS,
	kCRITICAL_DAMAGE_PLUS,
	kRUN_SPEED_RATE,
	kATTACK_SPEED_RATE,
	kUNBEATABLE,
	kMEZ_IMMUNE,
	kSTUN,
	kNOTMOVE,
	kKNOCKBACK,
	kSUMMON,
	kRUSH,
	kASSURE,
	kPULL,
	kDOT_DAMAGE,
	kDOT_HEAL,
	kDAMAGE_FIX,
	kHEAL,
	kBUFF_CLEAR,
	kSILENCE,
	kNOTATTACK,
	kADD_DAMAGE,
	kEXP_RATE,
	kMONEY_RATE,
	kSKILL_COOLTIME_RATE,
	kWAIT_RECOVERY_PLUS,
	kWAIT_COOLTIME_RATE,
	kUP_RATE_PLUS,
	kUP_MONEY_RATE,
	kITEM_GIVE_TIME_RATE,
	kFIRE,
	kWATER,
	kTREE,
	kLIGHT,
	kDARK,
	kPLUNDER_SPEED,
	kINVENTORY,
	kSHIELD,
	kGUILD_ATTACK_PLUS,
	kGUILD_ATTACK_RATE,
	kGUILD_DEFENCE_PLUS,
	kGUILD_DEFENCE_RATE,
	kGUILD_MAX_HP_PLUS,
	kGUILD_MAX_HP_RATE,
	kGUILD_MAX_NUMBER,
	kGUILD_MONEYUP_RATE,
	kGUILD_EXPUP_RATE,
	kGUILD_HeroDropUP_RATE,
	kGUILD_WeaponDropUP_RATE,
	kGUILD_BUILD_PRODUCTION_RATE,
	kGUILD_BUILD_SPEED_RATE,
	kGUILD_BUILD_DEFENCE_PLUS,
	kGUILD_BUILD_DEFENCE_RATE,
	kGUILD_BUILD_MAXHP_PLUS,
	kGUILD_BUILD_MAXHP_RATE
}
