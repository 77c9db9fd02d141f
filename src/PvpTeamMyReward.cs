/*
 * Shows last season's results and rewards: score, overall and group rank, and reward slots for
 * overall and group rewards, read from PvpTeamManager.Instance._pvpTeamPreSeasonInfo. Show hides
 * every reward widget, then setData turns on only the slots backed by data, and Show hides the
 * team info, rank and top bars. The back button reverses this by asking the manager for the team
 * UI. Claiming sends a request packet without touching the display.
 */
using UnityEngine;

public class PvpTeamMyReward : MonoBehaviour
{
	public static PvpTeamMyReward Instance;
	
	public GameObject _uiObj;
	
	#region Ui Data
    public UILabel _textUi01;				// message text_ up left		
	public UISprite _myGradeImage;			// my grade image
	public UILabel _myGradeText;
	public UILabel _myRankScore;			// my score 
	public UILabel _myAllRankNum;			// my all rank 
	public UILabel _myGroupRankNum;			// my group rank
	public UILabel _myAllRankRewardText;    // my all rank reward 
	public UILabel _myGroupRankRewardText;	// my group rank reward
	public UILabel[] _preSeasonAllRewardText;		//all reward text
	public UILabel[] _preSeasonGroupRewardText;		//group reward text
	public UISprite[] _preSeasonAllRewardImage; 	// all reward image
	public UISprite[] _preSeasonGroupRewardImage;	//group reward image
	
	public UILabel _allRewardCardGradeMin;
	public UILabel _allRewardCardGradeMax;
	public UILabel _groupRewardCardGradeMin;
	public UILabel _groupRewardCardGradeMax;
	public UILabel _allRewardCardTextUi;
	public UILabel _groupRewardCardTextUi;
	public UILabel _label_Score_Team;
    #endregion	
	
	private bool _isFirstShow = true;
	
