/*
 * Handles one top-level row of the help list. HelpUI creates it, assigns its table row, and
 * switches its arrow each time a group is selected. Start then copies the row's icon and name, and
 * a click asks HelpUI to open this row's group.
 */
using UnityEngine;

public class HelpMainCategorySlot : MonoBehaviour
{
    private HelpTableData _helpTableData;

    public HelpTableData HELP_TABLEDATA
    {
        get { return _helpTableData; }
        set { _helpTableData = value; }
    }
    
    // Right , Down icon
    public UISprite sprite_RightDirection;
    public UISprite sprite_DownDirection;
    public UISprite sprite_Icon;
    public UILabel label_HelpName;
    public UIDragCamera dragCamera;
    // Use this for initialization
    void Start ()
    {
        SetMainTap();
	}

    /// <summary>
    /// HELP_TABLEDATA must be assigned before Start runs. HelpUI.CreateTaps does this right after
    /// instantiating the row.
    /// </summary>
    void SetMainTap()
    {
        sprite_Icon.spriteName = _helpTableData.IconID;
        label_HelpName.text = _helpTableData.Name;
    }

    /// <summary>
    /// HelpUI.ShowSubTap calls this on every main row whose ID differs from the selected group. The
    /// activeSelf checks avoid redundant SetActive calls.
    /// </summary>
    public void SetRightDirection()
    {
        if (sprite_RightDirection.gameObject.activeSelf == false)
            sprite_RightDirection.gameObject.SetActive(true);
        if (sprite_DownDirection.gameObject.activeSelf == true)
            sprite_DownDirection.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called for the main row whose ID equals the selected group, the one whose sub rows are
    /// visible.
    /// </summary>
    public void SetDownDirection()
    {
        if (sprite_RightDirection.gameObject.activeSelf == true)
            sprite_RightDirection.gameObject.SetActive(false);
        if (sprite_DownDirection.gameObject.activeSelf == false)
            sprite_DownDirection.gameObject.SetActive(true);
    }

    public void OnClickedMainTap()
    {
        // The row's own ID is used as the group key of its sub rows, and ID+1 is preselected: row
        // 1100 opens group 1100 with sub 1101.
        HelpUI.Instance.ShowSubTap(_helpTableData.ID, _helpTableData.ID+1);
    }
}
