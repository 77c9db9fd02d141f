/// <summary>
/// Holds the table_id and select_hero_idx ints.
/// </summary>
public class C2S_Select_Hero
{
    public int table_id;
    public int select_hero_idx;
}
