/// <summary>
/// Login outcome codes, with kLoginSuccess at 0 and the failures from 1.
/// </summary>
public enum LoginResult
{
	kLoginSuccess,
	kEmptyNickname,
	kServerCheck,
	kWaitConnectPlunder,
	kLimitedBlock,
	kUnLimitedBlock,
	kMismatchStoveToken,
	kUnregist,
	kAlreadyFail
}
