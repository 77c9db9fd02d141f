/// <summary>
/// Revenge start outcomes, with kSuccess at 0 and refusal reasons from 1 to 3.
/// </summary>
public enum TownBattleRevengeStartResult
{
	kSuccess,
	kRevenged,
	kTargetUserConnecting,
	kActiveProtection
}
