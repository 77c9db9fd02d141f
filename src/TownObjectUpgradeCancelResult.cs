/// <summary>
/// Upgrade cancel outcome: kSuccess at 0 or kAlreadyCompleate at 1.
/// </summary>
public enum TownObjectUpgradeCancelResult
{
	kSuccess,
	kAlreadyCompleate
}
