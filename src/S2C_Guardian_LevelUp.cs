/// <summary>
/// Holds a result code and the resulting int level.
/// </summary>
public class S2C_Guardian_LevelUp
{
    public int result;
    public int level;
}
