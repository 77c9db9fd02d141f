/// <summary>
/// Item making outcomes, with kSuccess at 0 and each failure reason at a nonzero value.
/// </summary>
public enum MakeItemResult
{
	kSuccess,
	kFail,
	kNotEnoughMaterials,
	kNotEnoughGem,
	kInvenOver,
	kCountErr
}
