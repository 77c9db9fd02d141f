/// <summary>
/// Nickname creation outcomes, with kNicknameMakeSuccess at 0.
/// </summary>
public enum MakeNicknameResult
{
	kNicknameMakeSuccess,
	kInvalidNickname,
	kAlreadyMakeNickname,
	kSameNickname
}
