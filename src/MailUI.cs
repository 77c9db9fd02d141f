/*
 * Shows the player's mailbox and handles fetching mail. Awake registers the packet handlers. Show
 * asks for the list, and each list reply is sorted and drawn into reused slots. A fetch, whether
 * single or all, gets one shared reply handler, which refreshes the player's data and asks for the
 * list again. Hiding the box asks for the new mail count to update the lobby sign.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mailbox: the mails the server keeps for the player (rewards, made items, presents),
/// sorted by receipt, by expiry or by item, fetched one by one or all at once. A mail holding a
/// hero choice opens the choice first and is fetched once a hero has been chosen.
/// </summary>
public class MailUI : MonoBehaviour
{
	/// <summary>The table a mail's table_id is in, numbered as the server numbers it.</summary>
	public enum TableType
	{
		/// <summary>
		/// The values are compared with the server's int table_type in this order, so they must not
		/// be reordered.
		/// </summary>
		kNone,
		kPackage,
		kHero,
		kItem,
		kEquip
	}

	/// <summary>
	/// One mail row: what it holds, from whom, and the time left before it expires.
	/// </summary>
	public class MailSlot : MonoBehaviour
	{
		public S2C_Mail_List.Mail _mailInfo;

		public UISprite _sprite_Icon;
		public UILabel _label_Name;
		public UILabel _label_Count;
		public UILabel _label_Sender;
		public UILabel _label_ExpireTime;

		public void SetInfo(S2C_Mail_List.Mail info)
		{
			_mailInfo = info;
			_label_Name.text = GetName(info);
			_sprite_Icon.spriteName = GetIcon(info);
			_label_Count.text = string.Format("x{0}", info.count);
			_label_Sender.text = info.sender;
			// Shows the time left until expiry.
			_label_ExpireTime.text = GameUtil.GetTimeString(info.expire_time);
		}

		public void OnClickFetch()
		{
			// Forwards to the single MailUI instance, which must already be set by Awake.
			MailUI.Instance.OnClickFetch(this);
		}
	}

	public static MailUI Instance;

	public GameObject _uiObj;
	public GameObject _mailSlotRes;
	public UITable _mailTable;
	public UIDraggableCamera _draggableCamera;
	public UIToggle[] _sortToggles;
	/// <summary>
	/// Shows the mail count against the limit.
	/// </summary>
	public UILabel _label_MailCount;
	public UILabel _label_NoMail;
	/// <summary>The lobby's new mail sign.</summary>
	public GameObject _newMailSign;

	S2C_Mail_List _mailList;
	List<MailSlot> _slots = new List<MailSlot>();
	MailSortType _sortType = MailSortType.RECV;
	/// <summary>
	/// The mail being fetched. It is set when a fetch starts, so the hero choice screen can read it
	/// through ActiveSlot, and cleared when the fetch reply arrives.
	/// </summary>
	MailSlot _activeSlot;

	public MailSlot ActiveSlot { get { return _activeSlot; } }

	void Awake()
	{
		Instance = this;
		// Starts hidden; the packet handlers stay registered while hidden.
		gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Mail_New, Recv_S2C_Mail_New);
		PacketManager.Instance.AddPacket(PacketType.Mail_List, Recv_S2C_Mail_List);
		PacketManager.Instance.AddPacket(PacketType.Mail_Fetch, Recv_S2C_Mail_Fetch);
		// A single fetch and fetch-all share one handler, because both replies carry the same
		// result packet.
		PacketManager.Instance.AddPacket(PacketType.Mail_FetchAll, Recv_S2C_Mail_Fetch);
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		TopInfoUI.Instance.Show();
		Send_C2S_Mail_List();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		Send_C2S_Mail_New(true);
	}

	public void Send_C2S_Mail_New(bool isSign)
	{
		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Mail_New(), PacketType.Mail_New);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Mail_New(CPacket packet)
	{
		S2C_Mail_New data = packet.GetBsonPacket<S2C_Mail_New>();
		_newMailSign.SetActive(data.new_count > 0);
	}

	public void Send_C2S_Mail_List()
	{
		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Mail_List(), PacketType.Mail_List);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Mail_List(CPacket packet)
	{
		_mailList = packet.GetBsonPacket<S2C_Mail_List>();
		UpdateList();
	}

	/// <summary>
	/// RECV puts the newest mail first, EXPIRE the mail expiring soonest first, ITEM groups the
	/// mails by table and item; ties keep the newest first.
	/// </summary>
	public static void Sort(List<S2C_Mail_List.Mail> list, MailSortType sortType)
	{
		// Ties are broken by send_time and then by uid, so two different mails never compare equal
		// and the order is repeatable. With RECV, cmp stays 0 and only the tie-breaks apply.
		list.Sort((a, b) =>
		{
			int cmp = 0;
			switch (sortType)
			{
			case MailSortType.EXPIRE:
				// Ascending, so the mail expiring soonest comes first.
				cmp = a.expire_time.CompareTo(b.expire_time);
				break;
			case MailSortType.ITEM:
				cmp = a.table_type.CompareTo(b.table_type);
				if (cmp == 0)
					cmp = a.table_id.CompareTo(b.table_id);
				break;
			}
			if (cmp == 0)
				cmp = b.send_time.CompareTo(a.send_time);
			if (cmp == 0)
				cmp = b.uid.CompareTo(a.uid);
			return cmp;
		});
	}

	void UpdateList()
	{
		// Sorts a copy, so the server's array keeps its order.
		List<S2C_Mail_List.Mail> list = new List<S2C_Mail_List.Mail>();
		if (_mailList != null && _mailList.mail_list != null)
			list.AddRange(_mailList.mail_list);
		Sort(list, _sortType);

		// Slots are then filled by index, so after this call _slots must hold at least list.Count
		// entries.
		GameUtil.ShowSlots(_slots, list.Count, _mailTable.gameObject, _mailSlotRes);
		for (int i = 0; i < list.Count; i++)
		{
			_slots[i].SetInfo(list[i]);
		}

		// For example, 12 mails with a MailMaxCount Note of 50 show 12/50.
		_label_MailCount.text = string.Format("{0}/{1}", list.Count, Table<GlobalTableData>.GetProperty("MailMaxCount").Note);
		_label_NoMail.gameObject.SetActive(list.Count == 0);
		_mailTable.Reposition();
		_newMailSign.SetActive(list.Count > 0);
	}

	public void OnClickSort()
	{
		for (int i = 0; i < _sortToggles.Length; i++)
		{
			if (_sortToggles[i].value)
			{
				// The toggle index becomes the sort type, so the toggles must follow the
				// MailSortType order.
				_sortType = (MailSortType)i;
				UpdateList();
				return;
			}
		}
	}

	/// <summary>
	/// A hero choice opens the choice screen; anything else is fetched at once.
	/// </summary>
	public void OnClickFetch(MailSlot slot)
	{
		_activeSlot = slot;
		if (slot._mailInfo.table_type == (int)TableType.kItem)
		{
			ItemTableData item = Table<ItemTableData>.GetProperty(slot._mailInfo.table_id);
			// Only items of type kSelectHero open the choice. Any other item, hero, equipment or
			// package is fetched at once.
			if (item != null && item.ItemType == ItemTypeEnum.kSelectHero)
			{
				SelectPluckUI.Instance.Show(slot._mailInfo.table_id);
				return;
			}
		}
		Send_C2S_Mail_Fetch(slot._mailInfo.uid);
	}

	public void Send_C2S_Mail_Fetch(int uid)
	{
		C2S_Mail_Fetch data = new C2S_Mail_Fetch();
		data.uid = uid;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Mail_Fetch);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void OnClickFetchAll()
	{
		// Checks the last received list, so nothing is sent while it is empty.
		if (_mailList == null || _mailList.mail_list == null || _mailList.mail_list.Length == 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mail_Empty"));
			return;
		}

		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Mail_FetchAll(), PacketType.Mail_FetchAll);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Mail_Fetch(CPacket packet)
	{
		S2C_Mail_Fetch data = packet.GetBsonPacket<S2C_Mail_Fetch>();
		switch ((Mail_Fetch_Result)data.result)
		{
		case Mail_Fetch_Result.Success:
			// Closes the hero choice screen if it was open for this fetch.
			if (SelectPluckUI.Instance != null && SelectPluckUI.Instance.gameObject.activeSelf)
				SelectPluckUI.Instance.Hide();
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Mail_Fetch_Success"), data.fetch_count));
			// A fetch can add to the player's resources, heroes, equipment, items and town, so all
			// of them are requested again.
			UserInfo.Instance.SendUserInfo();
			HeroInven.Instance.Send_C2S_Hero_Inven();
			EquipInven.Instance.Send_C2S_Equip_Inven();
			ItemInven.Instance.Send_C2S_Item_Inven();
			TownInfo.Instance.Send_C2S_TownInfo();
			break;
		case Mail_Fetch_Result.kNotGuild:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mail_Fetch_Result.kNotGuild"));
			break;
		case Mail_Fetch_Result.kFullTownResource:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mail_Fetch_Result.kFullTownResource"));
			break;
		default:
			// Any other result shows its code through the StoveError text.
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
			break;
		}
		_activeSlot = null;
		// Every result, success or failure, refreshes the list.
		Send_C2S_Mail_List();
	}

	/// <summary>
	/// True, with the game's message, when the mailbox cannot take another mail.
	/// </summary>
	public bool CheckItemInvenOver()
	{
		// Counts the last received list. Before the first list arrives, the count is 0.
		int count = _mailList != null && _mailList.mail_list != null ? _mailList.mail_list.Length : 0;
		if (count >= Table<GlobalTableData>.GetProperty("MailMaxCount").Note)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mail_Full"));
			return true;
		}
		return false;
	}

	static string GetName(S2C_Mail_List.Mail info)
	{
		switch ((TableType)info.table_type)
		{
		case TableType.kHero:
			HeroTableData hero = Table<HeroTableData>.GetProperty(info.table_id);
			return hero != null ? hero.Name : string.Empty;
		case TableType.kEquip:
			EquipItemTableData equip = Table<EquipItemTableData>.GetProperty(info.table_id);
			return equip != null ? equip.Name : string.Empty;
		// kNone, kPackage and kItem all read the item table.
		default:
			ItemTableData item = Table<ItemTableData>.GetProperty(info.table_id);
			return item != null ? item.Name : string.Empty;
		}
	}

	static string GetIcon(S2C_Mail_List.Mail info)
	{
		switch ((TableType)info.table_type)
		{
		case TableType.kHero:
			HeroTableData hero = Table<HeroTableData>.GetProperty(info.table_id);
			return hero != null ? hero.IconID : string.Empty;
		case TableType.kEquip:
			EquipItemTableData equip = Table<EquipItemTableData>.GetProperty(info.table_id);
			// Equipment keeps its icon in Icon_Name, not IconID.
			return equip != null ? equip.Icon_Name : string.Empty;
		default:
			ItemTableData item = Table<ItemTableData>.GetProperty(info.table_id);
			return item != null ? item.IconID : string.Empty;
		}
	}

	public void OnClickClose()
	{
		Hide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
		MainLobbyUI.Instance.Show();
	}
}
