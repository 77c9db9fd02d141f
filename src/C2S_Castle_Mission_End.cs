/// <summary>
/// Carries a mission id, a win flag, a destroyed-object count and mission points.
/// </summary>
public class C2S_Castle_Mission_End
{
    public int missionId;
    public bool is_win;
    public int destroy_object_count;
    public int mission_point;
}
