/*
 * Draws one row of the challenge-tower floor list. Init compares the row's floor ID with
 * ChallengeTowerUI._challengeFloor and uses the result to choose the locked, current or cleared
 * visuals, the layout and the button text. It then fills in the reward and any best-player record
 * taken from ChallengeTowerUI.c_info.bestInfo. The click handler reads the _data stored by Init,
 * so Init must run first. A current floor opens ChallengeTowerReady directly, a cleared floor asks
 * for confirmation first, and a locked floor ignores the click.
 */
using UnityEngine;

public class ChallengeSlot : MonoBehaviour 
{
	public UILabel _lable_nowFloor; 
	public GameObject OpenImg;
	public GameObject ClearImg;
	public GameObject LockImg;

	public GameObject subObj;
	public GameObject rewardObj;
	public UISprite arrowImg;

	public UILabel _label_subTitle;
	
	public UISprite _bossImg;

	public UILabel _label_startButton;

	public UILabel _label_reward;
	public UISprite _rewardImg;
	public UILabel _label_count;
	public GameObject starObj;
	public UILabel _label_minStar;
	public UILabel _label_maxStar;


	public GameObject _bestPlayerObj;
	public UILabel _label_BestTitle;
	public UISprite _heroIcon;
	public UISprite _hero_atrributeBg;
	public UISprite _hero_attributeImg;
	public UISprite[] _starObj;
	public UILabel _label_hero_enchant;
	public UILabel _label_hero_level;
	public UILabel _label_nickName;
	public UILabel _txt_bestTime;
	public UILabel _label_bestTime;
	public GameObject _rewardOK;
	
	/// <summary>
	/// Holds the row's floor data, set by Init and read by the click handlers.
	/// </summary>
	private ChallengeModeData _data;

