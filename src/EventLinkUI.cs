using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The event links of the lobby: every row of the event link table that is switched on, in the
/// table's order. A link opens the screen its Event_Type names: the shop, the event list or the
/// collect event.
/// </summary>
public class EventLinkUI : MonoBehaviour
{
	public enum LinkType
	{
		kNone,
		kShop,
		kEvent,
		kCollect
	}

	public static EventLinkUI Instance;

	public UISprite[] _sprite_Link;
	public GameObject[] _linkObj;

	List<EventLinkTableData> _links = new List<EventLinkTableData>();

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);

		_links = Table<EventLinkTableData>.TableList.FindAll(val => val.Event_OnOFF == 1);
		for (int i = 0; i < _linkObj.Length; i++)
		{
			_linkObj[i].SetActive(i < _links.Count);
			if (i < _links.Count)
				_sprite_Link[i].spriteName = _links[i].Event_Icon;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void OpenLink(int idx)
	{
		if (idx >= _links.Count)
			return;

		Hide();
		switch ((LinkType)_links[idx].Event_Type)
		{
		case LinkType.kShop:
			MainLobbyUI.Instance.OnClickShopButton();
			break;
		case LinkType.kEvent:
			EventUI.Instance.Show();
			break;
		case LinkType.kCollect:
			EventCollectUI.Instance.Show();
			break;
		}
	}

	public void OnClickLink1() { OpenLink(0); }
	public void OnClickLink2() { OpenLink(1); }
	public void OnClickLink3() { OpenLink(2); }
	public void OnClickLink4() { OpenLink(3); }
}
