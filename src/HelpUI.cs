/*
 * Drives the single help window. It builds a list of main and sub rows from the help table on
 * first open and shows the selected entry's text and downloaded image. Show opens the window,
 * builds rows once, then calls ShowSubTap. The row slots call back into ShowSubTap by group and
 * entry ID. In that step, sub rows of the chosen group are shown, others hidden, and main-row
 * arrows are updated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpUI : MonoBehaviour
{
    public static HelpUI Instance;
    public GameObject _uiObj;
    public UILabel label_Title;
    public UILabel label_Helptext;
    public DownloadSprite downloadSprite_HelpImage;

    public UITexture texture_HelpImageSize;

    public UITable table_TapList;
    public UIDraggableCamera draggbleCamera;
    public SpringPosition springPosition;

    public GameObject pref_ListItem_MainTap;
    public GameObject pref_ListItem_SubTap;

    bool _isFirstShow = true;
    List<HelpSubCategorySlot> _listSubTap = new List<HelpSubCategorySlot>();
    List<HelpMainCategorySlot> _listMainTap = new List<HelpMainCategorySlot>();

    /// <summary>
    /// Keeps the first instance as Instance and destroys later copies. The window starts hidden
    /// until Show is called.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        Hide();
    }
	// Use this for initialization
	void Start ()
    {
        // Start runs only once the object is first active, which here is the first Show after
        // Awake hid it.
        _uiObj.SetActive(true);
	}

    void Localization()
    {
        label_Title.text = InGameMessageTable.GetPropertyFromLanguage("HelpUI_txtHelpName");

    }

    /// <summary>
    /// Callers pass a main group ID and a sub entry ID. Either value at 1 or below selects the
    /// fallback 1100/1101.
    /// </summary>
    public void Show(int mainTapID, int subTapID)
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        if (gameObject.activeSelf == false)
            gameObject.SetActive(true);

        // This call only builds rows when none exist yet, so it is safe to repeat on every Show.
        CreateTaps();

        if (mainTapID > 1 && subTapID > 1)
            ShowSubTap(mainTapID, subTapID);
        else
            ShowSubTap(1100, 1101);
    }

    public void Hide()
    {
        if (gameObject.activeSelf == true)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds one slot per help table row, choosing the prefab by Group. Group &gt; 0 makes a sub
    /// row, otherwise a main row. Rows are added in table order under the UITable.
    /// </summary>
    void CreateTaps()
    {
        UIViewport viewport = draggbleCamera.GetComponent<UIViewport>();
        // The viewport's source camera is set again on every call, before the one-time build
        // check.
        viewport.sourceCamera = GetComponentInParent<Camera>();
        
        HelpTableData[] tableData = Table<HelpTableData>.DataList;

        // The build runs only while the main list is empty. Later calls leave existing rows as
        // they are.
        if (_listMainTap == null || _listMainTap.Count < 1)
        {
            if (tableData != null)
            {
                // Create tap slot
                GameObject parentTable = table_TapList.gameObject;
                for (int i = 0; i < tableData.Length; i++)
                {
                    if (tableData[i].Group > 0)
                    {
                        GameObject temp = NGUITools.AddChild(parentTable, pref_ListItem_SubTap);
                        HelpSubCategorySlot subSlot = temp.GetComponent<HelpSubCategorySlot>();
                        subSlot.HELP_TABLEDATA = tableData[i];
                        subSlot.dragCamera.draggableCamera = draggbleCamera;
                        _listSubTap.Add(subSlot);
                    }
                    else
                    {
                        GameObject temp = NGUITools.AddChild(parentTable, pref_ListItem_MainTap);
                        HelpMainCategorySlot mainSlot = temp.GetComponent<HelpMainCategorySlot>();
                        mainSlot.HELP_TABLEDATA = tableData[i];
                        mainSlot.dragCamera.draggableCamera = draggbleCamera;
                        _listMainTap.Add(mainSlot);
                    }
                }
            }
            // The spring is disabled and the drag camera placed at x = -10000 before the table is
            // asked to reposition its new children.
            springPosition.enabled = false;
            draggbleCamera.transform.localPosition = new Vector3(-10000, 0, 0);
            table_TapList.repositionNow = true;
        }
    }
    /// <summary>
    /// Sub rows are matched by their Group, and main rows by their ID, against groupID. Example:
    /// (1100, 1101) shows every sub row with Group 1100, toggles 1101 on, and puts the down arrow
    /// on main row 1100. If no sub row has subtapID, the text and image keep their previous
    /// content.
    /// </summary>
    public void ShowSubTap(int groupID, int subtapID)
    {
        if (_listSubTap != null && _listMainTap != null)
        {
            for (int i = 0; i < _listSubTap.Count; i++)
            {
                if (_listSubTap[i].HELP_TABLEDATA.Group == groupID)
                {
                    _listSubTap[i].Show();
                    if (_listSubTap[i].HELP_TABLEDATA.ID == subtapID)
                    {
                        _listSubTap[i].sprite_toggle.gameObject.SetActive(true);
                        SetHelpMessage(_listSubTap[i].HELP_TABLEDATA.Description);
                        // The coroutine is started by method name, with the image name as its
                        // argument.
                        StartCoroutine("SetHelpImage", _listSubTap[i].HELP_TABLEDATA.ImageName);

                    }
                    else
                        _listSubTap[i].sprite_toggle.gameObject.SetActive(false);
                }
                else
                {
                    _listSubTap[i].Hide();
                }
            }

            for (int i = 0; i < _listMainTap.Count; i++)
            {
                if (_listMainTap[i].HELP_TABLEDATA.ID == groupID)
                {
                    _listMainTap[i].SetDownDirection();
                }
                else
                {
                    _listMainTap[i].SetRightDirection();
                }
            }
            // Showing and hiding rows changes the list height, so the table is laid out again.
            table_TapList.repositionNow = true;
        }

    }

    /// <summary>
    /// Waits until the end of the frame. Then it requests "{cdn address}png/{language
    /// folder}/{image}.png", sized to the reference texture's width and height.
    /// </summary>
    IEnumerator SetHelpImage(string helpImage)
    {
        yield return new WaitForEndOfFrame();
        string getCdn = string.Format("{0}png/{1}/{2}.png",
   ClientSocket.Instance._cdnInfo.address, LanguageManager.GetCdnFolder(), helpImage);
        downloadSprite_HelpImage.SetTexture(getCdn, new Vector2(texture_HelpImageSize.width, texture_HelpImageSize.height));
    }

    void SetHelpMessage(string helpText)
    {
        label_Helptext.text = helpText;
    }

    public void OnClickedClose()
    {
        Hide();
    }
}
