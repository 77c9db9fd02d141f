/// <summary>
/// What a raid or guild battle gave: loot per TownObjectTypeEnum value, trophies and an optional
/// bonus item.
/// </summary>
public class S2C_Town_Battle_End
{
    public int result;
    public int[] get_points;
    public int get_trophy;
    public int total_trophy;
    public int star_count;
    public int bonus_item_id;
    public int bonus_item_count;
}
