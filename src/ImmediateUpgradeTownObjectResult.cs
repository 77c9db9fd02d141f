/// <summary>
/// Outcome codes for an instant town object upgrade, with kSuccess at 0.
/// </summary>
public enum ImmediateUpgradeTownObjectResult
{
	kSuccess,
	kNotEnoughGem,
	kAlreadyCompleate
}
