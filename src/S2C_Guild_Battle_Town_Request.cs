/// <summary>
/// Carries a single int result code, nothing else.
/// </summary>
public class S2C_Guild_Battle_Town_Request
{
    public int result;
}
