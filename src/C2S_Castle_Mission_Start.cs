/// <summary>
/// Carries a missionId together with an is_auto_skill flag.
/// </summary>
public class C2S_Castle_Mission_Start
{
    public int missionId;
    public bool is_auto_skill;
}
