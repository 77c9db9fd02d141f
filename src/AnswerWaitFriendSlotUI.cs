/*
 * Shows one incoming friend request in the follow-friend panel and lets the player answer it.
 * SetInfo fills the nickname, last-connect time and representative hero details from a FriendInfo.
 * The accept and reject buttons both go through SendFriendRequestAnswer, and the visit button
 * opens the requester's heroes through SomeoneUI.
 */
using UnityEngine;

public class AnswerWaitFriendSlotUI : MonoBehaviour {
	
	private FriendInfo _info;

	public UISprite _profileBG;
	public UISprite _heroIcon;
	public UISprite[] _sprite_grade;
	public UISprite _sprite_attributeGrade;
	public UISprite _sprite_attribute;
	
	public UILabel _label_heroLevel;
	public UILabel _label_heroEnchant;
	public UILabel _nickName;
	public UILabel _lastConnectTime;
	public UILabel _staticlabel_Friend_Request_Answer_Accept_Send;
	public UILabel _staticlabel_Friend_Request_Answer_Rejected_Send;
	public UILabel _staticLabel_FriendVisit;
	public UISprite _spriteTransLevelGaurd;

	void Start () {
		_staticlabel_Friend_Request_Answer_Accept_Send.text = InGameMessageTable.GetPropertyFromLanguage("_staticlabel_Friend_Request_Answer_Accept_Send");
		
		_staticlabel_Friend_Request_Answer_Rejected_Send.text = InGameMessageTable.GetPropertyFromLanguage("_staticlabel_Friend_Request_Answer_Rejected_Send");
		
		_staticLabel_FriendVisit.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendVisit");
	}
	
	public void SetInfo(FriendInfo info)
	{
		_info = info;
		
		_nickName.text = info.nickname;
		// The localized _lastConnectTime text is a format string that receives the time text built
		// from last_connect_time.
		_lastConnectTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), GameUtil.GetTimeString(info.last_connect_time) );
		
		HeroTableData table = Table<HeroTableData>.GetProperty( info.rep_chr_table_id );
		// If the hero id is not in the table, the icon and grade stars are left unchanged.
		if (table != null) {
			_heroIcon.spriteName = table.IconID;
			if (_sprite_grade != null && _sprite_grade.Length > 0) {
				for(int i=0; i < _sprite_grade.Length; ++i) {
					_sprite_grade[i].gameObject.SetActive(table.Grade > i);
				}
			}
		}
		
		// A level of zero or less leaves the level label untouched rather than blanking it.
		if (_info.hero_level > 0) {
			_label_heroLevel.text =string.Format("Lv.{0}", _info.hero_level);
		}
		
		if (_info.hero_enchant > 0) {
			_label_heroEnchant.text = string.Format("+{0}", _info.hero_enchant);
		}
		else {
			_label_heroEnchant.text = string.Empty;
		}
		
		if (_info.hero_attribute_id > 0) {
			EquipItemTableData eTable = Table<EquipItemTableData>.GetProperty (_info.hero_attribute_id);
			if(eTable != null) {
				_sprite_attribute.spriteName			=	eTable.Icon_Name;
				_sprite_attributeGrade.spriteName	= 	EquipItemTableData.AttrIconBackName( eTable.Star );
			}
		}
		
		// The guard sprite is shown only when trans_level is above 0, and it is toggled only when
		// its state differs.
		if(null != _spriteTransLevelGaurd)
		{
			if(0 < info.trans_level)
			{
				if(false == _spriteTransLevelGaurd.gameObject.activeSelf)
				{
					_spriteTransLevelGaurd.gameObject.SetActive(true);
				}
			}
			else
			{
				if(_spriteTransLevelGaurd.gameObject.activeSelf)
				{
					_spriteTransLevelGaurd.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void SendFriendRequestAcceptButtonClick()
	{
		SendFriendRequestAnswer(true);
	}
	
	public void SendFriendRequestRejectedButtonClick()
	{
		SendFriendRequestAnswer(false);
	}
	
	public void VisitButtonClick()
	{
		// Visiting needs SomeoneUI plus a non-empty uid and nickname; otherwise the click does
		// nothing.
		if(null != SomeoneUI.Instance && false == string.IsNullOrEmpty(_info.user_uid) && false == string.IsNullOrEmpty(_info.nickname))
		{
			SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.user_uid, _info.nickname);
		}
	}
	
	public void SendFriendRequestAnswer(bool answer)
	{
		CPacket packet = new CPacket ();
		C2S_FriendRequestAnswer data = new C2S_FriendRequestAnswer ();
		
		data.request_user_uid = _info.user_uid;
		data.answer = answer;
		
		packet.AddBsonPacket (data, PacketType.Friend_Request_Answer);
		
		ClientSocket.Instance.SendPacketWaitRequest (packet);
		
		// After the answer is sent, the requester is dropped from UserInfo's list whichever answer
		// was given.
		UserInfo.Instance.RequestFriendListDeleteUser( _info.user_uid );
	}
}
