using UnityEngine;

/// <summary>
/// A reward of the stage on the ready screen. The table type says where the ID is found:
/// 0 heroes, 1 equipment, 2 items.
/// </summary>
public class AdvReadyRewardItemSlot : MonoBehaviour
{
    public UISprite _sprite_Icon;
    public UILabel _label_Name;

    public void SetData(int id, int tableType)
    {
        switch (tableType)
        {
            case 0:
                HeroTableData hero = Table<HeroTableData>.GetProperty(id);
                _sprite_Icon.spriteName = hero.IconID;
                _label_Name.text = hero.Name;
                break;
            case 1:
                EquipItemTableData equip = Table<EquipItemTableData>.GetProperty(id);
                _sprite_Icon.spriteName = equip.Icon_Name;
                _label_Name.text = equip.Name;
                break;
            default:
                ItemTableData item = Table<ItemTableData>.GetProperty(id);
                _sprite_Icon.spriteName = item.IconID;
                _label_Name.text = item.Name;
                break;
        }
    }
}
