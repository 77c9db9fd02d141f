using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the item making list: one ItemIcon_Info per recipe of the row, left to right with
/// an arrow between them, each kept in ItemCreateUI's list of icons.
/// </summary>
public class CreateItemList : MonoBehaviour
{
	public GameObject _itemIconPrefab;
	public int _iconGap = 150;

	public void Set(List<MakeItemTableData> row)
	{
		for (int i = 0; i < row.Count; i++)
		{
			GameObject obj = NGUITools.AddChild(gameObject, _itemIconPrefab);
			obj.transform.localPosition = new Vector3(_iconGap * i, 0f, 0f);
			ItemIcon_Info icon = obj.GetComponent<ItemIcon_Info>();
			icon.Set(row[i]);
			icon._arrowObj.SetActive(i < row.Count - 1);
			ItemCreateUI.Instance._allItemIconInfo.Add(icon);
		}
	}
}
