/*
 * Builds the season-result popup from one server reward message that holds team PvP, arena and
 * guild rank results, and fills the three sections independently. The team and arena sections each
 * look up a rank reward row and a participation reward row, using type 0 for team and 1 for arena.
 * They fall back to "-" placeholders when there was no participation or no matching rank row. The
 * guild section is filled only for a positive rank. Show disables the LootedHistoryUI draggable
 * camera and Hide re-enables it, so the two must be paired.
 */
using UnityEngine;
using System;

public class PvpTeamRewardPopup : MonoBehaviour
{
	/// <summary>
	/// Set by the Awake of the most recent instance, with no check for an existing one.
	/// </summary>
	public static PvpTeamRewardPopup Instance;

	public GameObject _uiObj;

	public UILabel _label_Title;

	// 팀
	[Header("PvP Team")]
	public UISprite _pvpTeam_RankIcon;
	// 타이틀
	public UILabel _label_PvpTeamTitle;
	// 팀 등수
	public UILabel _label_PvpRanking;
	// 팀 순위 % 
	public UILabel _label_PvpRank_Per;
	// 순위 보상 이미지
	public UISprite _pvpTeam_RankRewardIcon;
	// 순위 보상 타이틀
	public UILabel _Txt_PvpTeam_RankRewardTitle;
	// 순위 보상
	public UILabel _label_PvpTeam_RankReward;
	// 참여도 이미지
	public UISprite _pvpTeam_JoinIcon;
	// 참여도 타이틀
	public UILabel _Txt_PvpTeam_JoinTitle;
	// 참여도 보상
	public UILabel _label_PvpTema_JoinReward;
	// 점수 타이틀
	public UILabel _Txt_PvpTeam_Score;
	// 팀 스코어
	public UILabel _label_PvpTeam_Score;


	// 개인전
	[Header("PvP Arena")]
	// 개인 순위 이미지 - 1000등 이후 보이지 않음.
	public UISprite _arena_RankIcon;
	// 개인 등급 이미지 - 실버 그룹 이상은 보이지 않음.
	public UISprite _arena_GroupIcon;
	// 타이틀
	public UILabel _label_ArenaTitle;
	// 개인 등수
	public UILabel _label_ArenaRanking;
	// 개인 순위 % 
	public UILabel _label_ArenaRank_Per;
	// 순위 보상 이미지
	public UISprite _Arena_RankRewardIcon;
	// 순위 보상 타이틀
	public UILabel _Txt_ArenaRankRewardTitle;
	// 순위 보상
	public UILabel _label_ArenaReward;
	// 참여도 이미지
	public UISprite _Arena_JoinIcon;
	// 참여도 타이틀
	public UILabel _Txt_ArenaJoinTitle;
	// 참여도 보상
	public UILabel _label_ArenaJoinReward;
	// 점수 타이틀
	public UILabel _Txt_Arena_Score;
	// 개인 스코어
	public UILabel _label_Arena_Score;

	// 길드랭크전
	[Header("Guild Rank")]
	public UISprite _guild_RankIcon;
	public UILabel _label_GuildRank;
	public UILabel _Txt_Contribute;
	public UILabel _label_Contribute;
	public UISprite _Guild_RankRewardIcon;
	public UILabel _Txt_GuildRankReward;
	public UILabel _label_GuildRankReward;
	public UISprite _Guild_ContrebuteIcon;
	public UILabel _Txt_GuildContribute;
	public UILabel _label_GuildContribute;
	public UILabel _Txt_Guild_Rank_Title;

	bool _isFirstShow = true;

    #region functions

    void Awake()
    {
        Instance = this;
        this._uiObj.SetActive(true);
        // Activating _uiObj and then deactivating this object makes the popup start hidden until
        // Show; the arena group icon hidden here is not turned back on by Show.
        gameObject.SetActive(false);

		_arena_GroupIcon.gameObject.SetActive(false);
    }

    // 초기화
    public void Start()
    {
    	// Resetting the flag here means the first Show after Start localizes the labels.
    	_isFirstShow = true;
        this._uiObj.SetActive(true);
    }

    void Localization()
    {
    	_label_PvpTeamTitle.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpTeam");
    	_label_ArenaTitle.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpArena");

		_Txt_PvpTeam_RankRewardTitle.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_RankRewardTitle");
		_Txt_PvpTeam_JoinTitle.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_JoinTitle");

		// The arena and guild reward titles reuse the team keys, and both score titles share one
		// key.
		_Txt_ArenaRankRewardTitle.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_RankRewardTitle");
		_Txt_ArenaJoinTitle.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_JoinTitle");

		_Txt_PvpTeam_Score.text = InGameMessageTable.GetPropertyFromLanguage("PvpRewardPopup_Score");
		_Txt_Arena_Score.text = InGameMessageTable.GetPropertyFromLanguage("PvpRewardPopup_Score");


		//길드랭크전

		_Txt_Guild_Rank_Title.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildRank");
		_Txt_GuildRankReward.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_RankRewardTitle");
		_Txt_GuildContribute.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Contribute_Reward");
		_Txt_Contribute.text = InGameMessageTable.GetPropertyFromLanguage("static_label_myContribution");
    }

