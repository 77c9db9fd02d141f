/*
 * Shows the adventure gather event: the gathered item, its count and the remaining time, and sends
 * the exchange for the reward. Show draws at once from UserInfo and asks the server for a fresh
 * list. Update compares the event object UserInfo holds with the last one drawn and redraws when
 * the reference changes. After a reward reply the list and user info are requested again, which
 * leads to a redraw.
 */
using UnityEngine;

/// <summary>
/// The collect event: the item gathered in adventures, how many the player holds, the time the
/// event still runs, and the exchange of the gathered items for the event's reward.
/// </summary>
public class EventCollectUI : MonoBehaviour
{
	public static EventCollectUI Instance;

	public GameObject _uiObj;
	public UISprite _sprite_Item;
	public UILabel _label_ItemName;
	public UILabel _label_Count;
	public UILabel _label_EndTime;
	public UILabel _label_NoEvent;
	public UIButton _rewardButton;

	/// <summary>
	/// The event object last drawn; Update compares it by reference, and null means no event is
	/// shown.
	/// </summary>
	GatherEventInfo _shown;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);

		// Registered in Awake, so the handler exists before the first Show can send a request.
		PacketManager.Instance.AddPacket(PacketType.Event_Gather_GetReward, Recv_S2C_Event_Gather_GetReward);
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		TopInfoUI.Instance.Hide();
		_shown = null;
		UpdateUI();
		UserInfo.Instance.Send_Event_Gather_List();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		TopInfoUI.Instance.Show();
	}

	void Update()
	{
		// The gather list reply replaces UserInfo's event info.
		if (UserInfo.Instance.GetGatherEventInfo(EventGatherType.kAdventure) != _shown)
			UpdateUI();
	}

	void UpdateUI()
	{
		_shown = UserInfo.Instance.GetGatherEventInfo(EventGatherType.kAdventure);
		_label_NoEvent.gameObject.SetActive(_shown == null);
		// The exchange button works only while an event exists and at least one item has been
		// gathered.
		_rewardButton.isEnabled = _shown != null && _shown.gather_count > 0;
		if (_shown == null)
		{
			_label_ItemName.text = string.Empty;
			_label_Count.text = string.Empty;
			_label_EndTime.text = string.Empty;
			return;
		}

		ItemTableData item = Table<ItemTableData>.GetProperty(_shown.gather_item_table_id);
		_sprite_Item.spriteName = item != null ? item.IconID : string.Empty;
		_label_ItemName.text = item != null ? item.Name : string.Empty;
		_label_Count.text = _shown.gather_count.ToString("N0");
		_label_EndTime.text = GameUtil.GetTimeString((int)_shown.end_time);
	}

	public void OnClickReward()
	{
		if (_shown == null || _shown.gather_count <= 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventCollect_NotEnough"));
			return;
		}

		C2S_Event_Gather_GetReward data = new C2S_Event_Gather_GetReward();
		data.event_id = _shown.event_id;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Event_Gather_GetReward);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Event_Gather_GetReward(CPacket packet)
	{
		S2C_Event_Gather_GetReward data = packet.GetBsonPacket<S2C_Event_Gather_GetReward>();
		// Any nonzero result shows the same not-enough message.
		if (data.result != 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventCollect_NotEnough"));
			return;
		}

		ItemTableData item = Table<ItemTableData>.GetProperty(data.reward_item_id);
		// An item id missing from the table gives an empty name, but the reward count is still
		// shown.
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxGetItem"), item != null ? item.Name : string.Empty, data.reward_item_count));
		UserInfo.Instance.Send_Event_Gather_List();
		UserInfo.Instance.SendUserInfo();
	}
}
