/*
 * A list slot that SetInfo fills with a player's nickname, last connect time, hero icon, grade
 * stars, level and enchant. It keeps the FriendInfo so the request and visit buttons can use its
 * user_uid and nickname.
 */
using UnityEngine;

/// <summary>
/// One found or recommended player in the friend search list, with friend request and visit.
/// </summary>
public class SearchFriendSlotUI : MonoBehaviour
{
	private FriendInfo _info;

	public UISprite _heroIcon;
	public UISprite[] _sprite_grade;
	public UILabel _label_heroLevel;
	public UILabel _label_heroEnchant;
	public UILabel _nickName;
	public UILabel _lastConnectTime;
	public UIButton _requestFriendButton;

	public void SetInfo(FriendInfo info)
	{
		_info = info;

		_nickName.text = info.nickname;
		_lastConnectTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), GameUtil.GetTimeString(info.last_connect_time));

		// With no hero table row, the icon and stars keep whatever the slot showed before.
		HeroTableData table = Table<HeroTableData>.GetProperty(info.rep_chr_table_id);
		if (table != null)
		{
			_heroIcon.spriteName = table.IconID;
			for (int i = 0; i < _sprite_grade.Length; ++i)
			{
				// Star i shows when Grade > i; for example, grade 3 lights stars 0, 1 and 2.
				_sprite_grade[i].gameObject.SetActive(table.Grade > i);
			}
		}

		_label_heroLevel.text = string.Format("Lv.{0}", info.hero_level);
		_label_heroEnchant.text = info.hero_enchant > 0 ? string.Format("+{0}", info.hero_enchant) : string.Empty;

		// A reused slot takes a new player, so the request button is offered again.
		_requestFriendButton.isEnabled = true;
	}

	public void OnRequestFriendButtonClick()
	{
		CPacket packet = new CPacket();
		C2S_FriendRequest data = new C2S_FriendRequest();
		data.friend_request_user_uid = _info.user_uid;
		packet.AddBsonPacket(data, PacketType.Friend_Request_Other);
		ClientSocket.Instance.SendPacketWaitRequest(packet);

		// Disabled as soon as the request is sent, without waiting for the reply.
		_requestFriendButton.isEnabled = false;
	}

	public void VisitButtonClick()
	{
		// Visiting needs SomeoneUI present and a non-empty uid and nickname; otherwise the click
		// does nothing.
		if (SomeoneUI.Instance != null && !string.IsNullOrEmpty(_info.user_uid) && !string.IsNullOrEmpty(_info.nickname))
		{
			SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.user_uid, _info.nickname);
		}
	}
}
