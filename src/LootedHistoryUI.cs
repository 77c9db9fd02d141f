/*
 * Popup listing the town battle history entries flagged recent_logout_history. Show rebuilds one
 * slot per flagged entry, picks a background from the first entry's destroyed-object count, and
 * closes itself when nothing is listed. When entries exist, it also adds the recent-logout popup
 * store rows to BigSizeEventPopupUI's list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LootedHistoryUI : MonoBehaviour
{
    public static LootedHistoryUI Instance;

    public GameObject _uiObj;

    public UIDraggableCamera _draggableCamera;
    public GameObject _slotRes;

    public UILabel _staticLabel_Title;
    public UITable _table_List;
    public UILabel _staticLabel_Close;
    public GameObject[] _bg_Object;

    private bool _isFirstShow = true; 

    /// <summary>
    /// Slots created by the last Show; they are destroyed and the list is cleared at the start of
    /// the next Show.
    /// </summary>
    private List<TownBattleDefenceSlotUI> _slots = new List<TownBattleDefenceSlotUI>();

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void Start()
    {
        _isFirstShow = true;

        _uiObj.SetActive(true);
    }

    private void Localization ()
    {
        _staticLabel_Close.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
        _staticLabel_Title.text = InGameMessageTable.GetPropertyFromLanguage("RecentLogutLootedMsg");
    }

    public void Show()
    {
        if (_isFirstShow)
        {
            Localization(); 
            _isFirstShow = false;
        }

        gameObject.SetActive(true);
        TopInfoUI.Instance.Hide();

        for (int i = 0; i < _slots.Count; i++)
        {
            Destroy(_slots[i].gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the list is cleared now to drop
        // its references.
        _slots.Clear();

        S2C_Town_Battle_History history = TownInfo.Instance.TownBattleHistory;
        // All backgrounds are hidden first, so only the one chosen below ends up visible.
        for (int i = 0; i < _bg_Object.Length; i++)
        {
            _bg_Object[i].SetActive(false);
        }
        if(history != null)
        {
            if (history.history_list != null && history.history_list.Length > 0)
            {
                for (int i = 0; i < history.history_list.Length; i++)
                {
                    if (history.history_list[i].recent_logout_history == true)
                    {
                        GameObject obj = NGUITools.AddChild(_table_List.gameObject, _slotRes);
                        TownBattleDefenceSlotUI slot = obj.GetComponent<TownBattleDefenceSlotUI>();
                        slot.SetSlot(history.history_list[i], false);
                        _slots.Add(slot);

                        // The background depends only on entry 0, and it is set only when that
                        // entry is flagged. A count of 10 picks background 2, 8 or 9 picks
                        // background 1, and anything lower picks background 0.
                        if (i == 0)
                        {
                            if (history.history_list[i].destroy_object_count == 10)
                            {
                                _bg_Object[2].SetActive(true);
                            }
                            else if (history.history_list[i].destroy_object_count >= 8)
                            {
                                _bg_Object[1].SetActive(true);
                            }
                            else
                            {
                                _bg_Object[0].SetActive(true);
                            }
                        }
                    }
                }

                _table_List.Reposition();
            }
            else
            {
                // An empty or null list hides the popup here, and the slot count check below then
                // calls Hide again.
                Hide();
            }
        }

        // This check also covers a null history and a list whose entries are all unflagged.
        if (_slots.Count == 0)
        {
            Hide();
        }
        else
        {
            if (BigSizeEventPopupUI.Instance != null)
            {
                if (BigSizeEventPopupUI.Instance._listEventPopupData == null)
                    BigSizeEventPopupUI.Instance._listEventPopupData = new List<PopStoreBaseTableData>();

                PopStoreBaseTableData[] _bbb = null;  
                // Collects every popup store row whose Open_Type is the recent-logout type. Each
                // Show that lists slots appends these rows to the list again.
                _bbb = Array.FindAll(Table<PopStoreAOSTableData>.DataList, val => val != null && val.Open_Type == (int)PopupStoreOpenUI.OpenType.RECENT_LOGOUT);

                if( _bbb != null && _bbb.Length > 0 )
                {
                    for (int __idx = 0; __idx < _bbb.Length; __idx++)
                    {
                        BigSizeEventPopupUI.Instance._listEventPopupData.Add( _bbb[__idx] );
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        // Constrains the drag camera immediately each time the popup is enabled, so the list
        // starts inside its bounds.
        _draggableCamera.ConstrainToBounds(true);
    }

    public void Hide()
    {
        // Clears PvpModeUI's mode flag on every close, then restores the top bar.
        PvpModeUI.Instance.IsPvpModeUI = false;
        gameObject.SetActive(false);
        TopInfoUI.Instance.Show();
    }

    public void OnCloseButtonClick()
    {
        Hide();
    }
}