	void Awake()
	{
		// A second instance destroys its own object, which keeps Instance on the first one to
		// wake.
		if(Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		_uiObj.SetActive(true);
	}
	
	void Localization()
	{
		_textUi01.text = InGameMessageTable.GetPropertyFromLanguage("pvpTeamRewardText01");
		if( _label_Score_Team != null )
		{
			_label_Score_Team.text = InGameMessageTable.GetPropertyFromLanguage("PvpAreba_MyReward_label_Score_Team");
		}
	}
	
    #region Show
	/// <summary>
	/// Localizes once, then resets the reward widgets before setData, so slots from an earlier show
	/// do not linger when the new data has fewer entries.
	/// </summary>
	public void Show()
    {
		if( _isFirstShow == true )
		{
			Localization();
			_isFirstShow = false;
		}
        gameObject.SetActive(true);
		
		// All four slot arrays are indexed up to the length of the overall text array, so each
		// needs at least that many entries.
		for( int i = 0; i < _preSeasonAllRewardText.Length; i++ )
		{
			_preSeasonAllRewardText[i].gameObject.SetActive(false);
			_preSeasonAllRewardImage[i].gameObject.SetActive(false);
			_preSeasonGroupRewardImage[i].gameObject.SetActive(false);
			_preSeasonGroupRewardText[i].gameObject.SetActive(false);
		}
		
		_allRewardCardGradeMin.gameObject.SetActive(false);
		_allRewardCardGradeMax.gameObject.SetActive(false);
		_groupRewardCardGradeMin.gameObject.SetActive(false);
		_groupRewardCardGradeMax.gameObject.SetActive(false);
		_allRewardCardTextUi.gameObject.SetActive(false);
		_groupRewardCardTextUi.gameObject.SetActive(false);
		
		setData();
		
		// top info hide
		PvpTeamInfoUI.Instance.Hide();
		// Together with the info panel above, hides the rank and top bars so this panel stands
		// alone; OnClickBack brings the team UI back through the manager.
		PvpTeamRankUI.Instance.Hide();
		TopInfoUI.Instance.Hide();
    }
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	#endregion
	
	#region BackButton
	public void OnClickBack()
	{
		gameObject.SetActive(false);
		PvpTeamManager.Instance.ShowPvpTeamUI();
	}
	#endregion

	/// <summary>
	/// Sends the pre-season reward request of type Pvp_Team_Reward_Check through
	/// SendPacketWaitRequest; this panel's labels are not changed here.
	/// </summary>
	public void OnClickGetMyReward()
	{
		CPacket msg = new CPacket();
        C2S_GetPvpTeamPreSeasonReward data = new C2S_GetPvpTeamPreSeasonReward();
		msg.AddBsonPacket(data, PacketType.Pvp_Team_Reward_Check);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
	
	/// <summary>
	/// Writes the score and ranks as plain numbers, then fills reward slots in entry order; the
	/// reward lists must not hold more entries than the slot arrays.
	/// </summary>
	void setData()
	{
		_myRankScore.text = PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_point.ToString();
		_myAllRankNum.text = PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_rank.ToString();
		_myGroupRankNum.text = PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_group_rank.ToString();
		
		// A null list leaves every overall slot hidden by Show's reset.
		if (PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_reward_items.total != null)
		{
			for(int i = 0; i < PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_reward_items.total.Length; i++)
			{
				int tableId = PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_reward_items.total[i].table_id;
				int count = PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_reward_items.total[i].count;
				
				// image
				_preSeasonAllRewardImage[i].gameObject.SetActive(true);
				_preSeasonAllRewardText[i].gameObject.SetActive(true);
				
				// A zero table id shows the slot with no icon or text change. Slot 0 text is the
				// count and slot 1 text is the item name; higher slots only get an icon.
				if(tableId != 0)
				{ // image && text
					_preSeasonAllRewardImage[i].spriteName = Table<ItemTableData>.GetProperty(tableId).IconID;
					
					switch(i)
					{
					case 0:
						_preSeasonAllRewardText[0].text = count.ToString();
						break;
					case 1:
						_preSeasonAllRewardText[1].text = Table<ItemTableData>.GetProperty(tableId).name;
						break;
					}
				}
				
				// for text
				if(i == 1 && tableId != 0)
				{
					// The second entry's item Grade is passed to PvpTeamRewardList's
					// PrcCardItemGrade1 and PrcCardItemGrade10 for the min and max labels.
					_allRewardCardGradeMin.gameObject.SetActive(true);
					_allRewardCardGradeMax.gameObject.SetActive(true);
					_allRewardCardTextUi.gameObject.SetActive(true);
					_allRewardCardGradeMin.text = PvpTeamRewardList.Instance.PrcCardItemGrade1(Table<ItemTableData>.GetProperty(tableId).Grade).ToString();
					_allRewardCardGradeMax.text = PvpTeamRewardList.Instance.PrcCardItemGrade10(Table<ItemTableData>.GetProperty(tableId).Grade).ToString(); 
				}
			}
		}// if total != null
		
		// The group list follows the same slot rules as the overall list and writes to the group
		// widgets.
		if (PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_reward_items.group != null)
		{
			for(int j = 0; j < PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_reward_items.group.Length; j++)
			{
				int tableId = PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_reward_items.group[j].table_id;
				int count = PvpTeamManager.Instance._pvpTeamPreSeasonInfo.pre_season_reward_items.group[j].count;
				
				_preSeasonGroupRewardImage[j].gameObject.SetActive(true);
				_preSeasonGroupRewardText[j].gameObject.SetActive(true);
				
				if(tableId != 0)
				{
					_preSeasonGroupRewardImage[j].spriteName = Table<ItemTableData>.GetProperty(tableId).IconID;
					
					switch (j)
					{
					case 0:
						_preSeasonGroupRewardText[0].text = count.ToString();
						break;
					case 1:
						_preSeasonGroupRewardText[1].text = Table<ItemTableData>.GetProperty(tableId).name;
						break;
					}
				}
				
				if(j == 1 && tableId != 0)
				{
					_groupRewardCardGradeMin.gameObject.SetActive(true);
					_groupRewardCardGradeMax.gameObject.SetActive(true);
					_groupRewardCardTextUi.gameObject.SetActive(true);
					_groupRewardCardGradeMin.text = PvpTeamRewardList.Instance.PrcCardItemGrade1(Table<ItemTableData>.GetProperty(tableId).Grade).ToString();
					_groupRewardCardGradeMax.text = PvpTeamRewardList.Instance.PrcCardItemGrade10(Table<ItemTableData>.GetProperty(tableId).Grade).ToString(); 
				}
			}
		} // if group != null
	}// setdata();
}
