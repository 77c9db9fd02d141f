/// <summary>
/// Holds a single scenarioStep int as its only field.
/// </summary>
public class C2S_Tutorial
{
    public int scenarioStep;
}
