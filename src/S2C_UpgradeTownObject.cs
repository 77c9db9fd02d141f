/// <summary>
/// result is an UpgradeTownObjectResult.
/// </summary>
public class S2C_UpgradeTownObject
{
    public int result;
}
