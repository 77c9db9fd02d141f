/*
 * Runs the friend list screen and handles every friend reply. Show localizes once and asks the
 * server for the friend and request lists; the list reply ends in UpdateFriendListUI, which fills
 * reused FriendSlot rows from UserInfo. Sending points, deleting and answering requests each send
 * a request and, on reply, ask for the friend list again so the rows redraw. Three new-sign flags,
 * indexed by NewSignType, are kept here for other screens to read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The friend screen: the player's friends with friendship points to send (one or all) and
/// delete, and the way to the search and request screen. Slot objects are reused and only turned
/// off when the list shrinks.
/// </summary>
public class FriendUI : MonoBehaviour
{
	/// <summary>
	/// The values index _newSigns and _newSignTimes, so the enum and the array length of three must
	/// stay in step.
	/// </summary>
	public enum NewSignType
	{
		kFriendNew,
		kFriendRequestNew,
		kFriendRequestExist
	}

	/// <summary>
	/// One friend row: the friend's lead hero, nickname, last login, and the send and delete buttons.
	/// </summary>
	public class FriendSlot : MonoBehaviour
	{
		public FriendInfo _info;

		public UISprite _heroIcon;
		public UISprite[] _sprite_grade;
		public UILabel _nickName;
		public UILabel _label_heroLevel;
		public UILabel _lastConnectTime;
		public UIButton _sendPointButton;

		public void SetInfo(FriendInfo info)
		{
			_info = info;
			_nickName.text = info.nickname;
			// "Lv." is fixed text, not looked up in the message table.
			_label_heroLevel.text = string.Format("Lv.{0}", info.hero_level);
			_lastConnectTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), GameUtil.GetTimeString(info.last_connect_time));

			HeroTableData table = Table<HeroTableData>.GetProperty(info.rep_chr_table_id);
			if (table != null)
			{
				// A hero id missing from the table leaves the icon and grade sprites as they were
				// from the row's last use.
				_heroIcon.spriteName = table.IconID;
				for (int i = 0; i < _sprite_grade.Length; ++i)
				{
					// Example: a grade of 3 shows the first three grade sprites and hides the
					// rest.
					_sprite_grade[i].gameObject.SetActive(table.Grade > i);
				}
			}

			// Points go to each friend once until the server resets the flag.
			_sendPointButton.isEnabled = !info.is_send_point;
		}

		public void OnClickSendPoint()
		{
			FriendUI.Instance.Send_C2S_FriendSendPoint(_info.user_uid);
		}

		public void OnClickDelete()
		{
			FriendUI.Instance.AskDeleteFriend(_info);
		}

		public void VisitButtonClick()
		{
			// A visit needs both the uid and the nickname; otherwise the click does nothing.
			if (SomeoneUI.Instance != null && !string.IsNullOrEmpty(_info.user_uid) && !string.IsNullOrEmpty(_info.nickname))
			{
				SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.user_uid, _info.nickname);
			}
		}
	}

	public static FriendUI Instance;

	public GameObject _uiObj;
	public GameObject _friendSlotRes;
	public UITable _friendListTable;
	public UIDraggableCamera _friendViewport;

	public UILabel _staticLabel_Title;
	public UILabel _staticLabel_SendAll;
	public UILabel _staticLabel_FollowFriend;
	public UILabel _label_FriendCount;
	public UILabel _label_NoFriend;

	/// <summary>Shown while friend requests are waiting for an answer.</summary>
	public GameObject _requestSign;

	private bool _isFirstShow = true;
	private List<FriendSlot> _slots = new List<FriendSlot>();
	/// <summary>
	/// Flags and their times by NewSignType; SetNewSign writes both, and GetNewSign reads only the
	/// flag.
	/// </summary>
	private bool[] _newSigns = new bool[3];
	private long[] _newSignTimes = new long[3];
	/// <summary>
	/// The friend waiting for the delete confirmation, kept because the box calls
	/// Send_C2S_FriendDelete by name with no arguments.
	/// </summary>
	private FriendInfo _deleteFriend;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);

		// All six reply handlers are registered once in Awake, before any request can be sent from
		// this screen.
		PacketManager.Instance.AddPacket(PacketType.Friend_Find, Recv_S2C_FriendFind);
		PacketManager.Instance.AddPacket(PacketType.Friend_Request_Other, Recv_S2C_FriendRequest);
		PacketManager.Instance.AddPacket(PacketType.Friend_Request_Answer, Recv_S2C_FriendRequestAnswer);
		PacketManager.Instance.AddPacket(PacketType.Friend_Send_Point, Recv_S2C_FriendSendPoint);
		PacketManager.Instance.AddPacket(PacketType.Friend_Send_All, Recv_S2C_FriendSendAll);
		PacketManager.Instance.AddPacket(PacketType.Friend_Delete, Recv_S2C_FriendDelete);
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}

	void Localization()
	{
		_staticLabel_Title.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendList");
		_staticLabel_SendAll.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendSendAll");
		_staticLabel_FollowFriend.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SearchFriend");
		_label_NoFriend.text = InGameMessageTable.GetPropertyFromLanguage("ShopUIFriendSeachNoData");
	}

	public void Show()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		gameObject.SetActive(true);
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kFriendUI);

		// The list is drawn by UpdateFriendListUI when the replies arrive.
		UserInfo.Instance.Send_C2S_FriendList();
		UserInfo.Instance.Send_C2S_FriendRequestList();
	}

	public void Hide()
	{
		// Hiding the friend screen also hides the search screen opened from it.
		if (FollowFriendUI.Instance != null)
			FollowFriendUI.Instance.Hide();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Redraws the friend rows from UserInfo's friend list; called when the list reply arrives.
	/// </summary>
	public void UpdateFriendListUI()
	{
		// A list reply that arrives while the screen is hidden is ignored; the next Show asks
		// again.
		if (!gameObject.activeSelf)
			return;

		FriendInfo[] list = UserInfo.Instance.FriendList != null ? UserInfo.Instance.FriendList.friend_list : null;
		int count = list != null ? list.Length : 0;

		// The loop below reads _slots up to count, so after this call _slots must hold at least
		// count rows.
		GameUtil.ShowSlots(_slots, count, _friendListTable.gameObject, _friendSlotRes);
		for (int i = 0; i < count; i++)
		{
			_slots[i].SetInfo(list[i]);
		}

		// Shown as the count over the FriendMaxCount note from the global table, for example
		// 12/30.
		_label_FriendCount.text = string.Format("{0}/{1}", count, Table<GlobalTableData>.GetProperty("FriendMaxCount").Note);
		_label_NoFriend.gameObject.SetActive(count == 0);
		_friendListTable.Reposition();

		// Drawing the list clears the friend new sign while keeping its last time.
		SetNewSign(NewSignType.kFriendNew, false, _newSignTimes[(int)NewSignType.kFriendNew]);
		CheckFriendRequestSign();
	}

	public void CheckFriendRequestSign()
	{
		bool exist = UserInfo.Instance.FriendRequestList != null &&
		             UserInfo.Instance.FriendRequestList.friend_request_list != null &&
		             UserInfo.Instance.FriendRequestList.friend_request_list.Length > 0;
		_requestSign.SetActive(exist);
		// The request-exists flag follows the request list each time the friend list is drawn.
		_newSigns[(int)NewSignType.kFriendRequestExist] = exist;
	}

	public void SetNewSign(NewSignType type, bool flag, long updateTime)
	{
		_newSigns[(int)type] = flag;
		_newSignTimes[(int)type] = updateTime;
	}

	public bool GetNewSign(NewSignType type)
	{
		return _newSigns[(int)type];
	}

	public void OnClickFollowFriend()
	{
		// Opening the search screen clears the request new sign and keeps its time.
		SetNewSign(NewSignType.kFriendRequestNew, false, _newSignTimes[(int)NewSignType.kFriendRequestNew]);
		FollowFriendUI.Instance.Show();
	}

	public void OnClickSendAll()
	{
		FriendInfo[] list = UserInfo.Instance.FriendList != null ? UserInfo.Instance.FriendList.friend_list : null;
		// The request is sent only when at least one friend has not yet been sent points;
		// otherwise the wait-time message is shown locally.
		if (list == null || !System.Array.Exists(list, val => !val.is_send_point))
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendshipPointResult.kWaitTime"));
			return;
		}

		CPacket packet = new CPacket();
		packet.AddBsonPacket(new C2S_FriendSendAll(), PacketType.Friend_Send_All);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void Send_C2S_FriendSendPoint(string friendUid)
	{
		CPacket packet = new CPacket();
		C2S_FriendSendPoint data = new C2S_FriendSendPoint();
		data.friend_user_uid = friendUid;
		packet.AddBsonPacket(data, PacketType.Friend_Send_Point);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void AskDeleteFriend(FriendInfo info)
	{
		_deleteFriend = info;
		// Pressing OK calls Send_C2S_FriendDelete on this object by name.
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Ask_Friend_Delete"), info.nickname), gameObject, "Send_C2S_FriendDelete", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
	}

	public void Send_C2S_FriendDelete()
	{
		if (_deleteFriend == null)
			return;

		CPacket packet = new CPacket();
		C2S_FriendDelete data = new C2S_FriendDelete();
		data.friend_user_uid = _deleteFriend.user_uid;
		packet.AddBsonPacket(data, PacketType.Friend_Delete);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
		// Cleared after sending, so a second confirm does nothing.
		_deleteFriend = null;
	}

	void Recv_S2C_FriendSendPoint(CPacket packet)
	{
		S2C_FriendSendPoint data = packet.GetBsonPacket<S2C_FriendSendPoint>();
		// Results other than success and wait time show nothing.
		switch ((SendFriendshipPointResult)data.result)
		{
		case SendFriendshipPointResult.kSuccess:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendshipPointResult.kSuccess"));
			UserInfo.Instance.Send_C2S_FriendList();
			UserInfo.Instance.SendUserInfo();
			break;
		case SendFriendshipPointResult.kWaitTime:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendshipPointResult.kWaitTime"));
			break;
		}
	}

	void Recv_S2C_FriendSendAll(CPacket packet)
	{
		S2C_FriendSendAll data = packet.GetBsonPacket<S2C_FriendSendAll>();
		// Only success refreshes the list and user info; results other than success and fail show
		// nothing.
		switch ((SendFriendAllResult)data.result)
		{
		case SendFriendAllResult.kSuccess:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendAllResult.kSuccess"));
			UserInfo.Instance.Send_C2S_FriendList();
			UserInfo.Instance.SendUserInfo();
			break;
		case SendFriendAllResult.kFail:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendAllResult.kFail"));
			break;
		}
	}

	void Recv_S2C_FriendDelete(CPacket packet)
	{
		// The delete reply is not read; the list is simply requested again.
		UserInfo.Instance.Send_C2S_FriendList();
	}

	void Recv_S2C_FriendRequest(CPacket packet)
	{
		S2C_FriendRequest data = packet.GetBsonPacket<S2C_FriendRequest>();
		// Zero means the request went out; any other code is formatted into the error message.
		if (data.result == 0)
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Friend_Request_Send"));
		else
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
	}

	void Recv_S2C_FriendRequestAnswer(CPacket packet)
	{
		// After a request is answered, both lists are requested again so the rows and the request
		// sign redraw.
		UserInfo.Instance.Send_C2S_FriendList();
		UserInfo.Instance.Send_C2S_FriendRequestList();
	}

	/// <summary>
	/// A name search answers the gift panel when it is open, and the friend search list otherwise.
	/// </summary>
	void Recv_S2C_FriendFind(CPacket packet)
	{
		// The gift panel's search shares the Friend_Find reply, so the panel's state decides which
		// screen handles it.
		if (ShopUIPresentPanel.Instance != null && ShopUIPresentPanel.Instance.gameObject.activeSelf)
		{
			ShopUI.Instance.Recv_ShopUI_FriendFind(packet);
			return;
		}

		S2C_FriendFind data = packet.GetBsonPacket<S2C_FriendFind>();
		switch ((FriendFindResult)data.result)
		{
		case FriendFindResult.kSuccess:
			// A found friend replaces the whole search list with a one-item array.
			UserInfo.Instance.RecommandFriendList.find_friend_list = new FriendInfo[] { data.friend_data };
			FollowFriendUI.Instance.UpdateSearchFriendListUI();
			break;
		case FriendFindResult.kAlreadyFriend:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendFindResult.kAlreadyFriend"));
			break;
		case FriendFindResult.kNotFound:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendFindResult.kNotFound"));
			break;
		default:
			MessageBoxUI.Instance.PushMessageBox("Unknown Server Err");
			break;
		}
	}
}
