/// <summary>
/// Field-free class; its instances carry no values.
/// </summary>
public class C2S_RecommandFriendList
{
}
