/// <summary>
/// Result codes for starting a challenge, with kSuccess as zero.
/// </summary>
public enum ChallengeStartResult
{
	kSuccess,
	kInvalidAdvIdx,
	kNotEnoughPP,
	kNotEnoughLevel,
	kNotEnoughGold
}
