/// <summary>
/// Prologue step actions numbered 0 to 4, from showing text to playing sound.
/// </summary>
public enum PrologueActionTypeEnum
{
	kText,
	kScenePlay,
	kSceneOff,
	kTextClear,
	kPlaySound
}
