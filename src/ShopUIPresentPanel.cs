/*
 * Panel of friends to send a purchase to as a present. Show activates it and asks the server for
 * the friend list. UpdateFriendList pools slot objects: it hides the ones beyond the current list,
 * reuses existing ones and creates only the missing ones, then repositions the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopUIPresentPanel : MonoBehaviour
{
	public static ShopUIPresentPanel Instance;

	public GameObject _slotUI;

	public GameObject _friendListPanel;

	public UIDraggableCamera _dragCamera;

	public UIInput _inputField;

	private List<ShopUIPresentSlot> _friendList = new List<ShopUIPresentSlot>();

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

	private void OnEnable()
	{
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		UserInfo.Instance.Send_C2S_FriendList();
	}

	public void Hide()
	{
		if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(false);
		}
	}

	public void UpdateFriendList()
	{
		// With five pooled slots and three friends, slots 3 and 4 are hidden; with seven friends,
		// the loop below reuses five slots and creates two.
		if (_friendList.Count > UserInfo.Instance.FriendList.friend_list.Length)
		{
			for (int i = UserInfo.Instance.FriendList.friend_list.Length; i < _friendList.Count; i++)
			{
				_friendList[i].gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < UserInfo.Instance.FriendList.friend_list.Length; i++)
		{
			if (i < _friendList.Count)
			{
				_friendList[i].gameObject.SetActive(true);
				_friendList[i].SetInfo(UserInfo.Instance.FriendList.friend_list[i], _dragCamera);
				continue;
			}
			// New slots are added only when the component is found, so _friendList indices stay
			// aligned with friend_list.
			GameObject gameObject = NGUITools.AddChild(_friendListPanel.gameObject, _slotUI);
			if ((bool)gameObject)
			{
				ShopUIPresentSlot component = gameObject.GetComponent<ShopUIPresentSlot>();
				if ((bool)component)
				{
					component.SetInfo(UserInfo.Instance.FriendList.friend_list[i], _dragCamera);
					_friendList.Add(component);
				}
			}
		}
		GetComponentInChildren<UITable>().Reposition();
	}
}
