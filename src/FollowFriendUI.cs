/*
 * Runs the friend search panel with two pooled slot lists: SearchFriendSlotUI entries for
 * UserInfo.RecommandFriendList and AnswerWaitFriendSlotUI entries for incoming requests in
 * UserInfo.FriendRequestList. Show asks UserInfo to request both lists, and the public Update...UI
 * methods redraw a list only while the panel is active. Each redraw reuses existing slots, creates
 * only the missing ones, hides surplus ones and destroys none, then resets that list's viewport
 * camera. The search button sends the typed nickname as a find request.
 */
using UnityEngine;
using System.Collections.Generic;

public class FollowFriendUI : MonoBehaviour {
	public static FollowFriendUI Instance;
	
	public GameObject _serchFriendSlotUIRes;
	
	public UIPanel 				_searchFriendListPanel;
	public UIDraggableCamera		_serchFriendViewport;
	
	public UIInput					_input_SearchFriend;
	
	public GameObject _answerWaitSlotUIRes;
	public UIPanel				_answerWaitFriendListPanel;
	public UIDraggableCamera		_answerWaitViewport;
	

	
	public UILabel _staticLabel_WaitAnserFriend;			//슬롯 하부 - 응답대기중인친구 
	public UILabel _staticLabel_SearchFriend;			//친구 검색
	public UILabel _staticLabel_Reflash_Recommand;		//추천친구다시받기
	public UILabel _staticLabel_RecommandTitle;			//추천친구 타이틀
	
	private bool _isFirstShow = true;
	
	private List<SearchFriendSlotUI> _searchFriendSlotUIList					= new List<SearchFriendSlotUI>();
	private List<AnswerWaitFriendSlotUI> _answerWaitFriendSlotUIList		= new List<AnswerWaitFriendSlotUI>();
	
	void Awake()
	{
		Instance = this;
	}
	
