/// <summary>
/// Guardian kinds as the guardian table's GuardianType column numbers them; they start at 1, since
/// the guardian screen's tab index is the type minus one.
/// </summary>
public enum GuardianTypeEnum
{
	kNone,
	kType1,
	kType2,
	kType3,
	kType4,
	kType5,
	kType6
}
