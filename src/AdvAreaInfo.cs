using System.Collections.Generic;

/// <summary>
/// One adventure area of the user's info, as the server sends it: whether it is open, the
/// highest difficulty unlocked in it (AdvStageLevel), the stars earned in it, and per difficulty
/// the stars earned on each stage (stage ID to stars).
/// </summary>
public class AdvAreaInfo
{
    public bool isOpen;
    public int areaLevel;
    public int getMyStarCount;
    public Dictionary<int, Dictionary<int, int>> levelGetStarCount = new Dictionary<int, Dictionary<int, int>>();
}
