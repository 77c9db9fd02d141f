/// <summary>
/// Holds a result code plus old and new EquipInfo records.
/// </summary>
public class S2C_Equip_Option_Change
{
    public int result;
    public EquipInfo oldEquip;
    public EquipInfo equip;
}
