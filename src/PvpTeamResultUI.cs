using UnityEngine;

/// <summary>
/// The team battle result: the season score and rank after the match, against those kept when
/// the match was started (PreScore, PreRank).
/// </summary>
public class PvpTeamResultUI : MonoBehaviour
{
    public static PvpTeamResultUI Instance = null;

    public UILabel _label_Score;
    public UILabel _label_Rank;

    public int PreScore;
    public int PreRank;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        var info = PvpTeamManager.Instance._pvpTeamInfo;
        int score = info.cur_season_point;
        int rank = info.cur_season_rank;
        _label_Score.text = string.Format("{0} ({1}{2})", score.ToString("#,##0"), score >= PreScore ? "+" : string.Empty, score - PreScore);
        _label_Rank.text = string.Format("{0}{1} ({2})", rank, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"), PreRank);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
