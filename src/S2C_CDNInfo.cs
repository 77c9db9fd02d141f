/// <summary>
/// Holds an address string and a ui_present flag, nothing else.
/// </summary>
public class S2C_CDNInfo
{
    public string address;
    public bool ui_present;
}
