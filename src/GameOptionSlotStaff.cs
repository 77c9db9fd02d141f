using UnityEngine;

/// <summary>
/// One line of the staff credits: its text, placed at its ShowPosition down the rolling table.
/// </summary>
public class GameOptionSlotStaff : MonoBehaviour
{
    public UILabel _labelStaff;

    int _staffID;

    public int STAFF_ID
    {
        get { return _staffID; }
        set { _staffID = value; }
    }

    public void StaffSetting()
    {
        StaffTableData data = Table<StaffTableData>.GetProperty(_staffID);
        _labelStaff.text = data.StaffList;
        transform.localPosition = new Vector3(0f, -data.ShowPosition, 0f);
    }
}
