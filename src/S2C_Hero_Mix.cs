/// <summary>
/// Holds a result code and one HeroInfo record.
/// </summary>
public class S2C_Hero_Mix
{
    public int result;
    public HeroInfo hero;
}