	public void Init(ChallengeModeData _data)
	{
		this._data = _data;

		// For example, with current floor 5, the row for floor 7 shows as locked, the row for 5
		// shows as open and the row for 3 shows as cleared.
		if(ChallengeTowerUI.Instance._challengeFloor < _data.ID)
		{
			LockImg.SetActive(true);
			OpenImg.SetActive(false);
			ClearImg.SetActive(false);
		}
		else if(ChallengeTowerUI.Instance._challengeFloor == _data.ID) // 현재 층 
		{
			LockImg.SetActive(false);
			OpenImg.SetActive(true);
			ClearImg.SetActive(false);
		}
		else // 이전 클리어 
		{
			LockImg.SetActive(false);
			OpenImg.SetActive(false);
			ClearImg.SetActive(true);
		}

		_lable_nowFloor.text =string.Format(InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerFloor"), _data.ID);

		// 겹치는 층은 예외처리 
		if(_data.ID == ChallengeTowerUI.Instance._challengeFloor) // target floor 
		{ 			
			subObj.SetActive(true);
			
			rewardObj.transform.localPosition = new Vector3(375f, -16f, 0f);
			arrowImg.height = 220;
			
			_label_subTitle.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_ChallengeTowerFloor"), _data.ID);
			
			MonsterTableData bossData = Table<MonsterTableData>.GetProperty(_data.BossMob_ID);
			if(bossData != null)
			{
				_bossImg.spriteName = bossData.IconID;
			}
			
			_label_startButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Challenge");
			_rewardOK.SetActive(false);
		}
		else if(_data.ID < ChallengeTowerUI.Instance._challengeFloor) // clear floor 
		{			
			subObj.SetActive(true);
			
			rewardObj.transform.localPosition = new Vector3(375f, -16f, 0f);
			arrowImg.height = 220;

			_label_subTitle.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_ChallengeTowerFloor"), _data.ID);

			MonsterTableData bossData = Table<MonsterTableData>.GetProperty(_data.BossMob_ID);
			if(bossData != null)
			{
				_bossImg.spriteName = bossData.IconID;
			}
			
			_label_startButton.text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionEnemyInfoUI_ReChallenge");
			_rewardOK.SetActive(true);
		}
		else
		{
			// Locked rows hide the sub panel and use a shorter arrow (155 rather than 220) and a
			// higher reward position (y 8 rather than -16).
			subObj.SetActive(false);
			
			rewardObj.transform.localPosition = new Vector3(375f, 8f, 0f);
			arrowImg.height = 155;
			_rewardOK.SetActive(false);
		}

		// If the item row is missing, the reward labels keep whatever values they had before.
		ItemTableData rewardData = Table<ItemTableData>.GetProperty(_data.Reward1_Item);
		if(rewardData != null)
		{
			_label_reward.text = rewardData.Name;
			_rewardImg.spriteName = rewardData.IconID;

			starObj.SetActive(false);
			//star 등급 
			if(rewardData.ItemType == ItemTypeEnum.kDrawEquip ||  rewardData.ItemType == ItemTypeEnum.kDrawHero ||  rewardData.ItemType == ItemTypeEnum.kDrawMaterial )
			{
				if(rewardData.Grade > 10)
				{
					int min = rewardData.Grade/10;
					int max = rewardData.Grade%10;
					
					if(min < max)  // 감소형 
					{
						starObj.SetActive(true);
						_label_minStar.text = min.ToString();
						_label_maxStar.text = max.ToString();
					}
				}
			}
			
			// With "N0", a count of 2500 shows "2,500", and counts of 0 or 1 leave the label
			// empty.
			if( _data.Reward1_Count <= 1)
			{
				_label_count.text = string.Empty;
			}
			else
			{
				_label_count.text = _data.Reward1_Count.ToString("N0");
			}
		}

		if(ChallengeTowerUI.Instance.c_info != null && ChallengeTowerUI.Instance.c_info.bestInfo != null)
		{
			// Array.Find returns the first entry whose floor matches this row, or null if there is
			// none.
			BestPlayerInfo bestPlayer = System.Array.Find(ChallengeTowerUI.Instance.c_info.bestInfo, (val)=>{ return val.floor.Equals(_data.ID);} );

			// An entry with bestTime 0 counts as having no record.
			if(bestPlayer != null && bestPlayer.bestTime > 0) // 도전 기록 있는 거 
			{
				_bestPlayerObj.SetActive(true);

				_label_BestTitle.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_BestPlayerTitle"), bestPlayer.floor);
				
				System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(bestPlayer.bestTime);
				// Minutes and seconds are passed as plain integers into the localized format.
				// Hours are dropped.
				_label_bestTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_ChallengeBestTime"), timeSpan.Minutes, timeSpan.Seconds);

				HeroTableData leaderInfo = Table<HeroTableData>.GetProperty(bestPlayer.leaderId);
				if(leaderInfo != null)
				{
					_heroIcon.spriteName = leaderInfo.IconID;
				}
				else
				{
					_heroIcon.spriteName = " ";
				}

				_label_nickName.text = bestPlayer.nickName;
			}
			else // 도전 기록 없는거 
			{	
				_bestPlayerObj.SetActive(false);
			}
		}
		else
		{
			_bestPlayerObj.SetActive(false);
		}
	}

	public void OnClickedReady()
	{
		// A click on a locked floor (ID above the current floor) matches neither branch and does
		// nothing.
		if(ChallengeTowerUI.Instance._challengeFloor == _data.ID) // 현재 진행 도전 층 
		{
			InitChallengeReadyUI();
		}
		else if(ChallengeTowerUI.Instance._challengeFloor > _data.ID) // 클리어한 층 재도전 (기존에 출력 된 UI 일부 배열 변경 필요 PP 비용관련 UI )
		{
			string msg = string.Format(InGameMessageTable.GetPropertyFromLanguage("Msg_Challenge_ReTry"), _data.ID);
			// The string names InitChallengeReadyUI, so renaming that private method also requires
			// changing this string.
			MessageBoxUI.Instance.PushMessageBox(msg, gameObject, "InitChallengeReadyUI", InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label"));
		}
	}
	
	/// <summary>
	/// Runs in this order: hide the floor list, open the ready screen with this row's data, then
	/// switch the top bar to the ready state.
	/// </summary>
	private void InitChallengeReadyUI()
	{
		ChallengeTowerUI.Instance.Hide();
		
		ChallengeTowerReady.Instance.Show(_data);
		
		TopInfoUI.Instance.ChangeState( TopInfoUI.TopInfoUIState.kChallengeTowerReady );
	}
}
