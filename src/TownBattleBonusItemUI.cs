/*
 * Hidden on Awake. Show fills the icon, name and count from TownBattleManager's stored end reply,
 * and OK hides the panel before opening TownBattleResultUI.
 */
using UnityEngine;

/// <summary>
/// The bonus item a raid gave, shown before the raid's result.
/// </summary>
public class TownBattleBonusItemUI : MonoBehaviour
{
	public static TownBattleBonusItemUI Instance;

	public UISprite _sprite_Item;
	public UILabel _label_ItemName;
	public UILabel _label_ItemCount;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);

		// Show needs the end reply already stored; an item ID with no table row leaves the icon
		// and name empty but still shows the count.
		S2C_Town_Battle_End end = TownBattleManager.Instance._townBattleEnd;
		ItemTableData item = Table<ItemTableData>.GetProperty(end.bonus_item_id);
		_sprite_Item.spriteName = item != null ? item.IconID : string.Empty;
		_label_ItemName.text = item != null ? item.Name : string.Empty;
		_label_ItemCount.text = string.Format("x{0}", end.bonus_item_count);
	}

	public void OnClickOk()
	{
		gameObject.SetActive(false);
		TownBattleResultUI.Instance.ShowTownBattleResult();
	}
}
