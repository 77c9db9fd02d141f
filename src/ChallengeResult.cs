/*
 * Shows the result panel after a challenge-tower floor is cleared, filled from the server's clear
 * message. Show takes the floor index from ChallengeTowerReady's last start response and the
 * recorded floor from ChallengeTowerUI, so both singletons must hold data before Show runs. Awake
 * registers the instance and hides the panel. The localized labels are filled once, on the first
 * Show. The reward block is shown only on a first clear, and a best-record label or a best-fail
 * label plays its scale tween.
 */
using UnityEngine;

public class ChallengeResult : MonoBehaviour 
{
	public static ChallengeResult Instance;
	public GameObject _uiObj;

	public UILabel _txt_ChallengeTitle;
	public UILabel _label_TitleFloor;

	public GameObject rewardObj;
	public UILabel _label_rewardName;
	public UILabel _label_rewardCount;
	public UISprite _rewardIcon;
	public GameObject _starObj;
	public UILabel _label_minStar;
	public UILabel _label_maxStar;

	public UILabel _txt_reward;
	public UILabel _txt_ChallengeFloor;
	public UILabel _label_ChallengeFloor;
	public UILabel _txt_PlayTime;
	public UILabel _label_PlayTime;
	public UILabel _txt_BestPlayer;
	public UILabel _txt_BestPlayerFail;


	public UILabel _txt_Lobby_btn;
	public UILabel _txt_TowerUI_btn;
	public UILabel _txt_NextFloor_btn;

	private bool isFirst = true;

	private void Awake()
	{
		// A second copy destroys itself; the first stays registered.
		if(Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			// The panel starts hidden until Show activates it.
			gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		// Start only runs once the object is first activated, which is the first Show, so _uiObj
		// is switched on at that point.
		_uiObj.SetActive( true );
	}

	private void Localization()
	{
		_txt_ChallengeTitle.text		= InGameMessageTable.GetPropertyFromLanguage("label_Challenge");
		_txt_ChallengeFloor.text		= InGameMessageTable.GetPropertyFromLanguage("label_ChallengeTargetFloor");
		_txt_BestPlayer.text		= InGameMessageTable.GetPropertyFromLanguage("label_ChallengeBestPlayer_Achievement");
		_txt_PlayTime.text 				= InGameMessageTable.GetPropertyFromLanguage("label_ChallengePlayTime");
		_txt_reward.text				= InGameMessageTable.GetPropertyFromLanguage("label_CTopGetReward");
	
		_txt_Lobby_btn.text 			= InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Lobby");
		_txt_TowerUI_btn.text 			= InGameMessageTable.GetPropertyFromLanguage("label_ChallengeSelectFloor");
		_txt_NextFloor_btn.text			= InGameMessageTable.GetPropertyFromLanguage("label_ChallengeNextFloor");

		_txt_BestPlayerFail.text			= InGameMessageTable.GetPropertyFromLanguage("Txt_Challenge_BestPlayer_Fail");

	}

	public void Show(S2C_ChallengeClear c_clear)
	{
		// This field only guards the one-time Localization call. It is separate from
		// c_clear.isFirst, which is the server's first-clear flag.
		if(isFirst)
		{
			isFirst = false;
			Localization();
		}

		gameObject.SetActive(true);

		if(c_clear.isFirst)
		{	
			rewardObj.SetActive(true);
			_txt_reward.gameObject.SetActive(true);

			ChallengeModeData data = Table<ChallengeModeData>.GetProperty( ChallengeTowerReady.Instance.c_start.challengeIdx );
			ItemTableData rData = Table<ItemTableData>.GetProperty( data.Reward1_Item );
			_label_rewardName.text = rData.Name;
			_rewardIcon.spriteName = rData.IconID;
			// With "#,###", a count of 1500 becomes "1,500", and counts of 0 or 1 show an empty
			// label.
			_label_rewardCount.text = data.Reward1_Count <= 1 ? string.Empty : data.Reward1_Count.ToString("#,###");

			_starObj.SetActive(false);
			//star 등급 
			if(rData.ItemType == ItemTypeEnum.kDrawEquip ||  rData.ItemType == ItemTypeEnum.kDrawHero ||  rData.ItemType == ItemTypeEnum.kDrawMaterial )
			{
				if(rData.Grade > 10)
				{
					// The grade packs two digits. For example, 35 gives min 3 and max 5, and the
					// range is shown. A grade of 53 fails the min < max test, so the star object
					// stays hidden.
					int min = rData.Grade/10;
					int max = rData.Grade%10;
					
					if(min < max)  // 감소형 
					{
						_starObj.SetActive(true);
						_label_minStar.text = min.ToString();
						_label_maxStar.text = max.ToString();
					}
				}
			}
		}
		else
		{
			rewardObj.SetActive(false);
			_txt_reward.gameObject.SetActive(false);

		}



		if(c_clear.isBest)
		{
			_txt_BestPlayerFail.gameObject.SetActive(false);
			_txt_BestPlayer.gameObject.SetActive(true);
		
			// The tween is reset before Play so that it runs from its start on every Show, not
			// just the first one.
			_txt_BestPlayer.GetComponent<TweenScale>().ResetToBeginning();
			_txt_BestPlayer.GetComponent<TweenScale>().Play();

		}
		else
		{
			_txt_BestPlayer.gameObject.SetActive(false);

			// The fail label only appears when the cleared floor is below the player's recorded
			// floor.
			if(ChallengeTowerReady.Instance.c_start.challengeIdx < ChallengeTowerUI.Instance.c_info.myfloor)
			{
				_txt_BestPlayerFail.gameObject.SetActive(true);
				
				_txt_BestPlayerFail.GetComponent<TweenScale>().ResetToBeginning();
				_txt_BestPlayerFail.GetComponent<TweenScale>().Play();
			}
			else
			{
				_txt_BestPlayerFail.gameObject.SetActive(false);
			}
		}

		string floorTxt = string.Format(InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerFloor"), ChallengeTowerReady.Instance.c_start.challengeIdx);
		// The same formatted floor string goes into both the title label and the floor label.
		_label_ChallengeFloor.text =  _label_TitleFloor.text = floorTxt;
		
		int time = c_clear.clear_time;
		System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(time);
		
		// TimeSpan.Minutes holds only the minutes part, so hours are dropped. For example, 125 s
		// shows "2:05", and 3725 s also shows "2:05".
		_label_PlayTime.text= string.Format("{0}:{1}", timeSpan.Minutes, timeSpan.Seconds.ToString("00"));
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

}
