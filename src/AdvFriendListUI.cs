/*
 * Builds the friend picker shown before an adventure starts. Show resets the selection, clears old
 * slots and sends a friend-list request. Recv_S2C_AdvFriendList, registered in Awake, then fills
 * at most five slot objects from the reply. While the draggable camera scrolls, Update recycles
 * those slots, so only a window of the friends array is ever instantiated; _friendCurStartSlot and
 * _friendCurLastSlot track that window. Slots report toggles back through SetWithFriend, which
 * keeps the chosen uid and its AdvFriendInfo, and OnAdvStartButtonClick starts the quest stored in
 * _advQuestIdx.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvFriendListUI : MonoBehaviour
{
	public static AdvFriendListUI Instance;
	
	public GameObject _uiObj;
	const int MAXSLOT = 10;	//보여자야되는 슬롯수 OVERFLOW 방지
	const int MAX_SLOT_SHOW = 3;
	const int slotHeight				= 125;
	
	//친구 SLOT 관련
	public UIDraggableCamera 	_friendDraggableCamera;
	/// <summary>
	/// Local y of the top slot; each later slot sits one slot height lower.
	/// </summary>
	int _friendStartY		= 150;
	int _friendListSize;
	/// <summary>
	/// Index in the reply's friends array of the first slot currently instantiated.
	/// </summary>
	int _friendCurStartSlot		;
	/// <summary>
	/// One past the index of the last instantiated friend; Recv_S2C_AdvFriendList resets it to 0
	/// and counts it up as slots are built.
	/// </summary>
	int _friendCurLastSlot		= 5;
	
	public GameObject _friendListObj;
	public GameObject _advFriendSlotUIRes;
	
	S2C_AdvFriendList _s2c_advfriendList;
	
	public UILabel _staticLabel_FriendList;
	public UILabel _staticLabel_GradeSort;
	public UILabel _staticLabel_LevelSort;
	public UILabel _staticLabel_Cancel;
	public UILabel _staticLabel_AdvStart;
	public UILabel _staticLabel_NoFoundFriend;
	
	public int _advQuestIdx;		//모험을 출발하려는 퀘스트의 IDX
	
	List<AdvFriendSlotUI> _friendList		= new List<AdvFriendSlotUI>	();
	
	bool _isFirstShow = true;
	
	/// <summary>
	/// Empty means no friend is chosen for the adventure.
	/// </summary>
	private string _withFriendUID = string.Empty;
	public string WithFriendUID { get { return _withFriendUID; } }
	
	public  AdvFriendInfo _friendHeroInfo;
	
	private void Awake()
	{
		// The reply handler is registered here, so a reply is handled even while the panel is
		// hidden; Hide right after deactivates this object until a reply arrives.
		Instance = this;
		
		PacketManager.Instance.AddPacket(PacketType.Adv_FriendList, new EventHandler(Recv_S2C_AdvFriendList));
		
		
		_uiObj.SetActive(true);
		
		Hide();
	}

	void Start () {
		
	}
	
	//string 처리
	private void Localization()
	{
		string str = string.Empty;
		
		str = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendList");
		if( !string.IsNullOrEmpty(str) && _staticLabel_FriendList != null)
		{
			_staticLabel_FriendList.text = str;
		}
		
		str = InGameMessageTable.GetPropertyFromLanguage("OrderByGrade");
		if( !string.IsNullOrEmpty(str) && _staticLabel_GradeSort != null)
		{
			_staticLabel_GradeSort.text = str;
		}
		
		str = InGameMessageTable.GetPropertyFromLanguage("OrderByLevel");
		if( !string.IsNullOrEmpty(str) && _staticLabel_LevelSort != null)
		{
			_staticLabel_LevelSort.text = str;
		}
		
		str = InGameMessageTable.GetPropertyFromLanguage("Cancel");
		if( !string.IsNullOrEmpty(str) && _staticLabel_Cancel != null)
		{
			_staticLabel_Cancel.text = str;
		}
		
		str = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_AdvStart");
		if( !string.IsNullOrEmpty(str) && _staticLabel_AdvStart != null)
		{
			_staticLabel_AdvStart.text = str;
		}
		
		str = InGameMessageTable.GetPropertyFromLanguage("AdvFriednListUI_NotFoundFriend");
		if( !string.IsNullOrEmpty(str) && _staticLabel_NoFoundFriend != null)
		{
			_staticLabel_NoFoundFriend.text = str;
		}
	}
	
	void Update()
	{
		// Scrolling down: when more friends lie past the window and the camera has moved a full
		// slot (125) down, the camera is moved back up 125, the top slot is destroyed and a slot
		// for friends[_friendCurLastSlot] is appended. Example with 8 friends: window 0..4 and
		// camera at -130 become camera at -5 and window 1..5.
		if(_friendCurLastSlot < _friendListSize)
		{
			if(_friendDraggableCamera.transform.localPosition.y <= -125)
			{
				_friendDraggableCamera.transform.localPosition = new Vector3(2000.0f, _friendDraggableCamera.transform.localPosition.y+125, 0);
				
				GameObject.Destroy(_friendList[0].gameObject);
				_friendList.RemoveAt(0);
				_friendCurStartSlot++;
				
				GameObject obj = NGUITools.AddChild(_friendListObj, _advFriendSlotUIRes);
				AdvFriendSlotUI ui = obj.GetComponent<AdvFriendSlotUI>();
				ui.SetInfo( _s2c_advfriendList.friends[_friendCurLastSlot]);
				
				_friendList.Add(ui);
				_friendCurLastSlot++;
				
				for(int i=0;i<_friendList.Count;i++)
				{
					// After recycling, slots are placed at _friendStartY + i * -125, matching the
					// layout built when the list first arrives.
					_friendList[i].transform.localPosition	= new Vector3(0.0f, _friendStartY + i*-125, 0.0f);
				}
			}
		}
		
		// Scrolling up mirrors the case above: once the camera rises above 0 and the window does
		// not start at the first friend, the bottom slot is dropped and the previous friend is
		// inserted at the top, shifting the window back by one.
		if(0 < _friendCurStartSlot)
		{
			if(_friendDraggableCamera.transform.localPosition.y > 0  )
			{
				_friendDraggableCamera.transform.localPosition = new Vector3(2000.0f, _friendDraggableCamera.transform.localPosition.y-125, 0);
				
				GameObject.Destroy(_friendList[_friendList.Count-1].gameObject);
				_friendList.RemoveAt(_friendList.Count-1);
				
				_friendCurLastSlot--;
				_friendCurStartSlot--;
				
				
				GameObject obj = NGUITools.AddChild(_friendListObj, _advFriendSlotUIRes);
				AdvFriendSlotUI ui = obj.GetComponent<AdvFriendSlotUI>();
				ui.SetInfo( _s2c_advfriendList.friends[_friendCurStartSlot]);
				
				_friendList.Insert(0,ui);
				
				
				for(int i=0;i<_friendList.Count;i++)
				{
					_friendList[i].transform.localPosition	= new Vector3(0.0f, _friendStartY + i*-125, 0.0f);
				}
			}
		}
	}
	
	private void OnEnable()
	{
		// While a tutorial runs, enabling the panel hands this object to the tutorial.
		if(TutorialUI.Instance	!= null)
		{
			if(TutorialUI.Instance.IsTutorial() == true)
			{
				TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kAdvFriendListUI, this.gameObject	);
				
				return;
			}
		}
	}
	
	public void Show(int advIdx)
	{
		// Labels are localized once, on the first Show.
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		_withFriendUID = string.Empty;
		_friendHeroInfo = null;
		_advQuestIdx = advIdx;
		
		for(int i = 0; i < _friendList.Count; i++) {
			GameObject.Destroy (_friendList[i].gameObject);	
		}
		
		_friendList.Clear ();
		
		// The connecting indicator stays up until the reply handler hides it.
		ConnectUI.Instance.Show	();
		CPacket packet = new CPacket ();
		C2S_AdvFriendList data = new C2S_AdvFriendList ();
		
		packet.AddBsonPacket (data, PacketType.Adv_FriendList);
		ClientSocket.Instance.SendPacket (packet);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	private void Recv_S2C_AdvFriendList(CPacket packet)
	{
		// The reply, not Show, is what makes the panel visible.
		gameObject.SetActive(true);
		ConnectUI.Instance.Hide();
		
		_s2c_advfriendList	= packet.GetBsonPacket<S2C_AdvFriendList>	();
		
		
		_friendListSize =_s2c_advfriendList.friends.Length;
		
		_friendCurStartSlot 	= 0;
		_friendCurLastSlot 	= 0;
		
		// Three visible slots plus one partly cut off at each edge; with only 2 friends, just 2
		// slots are made.
		int friendMaxSlot = MAX_SLOT_SHOW + 2;	//	MAX_SLOT_SHOW + 상하 잘린슬롯2개
		if(friendMaxSlot > _friendListSize)
			friendMaxSlot 	= _friendListSize;
		
		// Resets the chosen uid and hero info; when Show came first, _friendList is already empty
		// here, so no toggle is touched.
		SetWithFriend(string.Empty);
		
		//보여지는 리스트중 추천친구가 있으면 0번째 인덱스에 넣어준다.
		for(int i=0; i < _s2c_advfriendList.friends.Length; i++)
		{
			// Each recommended entry found is swapped into index 0. When several exist, the last
			// one found in the array ends up first, and this happens before any slots are built.
			if( _s2c_advfriendList.friends[i].is_recommand == true)
			{
				AdvFriendInfo tempData 					= _s2c_advfriendList.friends[0];
				_s2c_advfriendList.friends[0] 	= 	_s2c_advfriendList.friends[i];
				_s2c_advfriendList.friends[i]	=	tempData;
			}
		}
		
		for(int i=0;i<friendMaxSlot;i++)
		{
			GameObject 			obj					= NGUITools.AddChild(_friendListObj, _advFriendSlotUIRes);
			AdvFriendSlotUI	ui 						= obj.GetComponent<AdvFriendSlotUI>();
			ui.SetInfo( _s2c_advfriendList.friends[i]);
			
			_friendList.Add(ui);
			
			_friendCurLastSlot++;
		}
		
		//MAX_SLOT_SHOW보다 데이터가 적으면? 스크롤이 있으면 안된다..
		int slotheight =0;
		// With three or fewer friends, the camera's vertical drag scale is 0 so the list cannot
		// scroll, and slots are spaced 120 apart instead of 125; two friends then sit at y 150 and
		// 30.
		if(_friendListSize <= MAX_SLOT_SHOW)
		{
			_friendDraggableCamera.scale.y = 0.0f;
			slotheight = 120;
			
		}
		else
		{
			_friendDraggableCamera.scale.y = 1.0f;
			slotheight		= slotHeight;
		}
		
		for(int i=0;i<_friendList.Count;i++)
		{
			_friendList[i].transform.localPosition	= new Vector3(0.0f, _friendStartY + i*-slotheight, 0.0f);
		}
		
		//친구가 한명도없을때
		if(_staticLabel_NoFoundFriend != null)
		{
			// The not-found label is shown only when the reply produced no slots.
			if(null != _friendList && 0 < _friendList.Count) 
			{
				if(_staticLabel_NoFoundFriend.gameObject.activeSelf == true)
				{
					_staticLabel_NoFoundFriend.gameObject.SetActive(false);
				}
			}
			else
			{
				if(_staticLabel_NoFoundFriend.gameObject.activeSelf == false)
				{
					_staticLabel_NoFoundFriend.gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Unchecks the slot holding the previous choice, then records uid and looks up its
	/// AdvFriendInfo among the instantiated slots only; an empty uid clears the choice and leaves
	/// _friendHeroInfo null.
	/// </summary>
	public void SetWithFriend(string uid)
	{
		
		//전에 누른 친구를 기존 눌렀던것 해제
		for(int i=0;i<_friendList.Count;i++)
		{
			if(_friendList[i]._info.uid.Equals(_withFriendUID))
			{
				_friendList[i].SetToggle(false);
				break;
			}
		}
		
		_withFriendUID = uid;
		_friendHeroInfo = null;
		if (false == string.IsNullOrEmpty(_withFriendUID))
		{
			for(int i=0; i<_friendList.Count; i++)
			{
				if(_friendList[i]._info.uid.Equals(_withFriendUID))
				{
					_friendHeroInfo = _friendList[i]._info;
					break;
				}
			}
		}
	}
	
	public void OnAdvStartButtonClick()
	{
		if(null != StageDataPanel.Instance && StageDataPanel.Instance.gameObject.activeSelf == true)
		{
			StageDataPanel.Instance.gameObject.SetActive(false);
		}
		// The adventure starts and the panel closes only when the team check passes; otherwise a
		// localized warning is pushed and the panel stays open.
		if (HeroUIValidation.Instance.CheckTeamMemeber())
		{
			QuestStagePanel.Instance.StartAdventure(_advQuestIdx);
			Hide();
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdv_CheckMember"));
		}
	}
}
