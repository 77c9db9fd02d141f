/// <summary>
/// Marker kinds numbered 0 to 3, such as attack sections or object creation.
/// </summary>
public enum MarkerType
{
	AttackSection,
	ObjectCreate,
	ExternalAnimation,
	OperateOther
}