    // 보여주기
    public void Show(S2C_Pvp_Reward reward)
    {
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		// The camera stays hidden while the popup is open; Hide turns it back on.
		LootedHistoryUI.Instance._draggableCamera.gameObject.SetActive(false);
        gameObject.SetActive(true);

        PvpArenaReward teamReward = reward.pvpReward;
        PvpArenaReward arenaReward = reward.arenaReward;
		PvpArenaReward _guildRankReward = reward.guildReward;

        // The popup closes at once only when both the team and arena results are missing; in that
        // case a guild result alone is not shown.
        if (teamReward == null && arenaReward == null)
        {
        	Hide();
        	return;
        }
        
	    // 임시 예외처리
        if (teamReward != null && teamReward.season_group <= 0)
        {
        	// A season group of zero or below is replaced with 1001, written into teamReward
        	// itself.
        	teamReward.season_group = 1001;
        }

        // 팀보상 테이블 가져오기
        PvPRankRewardtableData reward_data = teamReward == null
                                        || teamReward.joinCount <= 0 ? null : PvPRankRewardtable.GetRewardData(teamReward.rank, teamReward.rank_per, 0);
        
        // 순위 보상 아이템 셋팅
        
        // 결과 데이터가 있어야해. 안하면 안보여준다는거지 띠용?
        if (reward_data != null && reward.pvpReward.joinCount > 0)
        {
        	// 팀대전 상단 Data랭킹
			// Label_PvpArenaResultRank
	        _label_PvpRanking.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), teamReward.rank);
	        // The percent is wrapped in parentheses, so rank_per 12 gives "(12%)"; the score label
	        // shows guildContribute followed by a fixed suffix.
	        _label_PvpRank_Per.text = string.Format("({0}%)", teamReward.rank_per);
			_label_PvpTeam_Score.text = string.Format("{0}점", teamReward.guildContribute);



        	// 1,2,3위 이미지 세팅
        	if (teamReward.rank < 4)
        	{
        		// Ranks below 4 activate the icon, and ranks 1 to 3 each pick a trophy sprite;
        		// higher ranks hide it.
        		_pvpTeam_RankIcon.gameObject.SetActive(true);

	        	switch (teamReward.rank)
	        	{
	        		case 1:
		        		_pvpTeam_RankIcon.spriteName = "trophy_1st";
	        			break;
	        		case 2:
		        		_pvpTeam_RankIcon.spriteName = "trophy_2st";
	        			break;
	        		case 3:
		        		_pvpTeam_RankIcon.spriteName = "trophy_3st";
	        			break;
	        	}
        	}
        	else
        	{
        		_pvpTeam_RankIcon.gameObject.SetActive(false);
        	}


			// 순위 보상 아이템 정보
	        ItemTableData rank_item = Table<ItemTableData>.GetProperty(reward_data.RewardItemID_1);

	        // The reward text is the item name, a space and the count, so an item named Gem with
	        // count 30 gives "Gem 30"; when no item matches, the icon and label keep their
	        // previous state.
	        if (rank_item != null)
	        {
	        	_pvpTeam_RankRewardIcon.enabled = true;

	        	// 아이템 이미지
				_pvpTeam_RankRewardIcon.spriteName = rank_item.IconID;

				// 아이템 이름, 갯수
				_label_PvpTeam_RankReward.text = string.Format("{0} {1}", rank_item.Name, reward_data.RewardItemCount_1);
	        }


	        // 팀대전 참여도 Data
	        PvPJoinRewardTableData join_data = PvPJoinRewardTable.GetPvPJoinData(0, teamReward.joinCount);

