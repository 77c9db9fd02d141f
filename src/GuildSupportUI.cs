/*
 * Holds the last S2C_Guild_Support_Info and one reusable GuildSupportSlotUI per member, adding
 * slots as needed and hiding them when the list shrinks. Selecting a slot records its member uid,
 * which GuildMakeUI reads back through GetSelectDispatchHeros when the player picks a hero.
 * Dispatch changes and building changes both reply into Recv_S2C_Guild_Support_Change. That
 * handler always asks again for the support info and the hero inventory, so the screen and the
 * hero list follow the server.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Guild support: every guild member with the heroes sent to them (two at most) and the building
/// those heroes guard. The player picks a member and sends a hero there, or recalls a hero they
/// sent; in their own slot they choose the guarded building.
/// </summary>
public class GuildSupportUI : MonoBehaviour
{
	/// <summary>
	/// Records where the screen was opened from; OnClickClose goes back to GuildUI only for
	/// kGuildUI.
	/// </summary>
	public enum ShowFromEnum
	{
		kGuildUI,
		kGuildSupportUI
	}

	public static GuildSupportUI Instance;

	public GameObject _uiObj;
	public GameObject _slotRes;
	public UITable _slotTable;
	public UIDraggableCamera _draggableCamera;
	public UIButton _dispatchButton;

	S2C_Guild_Support_Info _supportInfo;
	List<GuildSupportSlotUI> _slots = new List<GuildSupportSlotUI>();
	/// <summary>
	/// Empty means no member is selected; the dispatch button stays disabled until SelectSlot.
	/// </summary>
	string _selectUid = string.Empty;
	ShowFromEnum _showFrom;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Guild_Support_Info, Recv_S2C_Guild_Support_Info);
		PacketManager.Instance.AddPacket(PacketType.Guild_Support_Dispatch, Recv_S2C_Guild_Support_Change);
		// Dispatch and building replies share one handler because both end in the same refresh.
		PacketManager.Instance.AddPacket(PacketType.Guild_Support_Building, Recv_S2C_Guild_Support_Change);
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}

	public void Show(ShowFromEnum from)
	{
		_showFrom = from;
		gameObject.SetActive(true);
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMainUI);
		// Slots are filled only when the reply arrives.
		Send_C2S_Guild_Support_Info();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Send_C2S_Guild_Support_Info()
	{
		C2S_Guild_Support_Info data = new C2S_Guild_Support_Info();
		data.guild_id = UserInfo.Instance.UserInfoData.guild_id;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guild_Support_Info);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Guild_Support_Info(CPacket packet)
	{
		_supportInfo = packet.GetBsonPacket<S2C_Guild_Support_Info>();
		// A missing member list is treated as empty, which hides every slot.
		S2C_Guild_Support_Info.Support_Member[] members = _supportInfo.members ?? new S2C_Guild_Support_Info.Support_Member[0];

		// Surplus slots from an earlier, longer list are hidden rather than destroyed: 8 slots and
		// 5 members hide slots 5 to 7.
		for (int i = members.Length; i < _slots.Count; i++)
		{
			_slots[i].Hide();
		}
		for (int i = 0; i < members.Length; i++)
		{
			if (i >= _slots.Count)
			{
				GameObject obj = NGUITools.AddChild(_slotTable.gameObject, _slotRes);
				_slots.Add(obj.GetComponent<GuildSupportSlotUI>());
			}
			_slots[i].Setup(members[i], _draggableCamera);
		}
		_slotTable.Reposition();
		// The selection survives a refresh, so the button keeps the state it had before.
		_dispatchButton.isEnabled = !string.IsNullOrEmpty(_selectUid);
	}

	public bool IsSelectSlot(string memberUid)
	{
		// An empty uid never counts as selected.
		return !string.IsNullOrEmpty(memberUid) && memberUid == _selectUid;
	}

	public void SelectSlot(string memberUid)
	{
		_selectUid = memberUid;
		for (int i = 0; i < _slots.Count; i++)
		{
			if (_slots[i].GetSlotUID() == memberUid)
				_slots[i].ShowSelectImg();
			else
				_slots[i].HideSelectImg();
		}
		// Enabled even when the uid matched no slot.
		_dispatchButton.isEnabled = true;
	}

	/// <summary>The heroes already sent to the picked member.</summary>
	public S2C_Guild_Support_Info.Dispatch_Hero[] GetSelectDispatchHeros()
	{
		GuildSupportSlotUI slot = _slots.Find(val => val.GetSlotUID() == _selectUid);
		return slot != null ? slot.GetDispatchHeros : null;
	}

	public void OnClickDispatch()
	{
		if (string.IsNullOrEmpty(_selectUid))
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Support_SelectMember"));
			return;
		}
		GuildMakeUI.Instance.Show(GuildMakeUI.GuildMakeType.kDispatch);
	}

	/// <summary>
	/// Sends the heroes the member keeps (the picked one unless named); what is left out is recalled.
	/// </summary>
	public void Send_C2S_Guild_Support_Dispatch(C2S_Guild_Support_Dispatch.DispatchData[] datas, string memberUid = null)
	{
		C2S_Guild_Support_Dispatch data = new C2S_Guild_Support_Dispatch();
		// A null memberUid falls back to the current selection.
		data.member_uid = memberUid ?? _selectUid;
		data.dispatch_datas = datas;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guild_Support_Dispatch);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void Send_C2S_Guild_Support_Building(int buildingUid)
	{
		C2S_Guild_Support_Building data = new C2S_Guild_Support_Building();
		data.building_uid = buildingUid;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Guild_Support_Building);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Guild_Support_Change(CPacket packet)
	{
		S2C_Guild_Support_Change data = packet.GetBsonPacket<S2C_Guild_Support_Change>();
		if (data.result != 0)
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
		}
		// Runs even after a failure, so the screen and each hero's dispatch state are fetched
		// again either way.
		Send_C2S_Guild_Support_Info();
		HeroInven.Instance.Send_C2S_Hero_Inven();
	}

	public void OnClickClose()
	{
		Hide();
		if (_showFrom == ShowFromEnum.kGuildUI && GuildUI.Instance != null)
			GuildUI.Instance.Show();
	}
}
