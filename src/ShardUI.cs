/*
 * Drives the shard panel, where the player spends an area's shards to request a normal or boss
 * monster, and the "new" sign that marks areas where a request is possible. _shardState picks the
 * area. SetPanelData loads that area's ShardTableData row into shardData and then calls
 * SettingShardCount, which reads the user's matching areaBossShard entry. Together they fill in
 * the labels, the cooldown bars and the button colours. The click handlers read shardData and the
 * button colours, so SetPanelData must have run first. Requests go out as BSON packets, and the
 * Recv_ handlers registered in Start either show an error box, offer a jewel-paid retry, or show
 * the hero and redraw once user info has refreshed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShardUI : MonoBehaviour 
{
	/// <summary>
	/// Cast to int, a value indexes Table&lt;ShardTableData&gt;.DataList and _TabArea and is sent
	/// as areaIndex, so UNKNOWN (-1) and MAX are not valid areas for those uses.
	/// </summary>
	public enum ShardState
	{
		UNKNOWN = -1,
		FAIRYFOREST,		// 요정의 숲 (0)
		BURNINGLABYRINTH,	// 이단의 땅 (1)
		OLDTEMPLE,			// 태고의신전 (2)
		DESOLACE,			// 황폐한 구릉 (3)
		TEMPLE,				// 석양의 유적 (4)
		ICEVALLEY,			// 얼음 골짜기 (5)
		MAX
	}
	/// <summary>
	/// Sent to the server as useType: SHARD for the first request, JEWEL for the retry offered
	/// after a kShardLack reply.
	/// </summary>
	public enum GetShardType
	{
		UNKNOWN	= -1,	// -1
		SHARD,			//  0
		JEWEL			//  1
	}

	/// <summary>
	/// PlayerPrefs key prefixes, joined with an area index, for example "BossShard_" + 3 gives
	/// "BossShard_3". The stored flag is 1 while that area was last seen as obtainable and 0
	/// otherwise.
	/// </summary>
	private const string _getBossShard		= "BossShard_";
	private const string _getNormalShard	= "NormalShard_";

	/// <summary>
	/// Singleton reference, assigned in Awake by the first instance only.
	/// </summary>
	public static ShardUI Instance;

	public GameObject _uiObj;
	public GameObject _shardPanel;
	public GameObject[] _TabArea;
	public UILabel[] _tabAreaName;
	public UISprite _buttonExit;
	public UISprite _ImageNormalComplete;
	public UISprite _ImageBossComplete;
	public UISprite[] _ImageAreaShard;		// 지역 별 파편 이미지
	public UISprite _ImageNormalMonster;	// 일반 몬스터 이미지
	public UISprite _ImageBossMonster;		// 보스 몬스터 이미지
	public UILabel[] _TextAreaName;			// 지역 이름
	public UILabel _TextMyShardCount;		// 나의 파편 수
	public UILabel _TextNormalNeedCount;	// 일반 몬스터 획득 시 필요한 파편 수
	public UILabel _TextBossNeedCount;		// 보스 몬스터 획득 시 필요한 파편 수
	public UILabel _TextNormalMax;			// 조각 최대 횟수 일반
	public UILabel _TextMyNormalCount;		// 조각 현황 일반
	public UILabel _TextBossMax;			// 조각 최대 횟수 보스
	public UILabel _TextMyBossCount;		// 조각 현황 보스
	public UILabel _TextMapShardCount;		// 지도에서의 조각 수
	public UISprite _ImageMapShardIcon;		// 지도에서의 조각 이미지
	
	// 현지화 관련 텍스트 처리
	public UILabel _label_shard_title;
	public UILabel _label_shard_monster_count;
	public UILabel _label_shard_get_boss;
	public UILabel _label_shard_get_monster;
	public UILabel _label_shard_panel_title;
	public UILabel _label_shard_explan;
	public UILabel _normalMonsterToolTip;
	public UILabel _label_shard_consume_count_boss;
	public UILabel _label_shard_consume_count_monster;
	public UILabel _label_shard_boss_button;
	public UILabel _label_shard_monster_button;

	/// <summary>
	/// Currently selected area. Tab clicks set it, and OnClickExit resets it to the stage panel's
	/// stage index.
	/// </summary>
	public ShardState  _shardState;
	public GetShardType _getShardType;
		
	public S2C_GetShardMonsterBoss getShardMonsterBoss;
	public S2C_GetShardMonsterNormal getShardMonsterNormal;
	
	/// <summary>
	/// Row loaded by SetPanelData. SettingShardCount, the cooldown labels, the click handlers and
	/// the kShardLack branches all read it.
	/// </summary>
	ShardTableData shardData;
	/// <summary>
	/// Not used by the code in this class.
	/// </summary>
	int[] _myShardCount;
	/// <summary>
	/// Position in UserInfoData.areaBossShard of the entry whose areaIndex matched, found by
	/// SettingShardCount. The two cooldown label methods index with it.
	/// </summary>
	int _areaShardIdx;
	/// <summary>
	/// Cleared before every request and set again when a response arrives.
	/// </summary>
	bool _isUpdate;
	/// <summary>
	/// Lets Localization run only on the first OnClickShardPanel.
	/// </summary>
	private bool _isFirstShow = true;

	// 보스 등급 표시 관련
	public UITable _bossGradeTable;
	public UISprite[] _bossGradeStars;

	/// <summary>
	/// Boss hero row for the current area, or null if the lookup fails. The boss button handler
	/// formats with its Grade.
	/// </summary>
	public HeroTableData bossData;

	/// <summary>
	/// Area last passed to SetPanelData. SettingShardCount compares it against each entry's
	/// areaIndex.
	/// </summary>
	public int _area_Num;

	//보스 프로그래스바
	public UIProgressBar _Boss_Progress;
	public UIProgressBar _Normal_Progress;
	public UILabel _label_Boss_Progress;
	public UILabel _label_Normal_Progress;
	public GameObject _BossCountObj;
	public GameObject _NormalCountObj;

	public UISprite _getBossShardButton_sprite;
	public UISprite _getNormalShardButton_sprite;

	public UILabel _staticlabel_boss_getnumber;
	public UILabel _staticlabel_normal_getnumber;

	public UILabel _staticlabel_boss_GetText;
	public UILabel _staticlabel_normal_GetText;

	public UISprite _spr_newSign;

	/// <summary>
	/// Keeps the first instance as Instance. Any later copy destroys its own GameObject and returns
	/// before it can overwrite the reference.
	/// </summary>
	void Awake()
	{
		if (null != Instance)
		{
			Destroy( this.gameObject );
			return;
		}
		Instance = this;
	}

	/// <summary>
	/// Image names kept between SetPanelData calls. When the boss lookup returns null they are not
	/// reassigned, so the sprites keep the previous area's names (null before the first success).
	/// </summary>
	string areaImageName;
	string monsterImageName;
	string bossImageName;
	string areaName;
	// Use this for initialization
	void Start () 
	{
		// The two AddPacket calls route Shard_Get_Normal and Shard_Get_Boss responses to the Recv_
		// handlers below. They must be registered before any request is sent.
		this._uiObj.SetActive( true );
		PacketManager.Instance.AddPacket(PacketType.Shard_Get_Normal, new EventHandler( Recv_GetShardMonsterNormal ));
		PacketManager.Instance.AddPacket(PacketType.Shard_Get_Boss, new EventHandler( Recv_GetShardMonsterBoss ));

		// shard ui init
		this._ImageNormalComplete.gameObject.SetActive( false );
		this._ImageBossComplete.gameObject.SetActive( false );
		// 몬스터 툴팁 출력 비활성화
		if(this._normalMonsterToolTip.gameObject.activeSelf)
		{
			this._normalMonsterToolTip.gameObject.SetActive(false);
		}
	}

	// 초기화
	void Localization()
	{
		if(this._label_shard_title != null)
		{
			this._label_shard_title.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUI");
		}
		if(this._label_shard_panel_title != null)
		{
			this._label_shard_panel_title.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUI");
		}
		if(this._label_shard_explan != null)
		{
			this._label_shard_explan.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIExplan");
		}
		if(this._label_shard_monster_count != null)
		{
			this._label_shard_monster_count.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUICount");
		}
		if(this._label_shard_get_monster != null)
		{
			this._label_shard_get_monster.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIGradeMonster");
		}
		if(this._label_shard_boss_button != null)
		{
			this._label_shard_boss_button.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Get_Material");
		}
		if(this._label_shard_monster_button != null)
		{
			this._label_shard_monster_button.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Get_Material");
		}

		if(this._staticlabel_boss_getnumber != null && this._staticlabel_normal_getnumber != null)
		{
			this._staticlabel_boss_getnumber.text = 
				this._staticlabel_normal_getnumber.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIGetNumber");
		}
		this._staticlabel_boss_GetText.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIGetBoss");
		this._staticlabel_normal_GetText.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIGetMonster");

		for(int i=0; i<this._tabAreaName.Length; i++)
		{
			// Tab i shows the area info row with id i+1, so tab 0 shows row 1.
			this._tabAreaName[i].text = Table<AdvAreaInfoTableData>.GetProperty(i+1).Name;
		}
		
	}
	
// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Re-evaluates the new sign each time this object becomes active.
	/// </summary>
	void OnEnable()
	{
		CheckNewSign();
	}

	/// <summary>
	/// Drives two separate signals on _spr_newSign. Its GameObject's active state comes from the
	/// first loop, and the sprite's enabled flag comes from the second loop. Both start off.
	/// </summary>
	void CheckNewSign()
	{
		_spr_newSign.gameObject.SetActive(false);
		_spr_newSign.enabled = false;

		if(UserInfo.Instance.UserInfoData.areaBossShard != null)
		{	
			// 조각 모으기 가능한 지역이 존재하는지 체크
			for(int i=0; i<UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
			{
				// The first loop activates the sign for the first area that passes all three
				// tests. Each test is an OR of its boss and normal halves, so different halves can
				// satisfy different tests.
				if( UserInfo.Instance.UserInfoData.areaBossShard[i].next_boss_time <= 0 ||
					UserInfo.Instance.UserInfoData.areaBossShard[i].next_normal_time <= 0)
				{
					// Table rows are looked up by the user entry's areaIndex, so the table list
					// must be ordered by area index.
					ShardTableData findTableData = Table<ShardTableData>.DataList[UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex];
					if( findTableData.BossGetCount > UserInfo.Instance.UserInfoData.areaBossShard[i].getCountBoss ||
						findTableData.MonsterGetCount > UserInfo.Instance.UserInfoData.areaBossShard[i].getCountNormal)
					{
						// The shard test is strictly greater than the cost. For example, with
						// MonsterShardCount 10, a shardCount of 11 passes and 10 does not.
						if( findTableData.BossShardCount < UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount ||
							findTableData.MonsterShardCount < UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
						{
							_spr_newSign.gameObject.SetActive(true);
							break;
						}
					}
				}
			}

			// 레이드 입장 시 조각얻기가 가능한지 체크
			for(int i=0; i<UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
			{
				// PlayerPrefs.GetInt returns 0 for a missing key, so an area never seen before
				// counts as "not obtainable before".
				int nBossExist = PlayerPrefs.GetInt(_getBossShard+UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex);
				int nNormalExist = PlayerPrefs.GetInt(_getNormalShard+UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex);

				// Edge detection. The sprite is enabled only when the flag was 0 and the boss
				// request is obtainable now, and the flag is then set to 1. A later check
				// therefore does not light the sprite again for an area that stays obtainable.
				if(nBossExist == 0)
				{ //이전에 조각을 획득할 수 없는 상태일 경우
					if(UserInfo.Instance.UserInfoData.areaBossShard[i].next_boss_time <= 0)
					{
						ShardTableData findTableData = Table<ShardTableData>.DataList[UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex];

						if( findTableData.BossGetCount > UserInfo.Instance.UserInfoData.areaBossShard[i].getCountBoss && 
							findTableData.BossShardCount < UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
						{
							_spr_newSign.enabled = true;
							PlayerPrefs.SetInt(_getBossShard+UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 1);
						}
					}
				}
				else
				{	//이전에 조각을 획득할 수 있는 상태일 경우
					ShardTableData findTableData = Table<ShardTableData>.DataList[UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex];

					// If any of these holds (timer running, boss use count above the limit, shards
					// below the cost), the flag is cleared. A later return to obtainable can then
					// enable the sprite again. The sprite itself is not touched here.
					if(UserInfo.Instance.UserInfoData.areaBossShard[i].next_boss_time > 0 ||
						findTableData.BossGetCount < UserInfo.Instance.UserInfoData.areaBossShard[i].getCountBoss ||
						findTableData.BossShardCount > UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
					{ // 조각을 획득할 수 없는 상태로 바뀌었을 경우
						PlayerPrefs.SetInt(_getBossShard+UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 0);
					}
				}

				// Same edge detection for normal monsters, with its own key prefix, cooldown, use
				// count and cost.
				if(nNormalExist == 0)
				{
					if(UserInfo.Instance.UserInfoData.areaBossShard[i].next_normal_time <= 0)
					{
						ShardTableData findTableData = Table<ShardTableData>.DataList[UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex];
						if( findTableData.MonsterGetCount > UserInfo.Instance.UserInfoData.areaBossShard[i].getCountNormal && 
							findTableData.MonsterShardCount < UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
						{
							_spr_newSign.enabled = true;
							PlayerPrefs.SetInt(_getNormalShard+UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 1);
						}
					}
				}
				else
				{	//이전에 조각을 획득할 수 있는 상태일 경우
					ShardTableData findTableData = Table<ShardTableData>.DataList[UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex];

					if(UserInfo.Instance.UserInfoData.areaBossShard[i].next_normal_time > 0 ||
						findTableData.MonsterGetCount < UserInfo.Instance.UserInfoData.areaBossShard[i].getCountNormal ||
						findTableData.MonsterShardCount > UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
					{ // 조각을 획득할 수 없는 상태로 바뀌었을 경우
						PlayerPrefs.SetInt(_getNormalShard+UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Redraws the whole panel for one area. Callers in this class pass (int)_shardState.
	/// </summary>
	public void SetPanelData(int areaNum)
	{
		_area_Num = areaNum;
		
		shardData = Table<ShardTableData>.DataList[areaNum];

		_TextNormalMax.text = shardData.MonsterGetCount.ToString();		//조각횟수 최대
		_TextBossMax.text = shardData.BossGetCount.ToString();			//조각횟수 최대
		_TextNormalNeedCount.text = shardData.MonsterShardCount.ToString();	// 몬스터 조각 필요 개수
		_TextBossNeedCount.text = shardData.BossShardCount.ToString();		// 보스 조각 필요 개수

		// 몬스터 툴팁 텍스트
		if(this._normalMonsterToolTip != null)
		{
			this._normalMonsterToolTip.text = Table<ShardTableData>.DataList[areaNum].ToolTip;
		}

		// While the panel is open, every area name label gets the selected tab's label text,
		// whatever areaNum is.
		if(this._shardPanel.activeSelf)
		{
			for(int i =0; i<this._TextAreaName.Length; i++)
			{
				this._TextAreaName[i].text = this._TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text;
			}
		}

		bossData = Table<HeroTableData>.GetProperty(shardData.BossID);

		if (null != bossData)
		{
			areaImageName = shardData.ShardIcon;
			monsterImageName = shardData.MonsterIcon;
			bossImageName = bossData.IconID;

			// 보스 등급 표시
			int grade = bossData.Grade;

			// Shows one star per grade point. For example, grade 3 with five stars activates stars
			// 0 to 2 and hides 3 and 4. Reposition then re-lays out the table so the hidden stars
			// leave no gaps.
			for (int i = 0; i < _bossGradeStars.Length; i++)
				_bossGradeStars[i].gameObject.SetActive(i < grade);

			_bossGradeTable.Reposition();
		}

		for (int i = 0; i < _ImageAreaShard.Length; ++i)
			_ImageAreaShard[i].spriteName = areaImageName;

		_ImageNormalMonster.spriteName = monsterImageName;
		_ImageBossMonster.spriteName = bossImageName;
		
		// 진행도 표시
		SettingShardCount();
		
		if(this._label_shard_get_boss != null && null != bossData)
		{	
			this._label_shard_get_boss.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TextShardUIGradeBossStage"), bossData.Grade);
		}

		if(this._label_shard_consume_count_boss != null)
		{
			// These two labels index the table with _shardState rather than areaNum. The two are
			// equal for every call in this class.
			this._label_shard_consume_count_boss.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TextShardUIConsumeCount"), Table<ShardTableData>.DataList[(int)this._shardState].BossShardCount);
		}
		if(this._label_shard_consume_count_monster != null)
		{
			this._label_shard_consume_count_monster.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TextShardUIConsumeCount"), Table<ShardTableData>.DataList[(int)this._shardState].MonsterShardCount);
		}

		// The map icon is refreshed only in the NORMAL stage state, not while the shard panel is
		// showing.
		if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.NORMAL)
		{	
			_ImageMapShardIcon.spriteName = areaImageName;	//이미지
		}
	}

	/// <summary>
	/// Sets the stage state to SHARDPANEL before SetPanelData. That makes SettingShardCount write
	/// the panel's shard count label instead of the map label. Turning on the tab toggle keeps the
	/// highlighted tab in step with _shardState.
	/// </summary>
	public void OnClickShardPanel()
	{
		// 현지화
		if(this._isFirstShow)
		{
			this.Localization();
			this._isFirstShow = false;
		}

		if(this._shardPanel != null)
		{
			QuestStagePanel.Instance._state = QuestStagePanel.QuestStageState.SHARDPANEL;
			this._shardPanel.gameObject.SetActive( true );
			this._TabArea[(int)_shardState].GetComponent<UIToggle>().value = true;
			this.SetPanelData((int)this._shardState);
		}
	}
	
	/// <summary>
	/// Runs only when the panel is open and the exit button is assigned. Restoring NORMAL state
	/// comes before the sign check, and _shardState returns to the current stage's area.
	/// </summary>
	public void OnClickExit()
	{
		if (this._shardPanel.gameObject.activeSelf && null != this._buttonExit)
		{
			QuestStagePanel.Instance._state = QuestStagePanel.QuestStageState.NORMAL;

			this._shardPanel.gameObject.SetActive( false );

			_shardState = (ShardState)QuestStagePanel.Instance.GetStageIdx();

			CheckNewSign();
		}
	}

	/// <summary>
	/// Dispatches on the pressed button's GameObject name. SettingShardCount sets a button sprite
	/// to white only when a request is allowed, so any other colour ignores the press. The message
	/// box is given this GameObject and the name of the Send_ method to use as its confirm action.
	/// </summary>
	public void OnClickGetMonster( GameObject obj )
	{
		switch( obj.name )
		{
		case "GetNormalButton":
			if(_getNormalShardButton_sprite.color != Color.white) return;

			MessageBoxUI.Instance.PushMessageBox( 
			                                     string.Format(InGameMessageTable.GetPropertyFromLanguage("ShardGetMonsterNormal"), 
			              shardData.MonsterShardCount.ToString(), _TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text), 
			                                     base.gameObject, 
			                                     "Send_GetShardMonsterNormal", 
			                                     InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok") );
			break;
		case "GetBossButton":
			if(_getBossShardButton_sprite.color != Color.white) return;

			MessageBoxUI.Instance.PushMessageBox( 
			                                     string.Format(InGameMessageTable.GetPropertyFromLanguage("ShardGetMonsterBoss"), 
			              shardData.BossShardCount.ToString(),_TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text,bossData.Grade), 
			                                     base.gameObject,
			                                     "Send_GetShardMonsterBoss", 
			                                     InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok") );
			break;
		}
		
	}
	
	/// <summary>
	/// Handles a successful request. It displays the obtained hero's model, dims the light only in
	/// the kHeroUITownBattleToShop top-info state, asks for fresh user info, and redraws the panel
	/// once that data has arrived.
	/// </summary>
	public void GetShardMonster( int heroId )
	{
		// 획득한 보스몬스터 ui에 표시
		HeroTableData heroData = Table<HeroTableData>.GetProperty(heroId);
		if (heroData != null && UserInfo.Instance != null)
		{
			CommonUI.Instance.DisplayCharacterModel(heroData.DataCode, heroData.Title, heroData.Name, heroData.Grade, heroData.UIScale, 100f);

			if(CommonUI.Instance != null && TopInfoUI.Instance != null)
			{
				if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUITownBattleToShop)
				{
					CommonUI.Instance.TurnOffLight();
				}
			}
			UserInfo.Instance.SendUserInfo();
			StartCoroutine("waitUpdatePanel");
		}
	}

	/// <summary>
	/// Polls UserInfo.IsUpdate every 0.1 seconds and redraws only after it turns true, so the
	/// counts shown come from the refreshed data.
	/// </summary>
	IEnumerator waitUpdatePanel()
	{
		while(!UserInfo.Instance.IsUpdate)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		this.SetPanelData((int)this._shardState);
	}

	/// <summary>
	/// Maps a tab object's name to an area. An unrecognised name leaves _shardState unchanged, but
	/// the panel is still redrawn.
	/// </summary>
	public void OnClickTab( GameObject obj )
	{
		switch( obj.name )
		{
		case "Tab_ShardMenu_Group0":
			_shardState = ShardState.FAIRYFOREST;
			break;
		case "Tab_ShardMenu_Group1":
			_shardState = ShardState.BURNINGLABYRINTH;
			break;
		case "Tab_ShardMenu_Group2":
			_shardState = ShardState.OLDTEMPLE;
			break;
		case "Tab_ShardMenu_Group3":
			_shardState = ShardState.DESOLACE;
			break;
		case "Tab_ShardMenu_Group4":
			_shardState = ShardState.TEMPLE;
			break;
		case "Tab_ShardMenu_Group5":
			_shardState = ShardState.ICEVALLEY;
			break;
		}
		
		this.SetPanelData((int)this._shardState);
	}

	/// <summary>
	/// Shows the connecting indicator and sends a normal-monster request for the selected area with
	/// useType SHARD. Recv_GetShardMonsterNormal handles the reply and hides the indicator.
	/// </summary>
	public void Send_GetShardMonsterNormal()
	{
		// 자동 갱신 방지
		_isUpdate = false;
		
		_getShardType = GetShardType.SHARD;
		
		ConnectUI.Instance.Show();
		CPacket msg = new CPacket();
		C2S_GetShardMonsterNormal get = new C2S_GetShardMonsterNormal();
		get.areaIndex = (int)_shardState;
		get.useType = (int)_getShardType;
		msg.AddBsonPacket(get, PacketType.Shard_Get_Normal);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
	
	/// <summary>
	/// Same request as above but with useType JEWEL. It is offered as the confirm action after a
	/// kShardLack reply.
	/// </summary>
	public void Send_GetJewelryMonsterNormal()
	{		
		// 자동 갱신 방지
		_isUpdate = false;
		
		_getShardType = GetShardType.JEWEL;
		
		ConnectUI.Instance.Show();
		CPacket msg = new CPacket();
		C2S_GetShardMonsterNormal get = new C2S_GetShardMonsterNormal();
		get.areaIndex = (int)_shardState;
		get.useType = (int)_getShardType;
		msg.AddBsonPacket( get, PacketType.Shard_Get_Normal );
		ClientSocket.Instance.SendPacketWaitRequest( msg );
	}
	
	/// <summary>
	/// Ignores a null packet. Otherwise it hides the connecting indicator, stores the parsed reply
	/// and shows a message chosen by the result code.
	/// </summary>
	public void Recv_GetShardMonsterNormal( CPacket packet )
	{
		if( null != packet )
		{
			// 자동 갱신
			_isUpdate = true;
			
			ConnectUI.Instance.Hide();

            getShardMonsterNormal = packet.GetBsonPacket<S2C_GetShardMonsterNormal>();

			switch( (GetShardResult)getShardMonsterNormal.result )
			{
			case GetShardResult.kFail:
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("ShardWarring03") );
				break;
			case GetShardResult.kSuccess:
				GetShardMonster( getShardMonsterNormal.heroId ); 
				break;
			case GetShardResult.kShardLack:
				// 부족한 수량 체크
				int shardCount = 0;
				if((int)_shardState >= UserInfo.Instance.UserInfoData.areaBossShard.Length)
				{
					shardCount = 0;
				}
				else
				{
					shardCount = UserInfo.Instance.UserInfoData.areaBossShard[(int)_shardState].shardCount;
				}
				
				for(int i=0; i<UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
				{
					if(UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex == (int)_shardState)
					{
						shardCount = UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount;
					}
				}
				
				// Shortfall and its jewel price. For example, cost 10, owned 7 and GetJewelCount 5
				// give value 3 and total 15, and both go into the confirm text whose action
				// retries with jewels.
				int value = shardData.MonsterShardCount - shardCount;
				int total = value * shardData.GetJewelCount;

				MessageBoxUI.Instance.PushMessageBox( string.Format(
				                                               InGameMessageTable.GetPropertyFromLanguage("JewelryGetMonsterNormal"), 
				                                               value, total),
				                                     base.gameObject,
				                                     "Send_GetJewelryMonsterNormal", "확인");
				break;
			case GetShardResult.kGetShardFull:
				// The normal "full" message uses ShardWarring01; the boss handler uses
				// ShardWarring04 for the same result.
				MessageBoxUI.Instance.PushMessageBox( string.Format(InGameMessageTable.GetPropertyFromLanguage("ShardWarring01"), _TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text) );
				break;
			case GetShardResult.kJuwelLack:
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("ShardWarring02") );
				break;
			case GetShardResult.kHeroInvenFull: //	영웅 인벤토리 꽉참.
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("LabelShopHeroInvenOver") );
				break;
			case GetShardResult.kNoPlayAdv:	// 모험을 안 함
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("ShardWarringNoPlay") );
				break;
			default:
				MessageBoxUI.Instance.PushMessageBox( "Unknown Error" );
				break;
			}
		}
	}


	/// <summary>
	/// Boss counterpart of Send_GetShardMonsterNormal, sent as Shard_Get_Boss and handled by
	/// Recv_GetShardMonsterBoss.
	/// </summary>
	public void Send_GetShardMonsterBoss()
	{
		// 자동 갱신 방지
		_isUpdate = false;
		
		_getShardType = GetShardType.SHARD;
		
		ConnectUI.Instance.Show();
		CPacket msg = new CPacket();
		C2S_GetShardMonsterBoss get = new C2S_GetShardMonsterBoss();
		get.areaIndex = (int)_shardState;
		get.useType = (int)_getShardType;
		msg.AddBsonPacket(get, PacketType.Shard_Get_Boss);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
	
	/// <summary>
	/// Jewel-paid boss request, offered after a boss kShardLack reply.
	/// </summary>
	public void Send_GetJewelryMonsterBoss()
	{
		// 자동 갱신 방지
		_isUpdate = false;
		
		_getShardType = GetShardType.JEWEL;
		
		ConnectUI.Instance.Show();
		CPacket msg = new CPacket();
		C2S_GetShardMonsterBoss get = new C2S_GetShardMonsterBoss();
		get.areaIndex = (int)_shardState;
		get.useType = (int)_getShardType;
		msg.AddBsonPacket(get, PacketType.Shard_Get_Boss);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
	
	/// <summary>
	/// Mirrors Recv_GetShardMonsterNormal, but uses BossShardCount for the shortfall, the boss
	/// jewel message and retry, and ShardWarring04 when full.
	/// </summary>
	public void Recv_GetShardMonsterBoss( CPacket packet )
	{
		if( null != packet )
		{
			// 자동 갱신
			_isUpdate = true;
			
			ConnectUI.Instance.Hide();

            getShardMonsterBoss = packet.GetBsonPacket<S2C_GetShardMonsterBoss>();

			switch( (GetShardResult)getShardMonsterBoss.result )
			{
			case GetShardResult.kFail:
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("ShardWarring03") );
				break;
			case GetShardResult.kSuccess:
				GetShardMonster( getShardMonsterBoss.heroId ); 
				break;
			case GetShardResult.kShardLack:
				// 부족한 수량 체크
				int shardCount = 0;

				if((int)_shardState >= UserInfo.Instance.UserInfoData.areaBossShard.Length)
				{
					shardCount = 0;
				}
				else
				{
					shardCount = UserInfo.Instance.UserInfoData.areaBossShard[(int)_shardState].shardCount;
				}
				
				for(int i=0; i<UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
				{
					if(UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex == (int)_shardState)
					{
						shardCount = UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount;
					}
				}

				int value = shardData.BossShardCount - shardCount;
				int total = value * shardData.GetJewelCount;

				
				MessageBoxUI.Instance.PushMessageBox( 	string.Format(
				InGameMessageTable.GetPropertyFromLanguage("JewelryGetMonsterBoss"), 
				value, total
				),
				      base.gameObject,
				      "Send_GetJewelryMonsterBoss", "확인" );
				break;
			case GetShardResult.kGetShardFull:
				MessageBoxUI.Instance.PushMessageBox( string.Format(InGameMessageTable.GetPropertyFromLanguage("ShardWarring04"), _TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text) );
				break;
			case GetShardResult.kJuwelLack:
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("ShardWarring02") );
				break;
			case GetShardResult.kHeroInvenFull: //	영웅 인벤토리 꽉참.
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("LabelShopHeroInvenOver") );
				break;
			case GetShardResult.kNoPlayAdv:	// 모험을 안 함
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("ShardWarringNoPlay") );
				break;
			default:
				MessageBoxUI.Instance.PushMessageBox( "Unknown Error" );
				break;
			}
		}
	}
	
	/// <summary>
	/// Opens the boss's hero info only in the castle_lobby scene and only when the boss row is
	/// found. Elsewhere the press does nothing.
	/// </summary>
	public void OnPressBossMonsterImage()
	{
		HeroTableData heroData = Table<HeroTableData>.GetProperty(Table<ShardTableData>.DataList[(int)this._shardState].BossID);
		
		if(Application.loadedLevelName == "castle_lobby")
		{
			if( heroData != null)
			{
				CommonInfoUI.Instance.Show(CommonInfoUI.StageTypeEnum.kCharInfo,CommonInfoUI.CharTypeEnum.kHero, heroData);
			}
		}
	}

	/// <summary>
	/// The tooltip stays visible while the normal monster image is pressed, and
	/// OnReleaseNormalMonsterImage hides it again.
	/// </summary>
	public void OnPressNormalMonsterImage()
	{
		if(this._normalMonsterToolTip != null && !this._normalMonsterToolTip.gameObject.activeSelf)
		{
			this._normalMonsterToolTip.gameObject.SetActive(true);
		}

	}
	public void OnReleaseNormalMonsterImage()
	{
		if(this._normalMonsterToolTip != null && this._normalMonsterToolTip.gameObject.activeSelf)
		{
			this._normalMonsterToolTip.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reflects the user's progress for _area_Num. It looks up the matching areaBossShard entry,
	/// and if none exists it shows zero counts, hides the completion marks and cooldown bars, and
	/// greys both buttons.
	/// </summary>
	public void SettingShardCount()
	{
		bool isCheck = false;
		
		for(int i=0; i<UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
		{
			if(UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex == this._area_Num)
			{
				isCheck = true;
				_areaShardIdx = i;
				break;
			}
		}

		if(isCheck == false)
		{

			_Boss_Progress.gameObject.SetActive(false);
			_BossCountObj.SetActive(true);

			_Normal_Progress.gameObject.SetActive(false);
			_NormalCountObj.SetActive(true);

			_TextMyNormalCount.text = "0  /";
			_TextMyBossCount.text = "0  /";
			
			_ImageNormalComplete.gameObject.SetActive(false);
			_ImageBossComplete.gameObject.SetActive(false);
			
			// The shard count goes to the map label in NORMAL state and to the panel label in
			// SHARDPANEL state. Any other state updates neither.
			if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.NORMAL)
			{
				if(_TextMapShardCount != null)
					_TextMapShardCount.text = "0";
			}
			else if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.SHARDPANEL)
			{
				_TextMyShardCount.text = "0";
			}

			_getBossShardButton_sprite.color= Color.gray;
			_label_shard_boss_button.alpha = 0.5f;
			_getNormalShardButton_sprite.color = Color.gray;
			_label_shard_monster_button.alpha = 0.5f;
		}
		else
		{
			// In this branch the user data array is indexed by the position found in the search.
			_TextMyNormalCount.text = string.Format("{0}  /",UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].getCountNormal.ToString());
			_TextMyBossCount.text = string.Format("{0}  /",UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].getCountBoss.ToString());
			
			// The completion mark appears only when the use count equals the table limit exactly.
			if(UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].getCountNormal == shardData.MonsterGetCount)
			{
				_ImageNormalComplete.gameObject.SetActive(true);
			}
			else
			{
				_ImageNormalComplete.gameObject.SetActive(false);
			}
			
			if(UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].getCountBoss == shardData.BossGetCount)
			{
				_ImageBossComplete.gameObject.SetActive(true);
			}
			else
			{
				_ImageBossComplete.gameObject.SetActive(false);
			}

			if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.NORMAL)
			{
				if(_TextMapShardCount != null)
					_TextMapShardCount.text = UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].shardCount.ToString();
			}
			else if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.SHARDPANEL)
			{	
				_TextMyShardCount.text = UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].shardCount.ToString();
			}

			// A positive remaining time swaps the count display for the cooldown bar. A value of
			// zero or below shows the count.
			if(UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].next_boss_time <= 0)
			{
				_Boss_Progress.gameObject.SetActive(false);
				_BossCountObj.SetActive(true);
			}
			else
			{
				_Boss_Progress.gameObject.SetActive(true);
				_BossCountObj.SetActive(false);
				setBossCoolTimeLabel();
			}

			if(UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].next_normal_time <= 0)
			{
				_Normal_Progress.gameObject.SetActive(false);
				_NormalCountObj.SetActive(true);
			}
			else
			{
				_Normal_Progress.gameObject.SetActive(true);
				_NormalCountObj.SetActive(false);
				setNormalCoolTimeLabel();
			}
			
			//일반몬스터 조각, 보스 몬스터 조각 모음 버튼 처리
			if(UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].next_boss_time > 0 || UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].shardCount < shardData.BossShardCount)
			{
				_getBossShardButton_sprite.color = Color.gray;
				_label_shard_boss_button.alpha = 0.5f;
			}
			else
			{
				_getBossShardButton_sprite.color = Color.white;
				_label_shard_boss_button.alpha = 1.0f;
			}

			if(UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].next_normal_time > 0 || UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].shardCount < shardData.MonsterShardCount)
			{
				_getNormalShardButton_sprite.color = Color.gray;
				_label_shard_monster_button.alpha = 0.5f;
			}
			else
			{
				_getNormalShardButton_sprite.color = Color.white;
				_label_shard_monster_button.alpha = 1.0f;
			}
		}
	}

	/// <summary>
	/// Fills the bar with the remaining time over the full cooldown, so it shrinks as the cooldown
	/// elapses. For example, 300 left of 1200 gives 0.25. Uses the index that SettingShardCount
	/// found.
	/// </summary>
	void setBossCoolTimeLabel()
	{
		int value = UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].next_boss_time;
		_Boss_Progress.value = (float)value / (float)shardData.BossBuyCoolTime;
		
		_label_Boss_Progress.text = string.Format("{0}{1}", InGameMessageTable.GetPropertyFromLanguage("shard_cool_time"), GameUtil.GetTimeString(value));
	}

	/// <summary>
	/// Normal-monster counterpart, dividing by MonsterBuyCoolTime. For example, 600 left of 600
	/// gives a full bar of 1.0.
	/// </summary>
	void setNormalCoolTimeLabel()
	{
		int value = UserInfo.Instance.UserInfoData.areaBossShard[_areaShardIdx].next_normal_time;
		_Normal_Progress.value = (float)value / (float)shardData.MonsterBuyCoolTime;
		_label_Normal_Progress.text = string.Format("{0}{1}", InGameMessageTable.GetPropertyFromLanguage("shard_cool_time"), GameUtil.GetTimeString(value));
	}
}
