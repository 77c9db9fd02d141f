/// <summary>
/// Pairs a base_uid with a material_uid, both of them ints.
/// </summary>
public class C2S_Equip_Enchant
{
    public int base_uid;
    public int material_uid;
}
