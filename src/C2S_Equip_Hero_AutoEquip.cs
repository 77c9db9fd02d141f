/// <summary>
/// Puts these pieces on the hero, each in its slot, in place of what the slot held.
/// </summary>
public class C2S_Equip_Hero_AutoEquip
{
    public int hero_uid;
    public int[] equip_uids;
}
