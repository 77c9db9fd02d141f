/*
 * Shows the team PvP reward screen as three tabs: a group-rank reward list, a participation-count
 * reward list, and a grade graph with a marker for the player's current grade. Show localizes the
 * labels once, hides the other team screens and selects the group tab. Tab clicks go through
 * OnClickMenu, which stores the tab in _state and calls SwitchState to toggle the panels and reset
 * scrolling. SettingList reads _state rather than its argument to choose which table to rebuild,
 * so _state must be set before SwitchState runs. One live instance is kept in the static Instance.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class PvpTeamRewardList : MonoBehaviour
{
	/// <summary>
	/// Each of GROUP, JOIN_COUNT and GRAPH is set by one tab in OnClickMenu; UNKNOWN is the value
	/// before the first Show.
	/// </summary>
	public enum RewardState
	{
		UNKNOWN = -1,
		GROUP,
		JOIN_COUNT,
		GRAPH,

		MAX,
	}

	public static PvpTeamRewardList Instance;

	public GameObject _uiObj;

	public UILabel _label_Title;

	public GameObject _groupRankList;
	public GameObject _allRankList;
    public GameObject _itemPrefab;

	public GameObject _tab_GroupRank;
	public GameObject _tab_AllRank;
	public GameObject _tab_RankGrade;

	public GameObject _viewGradeGraph;
	// 현재 점수 / 등급 아이콘 / 위치변경 / 현재 등급
	public GameObject _myGradePosition;
	public UISprite _myGradeIcon;
	public UILabel _myGradeText;
	/// <summary>
	/// Indexed by grade code minus 1001, so PrcMyGradePosition reads entries 0 through 9 and places
	/// the marker just above the chosen entry.
	/// </summary>
	public Transform[] _gradeIconTransforms;
	public Transform[] _IconPositionBefore;
	public Transform[] _IconPositionAfter;


	public int _rewardListCount;
	
	public UILabel _label_tab_rank_group;
	public UILabel _label_tab_rank_all;
	public UILabel _label_tab_grade_graph;
	public UILabel[] _label_grade_name;
	public UILabel[] _label_grade_score;

	public UITable _listRankTable;
	public UITable _listJoinTable;

	/// <summary>
	/// Cleared by the first Show so that Localization runs once per component lifetime.
	/// </summary>
	bool _isFirstShow = true;

	public RewardState _state = RewardState.UNKNOWN;

	#region functions

    void Awake()
    {
        // Unity's bool conversion treats a destroyed object as false, so a new copy destroys
        // itself only while an earlier instance is still alive, and that earlier instance keeps
        // Instance.
        if (Instance)
        {
            DestroyObject(gameObject);
            return;
        }

        Instance = this;

    }

    // 초기화
    void Start()
    {
        this._uiObj.SetActive(true);

        // All three tabs share one handler, which tells them apart by GameObject name, so the tab
        // objects must keep the exact names matched in OnClickMenu.
        UIEventListener.Get(this._tab_GroupRank).onClick = OnClickMenu;
        UIEventListener.Get(this._tab_AllRank).onClick = OnClickMenu;
        UIEventListener.Get(this._tab_RankGrade).onClick = OnClickMenu;
    }

	void Localization()
	{
		if(_label_tab_rank_group != null)
		{
			_label_tab_rank_group.text = InGameMessageTable.GetPropertyFromLanguage("PvpRewardListUI_RankReward");
		}

		if(_label_tab_rank_all != null)
		{
			_label_tab_rank_all.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_JoinTitle");
		}

		if(_label_tab_grade_graph != null)
		{
			_label_tab_grade_graph.text = InGameMessageTable.GetPropertyFromLanguage("TextPvpRankGrade");
		}

		// Indexes 0 to 9 pair with keys PvpTeamRankGrade01 to PvpTeamRankGrade10, the same key
		// pattern that PrcMyGradeText builds from a grade code.
		if(_label_grade_name[0] != null)
		{
			_label_grade_name[0].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade01");
		}

		if(_label_grade_name[1] != null)
		{
			_label_grade_name[1].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade02");
		}

		if(_label_grade_name[2] != null)
		{
			_label_grade_name[2].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade03");
		}

		if(_label_grade_name[3] != null)
		{
			_label_grade_name[3].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade04");
		}

		if(_label_grade_name[4] != null)
		{
			_label_grade_name[4].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade05");
		}

		if(_label_grade_name[5] != null)
		{
			_label_grade_name[5].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade06");
		}

		if(_label_grade_name[6] != null)
		{
			_label_grade_name[6].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade07");
		}

		if(_label_grade_name[7] != null)
		{
			_label_grade_name[7].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade08");
		}

		if(_label_grade_name[8] != null)
		{
			_label_grade_name[8].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade09");
		}

		if(_label_grade_name[9] != null)
		{
			_label_grade_name[9].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade10");
		}
	}

	// 보여주기
    public void Show()
    {
    	if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

        gameObject.SetActive(true);

        // The team info, team rank and top info screens are hidden so this screen replaces them;
        // OnClickBack reopens the team UI through PvpTeamManager.
        PvpTeamInfoUI.Instance.Hide();
        PvpTeamRankUI.Instance.Hide();
        TopInfoUI.Instance.Hide();

        // Every Show resets to the group tab, whichever tab was open before.
        _state = RewardState.GROUP;
        _tab_GroupRank.GetComponent<UIToggle>().value = true;

        // The title is a localized format string whose first placeholder is filled with the
        // localized team PvP label.
        _label_Title.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_RewardTitle"), InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpTeam"));
    }

	// 숨기기
    public void Hide()
    {
        gameObject.SetActive(false);
    }

	// 버튼 눌렀을때 함수
    public void OnClickBack()
    {
        gameObject.SetActive(false);
        PvpTeamManager.Instance.ShowPvpTeamUI();
    }
    public void OnClickMenu(GameObject obj)
    {
        // Names not listed fall to default and change nothing.
        switch (obj.name)
        {
	        case "Tab_GroupRank":
				_state = RewardState.GROUP;

	            SwitchState(_state);
	            break;

	        case "Tab_AllRank":
				_state = RewardState.JOIN_COUNT;

	            SwitchState(_state);
	            break;

	        case "Tab_RankGrade":
	        	_state = RewardState.GRAPH;

	            SwitchState(RewardState.GRAPH);
				// The grade marker moves only when the graph tab is clicked, using the team's
				// current season group code; for example, 1004 moves it to
				// _gradeIconTransforms[3].
				PrcMyGradePosition(PvpTeamManager.Instance._pvpTeamInfo.cur_season_group);
	            break;

	        default:
	            break;
        }
    }

	public void SwitchState(RewardState state)
	{
		// For the three known states exactly one panel ends active; any other value leaves the
		// panels' visibility unchanged.
		switch (state)
        {
	        case RewardState.GROUP:

	        	_viewGradeGraph.gameObject.SetActive(false);
	            _allRankList.gameObject.SetActive(false);

	            _groupRankList.gameObject.SetActive(true);

	            SettingList(_groupRankList);
	            break;

	        case RewardState.JOIN_COUNT:

	        	_viewGradeGraph.gameObject.SetActive(false);
	            _groupRankList.gameObject.SetActive(false);

	            _allRankList.gameObject.SetActive(true);

	            SettingList(_allRankList);
	            break;

	        case RewardState.GRAPH:

	            _allRankList.gameObject.SetActive(false);
	            _groupRankList.gameObject.SetActive(false);

	            _viewGradeGraph.gameObject.SetActive(true);
	            break;
			default:
	            break;
        }

        Transform trans = null;
        UITable table = null;

        // The active list is found after the switch, and the all-rank list is checked last, so it
        // wins if both are active. In the GRAPH state neither list is active, so no scroll reset
        // happens.
        if (this._groupRankList.gameObject.activeSelf)
        {
            table = this._groupRankList.GetComponentInChildren<UITable>();
            trans = this._groupRankList.transform.FindChild("Viewport");
        }

        if (this._allRankList.gameObject.activeSelf)
        {
            table = this._allRankList.GetComponentInChildren<UITable>();
            trans = this._allRankList.transform.FindChild("Viewport");
        }

        // 항상 스크롤 위치를 최상단으로.
        if (trans != null)
        {
            // Disabling an NGUI SpringPosition stops a running spring from pulling the viewport
            // away from the position set next.
            SpringPosition sp = trans.GetComponent<SpringPosition>();
            if (sp != null)
            {
                sp.enabled = false;
            }

            // Only y is forced to the fixed value; x is kept and z is set to zero.
            trans.localPosition = new Vector3(trans.localPosition.x, -267, 0);
        }

		if (table != null)
		{
			table.repositionNow = true;
		}
	}

	void SettingList(GameObject rewardList)
	{
		// The branch is chosen by _state, not by rewardList; rewardList is used only to find its
		// ViewportDummy child, so the caller must pass the panel that matches _state.
		if(_state == RewardState.GROUP)
        {
        	if (_listRankTable != null)
	    	{
	    		// 혹시나 남은놈이 있나 다 지워. 이슈 있으면 이렇게 해 ㅋㅋ
	    		DestroyListItem(_listRankTable.transform);

	    		// 보상 리스트 얻어오기
	    		List<PvPRankRewardtableData> rankRewardlist = PvPRankRewardtable.GetPvPRankGroupList(0, PvpTeamManager.Instance._pvpTeamInfo.cur_season_group);
		        // Sorting by ascending ID fixes the display order regardless of the order returned
		        // by the table; for example, IDs 3, 1, 2 are shown as 1, 2, 3.
		        rankRewardlist.Sort(pvpRankGroupSort);
				
		        if (_listRankTable != null && rankRewardlist != null)
		        {
					for (int i = 0; i < rankRewardlist.Count; i++)
					{
						PvpTeamRewardListItem item = NGUITools.AddChild(_listRankTable.gameObject, _itemPrefab).GetComponent<PvpTeamRewardListItem>();
						item.Set(rankRewardlist[i]);
					}
		        }

		        // The ViewportDummy collider is enabled only when there are more than eight
		        // entries: 8 rows disable it and 9 enable it.
		        if(rankRewardlist.Count <= 8)
		        {
		        	rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = false;
		        }
		        else
		        {
		        	rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = true;
		        }

		        // Asks the UITable to lay out the newly added children on its next update.
		        _listRankTable.repositionNow = true;
	    	}
        }
        else if(_state == RewardState.JOIN_COUNT)
        {
        	if (_listJoinTable != null)
	    	{
	    		// 혹시나 남은놈이 있나 다 지워. 이슈 있으면 이렇게 해 ㅋㅋ
	    		DestroyListItem(_listJoinTable.transform);
	    	}

    		// The join list is cleared, fetched, sorted by ID and rebuilt the same way as the
    		// group list, with one prefab instance per row.
    		List<PvPJoinRewardTableData> joinRewardList = PvPJoinRewardTable.GetPvPJoinCountList(0);
		    joinRewardList.Sort(pvpJoinCountSort);

			if (_listJoinTable != null && joinRewardList != null)
            {
				for (int i = 0; i < joinRewardList.Count; i++)
				{
					PvpTeamRewardListItem item = NGUITools.AddChild(_listJoinTable.gameObject, _itemPrefab).GetComponent<PvpTeamRewardListItem>();
					item.Set(joinRewardList[i]);
				}
            }

            if(joinRewardList.Count <= 8)
	        {
	        	rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = false;
	        }
	        else
	        {
	        	rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = true;
	        }

	        _listJoinTable.repositionNow = true;
        }
	}

	/// <summary>
	/// Comparison for List.Sort that orders by ascending ID; equal IDs return 0, and List.Sort does
	/// not keep their original relative order.
	/// </summary>
	int pvpRankGroupSort(PvPRankRewardtableData a, PvPRankRewardtableData b)
	{
		if (a.ID < b.ID)
		{
			return -1;
		}
		else if (a.ID > b.ID)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Same ascending-ID comparison, used for the join-count reward rows.
	/// </summary>
	int pvpJoinCountSort(PvPJoinRewardTableData a, PvPJoinRewardTableData b)
	{
		if (a.ID < b.ID)
		{
			return -1;
		}
		else if (a.ID > b.ID)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	void DestroyListItem(Transform listTrans)
	{
		if (listTrans != null)
        {
			// Looping by index works because DestroyObject destroys only at the end of the frame,
			// so childCount and the indexes do not shift during the loop; the old rows stay
			// children until then.
			for (int i = 0; i < listTrans.childCount; i++)
			{
				GameObject gb = listTrans.GetChild(i).gameObject;

				if (gb != null)
				{
					DestroyObject(gb);
				}
			}
        }
	}

	// 등급그래프 전용
	// 아이콘 이름 가져오기
	public string PrcMyGradeIconName(int myGrade)
	{
		// For codes 1001 to 1009 this yields "trophy_01" to "trophy_09"; for example, 1003 gives
		// "trophy_03".
		string iconName = "";

		iconName = "trophy_0" + (myGrade - 1000); // 1001(팀)~1010(이터널)

		return iconName;
	}

	// 등급 이름 가져오기
	public string PrcMyGradeText(int myGrade)
	{
		string gradeText = "";

		// The offset is padded to two digits; for example, 1004 gives the key PvpTeamRankGrade04
		// and 1010 gives PvpTeamRankGrade10.
		gradeText = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade" + (myGrade - 1000).ToString("00")); // 1001(팀)~1010(이터널)

		return gradeText;
	}

	public void PrcMyGradePosition(int myGrade)
	{
		// Converts the grade code to an array index, so 1001 becomes 0 and 1010 becomes 9; codes
		// outside that range leave the marker where it is.
		myGrade = myGrade - 1001;

		if(myGrade <= 9 && myGrade >= 0)
		{
			// 등급 위치
			_myGradePosition.transform.position = (Vector3)_gradeIconTransforms[myGrade].position + (new Vector3(0.0f, 0.30f, 0.0f));

			// 애니메이션 연출
			TweenPosition tweenPosition = TweenPosition.Begin(_myGradePosition, 0.6f, 
															  new Vector3(_myGradePosition.transform.localPosition.x, 
																		  _myGradePosition.transform.localPosition.y - 20.0f, 
																		  0.0f));
			// The marker is first moved to 0.30 world units above the chosen icon, then tweened
			// from there to 20 local units lower over 0.6 seconds; PingPong makes it bob back and
			// forth repeatedly.
			tweenPosition.style = UITweener.Style.PingPong;
		}
	}

	// 등급 1
	public int PrcCardItemGrade10(int gradeNum)
	{
		// Returns the last decimal digit; for example, 37 gives 7.
		return (gradeNum % 10);
	}

	// 등급 2
	public int PrcCardItemGrade1(int gradeNum)
	{
		// Returns the value with its last digit dropped; for example, 37 gives 3, and integer
		// division truncates toward zero.
		return (gradeNum / 10);
	}

	#endregion
}
