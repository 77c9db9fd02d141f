/*
 * Displays one friend and their hero in the adventure friend picker. SetInfo copies an
 * AdvFriendInfo into labels and sprites using the hero and equip tables, and OnToggleClick reports
 * selection changes to AdvFriendListUI.Instance. The request button sends a friend request for the
 * shown uid.
 */
using UnityEngine;
using System.Collections;

public class AdvFriendSlotUI : MonoBehaviour {
	public UISprite	_heroIcon;
	public UILabel		_lable_HeroLevel;
	public UILabel		_lable_FriendNickname;
	public UIToggle	_withButton;	
	public UITable		_HeroTitleRoot;
	public UILabel		_lable_HeroName;
	public UILabel		_label_HeroTitle;
	public UILabel		_label_last_login_time;
	public UISprite[] _gradeStars;
	public UISprite _sprite_attributeGrade;
	public UISprite _sprite_attribute;
	public UIButton _requestFriendButton;
	
	public AdvFriendInfo _info;

	//String처리
	public UILabel[] _staticLabels;
	public UILabel _label_Enchant;
	public UISprite _spriteTransLevelGaurd;

	public void Start()
	{
		Localization();
	}

	public void Localization()
	{
		// Label i in _staticLabels takes key i from this array; when a key returns empty text, it
		// is added to errorKey and the label keeps its current text.
		string[] keyArr		=	{
			"AdvFriendListSlot_RequstFriend",		//슬롯 친구요청신청버튼
			"AdvFriendListSlot_PlayWith_Friend",	//슬롯 와이드버튼
			"AdvFriendListSlot_PlayWith_Friend",
		};
		
		string Str					= string.Empty;
		string errorKey			= string.Empty;
		
		for(int i=0; i<_staticLabels.Length; i++)
		{
			if(_staticLabels[i] != null && keyArr[i] != null)
			{
				Str = InGameMessageTable.GetPropertyFromLanguage(keyArr[i]);
				
				if(false == string.IsNullOrEmpty(Str))
				{
					_staticLabels[i].text = Str;
				}
				else
				{
					errorKey	+=	string.Format("{0}\n",keyArr[i])	;
				}
			}
		}
	}

	public void SetInfo(AdvFriendInfo info)
	{
		_info = info;

		HeroTableData table = Table<HeroTableData>.GetProperty(_info.hero_table_id);

		_heroIcon.spriteName = table.IconID;

		_lable_HeroLevel.text = string.Format("Lv{0}", info.hero_level);
		_lable_HeroName.text = table.Name;
		_label_HeroTitle.text = table.Title;
		
		_label_last_login_time.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), 
													GameUtil.GetTimeString(_info.last_use_seconds) );
		
		// An enchant of zero or less shows nothing; 7 shows +7.
		if (info.hero_enchant <= 0) {
			_label_Enchant.text = string.Empty;
		}
		else {
			_label_Enchant.text = string.Format("+{0}", info.hero_enchant);
		}
		
		for(int i=0;i<_gradeStars.Length;i++)
		{
			// Star i is lit only when the hero grade exceeds i, so grade 3 with five stars lights
			// the first three.
			_gradeStars[i].gameObject.SetActive(table.Grade>i);
		}
		
		_lable_FriendNickname.text	= _info.nickname;
		// The friend request button is offered only for recommended entries.
		_requestFriendButton.gameObject.SetActive( _info.is_recommand );
		
		if(null != _spriteTransLevelGaurd)
		{
			if(0 < info.hero_trans_level)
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

		// Attribute sprites change only when the id is positive and found in the equip table;
		// otherwise they keep their current sprites.
		if (info.hero_attribute_id > 0) {
			EquipItemTableData eTable = Table<EquipItemTableData>.GetProperty(info.hero_attribute_id);
			if(eTable != null) {
				_sprite_attribute.spriteName			=	eTable.Icon_Name;
				_sprite_attributeGrade.spriteName	= 	EquipItemTableData.AttrIconBackName( eTable.Star );
			}
		}

		// Stopping by name first keeps at most one pending reposition per slot when SetInfo is
		// called again before the frame ends.
		StopCoroutine("WaitReposition");
		
		StartCoroutine("WaitReposition");
		
	}
	
	IEnumerator WaitReposition()
	{
		// Waits for the end of the frame so the title table is repositioned after this frame's new
		// name and title text.
		yield return new WaitForEndOfFrame();
		
		if(_HeroTitleRoot != null)
		{
			_HeroTitleRoot.Reposition();
			
		}
	}

	public void OnToggleClick()
	{
		if(_withButton.value)
		{
			AdvFriendListUI.Instance.SetWithFriend( _info.uid );
		}
		else
		{
			// Unchecking clears the selection only when this slot is the chosen friend, so turning
			// off another slot's toggle leaves the choice alone.
			if( (AdvFriendListUI.Instance._friendHeroInfo != null) &&
			   AdvFriendListUI.Instance._friendHeroInfo.uid.Equals( _info.uid ) )
			{
				AdvFriendListUI.Instance.SetWithFriend( string.Empty );
			}
		}
	}
	
	public void SetToggle(bool flag)
	{	
		_withButton.value = false;	//이 컴포넌트의 함수를 호출하면 무한재귀 발생
	}

	public void OnRequestFriendButtonClick()
	{
		CPacket packet = new CPacket ();
		C2S_FriendRequest data = new C2S_FriendRequest ();
		
		data.friend_request_user_uid = _info.uid;
		
		
		packet.AddBsonPacket (data, PacketType.Friend_Request_Other);
		
		ClientSocket.Instance.SendPacketWaitRequest (packet);
		
		// Disabling the button stops this slot from sending the same request again.
		_requestFriendButton.isEnabled = false;
		
	}
}
