/// <summary>
/// Carries one int array named uid and nothing else.
/// </summary>
public class C2S_Town_Object_SavePoint
{
    public int[] uid;
}
