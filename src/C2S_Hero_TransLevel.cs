/// <summary>
/// Holds the uid_base_hero and uid_material_hero ints.
/// </summary>
public class C2S_Hero_TransLevel
{
    public int uid_base_hero;
    public int uid_material_hero;
}
