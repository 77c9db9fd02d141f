/*
 * Runs the raid-ready screen. Show hides the lobby widgets, sets the grade icon and refresh cost,
 * draws the cached attack history and asks TownInfo for a new one, then requests today's daily
 * targets. The three handlers registered in Awake fill the daily slots, apply refreshes and report
 * the clear reward. Update redraws the history whenever TownInfo's history object changes.
 * _dailyList keeps the last list for the click handlers. Both the search and a daily attack need a
 * hero in the first plunder party before a start request is sent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Raid ready screen: the player's raid grade, the search for an enemy town, the attacks suffered
/// (with revenge) and today's daily targets with their refresh and clear reward.
/// </summary>
public class CastleBattleUI : MonoBehaviour
{
	/// <summary>
	/// Inspector-filled widgets of one daily target slot; obj_clear is shown only for a cleared
	/// target.
	/// </summary>
	[System.Serializable]
	public class DailyTarget
	{
		public UILabel label_nickname;
		public UILabel label_level;
		public GameObject obj_clear;
	}

	public static CastleBattleUI Instance;

	public UISprite _sprite_Grade;
	public UILabel _label_DailyClearCount;
	public UILabel _label_RefreshCost;
	public DailyTarget[] _dailyTargets;
	public GameObject _historySlotRes;
	public UITable _historyTable;
	public UIDraggableCamera _historyCamera;

	/// <summary>
	/// The last list from a list reply or a successful refresh; while it is null, clicks on daily
	/// targets are ignored.
	/// </summary>
	S2C_Town_Daily_Battle_List _dailyList;
	/// <summary>
	/// The slots built for the drawn history; they are destroyed and rebuilt on every redraw.
	/// </summary>
	List<TownBattleDefenceSlotUI> _historySlots = new List<TownBattleDefenceSlotUI>();
	/// <summary>
	/// The history object last drawn; Update compares it by reference with TownInfo's to notice a
	/// new reply.
	/// </summary>
	S2C_Town_Battle_History _shownHistory;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_List, Recv_S2C_Town_Daily_Battle_List);
		PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_List_Reflesh, Recv_S2C_Town_Daily_Battle_List_Reflesh);
		PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_Get_Reward, Recv_S2C_Town_Daily_Battle_Get_Reward);
	}

	void Update()
	{
		// The attack history is drawn when TownInfo's reply has arrived.
		if (TownInfo.Instance.TownBattleHistory != _shownHistory)
		{
			UpdateHistory();
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		// Lobby widgets are hidden only while the lobby is active, and Hide restores them under
		// the same check.
		if (CastleLobbyUI.Instance != null && CastleLobbyUI.Instance.gameObject.activeSelf)
			CastleLobbyUI.Instance.TownLobbyUIObjectHide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleBattleReadyUI);

		PvPGradeTableData grade = Table<PvPGradeTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);
		// Falls back to the trophy_01 sprite when no grade row matches grade_table_id.
		_sprite_Grade.spriteName = grade != null ? grade.PlunderIcon : "trophy_01";
		_label_RefreshCost.text = Table<GlobalTableData>.GetProperty("TownDailyBattleRefleshCost").Note.ToString("N0");

		// The cached history is shown at once, and Update redraws it when the requested one
		// replaces it.
		UpdateHistory();
		TownInfo.Instance.Send_C2S_Town_Battle_History(false);

		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Town_Daily_Battle_List(), PacketType.Town_Daily_Battle_List);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		if (CastleLobbyUI.Instance != null && CastleLobbyUI.Instance.gameObject.activeSelf)
		{
			CastleLobbyUI.Instance.TownLobbyUIObjectShow();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
		}
	}

	public void OnClickSearch()
	{
		// Without a main team, the box offers OnClickTeam, which opens hero management for town
		// battle instead of searching.
		if (!HasMainTeam())
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mag_CastleBattleReady_Team_Err"), gameObject, "OnClickTeam", InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
			return;
		}
		TownBattleManager.Instance.Send_C2S_Town_Battle_Start();
	}

	public void OnClickTeam()
	{
		HeroUIManager.Instance.Show(HeroUIConst.ContentType.kTownBattle);
	}

	bool HasMainTeam()
	{
		// True when any uid in plunder_party[0] is positive; for example, {0, 0, 12} passes and
		// {0, 0, 0} does not.
		return System.Array.Exists(HeroInven.Instance.HeroInvenData.plunder_party[0], uid => uid > 0);
	}

	void UpdateHistory()
	{
		// Old slots are destroyed before the new ones are built, so entries never double up.
		// _shownHistory is set even for a null history, so Update does not redraw again until the
		// object changes.
		for (int i = 0; i < _historySlots.Count; i++)
		{
			Destroy(_historySlots[i].gameObject);
		}
		_historySlots.Clear();

		S2C_Town_Battle_History history = TownInfo.Instance.TownBattleHistory;
		_shownHistory = history;
		if (history == null || history.history_list == null)
			return;

		for (int i = 0; i < history.history_list.Length; i++)
		{
			GameObject obj = NGUITools.AddChild(_historyTable.gameObject, _historySlotRes);
			TownBattleDefenceSlotUI slot = obj.GetComponent<TownBattleDefenceSlotUI>();
			slot.SetSlot(history.history_list[i], true);
			_historySlots.Add(slot);
		}
		_historyTable.Reposition();
	}

	#region Daily battle

	void Recv_S2C_Town_Daily_Battle_List(CPacket packet)
	{
		_dailyList = packet.GetBsonPacket<S2C_Town_Daily_Battle_List>();
		UpdateDaily();
	}

	void UpdateDaily()
	{
		// count is the number of targets received, or zero when there is no list. Slots beyond it
		// are hidden; for example, three targets with one cleared show 1/3.
		int count = _dailyList != null && _dailyList.targets != null ? _dailyList.targets.Length : 0;
		int clear = 0;
		for (int i = 0; i < _dailyTargets.Length; i++)
		{
			bool has = i < count;
			_dailyTargets[i].label_nickname.gameObject.SetActive(has);
			_dailyTargets[i].label_level.gameObject.SetActive(has);
			_dailyTargets[i].obj_clear.SetActive(has && _dailyList.targets[i].is_clear);
			if (!has)
				continue;

			_dailyTargets[i].label_nickname.text = _dailyList.targets[i].nickname;
			_dailyTargets[i].label_level.text = string.Format("Lv{0}", _dailyList.targets[i].level);
			if (_dailyList.targets[i].is_clear)
				clear++;
		}
		_label_DailyClearCount.text = string.Format("{0}/{1}", clear, count);
	}

	void OnClickDaily(int idx)
	{
		// Ignored until a list has arrived, or when idx is past the received targets.
		if (_dailyList == null || _dailyList.targets == null || idx >= _dailyList.targets.Length)
			return;

		// A cleared target only shows a message. A start request needs the target uncleared and a
		// main team.
		if (_dailyList.targets[idx].is_clear)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattle_AlreadyClear"));
			return;
		}
		if (!HasMainTeam())
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mag_CastleBattleReady_Team_Err"), gameObject, "OnClickTeam", InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
			return;
		}
		TownBattleManager.Instance.Send_C2S_Town_Daily_Battle_Start(_dailyList.targets[idx].user_uid);
	}

	/// <summary>
	/// Button entry points for the three daily slots, indexes 0 to 2.
	/// </summary>
	public void OnClickDaily1() { OnClickDaily(0); }
	public void OnClickDaily2() { OnClickDaily(1); }
	public void OnClickDaily3() { OnClickDaily(2); }

	public void OnClickDailyRefresh()
	{
		// Gems are checked locally against the TownDailyBattleRefleshCost Note before sending; the
		// box's button calls BuyGem on ShopUI.
		if (UserInfo.Instance.UserInfoData.gem < Table<GlobalTableData>.GetProperty("TownDailyBattleRefleshCost").Note)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleListReflesh.kNotEnoughGem"), ShopUI.Instance.gameObject, "BuyGem", InGameMessageTable.GetPropertyFromLanguage("Buy"));
			return;
		}

		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Town_Daily_Battle_List_Reflesh(), PacketType.Town_Daily_Battle_List_Reflesh);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Town_Daily_Battle_List_Reflesh(CPacket packet)
	{
		S2C_Town_Daily_Battle_List data = packet.GetBsonPacket<S2C_Town_Daily_Battle_List>();
		// Only kSuccess replaces the stored list, redraws the slots and requests user info again.
		// The other listed results only show their message and keep the old list.
		switch ((TownDailyBattleListReflesh)data.result)
		{
		case TownDailyBattleListReflesh.kSuccess:
			_dailyList = data;
			UpdateDaily();
			UserInfo.Instance.SendUserInfo();
			break;
		case TownDailyBattleListReflesh.kNotEnoughGem:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleListReflesh.kNotEnoughGem"));
			break;
		case TownDailyBattleListReflesh.kAllClear:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleListReflesh.kAllClear"));
			break;
		case TownDailyBattleListReflesh.kNotReflesh:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleListReflesh.kNotReflesh"));
			break;
		}
	}

	public void OnClickDailyReward()
	{
		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_Town_Daily_Battle_Get_Reward(), PacketType.Town_Daily_Battle_Get_Reward);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Town_Daily_Battle_Get_Reward(CPacket packet)
	{
		S2C_Town_Daily_Battle_Get_Reward data = packet.GetBsonPacket<S2C_Town_Daily_Battle_Get_Reward>();
		// kSuccess_Harf_Reward and kSuccess_AllClear_Reward both show the item name and count from
		// the reply and request user info again. The name is empty when the item id has no table
		// row. Results other than these and kAlreadyGetReward show nothing.
		switch ((TownDailyBattleGetRewardResult)data.result)
		{
		case TownDailyBattleGetRewardResult.kSuccess_Harf_Reward:
		case TownDailyBattleGetRewardResult.kSuccess_AllClear_Reward:
			ItemTableData item = Table<ItemTableData>.GetProperty(data.item_id);
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattle_GetReward"), item != null ? item.Name : string.Empty, data.item_count));
			UserInfo.Instance.SendUserInfo();
			break;
		case TownDailyBattleGetRewardResult.kAlreadyGetReward:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleGetRewardResult.kAlreadyGetReward"));
			break;
		}
	}

	#endregion
}
