/*
 * Shows one equipped item's icon and its enchant-grade frame inside a hero slot.
 */
using UnityEngine;

public class PvpTeamHeroEquipSlot : MonoBehaviour {

	public UISprite _equipIconSprite;
	public UISprite _spriteEnchantGrade;

	public void SetEquipSlot(string equipIconName)
	{
		// A null icon name hides the icon and leaves the slot looking empty.
		if(null != equipIconName)
		{
			_equipIconSprite.gameObject.SetActive(true);
			_equipIconSprite.spriteName = equipIconName;
		}
		else
		{
			_equipIconSprite.gameObject.SetActive(false);
		}
	}

	public void SetEnchantSpriteByEnchant(int enchant)
	{
		if( 0 < enchant )
		{
			// The level picks the table row, so 3 reads "ItemEnchantLine3". A missing row, an
			// empty note, or a level of zero or below gives the default sprite.
			GlobalTableData globalData = Table<GlobalTableData>.GetProperty("ItemEnchantLine"+enchant);
			if(null != globalData && false == string.IsNullOrEmpty(globalData.StringNote))
			{
				_spriteEnchantGrade.spriteName = globalData.StringNote;
			}
			else
			{
				_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
			}
		}
		else
		{
			_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
		}
	}
}
