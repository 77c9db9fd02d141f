/// <summary>
/// Carries uidBase and uidMaterial ints plus an isTutorial flag.
/// </summary>
public class C2S_Hero_Mix
{
    public int uidBase;
    public int uidMaterial;
    public bool isTutorial;
}
