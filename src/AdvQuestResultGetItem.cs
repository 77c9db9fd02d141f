/*
 * Fills one reward slot on the result screen. The item type string picks which table and atlas
 * supply the icon and the star grade, and the grade decides between a row of stars and a count
 * label.
 */
using UnityEngine;


public class AdvQuestResultGetItem : MonoBehaviour 
{
	public UILabel _label_Grade;
	public UITable _starTable;
	public UISprite[] _starSprite;
	public UISprite _icon;
	public Animation _highlight_anim;

	public void Hide()
	{
		gameObject.SetActive (false);
	}

	// grade : 영웅, 펫, 장비
	// count : 아이템
	public void Show(string itemType, int itemID, int itemCount)
	{
		gameObject.SetActive (true);

		int grade = 0;

		// Any type other than hero, pet or equip is read from the item table. A missing table
		// entry leaves the icon unchanged and the grade at 0.
		if (itemType.Equals("hero"))
		{
			HeroTableData data = Table<HeroTableData>.GetProperty (itemID);
			if (data != null)
			{
				_icon.atlas = LinkObjects.Instance.HeroAtlas;
				_icon.spriteName = data.IconID;
				grade = data.Grade;
			}
		}
		else if (itemType.Equals("pet"))
		{
			PetTableData data = Table<PetTableData>.GetProperty (itemID);
			if (data != null)
			{
				_icon.atlas = LinkObjects.Instance.HeroAtlas;
				_icon.spriteName = data.IconID;
				grade = data.Grade;
			}
		}
		else if (itemType.Equals("equip"))
		{
			EquipItemTableData data = Table<EquipItemTableData>.GetProperty (itemID);
			if (data != null)
			{
				_icon.atlas = LinkObjects.Instance.ItemAtlas;
				_icon.spriteName = data.Icon_Name;
				grade = data.Star;
			}
		}
		else
		{
			ItemTableData data = Table<ItemTableData>.GetProperty (itemID);
			if (data != null)
			{
				_icon.atlas = LinkObjects.Instance.ItemAtlas;
				_icon.spriteName = data.IconID;
				grade = data.Grade;
			}
		}

		// Grade 0 covers ungraded items and failed lookups. The count is looked up in the item
		// table with the same ID. Gold shows 1234 as 1,234 and activates the label, while other
		// items show x1,234.
		if (grade == 0)
		{
			if (_starSprite != null)
			{
				for (int i = 0 ; i < _starSprite.Length ; i++)
				{
					_starSprite[i].gameObject.SetActive(false);
				}
			}

			ItemTableData data = Table<ItemTableData>.GetProperty (itemID);
			if (data != null)
			{
				if (data.ItemType == ItemTypeEnum.kGold)
				{
					_label_Grade.text = string.Format ("{0}", itemCount.ToString ("#,##0"));
					_label_Grade.gameObject.SetActive (true);
				}
				else
				{
					_label_Grade.text = string.Format ("x{0}", itemCount.ToString ("#,##0"));
				}
			}
		}
		else
		{
			if (_starSprite != null)
			{
				for (int i = 0 ; i < _starSprite.Length ; i++)
				{
					// A grade of 3 with five sprites turns on the first three, and then the table
					// lays them out again.
					_starSprite[i].gameObject.SetActive(grade > i);
				}

				_starTable.Reposition();
			}
			
			_label_Grade.text = string.Empty;
		}
	}

	public void SetShardData(int stageNum)
    {
		// A stageNum of 0 gives boss_stone01.
		_icon.spriteName = "boss_stone0" + (stageNum + 1);
	}
}
