/// <summary>
/// Carries only an int result code and nothing more.
/// </summary>
public class S2C_Town_Object_Place
{
    public int result;
}
