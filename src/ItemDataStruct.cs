/// <summary>
/// Item enums. ItemEnum caps options at 6, point pluses at 5 and set options at 3. The order and
/// sort enums start at kUnknown and end at kMax. ItemTypeEnum numbers kinds implicitly from 0
/// through 42, then sets kEquipment to 100. ItemUpEnum sets both of its limits to 7.
/// </summary>
public enum ItemEnum
{
	kMaxOptions = 6,
	kMaxPointPlus = 5,
	kMaxSetOptions = 3
}
public enum ItemOrderTypeEnum
{
	kUnknown,
	kGrade,
	kEnchant,
	kTid,
	kMax
}
public enum ItemSortTypeEnum
{
	kUnknown,
	kAll,
	kWeapon,
	kArmor,
	kAccessory,
	kETC,
	kMax
}
public enum ItemTypeEnum
{
	kNone,
	kWeapon,
	kArmor,
	kAccessory,
	kDrawEquip,
	kDrawHero,
	kDrawPet,
	kBuff,
	kGold,
	kKey,
	kHeart,
	kJewel,
	kPvP,
	kSiege,
	kSiegeMode,
	kMateriel,
	kCash,
	kAttribute,
	kVipPoint,
	kDrawMaterial,
	kEvolution,
	kPlunderSpeed,
	kInventory,
	kShield,
	kDrawBox,
	kVip,
	kGatherCoin,
	kMonthJewel,
	kGuildCoin,
	kGuildBuff,
	kAdventureSpeed,
	kSweep,
	kShard,
	kSelectHero,
	kHelm,
	kNecklace,
	kRing,
	kShoes,
	kAttribute_Fire,
	kAttribute_Water,
	kAttribute_Tree,
	kAttribute_Light,
	kAttribute_Dark,
	kEquipment = 100
}
public enum ItemUpEnum
{
	kMaxUseItemNO = 7,
	kMaxToolTip = 7
}
