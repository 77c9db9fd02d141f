/// <summary>
/// Carries one table_id int as its only field.
/// </summary>
public class C2S_Guardian_LevelUp
{
    public int table_id;
}
