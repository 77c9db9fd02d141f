/// <summary>
/// The adventure areas, by their index in the user's area list.
/// </summary>
public static class AdvStage
{
    public enum AreaLevel
    {
        Area1,
        Area2,
        Area3,
        Area4,
        Area5,
    }
}
