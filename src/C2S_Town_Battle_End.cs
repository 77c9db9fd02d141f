/// <summary>
/// Outcome of a raid or guild battle; get_points holds the loot per TownObjectTypeEnum value.
/// </summary>
public class C2S_Town_Battle_End
{
    public string auth_key;
    public bool is_win;
    public int star_count;
    public int destroy_object_count;
    public int[] get_points;
}
