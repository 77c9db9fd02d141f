/// <summary>
/// Formation slots numbered 0 to 3, followed by kMax at 4, which equals the number of members
/// before it.
/// </summary>
public enum TGLFORMATIONENUM
{
	kAdv,
	kTeam,
	kPlunderAttack,
	kPlunderDefence,
	kMax
}
