/*
 * Fills one entry of the item making list from a MakeItemTableData row and passes clicks back to
 * ItemCreateUI. When a town building is selected, Set compares the row's Town_Grade with the
 * building's grade. It then either shows the lock reason or checks the three materials against the
 * stock held by the buildings that make them.
 */
using UnityEngine;
using System;

public class ItemIcon_Info : MonoBehaviour
{
	public UISprite		_itemIcon;

	public UILabel		_starMin;
	public UILabel		_starMax;
	public UILabel		_itemName;

	public GameObject	_arrowObj;
	public GameObject	_selectEffect;

	public GameObject	_LockObj;
	public GameObject	_MakeObj;

	public UILabel		_label_MakeObject;
	public UILabel		_label_Lock_Condition;

	/// <summary>
	/// The row last passed to Set.
	/// </summary>
	public MakeItemTableData	_data;

	private TownObjectTableData tempTownObj;

	public void Set(MakeItemTableData data)
	{
		_data = data;

		_itemIcon.spriteName = data.Icon;
		
		_starMin.text = data.Star_Min.ToString();

		_starMax.text = data.Star_Max.ToString();

		_itemName.text = data.Name;

		_selectEffect.SetActive(false);


		// 마을 건물을 클릭했나?
		if (ItemCreateUI.Instance._select_TownObject != null)
		{
			// 아이템 생성할 마을 건물의 레벨제한이 맞는가?
			if (data.Town_Grade <= ItemCreateUI.Instance._select_TownObject.tableData.Grade)
			{
				_MakeObj.SetActive(true);
				_LockObj.SetActive(false);
			
				bool matCheck = false;
			
				int[] mat_icon_val = new int[3];
				int[] my_mat_icon_val = new int[3];
			
				// For each of the three materials, the building whose MakeItem equals the material
				// ID is found and its save_point is compared with the required count. Needing 5
				// against a save_point of 3 sets matCheck and stops the loop. A material missing
				// from the item table, or made by no building, never counts as short.
				for (int i = 0; i < 3; i++)
				{
					ItemTableData itemdata = null;
					if(i==0)
					{
						itemdata = Table<ItemTableData>.GetProperty(data.Material_ID1);
						mat_icon_val[i] = data.Material_Count1;
					}
					else if(i==1)
					{
						itemdata = Table<ItemTableData>.GetProperty(data.Material_ID2);
						mat_icon_val[i] = data.Material_Count2;
					}
					else if(i==2)
					{
						itemdata = Table<ItemTableData>.GetProperty(data.Material_ID3);
						mat_icon_val[i] = data.Material_Count3;
					}
					if(itemdata !=null)
					{
						TownObjectInfo tuple = Array.Find(TownInfo.Instance.TownInfoData.town_objects, val => val.tableData.MakeItem == itemdata.ID);
						if (tuple != null)
						{
							if (tuple.save_point < mat_icon_val[i])
							{
								matCheck = true;
								break;
							}
						}	
						tuple= null;
					}
					itemdata = null;
				}
				if (matCheck)
				{
					_label_MakeObject.text = InGameMessageTable.GetPropertyFromLanguage("_label_MakeItemNotEnoughMaterial");
					_label_MakeObject.color = Color.gray;
					_itemName.color = new Color(1f, 0.41152263f, 0.39215687f, 1f);
				}
				else
				{
					_label_MakeObject.text = InGameMessageTable.GetPropertyFromLanguage("make_possible");
					_label_MakeObject.color = new Color(1f, 0.93004113f, 0f, 1f);
					_itemName.color = new Color(1f, 1f, 0.7647059f, 1f);
				}
				
			}
			else
			{
				_MakeObj.SetActive(false);
				_LockObj.SetActive(true);

				// For example, a row with Town_Grade 4 on a grade 3 building lands here, and the
				// message is formatted with the building name and 4.
				_label_Lock_Condition.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_ItemCreat_NeedGrade"), ItemCreateUI.Instance._select_TownObject.tableData.Name, data.Town_Grade);
			}
		}



		// Reached whether or not a building is selected; with none selected, the make and lock
		// objects keep their earlier state.
		GetComponent<UIDragCamera>().draggableCamera = ItemCreateUI.Instance._draggableCamera;


	}

	public void OnClickItem()
	{
		ItemCreateUI.Instance.MakeItemInfoSet(this);
	}

}
