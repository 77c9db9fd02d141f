using UnityEngine;

/// <summary>
/// The tip on a failed adventure result: a random failure tip, whose details open on a click.
/// </summary>
public class AdvQuestTipUI : MonoBehaviour
{
    public UILabel _label_Tip_Title;
    public AdvQuestDetailTipUI _detailTipUI;

    private int _tipIndex;

    public void Show()
    {
        gameObject.SetActive(true);
        _tipIndex = Random.Range(0, Table<FailedTipTableData>.DataList.Length);
        _label_Tip_Title.text = Table<FailedTipTableData>.DataList[_tipIndex].Title;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickTip()
    {
        _detailTipUI.gameObject.SetActive(true);
        _detailTipUI.Show();
    }
}
