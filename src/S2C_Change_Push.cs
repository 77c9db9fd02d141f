/// <summary>
/// Declares no fields, so an instance carries nothing beyond its type.
/// </summary>
public class S2C_Change_Push
{
}
