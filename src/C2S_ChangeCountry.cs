/// <summary>
/// Holds one int, country, as its only field.
/// </summary>
public class C2S_ChangeCountry
{
    public int country;
}
