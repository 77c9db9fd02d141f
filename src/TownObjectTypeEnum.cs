/// <summary>
/// Town object kinds. kMax sits at 7, before the gate kinds at 8 to 11 and kGateMax at 12.
/// </summary>
public enum TownObjectTypeEnum
{
	kNone,
	kTree,
	kMine,
	kSkin,
	kMagic,
	kForge,
	kCastle,
	kMax,
	kGate1,
	kGate2,
	kGate3,
	kGate4,
	kGateMax
}
