/*
 * Handles one sub-entry of the help list. It is visible only while its Group is selected, and a
 * click reselects that group with this entry's ID.
 */
using UnityEngine;

public class HelpSubCategorySlot : MonoBehaviour
{
    private HelpTableData _helpTableData;
    public UILabel label_HelpName;
    public UISprite sprite_toggle;
    public UIDragCamera dragCamera;

    public HelpTableData HELP_TABLEDATA
    {
        get { return _helpTableData; }
        set { _helpTableData = value; }
    }
    // Use this for initialization
    void Start()
    {
        SetSubTap();
    }

    /// <summary>
    /// Show and Hide check activeSelf first, so ShowSubTap can call them on every sub row each time
    /// without redundant state changes.
    /// </summary>
    public void Show()
    {
        if (gameObject.activeSelf == false)
            gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (gameObject.activeSelf == true)
            gameObject.SetActive(false);
    }

    void SetSubTap()
    {
        label_HelpName.text = _helpTableData.Name;
    }

    public void OnClickedSubTap()
    {
        // Group holds the parent main row's ID, so the parent keeps its down arrow while this
        // entry's text and image are loaded.
        HelpUI.Instance.ShowSubTap(_helpTableData.Group, _helpTableData.ID);
    }
}
