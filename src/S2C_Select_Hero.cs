/// <summary>
/// Holds a result code and an int attribute value.
/// </summary>
public class S2C_Select_Hero
{
    public int result;
    public int attribute;
}
