using UnityEngine;

/// <summary>
/// A monster of the stage on the ready screen: its icon and attribute.
/// </summary>
public class AdvReadyMonsterInfoSlot : MonoBehaviour
{
    public UISprite _sprite_Icon;
    public UISprite _sprite_Attribute;
    public UILabel _label_Name;

    public void SetData(int monsterID)
    {
        MonsterTableData data = Table<MonsterTableData>.GetProperty(monsterID);
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        _sprite_Icon.spriteName = data.IconID;
        _label_Name.text = data.Name;
        AttributeTableData attribute = Table<AttributeTableData>.GetProperty(data.AttributeID);
        _sprite_Attribute.spriteName = attribute != null ? attribute.IconID : EquipItemTableData.AttrIconDefault;
    }
}
