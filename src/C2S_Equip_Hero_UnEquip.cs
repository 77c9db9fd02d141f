/// <summary>
/// Names one hero_uid together with an array of equip_uids.
/// </summary>
public class C2S_Equip_Hero_UnEquip
{
    public int hero_uid;
    public int[] equip_uids;
}
