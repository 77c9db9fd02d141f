/// <summary>
/// Shop present outcomes: kSuccess at 0, kNotFoundFriend at 1 and kUnkownErr at 99.
/// </summary>
public enum ShopUI_Present_Result
{
	kSuccess,
	kNotFoundFriend,
	kUnkownErr = 99
}
