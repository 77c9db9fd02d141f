/// <summary>
/// Progress levels; AdvStage.Level is the adventure difficulty, in the order of AdvStageLevel.
/// </summary>
public static class Grow
{
    public static class AdvStage
    {
        public enum Level
        {
            Normal,
            Hard,
            Hell,
        }
    }
}
