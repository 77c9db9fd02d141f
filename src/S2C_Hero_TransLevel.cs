/// <summary>
/// Holds a result code, a base hero uid and a trans_level value.
/// </summary>
public class S2C_Hero_TransLevel
{
    public int result;
    public int uid_base_hero;
    public int trans_level;
}
