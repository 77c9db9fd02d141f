/// <summary>
/// Only an int result field, with no other data or logic.
/// </summary>
public class S2C_Equip_Hero_UnEquip
{
    public int result;
}
