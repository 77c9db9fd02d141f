/// <summary>
/// Carries one building_uid int and nothing else.
/// </summary>
public class C2S_Guild_Support_Building
{
    public int building_uid;
}
