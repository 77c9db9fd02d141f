/// <summary>
/// Holds a single leader_uid int as its only field.
/// </summary>
public class C2S_Hero_Leader
{
    public int leader_uid;
}
