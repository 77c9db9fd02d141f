/// <summary>
/// Town object upgrade outcomes, with kSuccess at 0 and four refusal reasons from 1 to 4.
/// </summary>
public enum UpgradeTownObjectResult
{
	kSuccess,
	kNotEnoughGold,
	kMaxLevel,
	kAreadyUpgrade,
	kNotEnoughCastleLevel
}
