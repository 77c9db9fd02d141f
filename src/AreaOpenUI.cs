using UnityEngine;

/// <summary>
/// Announces what clearing a stage opened: a new region, or an area's boss stage. The announce
/// animation ends with AnimationEvent2.HideAreaOpenAni, which hides it.
/// </summary>
public class AreaOpenUI : MonoBehaviour
{
    public static AreaOpenUI Instance = null;

    /// <summary>
    /// AdvStageTableData.NextOpenType values.
    /// </summary>
    public enum OpenStageType
    {
        kNone,
        kRegionOpen,
        kAreaBossUnLock,
    }

    public UILabel _label_AreaName;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show(int nextStageID, int openType)
    {
        gameObject.SetActive(true);
        AdvStageTableData stage = Table<AdvStageTableData>.GetProperty(nextStageID);
        if (stage != null)
        {
            _label_AreaName.text = openType == (int)OpenStageType.kRegionOpen
                ? Table<AdvAreaInfoTableData>.GetProperty(stage.AreaType).Name
                : stage.StageName;
        }
        AdvQuestUI.Instance._areaOpenUIAnimation.gameObject.SetActive(true);
        AdvQuestUI.Instance._areaOpenUIAnimation.Play();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
