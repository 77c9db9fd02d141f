/// <summary>
/// Prologue text alignment, with kCenter at 0, which makes it the default value.
/// </summary>
public enum PrologueTextAlignTypeEnum
{
	kCenter,
	kLeft,
	kRight
}
