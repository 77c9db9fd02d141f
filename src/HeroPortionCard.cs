using UnityEngine;

/// <summary>
/// A potion card on the ready screen: the potion's icon, how many the user holds, and whether it
/// is chosen for the run. A click toggles it on the ready screen.
/// </summary>
public class HeroPortionCard : MonoBehaviour
{
    public UISprite _sprite_Icon;
    public UILabel _label_Count;
    public GameObject _selectObj;

    private int _tableId;
    private int _position;

    public void UpdateCard(int tableId, int position)
    {
        _tableId = tableId;
        _position = position;
        ItemTableData data = Table<ItemTableData>.GetProperty(tableId);
        if (data != null)
        {
            _sprite_Icon.spriteName = data.IconID;
        }
    }

    public void SetCount(int count)
    {
        _label_Count.text = count.ToString();
    }

    public void SelectCard(bool select)
    {
        _selectObj.SetActive(select);
    }

    void OnClick()
    {
        AdvReadyUI.Instance.SelectPortionText(_tableId, _position);
    }
}
