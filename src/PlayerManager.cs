/*
 * Builds and runs the player's hero party for every battle mode, kept as a single shared instance.
 * Each party builder reads hero ids, instantiates each prefab with a HeroCharacter added, and
 * appends it to _heroes. Only the first hero is registered with CharacterManager as the active
 * character; the rest start hidden. The builders then fill the mode's UI slots and skill buttons
 * and set _bBattleStart. _curPlayCharacterIdx selects the one controlled hero: swaps keep the
 * outgoing hero's position and rebuild the skill buttons, while per-frame code re-shows the active
 * hero and regenerates the hidden heroes' HP.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerManager : MonoBehaviour 
{
	/// <summary>
	/// Fraction of max HP below which AutoChangeCheck swaps heroes; with _maxHp 2000 the threshold
	/// is (int)(2000 * 0.05) = 100, so hp 99 triggers a swap and hp 100 does not.
	/// </summary>
	public const float	AutoChangeHPRate = 0.05f;
	
	/// <summary>
	/// Set by the first instance to run Awake; later duplicates destroy themselves, and OnDestroy
	/// clears it only for the registered instance.
	/// </summary>
	public static PlayerManager Instance;
	
	/// <summary>
	/// Index into _heroes of the hero under player control; GetPlayCharacter returns null whenever
	/// this is at or past _heroes.Count, for example while the list is empty.
	/// </summary>
	private int	_curPlayCharacterIdx;
	
	/// <summary>
	/// Heroes in creation order. Party builders only append and never clear it, so building a
	/// second party without ClearHero keeps the old entries in front.
	/// </summary>
	private List<HeroCharacter> _heroes = new List<HeroCharacter>();
	
	/// <summary>
	/// Set to true at the end of each party or player builder below.
	/// </summary>
	public bool	_bBattleStart = false;
	/// <summary>
	/// Hero table id spawned by CreateTestPlayerParty; 0 makes that method create no hero at all.
	/// </summary>
	public int	_testCharacterID = 0;
	
	/// <summary>
	/// Helper hero for adventure quests, held apart from _heroes and never added to
	/// CharacterManager at creation; CallFriendHero shows it and RemoveFriendHero destroys it.
	/// </summary>
	private HeroCharacter _advFriendHero = null;
	
	/// <summary>
	/// Bare GameObjects made by CreateCleanUpHeroCharacter to hold data-only heroes;
	/// DestroyCleanUpObj destroys them.
	/// </summary>
	private List<GameObject> cleanUpObj = new List<GameObject>();
	
	/// <summary>
	/// Buff icons shown for the active hero, created in Start; ChangeCharacter destroys every icon
	/// and replaces the dictionary on each swap, so icons never carry over to the next hero.
	/// </summary>
	public Dictionary<string, AdvHeroSlotBuffIcon> _buffSloteDic;
	
	
	public List<HeroCharacter> Heros { get { return _heroes; } }
	public int CurPlayCharacterIdx { get { return _curPlayCharacterIdx; } }
	
	public HeroCharacter FriendHero { get { return _advFriendHero; } }

	/// <summary>
	/// First instance to wake becomes the singleton and any later one destroys its own GameObject;
	/// the index reset below still runs on the duplicate before it is destroyed.
	/// </summary>
	private void Awake()
	{
		if ( Instance == null )
		{
			Instance = this;
		}
		else
		{
			Destroy( gameObject );
		}
		
		_curPlayCharacterIdx = 0;
	}
	
	/// <summary>
	/// Empties the list only; the hero GameObjects stay in the scene and remain registered wherever
	/// they were added.
	/// </summary>
	public void ClearHero()
	{
		_heroes.Clear();
	}
	
	void Start()
	{
		_curPlayCharacterIdx = 0;
		// ChangeCharacter reads this dictionary's Count, so a swap before Start has run would find
		// it null.
		_buffSloteDic = new Dictionary<string, AdvHeroSlotBuffIcon>();// 버프 슬롯 List
	}
	
	void Update()
	{
		// Each GetPlayCharacter call repeats the bounds check, so this also covers an empty party.
		if ( GetPlayCharacter() != null && GetPlayCharacter()._currentState != null)
		{
			// Once the active hero reaches eNextPosition, every bench hero is forced hidden and
			// the active one is shown with navigation turned back on.
			if ( GetPlayCharacter()._currentState.StateType ==  CharacterStateType.eNextPosition )
			{
				for ( int i = 0; i < _heroes.Count; ++i )
				{
					if ( i != _curPlayCharacterIdx )
						_heroes[i].ChangeState(CharacterStateType.eHide);
				}
			
				GetPlayCharacter().ChangeState(CharacterStateType.eShow);
				
				GetPlayCharacter().NavAgentEnable(true);
			}
		}
	}
	
	/// <summary>
	/// Only adventure quests, town battles and the challenge tower can auto-swap; any other battle
	/// type falls through the switch and nothing happens.
	/// </summary>
	public void AutoChangeCheck()
	{
		switch( BattleManager.Instance.GetCurrentBattleType() )
		{
		case BattleTypeEnum.kAdvQuest:
		case BattleTypeEnum.kTownBattle:
		case BattleTypeEnum.kChallengeTower:
			// The first test uses Unity's implicit Object-to-bool conversion, so a destroyed hero
			// counts as false. A swap needs the hero alive but under the 5% threshold, not in
			// eWait, and CanChangeHero to find a ready bench hero.
			if ( GetPlayCharacter() == true && GetPlayCharacter()._hp > 0
				&& GetPlayCharacter()._currentState.StateType != CharacterStateType.eWait
				&& GetPlayCharacter()._hp < (int)(GetPlayCharacter()._maxHp * AutoChangeHPRate) &&  CanChangeHero() )
			{
				AutoChangeHero();
			}
			break;
		}
	}
	
	/// <summary>
	/// Runs from LateUpdate each frame and heals only hidden, living, injured heroes. A hero is
	/// skipped while its party slot cooldown runs in adventure quests or town battles, and everyone
	/// is skipped while an adventure quest is paused.
	/// </summary>
	void UpdateHPRecover()
	{
		for ( int i = 0; i < _heroes.Count; ++i )
		{
			// 쿨타임이 끝난 영웅들만 HP회복
			if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest )
			{
				// The cooldown is looked up by the hero's index in _heroes, which the UI receives
				// as the party slot index in the party builders.
				if ( AdvQuestUI.Instance.IsPartyHeroWaitCoolTime(i) == true )
					continue;
				
				if ( QuestManager.Instance.IsPause == true )
					continue;
			}
			
			if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle )
			{
				if ( TownBattleUI.Instance.IsPartyHeroWaitCoolTime(i) == true )
					continue;	
			}
			// 쿨타임이 끝난 영웅들만 HP회복 end
			
			if ( _heroes[i]._currentState != null && _heroes[i]._currentState.StateType == CharacterStateType.eHide
				&& _heroes[i].IsDead == false && _heroes[i]._hp < _heroes[i]._maxHp
				&& Time.realtimeSinceStartup - (float)_heroes[i]._lastHPRecoverTime > (float)_heroes[i]._recoverTime )
			{
				// Recovery is timed with realtimeSinceStartup, which ignores Time.timeScale, so
				// slowed or paused game time does not delay it; each hero heals at most once per
				// _recoverTime seconds.
				_heroes[i]._lastHPRecoverTime = Time.realtimeSinceStartup;
	
				// _hPRecover is a share of max HP in ten-thousandths: 500 with _maxHp 2000 gives
				// 500 / 10000 * 2000 = 100 HP per tick, and the int cast drops any fraction.
				_heroes[i]._hp += (int)((float)_heroes[i]._hPRecover / 10000.0f * (float)_heroes[i]._maxHp);
				
				// Clamps so a tick never pushes hp above _maxHp.
				if ( _heroes[i]._hp > _heroes[i]._maxHp )
					_heroes[i]._hp = _heroes[i]._maxHp;
			}
		}
	}
	
	/// <summary>
	/// Touches only heroes in _heroes, so the friend hero keeps the auto-skill setting it was given
	/// at creation.
	/// </summary>
	public void SetAdvAutoSkill( bool flag )
	{
		for ( int i = 0; i < _heroes.Count; ++i )
		{
			_heroes[i]._isAutoSkill = flag;
		}
	}
		
	/// <summary>
	/// Builds the adventure or challenge party from the selected inventory party, then adds the
	/// friend hero in adventure quests. It needs at least one hero to load, because
	/// SetAdventureSkillButton reads _heroes[0].
	/// </summary>
	public void CreatePlayerParty()
	{
		_curPlayCharacterIdx = 0;
		// Makes the friend hero callable once again for this new party.
		_isFriendUse = false;
		
		string path = ResourceManager.CharacterPath();
		string property = string.Empty;
		// Picks the player's chosen party; a 0 entry marks an empty slot and is skipped.
		int partyNumber = HeroInven.Instance.HeroInvenData.selectPartyNumber;
		int[] partyHeroIds = HeroInven.Instance.HeroInvenData.party[partyNumber];

		GameObject obj;
		GameObject temp;
		GameObject resPos = GameObject.Find(Main.Instance.responePosition);
		int partySlotIdx = 0;	
		
		bool isCharacterSet = false;
		CostumeTableData costumeProp = null;
		
		for( int i = 0; i < partyHeroIds.Length; ++i )
		{
			if( partyHeroIds[i] == 0 ) continue;
			
			HeroInfo heroData = HeroInven.Instance.GetHeroInfo(partyHeroIds[i]);
			HeroTableData heroProperty = heroData.tableData;
			// A hero whose table data or prefab is missing is skipped without using a slot, so
			// partySlotIdx stays equal to the hero's position in _heroes when the list started
			// empty.
			if( heroProperty != null )
			{
				property = path + heroProperty.DataCode;
				// An equipped costume replaces the base prefab path entirely; costumeProp is also
				// handed to SetCostumeData, where null means no costume.
				costumeProp = UserInfo.Instance.GetEquipCostume(heroData.hero_table_id);
				if ( costumeProp != null )
				{
					property = path + costumeProp.CostumePrefab;
				}
				
				obj = ResourceManager.Instance.RetrieveObject<GameObject>(property);
				if( obj != null )
				{
					// 캐릭터가 처음 생성됐을때 배틀 매니저가 관리하는 캐릭터 Dictionary에 추가해줌 (계속 add해주면 기존 캐릭터와 중복되어 문제가 생김)
					if ( isCharacterSet == false )
					{
						// Only the lead hero spawns at the respawn point; bench heroes are parked
						// at (-10000, -10000, -10000) until ChangeCharacter or AllJoinBattle moves
						// them with MoveSet.
						temp = (GameObject)Instantiate(obj, resPos.gameObject.transform.localPosition, resPos.transform.rotation);
					}
					else
					{
						temp = (GameObject)Instantiate(obj, new Vector3(-10000,-10000,-10000), resPos.transform.rotation);
					}
				
					// The prefab carries no hero logic of its own, so the HeroCharacter is
					// attached here and filled from table data, inventory info and guild buffs.
					HeroCharacter comp = temp.AddComponent<HeroCharacter>();
					comp.SetHeroData( heroProperty, heroData, UserInfo.Instance.Guild_Skill.guildBuff );
					comp.CharacterAddEffect(EffectID.kPlayer_mark);// 마크 연출 
					comp.SetCostumeData(costumeProp);
					_heroes.Add(comp);
					
					// The lead starts in eWait and the bench heroes in eHide, so only one hero is
					// visible when the battle starts.
					if ( isCharacterSet == false )
					{
						CharacterManager.Instance.AddCharacter(comp);
						comp.SetDefaultState(CharacterStateType.eWait);
						isCharacterSet = true;
					}
					else
					{
						comp.SetDefaultState(CharacterStateType.eHide);
					}
					
					// Slot positions are consecutive over loaded heroes only, so a party of [id,
					// 0, id] fills slots 0 and 1.
					AdvQuestUI.Instance.SetPartyHeroSlot(comp, partySlotIdx);
					partySlotIdx++;
				}
			}
		}
		
		// 도우미 캐릭터 //
		// 도우미 캐릭터 //
		if( BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
		{
			// 도우미 오브젝트 초기화 for 테스트랑 튜토리얼
			_advFriendHero = null;
			
			// 도우미 캐릭터 추가
			AdvFriendInfo friendHeroInfo = AdvFriendListUI.Instance._friendHeroInfo;
			if ( friendHeroInfo != null)
			{
				// The friend hero is built from table ids and the friend's listed stats, not from
				// the local inventory, and its costume comes from its own costume_table_id.
				HeroTableData heroProperty = Table<HeroTableData>.GetProperty(friendHeroInfo.hero_table_id);
				if( heroProperty != null )
				{
					string dataCode = heroProperty.DataCode;
					
					// 코스튬 체크..
					CostumeTableData costumeProperty = Table<CostumeTableData>.GetProperty(friendHeroInfo.costume_table_id);
					if ( costumeProperty != null )
					{
						dataCode = costumeProperty.CostumePrefab;
					}
					
					property = path + dataCode;
					
					
					obj = ResourceManager.Instance.RetrieveObject<GameObject>(property);
					if( obj != null )
					{
						// The friend spawns at the respawn point but hidden, and it is added to
						// neither _heroes nor CharacterManager; CallFriendHero later moves it next
						// to the active hero.
						temp = (GameObject)Instantiate(obj, resPos.gameObject.transform.localPosition, transform.rotation);
				
						HeroCharacter comp = temp.AddComponent<HeroCharacter>();
						comp.SetHeroData( heroProperty, friendHeroInfo.hero_level,
										  friendHeroInfo.hero_trans_level,
										  friendHeroInfo.hero_enchant,
										  friendHeroInfo.weaponData,
										  friendHeroInfo.armorData,
										  friendHeroInfo.helmatData,
										  friendHeroInfo.shoseData,
										  friendHeroInfo.necklaceData,
										  friendHeroInfo.ringData,
										  friendHeroInfo.hero_attribute_id,
										  friendHeroInfo.skill_list,
										  friendHeroInfo.guildBuff,
										  friendHeroInfo.constellation_id,
										  friendHeroInfo.hero_table_id);
						
						
						// 도우미 설정
						comp._bAuto = true;
						comp._isFriendHero = true;
						// comp가 스킬을 자동으로 사용하는지 여부
						comp._isAutoSkill = true;
						
						// 도우미 설정
						comp._isFriendHero = true;
					
						comp.SetDefaultState(CharacterStateType.eHide);
						
						comp.CharacterAddEffect(EffectID.kFriend_mark);// 마크 연출 
						
						_advFriendHero = comp;
					}
				}
			}
		}
		// 도우미 캐릭터 //
		// 도우미 캐릭터 //
		
		SetAdventureSkillButton();
		
		// Auto flags are applied only after every hero exists, so each party member gets the
		// current mode's auto setting.
		ResetPlayAuto();
		
		AdvQuestUI.Instance.SetQuestHeroSlotActive(_heroes.Count);
		// Selects slot 0 for hero index 0 in the quest UI to match the lead that was just set up.
		AdvQuestUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx, 0);
		
		_bBattleStart = true;
	}
	
	/// <summary>
	/// Tutorial party built from table ids instead of the inventory: each hero gets level 30,
	/// enchant 5 and every nonzero skill at enchant 2, and all heroes are parented under dummy.
	/// </summary>
	public void CreateTutorialPlayerParty(GameObject dummy, int[] heroID)
	{
		_curPlayCharacterIdx = 0;
		_isFriendUse = false;
		
		int level = 30;
		int enchantLevel = 5;
		
		string path = ResourceManager.CharacterPath();
		string property = string.Empty;
		GameObject obj;
		GameObject temp;
		int[] heroIDs = heroID;
		GameObject resPos = GameObject.Find("Summon_Position_0");
		
		// The skill test mode swaps in its own spawn point and raises enchant to 10 for every
		// hero.
		if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest )
		{
			resPos = GameObject.Find("PvpTeamStartPos_2");
			enchantLevel = 10;
		}
		
		int partySlotIdx = 0;
		// The lead is picked by array position 0, not by the first loaded hero. If heroIDs[0] is 0
		// or fails to load, no hero is registered with CharacterManager and every loaded hero
		// starts hidden.
		for( int i = 0; i < heroIDs.Length; ++i )
		{
			if( heroIDs[i] == 0 ) continue;
			
			HeroInfo heroInfo = new HeroInfo();
			
			HeroTableData heroProperty = Table<HeroTableData>.GetProperty(heroIDs[i]);
			if( heroProperty != null )
			{
				property = path + heroProperty.DataCode;
				obj = ResourceManager.Instance.RetrieveObject<GameObject>(property);
				if( obj != null )
				{
					temp = (GameObject)Instantiate(obj, resPos.gameObject.transform.localPosition, resPos.transform.rotation);
					temp.transform.parent = dummy.transform;
					
					HeroCharacter comp = temp.AddComponent<HeroCharacter>();
					
					Dictionary<int, int> heroSkillEnchantInfo = new Dictionary<int, int>();
					// Dictionary.Add throws on a repeated key, so a hero table listing the same
					// skill id twice would abort building the party.
					for ( int j = 0; j < heroProperty.SkillID.Length; ++j )
					{
						if ( heroProperty.SkillID[j] != 0 )
							 heroSkillEnchantInfo.Add(heroProperty.SkillID[j], 2 );
					}
					
					heroInfo.hero_table_id = heroProperty.ID;
					heroInfo.level = level;
					heroInfo.enchant = enchantLevel;
					heroInfo.skill_enchant_list = heroSkillEnchantInfo;

					comp.SetHeroData( heroInfo.tableData, heroInfo, null );
					comp.CharacterAddEffect(EffectID.kPlayer_mark);// 마크 연출 
					_heroes.Add(comp);
					
					if ( i == 0)
					{
						CharacterManager.Instance.AddCharacter(comp);
						comp.SetDefaultState(CharacterStateType.eWait);
					}
					else
					{
						comp.SetDefaultState(CharacterStateType.eHide);
					}
					
					AdvQuestUI.Instance.SetPartyHeroSlot(comp, partySlotIdx);
					partySlotIdx++;
				}
			}
		}
		
		// Same friend-hero setup as in CreatePlayerParty, except that costumes are ignored and no
		// friend mark effect is added.
		if( BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
		{
			// 도우미 오브젝트 초기화 for 테스트랑 튜토리얼
			_advFriendHero = null;
			
			// 도우미 캐릭터 추가
			AdvFriendInfo friendHeroInfo = AdvFriendListUI.Instance._friendHeroInfo;
			if ( friendHeroInfo != null)
			{
				HeroTableData heroProperty = Table<HeroTableData>.GetProperty(friendHeroInfo.hero_table_id);
				if( heroProperty != null )
				{
					property = path + heroProperty.DataCode;
					obj = ResourceManager.Instance.RetrieveObject<GameObject>(property);
					if( obj != null )
					{
						temp = (GameObject)Instantiate(obj, resPos.gameObject.transform.localPosition, transform.rotation);
				
						HeroCharacter comp = temp.AddComponent<HeroCharacter>();
						comp.SetHeroData( heroProperty, friendHeroInfo.hero_level,
										  friendHeroInfo.hero_trans_level,
										  friendHeroInfo.hero_enchant,
										  friendHeroInfo.weaponData,
										  friendHeroInfo.armorData,
										  friendHeroInfo.helmatData,
										  friendHeroInfo.shoseData,
										  friendHeroInfo.necklaceData,
										  friendHeroInfo.ringData,
										  friendHeroInfo.hero_attribute_id,
										  friendHeroInfo.skill_list,
										  friendHeroInfo.guildBuff,
										  friendHeroInfo.constellation_id,
										  friendHeroInfo.hero_table_id);
						
						
						// 도우미 설정
						comp._bAuto = true;
						comp._isFriendHero = true;
						// comp가 스킬을 자동으로 사용하는지 여부
						comp._isAutoSkill = true;
					
						comp.SetDefaultState(CharacterStateType.eHide);
						
						_advFriendHero = comp;
					}
				}
			}
		}
		
		// Unlike CreatePlayerParty, this path does not call ResetPlayAuto, so the heroes keep the
		// auto flags HeroCharacter starts them with.
		SetAdventureSkillButton();
		
		AdvQuestUI.Instance.SetQuestHeroSlotActive(_heroes.Count);
		AdvQuestUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx, 0);
		
		_bBattleStart = true;
	}
	
	/// <summary>
	/// Town battle party taken from the first plunder party. The lead starts in eIdle instead of
	/// eWait, and the slots and skill buttons go to TownBattleUI.
	/// </summary>
	public void CreateTownBattlePlayerParty()
	{
		_curPlayCharacterIdx = 0;
		
		string path = ResourceManager.CharacterPath();
		string property = string.Empty;
		int[] partyHeroIds = HeroInven.Instance.HeroInvenData.plunder_party[0];

		GameObject obj;
		GameObject temp;
		GameObject resPos = TownPositionInfo.Instance.StartPositionObj;
		int partySlotIdx = 0;
		
		bool isCharacterSet = false;
		
		CostumeTableData costumeProp = null;
		
		for( int i = 0; i < partyHeroIds.Length; ++i )
		{
			if( partyHeroIds[i] == 0 ) continue;
			
			HeroInfo heroData = HeroInven.Instance.GetHeroInfo(partyHeroIds[i]);
			HeroTableData heroProperty = Table<HeroTableData>.GetProperty(heroData.hero_table_id);
			if( heroProperty != null )
			{
				property = path + heroProperty.DataCode;
				
				costumeProp = UserInfo.Instance.GetEquipCostume(heroData.hero_table_id);
				if ( costumeProp != null )
				{
					property = path + costumeProp.CostumePrefab;
				}
				
				obj = ResourceManager.Instance.RetrieveObject<GameObject>(property);
				if( obj != null )
				{
						// Every hero spawns at the town start position, including the hidden bench
						// heroes.
						temp = (GameObject)Instantiate(obj, resPos.gameObject.transform.localPosition, transform.rotation);
				
					HeroCharacter comp = temp.AddComponent<HeroCharacter>();
					comp.SetHeroData( heroProperty, heroData, UserInfo.Instance.Guild_Skill.guildBuff );
					comp.CharacterAddEffect(EffectID.kPlayer_mark);// 마크 연출 
					comp.SetCostumeData(costumeProp);
					_heroes.Add(comp);
					
					if ( isCharacterSet == false )
					{
						CharacterManager.Instance.AddCharacter(comp);
						comp.SetDefaultState(CharacterStateType.eIdle);
						isCharacterSet = true;
					}
					else
					{
						comp.SetDefaultState(CharacterStateType.eHide);
					}

					TownBattleUI.Instance.SetPartyHeroSlot(comp, partySlotIdx);
					partySlotIdx++;
				}
			}
		}
		
		// Skill buttons are set before the UI slot setup and ResetPlayAuto, all reading the lead
		// at index 0.
		SetTownBattleSkillButton();
		TownBattleUI.Instance.InitTownBattleHeroSlot();
		TownBattleUI.Instance.InitGuildBattleHeroSlot();
		TownBattleUI.Instance.SetHeroSlotActive(_heroes.Count);
		TownBattleUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx, 0);
		
		ResetPlayAuto();
		
		_bBattleStart = true;
	}
	
	/// <summary>
	/// Town battle version of the tutorial party: fixed level 30, enchant 5 and skill enchant 2,
	/// parented under dummy, with the lead starting in eWait.
	/// </summary>
	public void CreateTutorialTownBattlePlayerParty(GameObject dummy, int[] heroID)
	{
		_curPlayCharacterIdx = 0;
		
		string path = ResourceManager.CharacterPath();
		string property = string.Empty;
		GameObject obj;
		GameObject temp;
		int[] heroIDs = heroID;
		GameObject resPos = GameObject.Find("Summon_Position_0");
		int partySlotIdx = 0;
		
		bool isCharacterSet = false;
		
		for( int i = 0; i < heroIDs.Length; ++i )
		{
			if( heroIDs[i] == 0 ) continue;
			
			HeroTableData heroProperty = Table<HeroTableData>.GetProperty(heroIDs[i]);
			if( heroProperty != null )
			{
				property = path + heroProperty.DataCode;
				obj = ResourceManager.Instance.RetrieveObject<GameObject>(property);
				if( obj != null )
				{
					temp = (GameObject)Instantiate(obj, resPos.gameObject.transform.localPosition, transform.rotation);
					temp.transform.parent = dummy.transform;
					
					HeroCharacter comp = temp.AddComponent<HeroCharacter>();
					
					Dictionary<int, int> heroSkillEnchantInfo = new Dictionary<int, int>();
					for ( int j = 0; j < heroProperty.SkillID.Length; ++j )
					{
						if ( heroProperty.SkillID[j] != 0 )
							 heroSkillEnchantInfo.Add(heroProperty.SkillID[j], 2 );
					}
					
					HeroInfo heroInfo = new HeroInfo();
					heroInfo.hero_table_id = heroProperty.ID;
					heroInfo.level = 30;
					heroInfo.enchant = 5;
					heroInfo.skill_enchant_list = heroSkillEnchantInfo;

					comp.SetHeroData( heroInfo.tableData, heroInfo, null );
					comp.CharacterAddEffect(EffectID.kPlayer_mark);// 마크 연출 
					_heroes.Add(comp);
					
					// Unlike CreateTutorialPlayerParty, the lead here is the first hero that
					// actually loads, because isCharacterSet guards it instead of the index.
					if ( isCharacterSet == false )
					{
						CharacterManager.Instance.AddCharacter(comp);
						comp.SetDefaultState(CharacterStateType.eWait);
						isCharacterSet = true;
					}
					else
					{
						comp.SetDefaultState(CharacterStateType.eHide);
					}
					
					TownBattleUI.Instance.SetPartyHeroSlot(comp, partySlotIdx);
					partySlotIdx++;
				}
			}
		}	
		
		SetTownBattleSkillButton();
		TownBattleUI.Instance.SetHeroSlotActive(_heroes.Count);
		TownBattleUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx, 0);
		TownBattleUI.Instance.InitTownBattleHeroSlot();
		
		_bBattleStart = true;
	}
	
	
	/// <summary>
	/// Arena party built from the selected inventory party. The local player's PAUserHeroInfo is
	/// registered with PvpArenaManager under its user_uid before any hero spawns, and every hero
	/// spawns at the start zone given by startPosIndex.
	/// </summary>
	public void CreatePvpArenaPlayerParty(int startPosIndex)
	{
		_curPlayCharacterIdx = 0;
		
		string path = ResourceManager.CharacterPath();
		string property = string.Empty;
		int partyNumber = HeroInven.Instance.HeroInvenData.selectPartyNumber;
		int[] partyHeroIds = HeroInven.Instance.HeroInvenData.party[partyNumber];

		GameObject obj;
		GameObject temp;
		GameObject resPos = PvpArenaPositionInfo.Instance.StartPosition[startPosIndex];
		
		int partySlotIdx = 0;
		
		PAUserHeroInfo heroInfo = new PAUserHeroInfo();
		heroInfo.hero = HeroInven.Instance.HeroInvenData.hero;
		heroInfo.killCount = 0;
		heroInfo.user_uid = PvpArenaManager.Instance._pvpArenaReady.user_uid;
		heroInfo.nick_name = UserInfo.Instance.UserInfoData.nickname;
		// Stores the raw value of the first party entry, even when that slot is 0.
		heroInfo.play_hero_index = partyHeroIds[0];
		heroInfo.start_zone_index = PvpArenaManager.Instance._pvpArenaReady.start_zone_index;
		// Sized to the whole party and filled at the party index i, so empty or unloaded slots
		// stay null here, while the UI slot index skips them.
		heroInfo.heroCharacter = new HeroCharacter[partyHeroIds.Length];
		
		PvpArenaManager.Instance._pvpArenaUserInfo.Add(heroInfo.user_uid, heroInfo);
		
		bool isCharacterSet = false;
		
		for( int i = 0; i < partyHeroIds.Length; ++i )
		{
			if( partyHeroIds[i] == 0 ) continue;
			
			HeroInfo heroData = HeroInven.Instance.GetHeroInfo(partyHeroIds[i]);
			HeroTableData heroProperty = Table<HeroTableData>.GetProperty(heroData.hero_table_id);
			if( heroProperty != null )
			{
				property = path + heroProperty.DataCode;
				
				// 코스튬 체크..
				CostumeTableData costumeProperty = UserInfo.Instance.GetEquipCostume(heroData.hero_table_id);
				if ( costumeProperty != null )
				{
					property = path + costumeProperty.CostumePrefab;
				}
				
				obj = ResourceManager.Instance.RetrieveObject<GameObject>(property);
				if( obj != null )
				{
					
						temp = (GameObject)Instantiate(obj, resPos.gameObject.transform.localPosition, transform.rotation);
					
					HeroCharacter comp = temp.AddComponent<HeroCharacter>();
					comp.SetHeroData( heroProperty, heroData, UserInfo.Instance.Guild_Skill.guildBuff );
					// Arena heroes are flagged as PvP and tagged with the local user's uid, and
					// the nickname is shown over each one.
					comp._pvpMode = true;
					comp._pvpUID = PvpArenaManager.Instance._pvpArenaReady.user_uid;
					
					comp.CharacterAddEffect(EffectID.kPlayer_mark);// 마크 연출 
					comp.CharacterNickname(UserInfo.Instance.UserInfoData.nickname);
					comp.SetCostumeData(costumeProperty);
					
					heroInfo.heroCharacter[i] = comp;
					
					_heroes.Add(comp);
					
					// The arena lead starts in eIdle, and the others start hidden.
					if ( isCharacterSet == false )
					{
						CharacterManager.Instance.AddCharacter(comp);
						comp.SetDefaultState(CharacterStateType.eIdle);
						isCharacterSet = true;
					}
					else
					{
						comp.SetDefaultState(CharacterStateType.eHide);
					}
					PvpArenaBattleUI.Instance.SetPartyHeroSlot(comp, partySlotIdx);
					partySlotIdx++;
				}
			}
		}
		
		SetArenaSkillButton();
		PvpArenaBattleUI.Instance.SetHeroSlotActive(_heroes.Count);
		PvpArenaBattleUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx);
		
		_bBattleStart = true;
	}
	
	/// <summary>
	/// Spawns a single PvP hero from a table id at pos, with no inventory info or guild buff, and
	/// registers it with CharacterManager unconditionally.
	/// </summary>
	public void CreatePvpPlayer(Vector3 pos, int heroID)
	{
		_curPlayCharacterIdx = 0;
		
		string path = ResourceManager.CharacterPath();
		string property = string.Empty;
		GameObject obj;
		GameObject temp;
		
		int[] heroIDs = new int[]{heroID};
		GameObject resPos = GameObject.Find(Main.Instance.responePosition);
		
		bool isCharacterSet = false;
		
		// The loop runs once over a one-element array, so the else branch below is never reached,
		// and a 0 id is not skipped here.
		for( int i = 0; i < heroIDs.Length; ++i )
		{
			HeroTableData heroProperty = Table<HeroTableData>.GetProperty(heroIDs[i]);
			if( heroProperty != null )
			{
				property = path + heroProperty.DataCode;
				obj = ResourceManager.Instance.RetrieveObject<GameObject>(property);
				if( obj != null )
				{
					temp = (GameObject)Instantiate(obj, pos, new Quaternion(0, 0, 0, 0));
				
					HeroCharacter comp = temp.AddComponent<HeroCharacter>();
					comp.SetHeroData( heroProperty, null, null );
					comp.CharacterAddEffect(EffectID.kPlayer_mark);// 마크 연출 
					comp._pvpMode = true;
					_heroes.Add(comp);
					
					CharacterManager.Instance.AddCharacter(comp);
					
					if ( isCharacterSet == false )
					{
						comp.SetDefaultState(CharacterStateType.eIdle);
						isCharacterSet = true;
					}
					else
					{
						comp.SetDefaultState(CharacterStateType.eHide);
					}
				}
			}
		}
		
		// Uses the adventure skill buttons, so it needs AdvQuestUI to be present.
		SetAdventureSkillButton();
		_bBattleStart = true;
	}
	
	/// <summary>
	/// Test scene hero built from _testCharacterID with minimal stats (level 1, enchant 1, no
	/// equipment), placed at TestMain's world position.
	/// </summary>
	public void CreateTestPlayerParty()
	{
		_curPlayCharacterIdx = 0;
		
		string path = ResourceManager.CharacterPath();
		string property = string.Empty;
		GameObject obj;
		GameObject temp;
		
		int[] heroIDs = new int[]{_testCharacterID};
		GameObject resPos = TestMain.Instance.gameObject;
		
		bool isCharacterSet = false;
		
		for( int i = 0; i < heroIDs.Length; ++i )
		{
			if( heroIDs[i] == 0 ) continue;
			
			HeroTableData heroProperty = Table<HeroTableData>.GetProperty(heroIDs[i]);
			if( heroProperty != null )
			{
				property = path + heroProperty.DataCode;
				obj = ResourceManager.Instance.RetrieveObject<GameObject>(property);
				if( obj != null )
				{
					temp = (GameObject)Instantiate(obj, resPos.gameObject.transform.position, transform.rotation);
				
					HeroCharacter comp = temp.AddComponent<HeroCharacter>();
					comp.SetHeroData( heroProperty, 1, 0, 1, null, null, null, null, null, null, 0, null, null, 0, heroProperty.ID);
					_heroes.Add(comp);
					
					CharacterManager.Instance.AddCharacter(comp);
					
					if ( isCharacterSet == false )
					{
						comp.SetDefaultState(CharacterStateType.eIdle);
						isCharacterSet = true;
					}
					else
					{
						comp.SetDefaultState(CharacterStateType.eHide);
					}
				}
			}
		}
		
		_bBattleStart = true;
	}
	
	/// <summary>
	/// Returns the active hero as the base Character type, or null when the index is out of range.
	/// </summary>
	public Character GetPlayCharacter()
	{
		if ( _curPlayCharacterIdx >= _heroes.Count ) 
		{
			return null;
		}
		
		return _heroes[_curPlayCharacterIdx];
	}
	
	/// 영웅 교체를 검사 한다.
	public bool CanChangeHero()
	{
		int limitCount = 0;
		
		for ( int i = 0; i < _heroes.Count; ++i )
		{
			if ( i == _curPlayCharacterIdx )
				continue;
			
			if ( _heroes[i].IsDead == false )
			{
				if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest 
					|| BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower )
				{
					// Also returns false when the mode's UI instance is missing.
					if ( AdvQuestUI.Instance && AdvQuestUI.Instance.IsPartyHeroWaitCoolTime(i) == false &&
						 i != _curPlayCharacterIdx )
						return true;
				}
				
				if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle )
				{
					if ( TownBattleUI.Instance && TownBattleUI.Instance.IsPartyHeroWaitCoolTime(i) == false &&
						 i != _curPlayCharacterIdx )
						return true;
				}
			}
		}
		
		return false;
	}
	
		/// 자동 영웅 교체
	public void AutoChangeHero()
	{
		int heroIdx = 0;
		int limitCount = 0;
		
		while( true )
		{
			heroIdx++;
			
			if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower )
			{
				// In adventure and challenge modes the wrap goes back to 1, so slot 0 is never a
				// candidate; with three heroes the probes run 1, 2, 1 and the method returns after
				// three failures.
				if ( heroIdx >= _heroes.Count )
					heroIdx = 1;
				
				// Besides the slot's cooldown, this checks that the current hero, not the
				// candidate, is still alive.
				if ( _heroes[_curPlayCharacterIdx].IsDead == false && AdvQuestUI.Instance.IsPartySlotWaitCoolTime(heroIdx) == false )
					break;
			}
			
			if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle )
			{
				// Town battles wrap to 0 and instead skip whichever slot holds the current hero;
				// that skip uses continue and does not count toward limitCount.
				if ( heroIdx >= _heroes.Count )
					heroIdx = 0;
				
				if ( TownBattleUI.Instance._partyHeroSlot[heroIdx].HeroIdx == _curPlayCharacterIdx )
					continue;
				
				if ( _heroes[_curPlayCharacterIdx].IsDead == false && TownBattleUI.Instance.IsPartySlotWaitCoolTime(heroIdx) == false )
					break;
			}
			
			// In battle types other than the three handled above, no branch breaks, so the loop
			// simply counts to _heroes.Count and returns without swapping.
			limitCount++;
			
			if ( limitCount == _heroes.Count )
				return;
		}
			
		if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower )
		{
			// The slot found above is turned into a hero index and handed with it to the UI, which
			// performs the actual swap.
			int idx = AdvQuestUI.Instance._partyHeroSlot[heroIdx].HeroIdx;
			AdvQuestUI.Instance.ChangeHeroSlot(idx, heroIdx);
		}
		
		if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle )
		{
			int idx = TownBattleUI.Instance._partyHeroSlot[heroIdx].HeroIdx;
			TownBattleUI.Instance.ChangeHeroSlot(idx, heroIdx);
		}
	}
	
	/// <summary>
	/// Swaps control to heroIdx and returns true. It returns false when the index is out of range
	/// or the current hero's object is gone. Passing the current index removes and re-adds the same
	/// hero at its own position.
	/// </summary>
	public bool ChangeCharacter(int heroIdx)
	{
		if ( heroIdx >= 0 && heroIdx < _heroes.Count )
		{
			// Unity's overloaded null checks treat destroyed objects as null, so a destroyed
			// active hero blocks the swap.
			if ( _heroes[_curPlayCharacterIdx] != null && _heroes[_curPlayCharacterIdx].gameObject != null && _heroes[_curPlayCharacterIdx].gameObject.transform != null )
			{
				if( Instance._buffSloteDic.Count > 0 )
				{
					foreach( AdvHeroSlotBuffIcon slot in Instance._buffSloteDic.Values )
					{
						if( slot != null && slot.gameObject != null )
						{
							Destroy( slot.gameObject );
						}
					}
				}
				
				Instance._buffSloteDic = new Dictionary<string, AdvHeroSlotBuffIcon>();
				
				// The old hero's position must be read before the index changes, so that the
				// incoming hero appears where the outgoing one stood.
				Vector3 pos = _heroes[_curPlayCharacterIdx].gameObject.transform.localPosition;
			
				// Only the controlled hero stays registered with CharacterManager, so the old one
				// is removed before the new one is added.
				CharacterManager.Instance.RemoveCharacter(_heroes[_curPlayCharacterIdx]);
				
				_curPlayCharacterIdx = heroIdx;
				
				_heroes[_curPlayCharacterIdx].ChangeState(CharacterStateType.eShow);
				_heroes[_curPlayCharacterIdx].MoveSet(pos);
				
				CharacterManager.Instance.AddCharacter(_heroes[_curPlayCharacterIdx]);
				
				// Every other hero, including the one just replaced, is hidden.
				for ( int i = 0; i < _heroes.Count; ++i )
				{
					if ( i != _curPlayCharacterIdx )
						_heroes[i].ChangeState(CharacterStateType.eHide);
				}
				
				// 격전의 투기장에서는 서버로 교체된 내역을 전송해야한다. 
				if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena && PvpArenaManager.Instance._isPvpArenaStart )
				{
					// The server is told the party slot the new hero occupies, found by matching
					// inventory uids. If no uid matches, partyIndex stays 0.
					int partyNumber = HeroInven.Instance.HeroInvenData.selectPartyNumber;
					int[] partyHeroIds = HeroInven.Instance.HeroInvenData.party[partyNumber];
					
					int partyIndex = 0;
					for ( int i = 0; i < partyHeroIds.Length; ++i )
					{
						if ( _heroes[_curPlayCharacterIdx]._heroInfo.uid == partyHeroIds[i] )
						{
							partyIndex = i;
							break;
						}
					}
					PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_ChangeHero(partyIndex, (int)_heroes[_curPlayCharacterIdx]._hp,
																					 _heroes[_curPlayCharacterIdx].transform.localPosition, false);
				}
				
				// Rebuilds the skill buttons for the new active hero in whichever battle UI is
				// current.
				SetSkillButton();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Dispatches to the skill button builder for the current battle type; any other type updates
	/// no buttons.
	/// </summary>
	private void SetSkillButton()
	{
		if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
		{
			SetAdventureSkillButton();
		}
		else if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle )
		{
			SetTownBattleSkillButton();
		}
		else if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena )
		{
			SetArenaSkillButton();
		}
	}
	
	/// <summary>
	/// Clears the singleton only when this instance is the one registered, not the duplicate
	/// destroyed in Awake.
	/// </summary>
	void OnDestroy()
	{		
		if ( Instance == this )
			Instance = null;
	}
	
	bool _isFriendUse = false;
	
	/// <summary>
	/// Fills the four adventure skill buttons from the active hero. A slot past the hero's
	/// _skillCoolTime count is shown but disabled; otherwise _skillProperty[q] and
	/// _skillCoolTime[q] are read as parallel lists.
	/// </summary>
	void	SetAdventureSkillButton()
	{		
		for ( int q = 0; q < 4; ++q)
		{
			if( q >= _heroes[_curPlayCharacterIdx]._skillCoolTime.Count )
			{
				AdvQuestUI.Instance._skillButton[q].gameObject.SetActive(true);
				AdvQuestUI.Instance._skillButton[q].SetSkilBuutonDisable();
			}
			else
			{
				AdvQuestUI.Instance._skillButton[q].gameObject.SetActive(true);
				SkillInfoTableData skillInfoTableData = _heroes[_curPlayCharacterIdx]._skillProperty[q];
				AdvQuestUI.Instance._skillButton[q].SetSkillButton(skillInfoTableData, _heroes[_curPlayCharacterIdx]._skillCoolTime[q]);
			}
		}
		
		// 장신구 스킬
		if ( _heroes[_curPlayCharacterIdx]._accessorySkillProperty != null
			&& _heroes[_curPlayCharacterIdx]._accessorySkillCoolTime != null)
		{
			AdvQuestUI.Instance._accessorySkillButton.gameObject.SetActive(true);	
			AdvQuestUI.Instance._accessorySkillButton.SetSkillButton(_heroes[_curPlayCharacterIdx]._accessorySkillProperty, _heroes[_curPlayCharacterIdx]._accessorySkillCoolTime);
		}
		else
		{
			AdvQuestUI.Instance._accessorySkillButton.gameObject.SetActive(false);
		}
		// 장신구 스킬 end
		
		AdvQuestUI.Instance.RepositionSkillButton();
	}
	
	/// <summary>
	/// Town battle copy of SetAdventureSkillButton, targeting TownBattleUI.
	/// </summary>
	void	SetTownBattleSkillButton()
	{		
		for ( int q = 0; q < 4; ++q)
		{
			if( q >= _heroes[_curPlayCharacterIdx]._skillCoolTime.Count )
			{
				TownBattleUI.Instance._skillButton[q].gameObject.SetActive(true);
				TownBattleUI.Instance._skillButton[q].SetSkilBuutonDisable();
			}
			else
			{
				TownBattleUI.Instance._skillButton[q].gameObject.SetActive(true);
				SkillInfoTableData skillInfoTableData = _heroes[_curPlayCharacterIdx]._skillProperty[q];
				TownBattleUI.Instance._skillButton[q].SetSkillButton(skillInfoTableData, _heroes[_curPlayCharacterIdx]._skillCoolTime[q]);
			}
		}
		
		// 장신구 스킬
		if ( _heroes[_curPlayCharacterIdx]._accessorySkillProperty != null
			&& _heroes[_curPlayCharacterIdx]._accessorySkillCoolTime != null)
		{
			TownBattleUI.Instance._accessorySkillButton.gameObject.SetActive(true);
			TownBattleUI.Instance._accessorySkillButton.SetSkillButton(_heroes[_curPlayCharacterIdx]._accessorySkillProperty, _heroes[_curPlayCharacterIdx]._accessorySkillCoolTime);
		}
		else
		{
			TownBattleUI.Instance._accessorySkillButton.gameObject.SetActive(true);
			TownBattleUI.Instance._accessorySkillButton.SetSkilBuutonDisable();
		}
		// 장신구 스킬 end
		
		TownBattleUI.Instance.RepositionSkillButton();
	}
	
	/// <summary>
	/// Arena copy of the same button setup, targeting PvpArenaBattleUI.
	/// </summary>
	void	SetArenaSkillButton()
	{
		for ( int q = 0; q < 4; ++q)
		{
			if( q >= _heroes[_curPlayCharacterIdx]._skillCoolTime.Count )
			{
				PvpArenaBattleUI.Instance._skillButton[q].gameObject.SetActive(true);
				PvpArenaBattleUI.Instance._skillButton[q].SetSkilBuutonDisable();
			}
			else
			{
				PvpArenaBattleUI.Instance._skillButton[q].gameObject.SetActive(true);
				SkillInfoTableData skillInfoTableData = _heroes[_curPlayCharacterIdx]._skillProperty[q];
				PvpArenaBattleUI.Instance._skillButton[q].SetSkillButton(skillInfoTableData, _heroes[_curPlayCharacterIdx]._skillCoolTime[q]);
			}
		}
		
		// 장신구 스킬
		if ( _heroes[_curPlayCharacterIdx]._accessorySkillProperty != null
			&& _heroes[_curPlayCharacterIdx]._accessorySkillCoolTime != null)
		{
			PvpArenaBattleUI.Instance._accessorySkillButton.gameObject.SetActive(true);
			PvpArenaBattleUI.Instance._accessorySkillButton.SetSkillButton(_heroes[_curPlayCharacterIdx]._accessorySkillProperty, _heroes[_curPlayCharacterIdx]._accessorySkillCoolTime);
		}
		else
		{
			PvpArenaBattleUI.Instance._accessorySkillButton.gameObject.SetActive(true);
			PvpArenaBattleUI.Instance._accessorySkillButton.SetSkilBuutonDisable();
		}
		// 장신구 스킬 end
		
		PvpArenaBattleUI.Instance.RepositionSkillButton();
	}
	
	/// <summary>
	/// Brings every bench hero into the fight: each one gets the current mode's auto flag (false
	/// outside the three supported modes), is moved to the active hero's position and is shown. The
	/// active hero is left unchanged.
	/// </summary>
	public void AllJoinBattle()
	{
		for ( int i = 0; i < _heroes.Count; ++i )
		{
			if ( i != _curPlayCharacterIdx )
			{
				if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
				{
					_heroes[i]._bAuto = QuestManager.Instance.IsAuto;
				}
				else if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower )
				{
					_heroes[i]._bAuto = QuestManager.Instance.IsChallengeAuto;
				}
				else if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle )
				{
					_heroes[i]._bAuto = TownBattleManager.Instance.IsAuto;
				}
				else
				{
					_heroes[i]._bAuto = false;
				}
				
				_heroes[i].MoveSet(_heroes[_curPlayCharacterIdx].gameObject.transform.localPosition);
				_heroes[i].ChangeState( CharacterStateType.eShow );
			}
		}
	}
	
	/// <summary>
	/// Turns off both auto movement and auto skills for every party hero, so the skill test is
	/// driven by hand.
	/// </summary>
	public void SkillTestSetting()
	{
		for ( int i = 0; i < _heroes.Count; ++i )
		{
			_heroes[i]._bAuto = false;
			_heroes[i]._isAutoSkill = false;
		}
	}
	
	/// <summary>
	/// Sets each hero's auto flag from the current mode's manager. Other battle types leave _bAuto
	/// as it was, and auto skills are then realigned.
	/// </summary>
	public void ResetPlayAuto()
	{
		for ( int i = 0; i < _heroes.Count; ++i )
		{
			if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
			{
				_heroes[i]._bAuto = QuestManager.Instance.IsAuto;
			}
			else if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle )
			{
				_heroes[i]._bAuto = TownBattleManager.Instance.IsAuto;
			}
			else if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower )
			{
				_heroes[i]._bAuto = QuestManager.Instance.IsChallengeAuto;
			}
		}
		
		ResetAutoSkill();
	}
	
	/// <summary>
	/// Auto skills follow the auto-play setting only when the ready or lobby screen's auto-skill
	/// toggle is on; otherwise the heroes' _isAutoSkill flags are left untouched.
	/// </summary>
	public void ResetAutoSkill()
	{
		if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest )
		{
			if( AdvReadyUI.Instance != null && AdvReadyUI.Instance.IsAutoSkill == true )
			{
				SetAdvAutoSkill(QuestManager.Instance.IsAuto);
			}
		}
		else if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle )
		{
			if ( CastleLobbyUI.Instance)
			{
				if ( CastleLobbyUI.Instance.IsAutoSkill == true )
				{
					SetAdvAutoSkill(TownBattleManager.Instance.IsAuto);
				}
			}
		}	
	}
	
	/// <summary>
	/// A basic attack starts only from eWait, eMove or eNone, and targets the first entry of
	/// monster group 1.
	/// </summary>
	public void UseAttack()
	{
		if( _heroes[_curPlayCharacterIdx].GetStateType() == CharacterStateType.eWait || _heroes[_curPlayCharacterIdx].GetStateType() == CharacterStateType.eMove || _heroes[_curPlayCharacterIdx].GetStateType() == CharacterStateType.eNone)
		{
			_heroes[_curPlayCharacterIdx].ChangeState(CharacterStateType.eAttack);
			_heroes[_curPlayCharacterIdx]._target = (Character)CharacterManager.Instance.GetMonsterGroup (1) [0];
		}
	}
	
	/// <summary>
	/// i is the 1-based button number, so i - 1 indexes both the enabled check and _skillProperty;
	/// the animation name is "skill" followed by the table's AnimationNumber.
	/// </summary>
	public void UseSkill(int i)
	{
		if ( _heroes[_curPlayCharacterIdx].IsEnabledUseSkill(i - 1) == true )
		{
			// A stunned, dead or knocked-back hero cannot start a skill even when its cooldown
			// allows it.
			if(_heroes[_curPlayCharacterIdx]._currentState.StateType != CharacterStateType.eStun && 
			   _heroes[_curPlayCharacterIdx]._currentState.StateType != CharacterStateType.eDead && 
			   _heroes[_curPlayCharacterIdx]._currentState.StateType != CharacterStateType.eKnockBack)
			{
				// 스킬 사용
				SkillInfoTableData skillInfoTableData = _heroes[_curPlayCharacterIdx]._skillProperty[i - 1];
				string animationName = string.Format("skill{0}", skillInfoTableData.AnimationNumber);
				
				_heroes[_curPlayCharacterIdx].ChangeState(CharacterStateType.eSkill);
				
				// The cast depends on ChangeState having already installed a CharacterSkillState;
				// any other state type would throw InvalidCastException here.
				CharacterSkillState state = (CharacterSkillState)_heroes[_curPlayCharacterIdx]._currentState;
				
				state._skill = skillInfoTableData;
				
				state.SetSkillAni(animationName, i - 1);
				
				// 격전의 투기장일때,
				if ( PvpArenaManager.Instance._isPvpArenaStart )
				{
					// In an active arena match the server receives the same 0-based skill index.
					PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill((short)(i-1), null);
				}
			}	
		}
	}

	/// <summary>
	/// Uses the accessory skill under the same stun, dead and knockback checks as UseSkill; in the
	/// arena it reports the fixed skill index 5.
	/// </summary>
	public void UseSkillAccessorySkill()
	{
		if( _heroes[_curPlayCharacterIdx].IsEnabledUseAccessorySkill() == true )
		{
			if(_heroes[_curPlayCharacterIdx]._currentState.StateType != CharacterStateType.eStun && 
			   _heroes[_curPlayCharacterIdx]._currentState.StateType != CharacterStateType.eDead && 
			   _heroes[_curPlayCharacterIdx]._currentState.StateType != CharacterStateType.eKnockBack)
			{
				// 스킬 사용
				SkillInfoTableData skillInfoTableData = _heroes[_curPlayCharacterIdx]._accessorySkillProperty;
				
				_heroes[_curPlayCharacterIdx].UseAccessorySkill();
				
				// 격전의 투기장일때,
				if ( PvpArenaManager.Instance._isPvpArenaStart )
				{
					PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill(5, null);
				}
			}	
		}
	}
	
	public int GetHeroCount()
	{
		return _heroes.Count;
	}
	
	/// <summary>
	/// Returns null for any index at or past the hero count.
	/// </summary>
	public HeroCharacter GetHeorWithIdx( int idx)
	{
		if ( idx < _heroes.Count)
			return _heroes[idx];
		else 
			return null;
	}
	
	/// <summary>
	/// Returns true for an empty party, since no living hero is found.
	/// </summary>
	public bool PlayerHeroAllDead()
	{
		for ( int i = 0; i < _heroes.Count; ++i)
		{
			if ( _heroes[i].IsDead == false )
				return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Gives every party hero exp. A hero gains nothing once it reaches the level cap (MaxHeroLevel
	/// plus its trans_level), or while its current level row has IsLevelUp 0. Each level needs the
	/// next row's LevelUpExp for the hero's grade.
	/// </summary>
	public void AddExp(int exp)
	{
		for ( int i = 0; i < _heroes.Count; ++i)
		{
			int heroGradeMaxLv = Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note;
			int heroGrade = _heroes[i].Data.Grade;
			
			if( _heroes[i]._heroInfo.level < (heroGradeMaxLv + _heroes[i]._heroInfo.trans_level) )
			{
				LevelTableData currentLevelTableData = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level);
				LevelTableData nextLevelTableData = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level + 1);
				
				if ( currentLevelTableData.IsLevelUp > 0 )
				{
					_heroes[i]._heroInfo.exp += exp;
					// Example: grade 2 at level 10 with 50 exp gains 300, making 350. If level 11
					// needs 200 (LevelUpExp[1]), the hero reaches level 11 with 150 left; if level
					// 12 needs 250, the loop stops there.
					while(_heroes[i]._heroInfo.exp >= nextLevelTableData.LevelUpExp[heroGrade - 1])
					{
						_heroes[i]._heroInfo.level += 1;
						_heroes[i]._heroInfo.exp -= nextLevelTableData.LevelUpExp[heroGrade - 1];
						_heroes[i].UpdateMaxHp();
						nextLevelTableData = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level + 1);
						
						// Reaching the cap zeroes any leftover exp and ends the loop, so surplus
						// exp is discarded.
						if( _heroes[i]._heroInfo.level >= (heroGradeMaxLv + _heroes[i]._heroInfo.trans_level) )
						{
							_heroes[i]._heroInfo.exp = 0;
							
							// The level-up effect plays only on the hero under player control.
							if ( _heroes[i] == GetPlayCharacter() )
							{
								_heroes[i].CharacterAddEffectOnTop(EffectID.kLevelUp);
							}
							
							break;
						}
						
						if ( _heroes[i] == GetPlayCharacter() )
						{	
							_heroes[i].CharacterAddEffectOnTop(EffectID.kLevelUp);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// HP recovery runs after every Update of the frame.
	/// </summary>
	void LateUpdate()
	{
		UpdateHPRecover();
	}
	
	/// <summary>
	/// Restarts the local arena party. The first hero is shown, placed at the chosen start zone and
	/// registered; the rest are hidden. All heroes are revived to full HP with buffs, targets and
	/// skill cooldowns cleared.
	/// </summary>
	public void	PvpArenaPlayerReset( int startZoneIndex )
	{
		GameObject resPos = PvpArenaPositionInfo.Instance.StartPosition[startZoneIndex];
		// 격전의 투기장에서 재시작할때..		
		if( _curPlayCharacterIdx >= 0 && _curPlayCharacterIdx < _heroes.Count && _heroes[_curPlayCharacterIdx] != null )
		{
			CharacterManager.Instance.RemoveCharacter(_heroes[_curPlayCharacterIdx]);
		}
		_curPlayCharacterIdx = 0;
		
		bool isCharacterSet = false;
		for( int i = 0; i < _heroes.Count; ++i )
		{
			_heroes[i].NavAgentEnable(true);
			
			if( _heroes[i].IsDead )
			{
				// Dead heroes get a new HP bar before being revived below.
				_heroes[i].CreateHpBar();
			}
			
			if ( i == 0 )
			{
				_heroes[i].RemoveAllBuff();
				_heroes[i].ChangeState(CharacterStateType.eShow);
				_heroes[i].MoveSet( resPos.gameObject.transform.localPosition);	
				CharacterManager.Instance.AddCharacter(_heroes[i]);
			}
			else
			{
				_heroes[i].RemoveAllBuff();
				_heroes[i].ChangeState(CharacterStateType.eHide);
			}
			
			_heroes[i].IsDead = false;
			_heroes[i]._hp = _heroes[i]._maxHp;
			_heroes[i]._target = null;
			_heroes[i].ClearSkillCoolTime();
			
			// Here the slot index is the hero's list index, because _heroes already holds only the
			// loaded heroes.
			PvpArenaBattleUI.Instance.SetPartyHeroSlot(_heroes[i], i);
		}
		
		SetArenaSkillButton();
		PvpArenaBattleUI.Instance.SetHeroSlotActive(_heroes.Count);
		PvpArenaBattleUI.Instance.ResponUpdateHeroSlot();
	}
	
	/// <summary>
	/// The friend can be called once per built party; _isFriendUse is reset only by
	/// CreatePlayerParty and CreateTutorialPlayerParty. The call needs an active hero, whose
	/// position the friend takes.
	/// </summary>
	public bool CallFriendHero()
	{
		if ( _advFriendHero != null && _isFriendUse == false )
		{
			_isFriendUse = true;
			_advFriendHero.ChangeState(CharacterStateType.eShow);
			_advFriendHero.MoveSet(Instance.GetPlayCharacter().gameObject.transform.localPosition);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Unregisters and destroys the friend hero. The field keeps the reference, but Unity's
	/// overloaded null check treats it as null once the object is destroyed.
	/// </summary>
	public void RemoveFriendHero()
	{
		if ( _advFriendHero != null )
		{
			CharacterManager.Instance.RemoveCharacter(_advFriendHero);
			Destroy(_advFriendHero.gameObject);
		}
	}
	
	/// <summary>
	/// Picks the active hero's PvP target. A rank entry whose selection background is showing wins
	/// first; otherwise the nearest enemy within 100 units is found and its rank entry is
	/// highlighted.
	/// </summary>
	public void UsePvpBaseAttack()
	{
		if( GetPlayCharacter()._target == null )
		{
			// 일단, 선택된 PVP대상이 있는지를 확인한다.
			for( int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; ++i )
			{
				if( PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.gameObject.activeInHierarchy )
				{
					GetPlayCharacter()._target = CharacterManager.Instance.GetPvpCharacter(PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID);
					return;
				}
			}
			
			// 선택된 PVP대상이 없다면 거리를 검색해서 뽑아낸 다음 선택된 모습보이기..
			Character attackTarget = null;
			// Uses Unity's Object-to-bool conversion, so a missing or destroyed active hero leaves
			// attackTarget null.
			if( GetPlayCharacter() && GetPlayCharacter().IsDead == false )
			{
				attackTarget = CharacterManager.Instance.GetFindAttackTargetDistance(GetPlayCharacter(), 100.0f);
				GetPlayCharacter()._target = attackTarget;
			}
			
			// When no enemy is found, targetUID stays -1, and the loop below clears the highlight
			// on every rank entry whose uid is not -1.
			int targetUID = -1;
			if ( attackTarget != null )
			{
				targetUID = attackTarget._pvpUID;
			}
			
			for( int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; ++i )
			{
				if( targetUID == PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID )
				{
					PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = true;
					PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive(true);
				}
				else
				{
					PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = false;
					PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive(false);
				}
			}
		}
		else
		{
			// 이미 존재하는 등록된 선택대상으로 설정한다..(on_tick에서 UserUID가 갱신이 되기 때문에 매번 체크해서 대입을 해야한다.)
			for( int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; ++i )
			{
				if( PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget )
				{
					GetPlayCharacter()._target = CharacterManager.Instance.GetPvpCharacter(PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID);
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys the previous placeholders, then adds one data-only hero per selected party member.
	/// Each hero sits on a bare GameObject with no prefab and no CharacterManager registration, and
	/// is appended after whatever _heroes already holds.
	/// </summary>
	public void CreateCleanUpHeroCharacter()
	{
		DestroyCleanUpObj();
		
		int partyNumber = HeroInven.Instance.HeroInvenData.selectPartyNumber;
		int[] partyHeroIds = HeroInven.Instance.HeroInvenData.party[partyNumber];
	
		for( int i = 0; i < partyHeroIds.Length; ++i )
		{
			if( partyHeroIds[i] == 0 ) continue;
			
			HeroInfo heroData = HeroInven.Instance.GetHeroInfo(partyHeroIds[i]);
			HeroTableData heroProperty = Table<HeroTableData>.GetProperty(heroData.hero_table_id);
			if( heroProperty != null )
			{
	
				GameObject temp = new GameObject();
			
				HeroCharacter comp = temp.AddComponent<HeroCharacter>();
				// The component is disabled so Unity does not run its Update callbacks on these
				// placeholders.
				comp.enabled = false;
				
				comp.SetCleanUpHeroData( heroProperty, heroData, UserInfo.Instance.Guild_Skill.guildBuff);
				
				_heroes.Add(comp);
				cleanUpObj.Add(temp);		
			}
		}
	}
	
	/// <summary>
	/// Same leveling walk as AddExp, without max HP updates or effects. A hero below the cap has
	/// its new level and exp written back to the inventory entry with the same uid, and every
	/// matching entry is updated.
	/// </summary>
	public void AddExpCleanUpResult(int exp)
	{
		for ( int i = 0; i < _heroes.Count; ++i)
		{
			int heroGradeMaxLv = Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note;
			int heroGrade = _heroes[i].Data.Grade;
			
			if( _heroes[i]._heroInfo.level < (heroGradeMaxLv + _heroes[i]._heroInfo.trans_level) )
			{
				LevelTableData currentLevelTableData = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level);
				LevelTableData nextLevelTableData = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level + 1);
				
				if ( currentLevelTableData.IsLevelUp > 0 )
				{
					_heroes[i]._heroInfo.exp += exp;
					while(_heroes[i]._heroInfo.exp >= nextLevelTableData.LevelUpExp[heroGrade - 1])
					{
						_heroes[i]._heroInfo.level += 1;
						_heroes[i]._heroInfo.exp -= nextLevelTableData.LevelUpExp[heroGrade - 1];
						nextLevelTableData = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level + 1);
						
						if( _heroes[i]._heroInfo.level >= (heroGradeMaxLv + _heroes[i]._heroInfo.trans_level) )
						{
							_heroes[i]._heroInfo.exp = 0;
							break;
						}
					}
				}
				
				for ( int j = 0; j < HeroInven.Instance.HeroInvenData.hero.Length; ++j)
				{
				    if( HeroInven.Instance.HeroInvenData.hero[j].uid == _heroes[i]._heroInfo.uid )
				    {
				        HeroInven.Instance.HeroInvenData.hero[j].level = _heroes[i]._heroInfo.level;
				        HeroInven.Instance.HeroInvenData.hero[j].exp = _heroes[i]._heroInfo.exp;
				    }
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys each placeholder GameObject; the list itself keeps its entries afterwards.
	/// </summary>
	public void DestroyCleanUpObj()
	{
		if( cleanUpObj != null )
		{
			for( int i = 0; i < cleanUpObj.Count; ++i )
			{
				if( cleanUpObj != null )
				{
					Destroy(cleanUpObj[i]);
				}
			}
		}
	}
}
