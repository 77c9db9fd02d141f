/// <summary>
/// A buff pickup put on the arena map: the skill whose buff or heal it gives, and where.
/// </summary>
public class S2C_Pvp_Arena_Battle_CreateBuff
{
    public int buff_table_id;
    public float x;
    public float y;
    public float z;
}
