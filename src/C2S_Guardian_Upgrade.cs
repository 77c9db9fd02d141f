/// <summary>
/// Carries one table_id int, like C2S_Guardian_LevelUp does.
/// </summary>
public class C2S_Guardian_Upgrade
{
    public int table_id;
}