	//string 처리
	private void Localization()
	{
		_staticLabel_WaitAnserFriend.text 		= InGameMessageTable.GetPropertyFromLanguage("_staticLabel_WaitAnserFriend");
		_staticLabel_SearchFriend.text			= InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SearchFriend");
		_input_SearchFriend.value				= InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SearchFriend");
		_staticLabel_Reflash_Recommand.text	= InGameMessageTable.GetPropertyFromLanguage("gamefriend_recommend_reflash");
		_staticLabel_RecommandTitle.text			= InGameMessageTable.GetPropertyFromLanguage("_staticLabel_RecommandFriend");
		
		// After localization the search input is left empty.
		_input_SearchFriend.value				= string.Empty;
	}

	
	/// <summary>
	/// SeverData가 갱신되고 UI갱신
	/// </summary>
	public void UpdateSearchFriendListUI()
	{
		if(gameObject.activeSelf)
		{
			UpdateSearchFriendList();
		}
	}
	private void UpdateSearchFriendList()
	{
		// With no list at all, every existing slot is hidden and nothing is created.
		if(UserInfo.Instance.RecommandFriendList.find_friend_list == null)
		{
			for(int i=0;i<_searchFriendSlotUIList.Count;i++)
			{
				_searchFriendSlotUIList[i].gameObject.SetActive(false);
			}
			return;
		}
		//친구요청 수만큼
		if(_searchFriendSlotUIList.Count > UserInfo.Instance.RecommandFriendList.find_friend_list.Length)
		{
			for(int i=UserInfo.Instance.RecommandFriendList.find_friend_list.Length; i<_searchFriendSlotUIList.Count; i++)
			{
				_searchFriendSlotUIList[i].gameObject.SetActive(false);
			}
		}
		
		// Slots are filled in order and placed from y 261 downward in steps of 113 (133 - 20), so
		// index 2 sits at y 35.
		for(int i=0;i<UserInfo.Instance.RecommandFriendList.find_friend_list.Length;i++)
		{
			// Existing slots are reactivated and refilled; only indices beyond the pool get a new
			// slot.
			if(i<_searchFriendSlotUIList.Count)
			{
				_searchFriendSlotUIList[i].gameObject.SetActive(true);
				_searchFriendSlotUIList[i].SetInfo( UserInfo.Instance.RecommandFriendList.find_friend_list[i]);
			}
			else
			{
				GameObject 					obj					= NGUITools.AddChild(_searchFriendListPanel.gameObject, _serchFriendSlotUIRes);
				if(obj)
				{
					SearchFriendSlotUI			ui						= obj.GetComponent<SearchFriendSlotUI>();
					if(ui)
					{
						ui.SetInfo( UserInfo.Instance.RecommandFriendList.find_friend_list[i]);
						_searchFriendSlotUIList.Add(ui);
					}
				}
			}
			//위치지정
			_searchFriendSlotUIList[i].gameObject.transform.localPosition	= new Vector3(0.0f, (261 - (i*(133-20))), 0.0f);
		}
		
		// The viewport camera returns to its starting position after each redraw.
		_serchFriendViewport.transform.localPosition = new Vector3(-5000.0f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// SeverData가 갱신되고 UI갱신
	/// </summary>
	public void UpdateWaitAnswerFriendListUI()
	{
		if(gameObject.activeSelf)
		{
			UpdateWaitAnswerFriendList();
		}
	}
	private void UpdateWaitAnswerFriendList()
	{
		//이웃리스트 널
		if(UserInfo.Instance.FriendRequestList.friend_request_list == null)
		{
			for(int i=0;i<_answerWaitFriendSlotUIList.Count;i++)
			{
				_answerWaitFriendSlotUIList[i].gameObject.SetActive(false);
			}
			return;
		}
		
		if(UserInfo.Instance.FriendRequestList.friend_request_list != null)
		{
			//친구요청 수만큼
			if(_answerWaitFriendSlotUIList.Count > UserInfo.Instance.FriendRequestList.friend_request_list.Length)
			{
				for(int i=UserInfo.Instance.FriendRequestList.friend_request_list.Length; i<_answerWaitFriendSlotUIList.Count; i++)
				{
					_answerWaitFriendSlotUIList[i].gameObject.SetActive(false);
				}
			}
			
			// Same pooling as the search list, but request slots start at y 140, so index 1 sits
			// at y 27.
			for(int i=0;i<UserInfo.Instance.FriendRequestList.friend_request_list.Length;i++)
			{
				if(i<_answerWaitFriendSlotUIList.Count)
				{
					_answerWaitFriendSlotUIList[i].gameObject.SetActive(true);
					_answerWaitFriendSlotUIList[i].SetInfo( UserInfo.Instance.FriendRequestList.friend_request_list[i]);
				}
				else
				{
					GameObject 					obj						= NGUITools.AddChild(_answerWaitFriendListPanel.gameObject, _answerWaitSlotUIRes);
					
					if(obj)
					{
						AnswerWaitFriendSlotUI			ui							= obj.GetComponent<AnswerWaitFriendSlotUI>();
						if(ui)
						{
							ui.SetInfo( UserInfo.Instance.FriendRequestList.friend_request_list[i]);
							_answerWaitFriendSlotUIList.Add(ui);
						}
					}
					
				}
				//위치지정
				_answerWaitFriendSlotUIList[i].gameObject.transform.localPosition	= new Vector3(0.0f, (140 - (i*(133-20))), 0.0f);
			}
		}
		
		
		// The request indicator in FriendUI is refreshed only after a non-null request list has
		// been laid out.
		FriendUI.Instance.CheckFriendRequestSign();
		
		_answerWaitViewport.transform.localPosition	= new Vector3(-7000.0f, 0.0f, 0.0f);
	}
	

	
	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		gameObject.SetActive(true);
		
		// Both lists are requested on every Show; their slots are filled when the Update...UI
		// methods run with the new data.
		UserInfo.Instance.Send_C2S_RecommandFriendList();
		UserInfo.Instance.Send_C2S_FriendRequestList();
		
		_serchFriendViewport.transform.localPosition = new Vector3(-5000.0f, 0.0f, 0.0f);
		_serchFriendViewport.Scroll(0.01f);
		
		_answerWaitViewport.transform.localPosition	= new Vector3(-7000.0f, 0.0f, 0.0f);
		_answerWaitViewport.Scroll(0.01f);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	
	public void Send_C2S_SearchFriend()
	{
		CPacket packet = new CPacket ();
		C2S_FriendFind data = new C2S_FriendFind ();
		
		// Whatever is in the input, including an empty string, is sent as the nickname.
		data.nickname = _input_SearchFriend.value;
		
		packet.AddBsonPacket (data, PacketType.Friend_Find);

		ClientSocket.Instance.SendPacketWaitRequest (packet);
	}
	
	public void RecommandFriendButtonClick()
	{
		UserInfo.Instance.Send_C2S_RecommandFriendList();
	}
}
