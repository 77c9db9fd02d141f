/// <summary>
/// Response outcomes, with kSuccess at 0, then a wait time or a lack of gems.
/// </summary>
public enum PAUserResponeResult
{
	kSuccess,
	kWaitTime,
	kNotEnoughGem
}
