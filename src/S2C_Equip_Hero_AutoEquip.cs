/// <summary>
/// Only an int result field; no equipment data comes with it.
/// </summary>
public class S2C_Equip_Hero_AutoEquip
{
    public int result;
}
