/*
 * Fills the VIP panel from UserInfo and shows it. The panel hides itself in Awake, so it appears
 * only through Show and hides again on close.
 */
using UnityEngine;

/// <summary>
/// The VIP screen: the user's VIP points, the grade they reach and the points the next grade needs.
/// </summary>
public class VipUI : MonoBehaviour
{
    public static VipUI Instance = null;

    public UILabel _label_VipGrade;
    public UILabel _label_VipPoint;
    public UILabel _label_NextPoint;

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
        VipTableData grade = UserInfo.Instance.GetVipTableData();
        // Needs a user-info reply already kept, as UserInfoData is read directly.
        int point = UserInfo.Instance.UserInfoData.vip_point;

        // The next grade is the row with the lowest NeedPoint above the points. For example, rows
        // 0, 100 and 500 with 300 points give 500. At or above the top row none is found, and the
        // label is left empty.
        VipTableData next = null;
        VipTableData[] rows = Table<VipTableData>.DataList;
        for (int i = 0; i < rows.Length; ++i)
        {
            if (rows[i].NeedPoint > point && (next == null || rows[i].NeedPoint < next.NeedPoint))
                next = rows[i];
        }

        _label_VipGrade.text = grade.Name;
        _label_VipPoint.text = point.ToString("N0");
        _label_NextPoint.text = next != null ? next.NeedPoint.ToString("N0") : string.Empty;
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
