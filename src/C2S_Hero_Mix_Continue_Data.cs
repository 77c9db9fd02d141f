/// <summary>
/// Declares no fields; an instance carries no values.
/// </summary>
public class C2S_Hero_Mix_Continue_Data
{
}
