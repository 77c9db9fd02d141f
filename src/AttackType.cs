/// <summary>
/// An enumeration named AttackType that declares no members.
/// </summary>
public enum AttackType
{
}
