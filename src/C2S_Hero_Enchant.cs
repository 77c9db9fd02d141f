/// <summary>
/// Carries one base_uid together with an array of material_uids.
/// </summary>
public class C2S_Hero_Enchant
{
    public int base_uid;
    public int[] material_uids;
}
