/*
 * Monster and map-object categories numbered from 0, each with a Description label. The first four
 * labels are Korean and the rest are English.
 */
using System;
using System.ComponentModel;

public enum MONSTER_TYPE
{
	[Description("일반")]
	kNormal,
	[Description("네임드")]
	kNamed,
	[Description("보스")]
	kBoss,
	[Description("상자")]
	kItemBox,
	[Description("Start Point")]
	kPortalStart,
	[Description("End Point")]
	kPortalEnd,
	[Description("Wall Object")]
	kWallObject,
	[Description("Town Object")]
	kTownObject,
	[Description("TutorialObject")]
	kTutorialObject
}
