/// <summary>
/// Holds two strings, version and os, and nothing else.
/// </summary>
public class C2S_CDNInfo
{
    public string version;
    public string os;
}
