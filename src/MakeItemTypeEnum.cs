/*
 * Categories of craftable items, numbered 0 to 4, each with a Korean Description label.
 */
using System.ComponentModel;

public enum MakeItemTypeEnum
{
	[Description("무기")]
	kWeapon,
	[Description("방어구")]
	kArmor,
	[Description("유물")]
	kBuff,
	[Description("악세사리")]
	kAccessory,
	[Description("속성")]
	kAttribute
}
