/*
 * Drives the pre-battle screen for one chosen floor. Show fills in the party cards, the boss and
 * its attributes, the reward, and either the start button or the retry button. OnClickStart sends
 * a start request, guarded by isSendWait. Recv_ChallengeStart, registered in Start, stores the
 * server reply in c_start, which ChallengeResult reads later, and then either starts the battle or
 * shows an error. The team button fetches the hero, equipment and item inventories one after
 * another before opening the formation screen. AfterTeamFormationUI rebuilds the screen through
 * Show when that screen closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChallengeTowerReady : MonoBehaviour 
{
	public static ChallengeTowerReady Instance;
	public GameObject _uiObj;
	
	// team
	public GameObject[] TeamSlot;
	public UILabel _Txt_TeamTilte;
	public UILabel _Txt_TeamButton;

	// enemy
	public UILabel _label_BossInfoTitle;
	public UISprite _bossImg;
	public UISprite _bossAttributeBg;
	public UISprite _bossAttributeImg;

	public UILabel _Txt_EnemyAttribute;
	public UISprite _enemyAttributeBG;
	public UISprite _enemyAttribute;

	public UILabel _Txt_RecommendAttribute;
	public UISprite _recommendAttributeBG;
	public UISprite _recommendAttribute;
	
	// reward
	public UILabel _Txt_RewardTitle;
	public UISprite _rewardImg;
	public UILabel _label_rewardName;
	public UILabel _label_rewardCnt;
	public GameObject rewardStarObj;
	public UILabel _label_minStar;
	public UILabel _label_maxStar;
	
	// start
	public UILabel _Txt_StartButton;
	public UILabel _label_Ticket;
	public GameObject _StartButtonObj;
	
	public GameObject _reTryButtonObj;
	public UISprite _reTry_costIcon;
	public UILabel _label_reTryButton;
	public UILabel _Txt_reTryButton;
	public GameObject rewardObj;
	public UILabel _Txt_ReTryInfo;

	// hero card object
	public GameObject _heroCardPrefabs;
	/// <summary>
	/// Holds the cards created by the previous Show. Each new Show destroys them before building
	/// fresh ones.
	/// </summary>
	List<ManageHeroCard> heroList;
	
	public ChallengeModeData _data{ get; set; } 

	private S2C_ChallengeStart _ctop_start;

	/// <summary>
	/// Set when a start request is sent and cleared only when the reply arrives, so a second send
	/// cannot go out while one is pending.
	/// </summary>
	private bool isSendWait = false; 
	public S2C_ChallengeStart c_start { get { return _ctop_start; } } 

	private bool _isFirst = true;

	private void Awake()
	{
		if(Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		PacketManager.Instance.AddPacket (PacketType.Challenge_Start, new EventHandler (Recv_ChallengeStart));

		_uiObj.SetActive( true );
	}

	private void Localization()
	{
		_Txt_TeamTilte.text		 		= InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
		_Txt_TeamButton.text 			= InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
		_Txt_EnemyAttribute.text		= InGameMessageTable.GetPropertyFromLanguage("label_CTopBossAttribute");
		_Txt_RecommendAttribute.text 	= InGameMessageTable.GetPropertyFromLanguage("label_CTopRecommendAttribute");
		_Txt_RewardTitle.text			= InGameMessageTable.GetPropertyFromLanguage("label_CTopGetReward");
		_Txt_StartButton.text			= InGameMessageTable.GetPropertyFromLanguage("label_CTopStart");
		_Txt_reTryButton.text			= InGameMessageTable.GetPropertyFromLanguage("CastleMissionEnemyInfoUI_ReChallenge");
		_Txt_ReTryInfo.text				= InGameMessageTable.GetPropertyFromLanguage("Txt_Challenge_ReTryInfo");
	}
	
	public void Show(ChallengeModeData _data)
	{
		if(_isFirst)
		{
			_isFirst = false;
			
			// On the first Show only, the stretch component is pointed at the lobby camera,
			// provided both exist.
			UIStretch uiStretch = GetComponent<UIStretch>();
			if(uiStretch != null)
			{
				if(MainLobbyUI.Instance._uiCameara1 != null)
				{
					uiStretch.uiCamera = MainLobbyUI.Instance._uiCameara1;
				}
			}
			Localization();
		}
		gameObject.SetActive(true);

		this._data = _data;

		// A floor below c_info.myfloor gets the retry layout, with cost icon and count and the
		// reward hidden. Any other floor shows the start button and a ticket cost such as "-3" for
		// Activity_Count 3.
		if(_data.ID < ChallengeTowerUI.Instance.c_info.myfloor)
		{
			_StartButtonObj.SetActive(false);
			_reTryButtonObj.SetActive(true);

			ItemTableData itemData = Table<ItemTableData>.GetProperty(_data.Retry_IconID);
			if(itemData != null)
			{
				_reTry_costIcon.spriteName = itemData.IconID;
			}

			// "#,##0" prints 0 as "0" and 1200 as "1,200".
			_label_reTryButton.text = _data.Retry_Count.ToString("#,##0");
			rewardObj.SetActive(false);
			
			_Txt_ReTryInfo.gameObject.SetActive(true);
			
		}
		else
		{
			_StartButtonObj.SetActive(true);
			_reTryButtonObj.SetActive(false);
			
			_label_Ticket.text = string.Format("-{0}", _data.Activity_Count);
			rewardObj.SetActive(true);
			
			_Txt_ReTryInfo.gameObject.SetActive(false);
		}

		// 스테이지 보유한 영웅 
		if(heroList != null)
		{
			// Cards from the last Show are destroyed so that repeated Shows, for example after
			// formation changes, do not stack duplicates.
			for(int i = 0; i < heroList.Count; i++)
			{
				Destroy( heroList[i].gameObject );
			}
		}
		
		heroList = new List<ManageHeroCard>();
		
		int [] heroIdx = HeroInven.Instance.HeroInvenData.SelectPartyMembers;
		if(heroIdx != null)
		{
			// Party index i fills TeamSlot[i], and values of 0 or less leave that slot empty.
			// TeamSlot needs at least as many entries as the party array.
			for(int i = 0; i < heroIdx.Length; i++)
			{
				if(heroIdx[i] > 0)
				{
				
					GameObject card = NGUITools.AddChild( TeamSlot[i], _heroCardPrefabs );
					
					ManageHeroCard heroCard = card.GetComponent<ManageHeroCard>();
					heroCard.UpdateCard(heroIdx[i]);
					
					var boxCommpnent = card.GetComponent<BoxCollider>();
					
					if(boxCommpnent != null)
					{
						// The collider is turned off so the preview cards cannot be clicked.
						boxCommpnent.enabled = false;
					}
					
					heroList.Add(heroCard);
				}
				
			}
		}
		
		// 보스 이미지 
		_label_BossInfoTitle.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_CTopFloorInfo"), _data.ID);

		MonsterTableData bossData = Table<MonsterTableData>.GetProperty(_data.BossMob_ID);
		if(bossData != null)
		{
			_bossImg.spriteName = bossData.IconID;

			AttributeTableData atrributeTable = Table<AttributeTableData>.GetProperty(bossData.AttributeID);
			if(atrributeTable != null)
			{
				_bossAttributeImg.spriteName = atrributeTable.IconID;
				// The background sprite comes from the attribute's attack grade. When the
				// attribute row is missing, the default icon and the grade-1 background are used
				// instead.
				_bossAttributeBg.spriteName = EquipItemTableData.AttrIconBackName(atrributeTable.AttackAttributeGrade);
			}
			else
			{
				_bossAttributeImg.spriteName = EquipItemTableData.AttrIconDefault;
				_bossAttributeBg.spriteName = EquipItemTableData.AttrIconBackName(1);
			}
		}

		// 적 속성 추천 속성 표시 
		AttributeTableData attributeData = Table<AttributeTableData>.GetProperty(_data.Enemy_AttributeID);
		_enemyAttribute.spriteName = attributeData.IconID;
		
		attributeData = Table<AttributeTableData>.GetProperty(_data.Recommend_AttributeID);
		_recommendAttribute.spriteName = attributeData.IconID;
		
		// 보상 
		ItemTableData rewardData = Table<ItemTableData>.GetProperty(_data.Reward1_Item);
		if(rewardData != null)
		{
			_rewardImg.spriteName = rewardData.IconID;
			_label_rewardName.text = rewardData.Name;			
		
			rewardStarObj.SetActive(false);
			//star 등급 
			if(rewardData.ItemType == ItemTypeEnum.kDrawEquip ||  rewardData.ItemType == ItemTypeEnum.kDrawHero ||  rewardData.ItemType == ItemTypeEnum.kDrawMaterial )
			{
				if(rewardData.Grade > 10)
				{
					// Same two-digit grade split as on the result panel: for example, 24 gives min
					// 2 and max 4, and the star range is shown.
					int max = rewardData.Grade%10;
					int min = rewardData.Grade/10;

					if(min < max) // 감소형 
					{
						rewardStarObj.SetActive(true);
						_label_minStar.text = min.ToString();
						_label_maxStar.text = max.ToString();
					}
				}
			}
		}
		
		// Counts of 0 or 1 clear the label, and larger counts use thousands separators.
		if(_data.Reward1_Count > 1)
		{
			_label_rewardCnt.text = _data.Reward1_Count.ToString("N0");
		}
		else
		{
			_label_rewardCnt.text = string.Empty;
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickStart()
	{
		// Repeated taps are ignored until Recv_ChallengeStart clears the flag.
		if(isSendWait)
		{
			return;
		}

		isSendWait = true;

		Send_ChallengeStart();
	}

	#region recv
	public void Send_ChallengeStart()
	{
		CPacket msg = new CPacket();
		C2S_ChallengeStart packet = new C2S_ChallengeStart() ;

		packet.challengeIdx = _data.ID;
		// The retry flag is based on _challengeFloor, while Show's retry layout uses
		// c_info.myfloor.
		packet.reTry = ChallengeTowerUI.Instance._challengeFloor > _data.ID;

		msg.AddBsonPacket( packet, PacketType.Challenge_Start );
		
		ClientSocket.Instance.SendPacketWaitRequest( msg );	
	}

	public void Recv_ChallengeStart(CPacket packet)
	{
		// The flag is cleared first, whatever the result, so the player can try again after an
		// error.
		isSendWait = false;

		// The reply is stored before the switch, so c_start holds the latest response even when it
		// reports a failure.
		_ctop_start = packet.GetBsonPacket<S2C_ChallengeStart>();

		switch((ChallengeStartResult)_ctop_start.result)
		{
			case ChallengeStartResult.kSuccess:
				// On success the battle is started, the lobby, this screen and the top bar are
				// hidden, and then fresh user info is requested.
				QuestManager.Instance.StartChallengeTower(_ctop_start.challengeIdx);
			
				QuestLobbyUI.Instance.Hide();
				Instance.Hide();
				TopInfoUI.Instance.Hide();
			
				UserInfo.Instance.SendUserInfo();
				break;
			case ChallengeStartResult.kInvalidAdvIdx:
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("label_ChallengeStart_Result_kInvalidAdvIdx") );
				break;
			case ChallengeStartResult.kNotEnoughPP:
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("label_ChallengeStart_Result_kNotEnoughPP") );
				break;
			case ChallengeStartResult.kNotEnoughLevel:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ChallengeInfo_Result_2"));
				break;
			case ChallengeStartResult.kNotEnoughGold:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Costume_Buy_Result.kNotEnoughGold"));
				break;
			default:
				// Any result not listed above shows the raw numeric code.
				MessageBoxUI.Instance.PushMessageBox("Server Error !!\nCode : " + _ctop_start.result);
				break;
		}
	}
	#endregion

	public void OnClickTeamManagement()
	{
		if(ManagementUI.Instance != null)
		{
			// The button acts as a toggle: if the formation screen is already open, it is closed.
			if(ManagementUI.Instance.IsContainsManageUI(ManagementUI.ManageType.kFormationManageUI))
			{
				ManagementUI.Instance.CloseManageUI();
			}
			else
			{
				// The coroutine is stopped by name before it starts, so only one inventory-fetch
				// sequence runs at a time. The string must match the method name.
				StopCoroutine("WaitInvenRecv");
				StartCoroutine("WaitInvenRecv");
			}
		}
	}
	
	private IEnumerator WaitInvenRecv()
	{
		// If any one of the three inventories is missing, nothing is fetched and the formation
		// screen does not open.
		if(HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			// Each inventory is polled every 0.1 s until its IsUpdate becomes true. Only then is
			// the next request sent, so the three fetches run one after another.
			while(!HeroInven.Instance.IsUpdate)
				yield return new WaitForSeconds(0.1f);
			
			EquipInven.Instance.Send_C2S_Equip_Inven();
			while(!EquipInven.Instance.IsUpdate)
				yield return new WaitForSeconds(0.1f);
			
			ItemInven.Instance.Send_C2S_Item_Inven();
			while(!ItemInven.Instance.IsUpdate)
				yield return new WaitForSeconds(0.1f);
			
			if(ManagementUI.Instance)
			{
				// AfterTeamFormationUI is registered as the static after-exit callback before the
				// formation screen opens. This screen's UI is then hidden while the formation
				// screen is up.
				ManagementUI.AfterExitManagementDel = new ManagementUI.AfterExitManagementDelegate(AfterTeamFormationUI);
				ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);
				
				FormationManageUI.Instance._tglFormationBtns[0].value = true;
				
				_uiObj.SetActive(false);
			}
		}
		yield break;
	}
	
	public void AfterTeamFormationUI()
	{
		_uiObj.SetActive(true);
		
		TopInfoUI.Instance.ChangeState( TopInfoUI.TopInfoUIState.kChallengeTowerReady);
		
		// Show is called again with the stored floor data so that the party cards reflect the new
		// formation.
		Show(_data);
	}
}
