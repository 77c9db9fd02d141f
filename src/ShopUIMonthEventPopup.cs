/*
 * Popup for a monthly event package that lists its title, price, icon and the items it contains.
 * SetData collects item IDs and counts into two parallel lists, and each index i drives row i of
 * _obj_Product, _label_Product_Name and _label_Product_Count. Event type 1 lists the main item
 * plus seven first-time items, eight rows in all; other types list six sell items. A zero ID hides
 * its row, and GetItemCount formats each count by item type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopUIMonthEventPopup : MonoBehaviour
{
	/// <summary>
	/// Single live instance; Awake destroys any later copy so this reference stays with the first
	/// one.
	/// </summary>
	public static ShopUIMonthEventPopup Instance;

	public UILabel _static_Label_ShopUI_Event_Explain;

	public UILabel _static_Label_ShopUI_Event_Buy;

	public UILabel _label_Title;

	public UILabel _label_Price;

	public UILabel[] _label_Product_Name;

	public UILabel[] _label_Product_Count;

	public UISprite _image_Product_Icon;

	public UISprite _image_Product_Price_Icon;

	public GameObject _obj_ios_test_product_images;

	public GameObject[] _obj_Product;

	private StoreTableData _data;

	private List<int> _list_SellItem_Id = new List<int>();

	private List<int> _list_SellItem_Count = new List<int>();

	private void Awake()
	{
		if ((bool)Instance)
		{
			Object.Destroy(base.gameObject);
		}
		else
		{
			Instance = this;
		}
	}

	/// <summary>
	/// The row arrays must hold at least as many entries as the list built here, eight for event
	/// type 1 or six otherwise.
	/// </summary>
	public void SetData(StoreTableData data)
	{
		_data = data;
		_list_SellItem_Id.Clear();
		_list_SellItem_Count.Clear();
		// Hides every row first so rows from a previous, longer package do not stay visible.
		for (int i = 0; i < _obj_Product.Length; i++)
		{
			_obj_Product[i].gameObject.SetActive(false);
		}
		if (data.EventType == 1)
		{
			_list_SellItem_Id.Add(data.SellItemID_1);
			_list_SellItem_Id.Add(data.FirstTimeItemID_1);
			_list_SellItem_Id.Add(data.FirstTimeItemID_2);
			_list_SellItem_Id.Add(data.FirstTimeItemID_3);
			_list_SellItem_Id.Add(data.FirstTimeItemID_4);
			_list_SellItem_Id.Add(data.FirstTimeItemID_5);
			_list_SellItem_Id.Add(data.FirstTimeItemID_6);
			_list_SellItem_Id.Add(data.FirstTimeItemID_7);
			_list_SellItem_Count.Add(data.SellItemCount_1);
			_list_SellItem_Count.Add(data.FirstTimeItemIDCount_1);
			_list_SellItem_Count.Add(data.FirstTimeItemIDCount_2);
			_list_SellItem_Count.Add(data.FirstTimeItemIDCount_3);
			_list_SellItem_Count.Add(data.FirstTimeItemIDCount_4);
			_list_SellItem_Count.Add(data.FirstTimeItemIDCount_5);
			_list_SellItem_Count.Add(data.FirstTimeItemIDCount_6);
			_list_SellItem_Count.Add(data.FirstTimeItemIDCount_7);
		}
		else
		{
			_list_SellItem_Id.Add(data.SellItemID_1);
			_list_SellItem_Id.Add(data.SellItemID_2);
			_list_SellItem_Id.Add(data.SellItemID_3);
			_list_SellItem_Id.Add(data.SellItemID_4);
			_list_SellItem_Id.Add(data.SellItemID_5);
			_list_SellItem_Id.Add(data.SellItemID_6);
			_list_SellItem_Count.Add(data.SellItemCount_1);
			_list_SellItem_Count.Add(data.SellItemCount_2);
			_list_SellItem_Count.Add(data.SellItemCount_3);
			_list_SellItem_Count.Add(data.SellItemCount_4);
			_list_SellItem_Count.Add(data.SellItemCount_5);
			_list_SellItem_Count.Add(data.SellItemCount_6);
		}
		if (_static_Label_ShopUI_Event_Buy != null)
		{
			_static_Label_ShopUI_Event_Buy.text = InGameMessageTable.GetPropertyFromLanguage("_static_Label_ShopUI_Event_Buy");
		}
		if (_static_Label_ShopUI_Event_Explain != null)
		{
			_static_Label_ShopUI_Event_Explain.text = InGameMessageTable.GetPropertyFromLanguage("_static_Label_ShopUI_Month_Explain");
		}
		if (_label_Title != null)
		{
			_label_Title.text = data.Name;
		}
		if (_image_Product_Price_Icon != null)
		{
			_image_Product_Price_Icon.spriteName = data.PriceItemIcon;
		}
		if (_image_Product_Icon != null)
		{
			// Hides the alternate product images whenever the product icon is used.
			_obj_ios_test_product_images.gameObject.SetActive(false);
			_image_Product_Icon.gameObject.SetActive(true);
			_image_Product_Icon.spriteName = data.SellItemIcon;
		}
		if (_label_Price != null)
		{
			_label_Price.text = data.CashWon.ToString("N0");
		}
		for (int i = 0; i < _list_SellItem_Id.Count; i++)
		{
			if (!_list_SellItem_Id[i].Equals(0))
			{
				_obj_Product[i].gameObject.SetActive(true);
				if (_label_Product_Name[i] != null)
				{
					_label_Product_Name[i].text = Table<ItemTableData>.GetProperty(_list_SellItem_Id[i]).Name;
				}
				if (_label_Product_Count[i] != null)
				{
					_label_Product_Count[i].text = GetItemCount(_list_SellItem_Id[i], _list_SellItem_Count[i]);
				}
			}
			else
			{
				_obj_Product[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Draw-type items use a localized template around the count, plunder-speed items show no
	/// count, and all other types show the plain number.
	/// </summary>
	public string GetItemCount(int itemID, int count)
	{
		ItemTypeEnum itemType = Table<ItemTableData>.GetProperty(itemID).ItemType;
		switch (itemType)
		{
		case ItemTypeEnum.kDrawMaterial:
		case ItemTypeEnum.kDrawEquip:
		case ItemTypeEnum.kDrawHero:
			return string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueHeroRandomeLvCount"), count);
		case ItemTypeEnum.kPlunderSpeed:
			return string.Empty;
		default:
			return count.ToString();
		}
	}
}