	        // 참여도 보상 아이템 정보
	        if (join_data != null)
	        {
		        // The participation row is found from joinCount with type 0, matching the team
		        // rank lookup, and only the item name is shown, without a count.
		        ItemTableData join_item = Table<ItemTableData>.GetProperty(join_data.RewardItemID_1);

		        if (join_item != null)
		        {
		        	_pvpTeam_JoinIcon.enabled = true;

		        	// 아이템 이미지
					_pvpTeam_JoinIcon.spriteName = join_item.IconID;

					// 아이템 이름
					_label_PvpTema_JoinReward.text = join_item.Name;
		        }
        	}
	        else
	        {
				// With no matching participation row, the label shows "-" and the icon is
				// disabled.
				_pvpTeam_JoinIcon.enabled = false;
	        	_label_PvpTema_JoinReward.text = "-";
	        }
        }
        else
        {
        	// 참여를 안하면 '-'로 전부 비운다
	        _label_PvpRanking.text = "-";
	        // With no participation or no rank row, every team label becomes "-" and every team
	        // icon is disabled.
	        _label_PvpRank_Per.text = "-";
			_pvpTeam_RankIcon.enabled = false;

			_pvpTeam_RankRewardIcon.enabled = false;
	        _label_PvpTeam_RankReward.text = "-";

			_pvpTeam_JoinIcon.enabled = false;
	        _label_PvpTema_JoinReward.text = "-";

			_label_PvpTeam_Score.text = "-";
        }


	    // ==========================================================================================

	    
	    // 임시 예외처리
        if (arenaReward != null && arenaReward.season_group <= 0)
        {
        	// Same season-group fallback as the team section; the arena rows below are looked up
        	// with type 1 instead of 0.
        	arenaReward.season_group = 1001;
        }

        // 개인대전 보상 테이블 가져오기
        reward_data = arenaReward == null || arenaReward.joinCount <= 0 ? null : PvPRankRewardtable.GetRewardData(arenaReward.rank, arenaReward.rank_per, 1);

		// 결과 데이터가 있어야해. 안하면 안보여준다는거지 띠용?
        if (reward_data != null && reward.arenaReward.joinCount > 0)
        {
        	// 개인대전 상단 Data랭킹
        	// Label_PvpArenaResultRank
	        _label_ArenaRanking.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), arenaReward.rank);
	        // Same formatting as the team section, using the arena rank, percent and score.
	        _label_ArenaRank_Per.text = string.Format("({0}%)", arenaReward.rank_per);
			_label_Arena_Score.text = string.Format("{0}점", arenaReward.guildContribute);
			
        	// 1,2,3위 이미지 세팅
        	if (arenaReward.rank < 4)
        	{
		        
        		_arena_RankIcon.gameObject.SetActive(true);
	        	switch (arenaReward.rank)
	        	{
	        		case 1:
		        		_arena_RankIcon.spriteName = "trophy_1st";
	        			break;
	        		case 2:
		        		_arena_RankIcon.spriteName = "trophy_2st";
	        			break;
	        		case 3:
		        		_arena_RankIcon.spriteName = "trophy_3st";
	        			break;
	        	}
        	}
        	else
        	{
        		_arena_RankIcon.gameObject.SetActive(false);
        	}

			// 순위 보상 아이템 정보
	        ItemTableData rank_item = Table<ItemTableData>.GetProperty(reward_data.RewardItemID_1);

	        if (rank_item != null)
	        {
	        	_Arena_RankRewardIcon.enabled = true;

	        	// 아이템 이미지
				_Arena_RankRewardIcon.spriteName = rank_item.IconID;

				// 아이템 이름, 갯수
				_label_ArenaReward.text = string.Format("{0} {1}", rank_item.Name, reward_data.RewardItemCount_1);
	        }


	        // 개인전 참여도 Data
	        PvPJoinRewardTableData join_data = PvPJoinRewardTable.GetPvPJoinData(1, arenaReward.joinCount);

	        // 참여도 보상 아이템 정보
	        if (join_data != null)
	        {
		        ItemTableData join_item = Table<ItemTableData>.GetProperty(join_data.RewardItemID_1);

		        if (join_item != null)
		        {
		        	_Arena_JoinIcon.enabled = true;

		        	// 아이템 이미지
					_Arena_JoinIcon.spriteName = join_item.IconID;

					// 아이템 이름
					_label_ArenaJoinReward.text = join_item.Name;
		        }
	        }
	        else
	        {
				_Arena_JoinIcon.enabled = false;
	        	_label_ArenaJoinReward.text = "-";
	        }
        }
        else
        {
        	// 참여를 안하면 '-'로 전부 비운다
	        _label_ArenaRanking.text = "-";
	        // Same placeholders as the team section, applied to the arena widgets.
	        _label_ArenaRank_Per.text = "-";
			_arena_RankIcon.enabled = false;

			_Arena_RankRewardIcon.enabled = false;
	        _label_ArenaReward.text = "-";

			_Arena_JoinIcon.enabled = false;
	        _label_ArenaJoinReward.text = "-";

	        _label_Arena_Score.text = "-";
        }


        // The guild section needs a positive rank; otherwise all its labels are emptied and its
        // rank icons hidden.
        if(_guildRankReward != null && _guildRankReward.rank > 0)
        {
        	//1~3 뿐만 아니라 1%표시 상위표시기에  1~3표기
        	if(_guildRankReward.rank < 4)
        	{
        		_guild_RankIcon.gameObject.SetActive(true);
        		_Guild_RankRewardIcon.gameObject.SetActive(true);
        		// The top three show the rank with a trophy; other ranks show the rank and the
        		// percent on two lines, so rank 12 at 5 percent gives "12위" and then "(5%)".
        		_label_GuildRank.text = string.Format("{0}위", _guildRankReward.rank);

        		switch(_guildRankReward.rank)
        		{
	        		case 1:
		        		_guild_RankIcon.spriteName = "trophy_1st";
	        			break;
	        		case 2:
		        		_guild_RankIcon.spriteName = "trophy_2st";
	        			break;
	        		case 3:
		        		_guild_RankIcon.spriteName = "trophy_3st";
	        			break;
	        	}
        	}
        	else
        	{
        		_guild_RankIcon.gameObject.SetActive(false);
        		_Guild_RankRewardIcon.gameObject.SetActive(false);
        		_label_GuildRank.text = string.Format("{0}위\n({1}%)",_guildRankReward.rank,_guildRankReward.rank_per);
        	}
			// This "{n} Pt" text is kept only when no contribution reward row matches below; a
			// match overwrites it with that row's text and amount.
			_label_GuildContribute.text = string.Format("{0} Pt",_guildRankReward.guildContribute);

			//1~3 뿐만 아니라 1%표시 상위표시기에  1~3표기
			if(_guildRankReward.rank < 4)
			{
				// For the top three, the reward row is the first whose Rank_Max equals the rank;
				// for example, rank 2 picks the row with Rank_Max 2.
				GuildRankRewardTableData rewardTable = Table<GuildRankRewardTableData>.TableList.Find(val => val.Rank_Max.Equals(_guildRankReward.rank));
				
				if(rewardTable != null)
				{
					ItemTableData rewardItem = Table<ItemTableData>.GetProperty(rewardTable.Item_ID1);

					_Guild_RankRewardIcon.spriteName = rewardItem.IconID;
					_label_GuildRankReward.text = string.Format("{0} {1}", rewardItem.Name, rewardTable.Item_Amount1);	
				}
			}
			else
			{
				//1%~99% 등급표시기에  표기
				GuildRankRewardTableData ranklist = Table<GuildRankRewardTableData>.TableList.Find((val) => { return (val.Rank_Min <= _guildRankReward.rank_per && val.Rank_Max >= _guildRankReward.rank_per); });
				
				// Below the top three, the row is the first whose Rank_Min to Rank_Max range
				// contains rank_per, so rank_per 5 matches a row spanning 1 to 10; the text is
				// Reword_Text followed directly by the amount.
				if(ranklist != null)
				{
					ItemTableData reward_rank = Table<ItemTableData>.GetProperty(ranklist.Item_ID1);

					_Guild_RankRewardIcon.spriteName = reward_rank.IconID;
					_label_GuildRankReward.text = ranklist.Reword_Text + ranklist.Item_Amount1;	
				}
			}

			_label_Contribute.text = _guildRankReward.guildContribute.ToString();
			// The contribution row is the first whose inclusive Contribution_Min to
			// Contribution_Max range contains guildContribute.
			GuildContributionRewardTableData list = Table<GuildContributionRewardTableData>.TableList.Find((val) => { return (_guildRankReward.guildContribute >= val.Contribution_Min && _guildRankReward.guildContribute <= val.Contribution_Max); });
			if(list != null)
			{
				ItemTableData reward_Contribute = Table<ItemTableData>.GetProperty(list.Item_ID1);

				_Guild_ContrebuteIcon.spriteName = reward_Contribute.IconID;
				_label_GuildContribute.text = list.Reword_Text + list.Item_Amount1;	
			}
        }
        else
        {
    		_guild_RankIcon.gameObject.SetActive(false);
    		_Guild_RankRewardIcon.gameObject.SetActive(false);
        	_label_GuildRank.text = string.Empty;
			_label_GuildRankReward.text = string.Empty;
			_label_GuildContribute.text = string.Empty;
        	_label_Contribute.text = string.Empty;
			_Guild_ContrebuteIcon.enabled = false;
        }
    }

    // 숨기기
    public void Hide()
    {
      	// Re-enables the camera that Show disabled.
      	gameObject.SetActive(false);
		LootedHistoryUI.Instance._draggableCamera.gameObject.SetActive(true);
    }

    // 버튼 눌렀을때 함수
    public void OnClickBack()
    {
        // Back goes through TopInfoUI's back handling instead of calling Hide directly.
        TopInfoUI.Instance.OnBackButtonClick();
    }

    #endregion

}
