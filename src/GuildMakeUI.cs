/*
 * Show switches the panel between its make half and its dispatch half, and remembers which one in
 * _state. The make half keeps a mark index into the guild mark table, wrapping it on each step. It
 * checks the name length and the gold locally before sending Guild_Create, and the reply stores
 * the new guild id and asks GuildMainUI for that guild's info. The dispatch half lists free heroes
 * as DispatchHeroSlot rows. A pick is merged with the heroes already at the member selected in
 * GuildSupportUI, and GuildSupportUI then sends the request.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Two guild tasks on one panel: making a guild (name, mark from the guild mark table, the cost in
/// gold), and choosing which hero to send to the guild member picked on the support screen.
/// </summary>
public class GuildMakeUI : MonoBehaviour
{
	/// <summary>
	/// Chooses which half Show turns on; kNone while the panel is hidden.
	/// </summary>
	public enum GuildMakeType
	{
		kNone,
		kMake,
		kDispatch
	}

	/// <summary>
	/// One hero that can be sent.
	/// </summary>
	public class DispatchHeroSlot : MonoBehaviour
	{
		public HeroInfo _info;

		public UISprite _heroIcon;
		public UILabel _label_Name;
		public UILabel _label_Level;

		public void SetInfo(HeroInfo info)
		{
			_info = info;
			_heroIcon.spriteName = info.tableData.IconID;
			_label_Name.text = info.tableData.Name;
			_label_Level.text = string.Format("Lv{0}", info.level);
		}

		public void OnClickDispatch()
		{
			GuildMakeUI.Instance.OnClickDispatchHero(_info);
		}
	}

	/// <summary>
	/// When the picked member already lists this many heroes, a new dispatch is refused.
	/// </summary>
	public const int kMaxDispatchHero = 2;
	/// <summary>
	/// Name limits apply to the trimmed input, inclusive at both ends.
	/// </summary>
	public const int kMinNameLength = 2;
	public const int kMaxNameLength = 12;

	public static GuildMakeUI Instance;

	public GameObject _makeObj;
	public GameObject _dispatchObj;
	public UIInput _inputName;
	public UISprite _sprite_Mark;
	public UILabel _label_Cost;
	public GameObject _dispatchSlotRes;
	public UITable _dispatchTable;

	GuildMakeType _state = GuildMakeType.kNone;
	public GuildMakeType GuildMakeState { get { return _state; } }

	/// <summary>
	/// May step one past either end on Prev or Next; UpdateMark wraps it back into range.
	/// </summary>
	int _markIdx;
	List<DispatchHeroSlot> _dispatchSlots = new List<DispatchHeroSlot>();

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Guild_Create, Recv_S2C_Guild_Create);
	}

	public void Show(GuildMakeType type)
	{
		_state = type;
		gameObject.SetActive(true);
		_makeObj.SetActive(type == GuildMakeType.kMake);
		_dispatchObj.SetActive(type == GuildMakeType.kDispatch);

		if (type == GuildMakeType.kMake)
		{
			_inputName.value = string.Empty;
			_markIdx = 0;
			UpdateMark();
			// The cost is the Note of the GuildCreateCost global row, formatted with group
			// separators, as in "100,000".
			_label_Cost.text = Table<GlobalTableData>.GetProperty("GuildCreateCost").Note.ToString("N0");
		}
		else
		{
			RefreshDispatchHeroList();
		}
	}

	public void Hide()
	{
		_state = GuildMakeType.kNone;
		gameObject.SetActive(false);
	}

	#region Make

	void UpdateMark()
	{
		GuildMarkTableData[] marks = Table<GuildMarkTableData>.DataList;
		// With no mark rows the index is left as it is and no sprite is set.
		if (marks == null || marks.Length == 0)
			return;
		// Adding the length first keeps the result non-negative. With 5 marks, -1 becomes (−1+5)%5
		// = 4 and 5 becomes 10%5 = 0. Because every step is wrapped at once, the index is never
		// below -1 here.
		_markIdx = (_markIdx + marks.Length) % marks.Length;
		_sprite_Mark.spriteName = marks[_markIdx].Mark_Icon;
	}

	public void OnClickMarkNext()
	{
		_markIdx++;
		UpdateMark();
	}

	public void OnClickMarkPrev()
	{
		_markIdx--;
		UpdateMark();
	}

	/// <summary>
	/// The name must have 2 to 12 characters, and the player the gold the guild costs.
	/// </summary>
	public void OnClickMake()
	{
		// A null input counts as empty and fails the length check.
		string name = _inputName.value == null ? string.Empty : _inputName.value.Trim();
		if (name.Length < kMinNameLength || name.Length > kMaxNameLength)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Create_NameLength"));
			return;
		}
		// Compared against the same global cost the label shows; the message box offers the shop's
		// BuyGold.
		if (UserInfo.Instance.UserInfoData.gold < Table<GlobalTableData>.GetProperty("GuildCreateCost").Note)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Create_NotEnoughGold"), ShopUI.Instance.gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
			return;
		}

		C2S_Guild_Create data = new C2S_Guild_Create();
		data.guild_name = name;
		// Sends the mark's Mark_ID, not the index, since GuildUI looks the mark up by ID.
		data.mark_id = Table<GuildMarkTableData>.DataList[_markIdx].Mark_ID;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guild_Create);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Guild_Create(CPacket packet)
	{
		S2C_Guild_Create data = packet.GetBsonPacket<S2C_Guild_Create>();
		// Result 0 is success, 1 a name already taken, 2 too little gold; any other code is shown
		// with its number.
		switch (data.result)
		{
		case 0:
			Hide();
			// The new guild id is stored locally before the guild's info is requested.
			UserInfo.Instance.UserInfoData.guild_id = data.guild_id;
			UserInfo.Instance.SendUserInfo();
			GuildMainUI.Instance.Send_C2S_Guild_Info(data.guild_id);
			break;
		case 1:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Create_SameName"));
			break;
		case 2:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Create_NotEnoughGold"));
			break;
		default:
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
			break;
		}
	}

	#endregion

	#region Dispatch

	/// <summary>
	/// The heroes not sent anywhere yet, strongest grade first, under the guild's bar (also on the
	/// shop's return).
	/// </summary>
	public void RefreshDispatchHeroList()
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMainUI);
		List<HeroInfo> heroes = new List<HeroInfo>();
		// Heroes with a nonzero guild_dispatch_seq are already sent and are left out; heroes
		// without a table row are dropped because the sort reads tableData.
		foreach (HeroInfo info in HeroInven.Instance.InfoLists.Values)
		{
			if (info.guild_dispatch_seq == 0 && info.tableData != null)
				heroes.Add(info);
		}
		// Higher grade first, then higher level: grade 5 Lv10, grade 5 Lv20 and grade 4 Lv30 sort
		// as 5/20, 5/10, 4/30.
		heroes.Sort((a, b) => a.tableData.Grade != b.tableData.Grade ? b.tableData.Grade.CompareTo(a.tableData.Grade) : b.level.CompareTo(a.level));

		// The loop below indexes _dispatchSlots up to heroes.Count - 1, so ShowSlots must leave at
		// least that many slots.
		GameUtil.ShowSlots(_dispatchSlots, heroes.Count, _dispatchTable.gameObject, _dispatchSlotRes);
		for (int i = 0; i < heroes.Count; i++)
		{
			_dispatchSlots[i].SetInfo(heroes[i]);
		}
		_dispatchTable.Reposition();
	}

	/// <summary>
	/// A member takes at most two heroes; the new one is added to those already there.
	/// </summary>
	public void OnClickDispatchHero(HeroInfo info)
	{
		// Null when no member is selected or the selected uid matches no slot; the list then
		// starts empty.
		S2C_Guild_Support_Info.Dispatch_Hero[] heroes = GuildSupportUI.Instance.GetSelectDispatchHeros();
		List<C2S_Guild_Support_Dispatch.DispatchData> datas = new List<C2S_Guild_Support_Dispatch.DispatchData>();
		if (heroes != null)
		{
			for (int i = 0; i < heroes.Length; i++)
			{
				if (heroes[i] == null)
					continue;
				C2S_Guild_Support_Dispatch.DispatchData data = new C2S_Guild_Support_Dispatch.DispatchData();
				data.target_userid = heroes[i].dispatch_member_uid;
				data.dispatch_hero_uid = heroes[i].hero_uid;
				datas.Add(data);
			}
		}

		// One hero already listed plus the new one makes two and is sent; two listed already are
		// refused.
		if (datas.Count >= kMaxDispatchHero)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Support_DispatchFull"));
			return;
		}

		C2S_Guild_Support_Dispatch.DispatchData added = new C2S_Guild_Support_Dispatch.DispatchData();
		added.target_userid = ClientSocket.Instance._loginResult.userID;
		added.dispatch_hero_uid = info.uid;
		datas.Add(added);

		// The panel closes before sending; the reply is handled by GuildSupportUI.
		Hide();
		GuildSupportUI.Instance.Send_C2S_Guild_Support_Dispatch(datas.ToArray());
	}

	#endregion

	public void OnClickClose()
	{
		Hide();
	}
}
