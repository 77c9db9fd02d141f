/*
 * One grade slot in the guardian info screen. SetInfo fills the icon and stars from the guardian
 * table, or hides the slot when the row is missing. A click passes the stored table ID back to
 * GuardianInfoUI, which controls the selection border and the dark overlay.
 */
using UnityEngine;

public class GuardianInfoGradeSlotUI : MonoBehaviour
{
    public UISprite _sprite_Icon;
    public UITable _table_Grade;
    public UISprite[] _sprite_Stars;
    public UISprite _selectedBorder;
    public UISprite _blackPanel;

    public int _tableID = 0;

    public void SetInfo(int guardianTableID)
    {
        _tableID = guardianTableID;
        GuardianTableData tableInfo = Table<GuardianTableData>.GetProperty(guardianTableID);
        if(tableInfo != null)
        {
            gameObject.SetActive(true);

            _sprite_Icon.spriteName = tableInfo.IconID;
            for(int i = 0; i < _sprite_Stars.Length; i++)
            {
                // Grade 3 lights stars 0 to 2 and hides the rest.
                _sprite_Stars[i].gameObject.SetActive(i < tableInfo.Grade);
            }
            // The table is laid out again after the stars are toggled, so only the visible stars
            // are packed together.
            _table_Grade.Reposition();

            _selectedBorder.gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetSelected(bool flag)
    {
        _selectedBorder.gameObject.SetActive(flag);
    }

    public void SetBlackPanel(bool flag)
    {
        // The panel is inverted: it is shown when flag is false and hidden when flag is true.
        _blackPanel.gameObject.SetActive(!flag);
    }

    public void OnSlotClick()
    {
        GuardianInfoUI.Instance.OnClickGuardianGradeSlot(_tableID);
    }
}
