/*
 * Fills one row of the reward list from either a rank reward row or a participation reward row,
 * choosing which rank, percent and reward widgets are visible. PvpTeamRewardList creates one row
 * per table entry from a prefab and calls the matching Set overload. A null row changes nothing.
 */
using UnityEngine;

public class PvpTeamRewardListItem : MonoBehaviour
{
	public UISprite _rankIcon;
	public UILabel _labelRank;
	public UILabel _label_PerRank;
	public UISprite _rewardIcon;
	public UILabel _label_Reward;
	public GameObject _obj_rank_label;

    #region functions

    void Start()
    {

    }

    public void Set(PvPRankRewardtableData data)
    {
    	// A RankCheckType other than 0 or 1 leaves every rank widget as it was, but the reward
    	// item part below still runs.
    	if (data != null)
    	{
    		// 1. 순위보상과 % 보상 다르게 처리
    		if (data.RankCheckType == 0)
    		{
    			// 순위 보상
    			_rankIcon.gameObject.SetActive(true);
    			_labelRank.gameObject.SetActive(true);
    			_obj_rank_label.SetActive(true);

    			_label_PerRank.gameObject.SetActive(false);

    			// 최하위 % 이거나 1, 2, 3위에 해당하느냐 따라 다르게함.
    			if (data.MinRanking == data.MaxRanking)
    			{
    				// 같은 순위일때

    				// 1,2,3위 entity이미지 보여줌
    				if (data.MinRanking == 1)
    				{
    					_rankIcon.spriteName = "trophy_1st";
    				}
    				else if (data.MinRanking == 2)
    				{
    					_rankIcon.spriteName = "trophy_2st";
    				}
    				else if (data.MinRanking == 3)
    				{
    					_rankIcon.spriteName = "trophy_3st";
    				}

    				// A single rank shows the number followed by the localized rank suffix; a
    				// range such as 4 to 10 instead shows "4~10" plus the suffix, with the trophy
    				// icon hidden.
    				_labelRank.text = string.Format("{0}{1}",data.MinRanking.ToString(),InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));
    			}
    			else
    			{
    				// 2위 ~ 5위
    				// 1. 한줄에 텍스트 출력
    				_labelRank.text = string.Format("{0}~{1}{2}",data.MinRanking,data.MaxRanking,InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));

    				// entity icon 숨김
    				_rankIcon.gameObject.SetActive(false);
    			}
    		}
    		else if (data.RankCheckType == 1)
    		{
    			// %보상
    			_rankIcon.gameObject.SetActive(false);
    			// Percent rows hide every rank widget and show only the percent label.
    			_labelRank.gameObject.SetActive(false);
    			_obj_rank_label.SetActive(false);

    			_label_PerRank.gameObject.SetActive(true);

    			// 이전 ID값 불러옴
    			PvPRankRewardtableData maxData = Table<PvPRankRewardtableData>.GetProperty((data.ID - 1));

    			// The label shows this row's own Name, and only when a row with the previous ID
    			// exists; otherwise it keeps its earlier text.
    			if (maxData != null)
    			{
    				_label_PerRank.text = data.Name;
    			}
    		}

    		// 보상 아이템 가져오기
    		ItemTableData item = Table<ItemTableData>.GetProperty(data.RewardItemID_1);

    		// When no item matches, the reward icon and label are hidden; when one does, the label
    		// is the localized reward format filled with the item name and count.
    		if (item != null)
    		{
    			_rewardIcon.gameObject.SetActive(true);
    			_label_Reward.gameObject.SetActive(true);

    			_rewardIcon.spriteName = item.IconID;
    			_label_Reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_reward"), item.Name, data.RewardItemCount_1);
    		}
    		else
    		{
				_rewardIcon.gameObject.SetActive(false);
    			_label_Reward.gameObject.SetActive(false);
    		}
    	}
    	else
    	{
    			
    	}
    }

    /// <summary>
    /// Participation rows never show rank widgets; the percent label carries the join-count band
    /// instead.
    /// </summary>
    public void Set(PvPJoinRewardTableData data)
    {
    	if (data != null)
    	{
    		// 참여횟수용 정보 세팅

    		_rankIcon.gameObject.SetActive(false);
    		_labelRank.gameObject.SetActive(false);
    		_obj_rank_label.SetActive(false);

    		_label_PerRank.gameObject.SetActive(true);

    		// A MaxJoinCount of 0 marks an open-ended top band. For example, Min 50 with Max 0
    		// uses the "Over" format with only 50, while Min 10 with Max 19 fills both
    		// placeholders.
    		if (data.MaxJoinCount != 0)
    		{
    			_label_PerRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_JoinCount_Rank"), data.MinJoinCount, data.MaxJoinCount);
    		}
    		else
    		{
    			// 50이상은 몇인지 정해지지 않음.
    			_label_PerRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_JoinCount_Rank_Over"), data.MinJoinCount);
    		}

    		ItemTableData item = Table<ItemTableData>.GetProperty(data.RewardItemID_1);

    		// Same item lookup and hide rule as the rank overload.
    		if (item != null)
    		{
    			_rewardIcon.gameObject.SetActive(true);
    			_label_Reward.gameObject.SetActive(true);

    			_rewardIcon.spriteName = item.IconID;
    			_label_Reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_reward"), item.Name, data.RewardItemCount_1);
    		}
    		else
    		{
				_rewardIcon.gameObject.SetActive(false);
    			_label_Reward.gameObject.SetActive(false);
    		}
    	}
    	else
    	{
    			
    	}
    }
    #endregion

}
