/// <summary>
/// Game contents that the server can switch off (Contents_Switch).
/// </summary>
public enum ContentsType
{
    kHero
}
