using UnityEngine;

/// <summary>
/// The daily login reward: the login's reward is the attendance day reached today (0 when today
/// gave nothing new). Show opens it once for a new day; the attendance button shows it any time.
/// _isPlay is set while it is up.
/// </summary>
public class DailyRewardUI : MonoBehaviour
{
    public static DailyRewardUI Instance = null;

    public UILabel _label_Day;
    public bool _isPlay = false;

    bool _isShown = false;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void Show()
    {
        if (_isShown || ClientSocket.Instance._loginResult == null || ClientSocket.Instance._loginResult.reward <= 0)
            return;

        ShowTodayFirst();
    }

    public void ShowTodayFirst()
    {
        _isShown = true;
        _isPlay = true;
        _label_Day.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("DailyReward_Day"), ClientSocket.Instance._loginResult.reward);
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        _isPlay = false;
        gameObject.SetActive(false);
    }
}
