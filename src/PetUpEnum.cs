/// <summary>
/// Pet limits, set explicitly: kMaxUseItemNO is 5, kMaxToolTip is 7 and kMaxGetExp is 7.
/// </summary>
public enum PetUpEnum
{
	kMaxUseItemNO = 5,
	kMaxToolTip = 7,
	kMaxGetExp = 7
}
