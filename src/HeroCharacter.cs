/*
 * Builds and runs a player-side hero in battle on top of Character. A SetHeroData overload fills
 * base stats from a HeroTableData row and gathers equipment, consumables, guild, constellation and
 * leader bonuses. It then calls UpdateMaxHp, SetSkill and SetSetItem in that order. One overload
 * reads hero state from HeroInfo and scene UI, and the other takes every value as a parameter.
 * GetAttackPoint, GetDefencePoint and UpdateMaxHp share one shape: a level-table base scaled by
 * two table factors, by enchant and by summed rate bonuses, plus flat bonuses, with
 * kMaxAngularSpeed as the common divisor. Each frame Update drives SkillAI, which fires at most
 * one regular skill whose trigger holds and may also fire the accessory skill.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HeroCharacter : Character
{
	public const int		kHeroMaxLevel		= 30;
	
    private int 			_heroTableID 		= -1;
	
	/// <summary>
	/// Table row stored by the setup methods and exposed through Data; the stat formulas read Grade
	/// and the factor columns from it, so they need a setup call first.
	/// </summary>
	private HeroTableData	_data				= null;
	public HeroInfo			_heroInfo			= null;		
	/// <summary>
	/// Maps skill ID to grade. SetSkill swaps in keys by matching SkillGroup, and GetSkillGrade
	/// reads the values; filled from HeroInfo.skill_enchant_list or the skill_list parameter.
	/// </summary>
	public Dictionary<int, int> _skill_list		= null;		
	
	public SecureFloat		_lastHPRecoverTime;		
	
	/// <summary>
	/// Per-slot trigger counter seeded from each skill's BeginSkillNo in SetSkill and indexed by
	/// SetSkill's loop index; SkillAI only considers a slot whose value is above zero or exactly
	/// -1.
	/// </summary>
	private int[]			_skillUseCount		= new int[4]{0,0,0,0};
	/// <summary>
	/// Copied from HeroInfo by the HeroInfo-based setup paths; the parameter-based SetHeroData
	/// leaves both as they were.
	/// </summary>
	public SecureInt 		_saveLevel			= new SecureInt();
	public SecureInt 		_saveExp			= new SecureInt();	
	
	private int				kAttackRateLimitMin 	= 0;		
    private int				kDefenceRateLimitMin	= 0;		
	
	/// <summary>
	/// Guild percentages set by SetGuildBuff and added into the attack, defence and max HP rate
	/// sums before those sums are divided by kMaxAngularSpeed.
	/// </summary>
	private int				_guildBuff_AttackRate	= 0;		
	private int				_guildBuff_DefenceRate	= 0;		
	private int				_guildBuff_HPRate		= 0;		
	
	private CostumeTableData _costumeData			= null;		
	
	private List<int>		_useActiveSkill = new List<int>();
	
    public HeroTableData Data
    {
        get { return _data; }
    }
	
	public override void Awake()
    {
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Returns round(base * enchant multiplier * attackPercent + attackPlus). attackPlus and
	/// attackRateMag each add the skill's option for this HitCount to buff, item, costume,
	/// constellation and leader values; the guild percentage only joins the rate sum.
	/// </summary>
	public override float GetAttackPoint(SkillInfoTableData skill, int HitCount)
	{
		float attackPercent = 1.0f;
        float attackRate    = (float)_attack;                           
		float enchantRate   = (float)_enchantRate;                             
		
		
		float attackPlus = skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_PLUS, HitCount);
		attackPlus += GetBuffOptionPoint(OptionTypeEnum.kATTACK_PLUS);
		attackPlus += GetItemOptionPoint(OptionTypeEnum.kATTACK_PLUS);
		attackPlus += GetCostumeOption(OptionTypeEnum.kATTACK_PLUS);
		if (_constellationBuff != null)
		{
			attackPlus += GetConstellationBuff(OptionTypeEnum.kATTACK_PLUS);
		}
		if (leaderSkill != null)
		{
			attackPlus += GetLeaderSkillOptionPoint(OptionTypeEnum.kATTACK_PLUS);
		}
		
		
		float attackRateMag = skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_RATE, HitCount);
		attackRateMag += GetBuffOptionPoint(OptionTypeEnum.kATTACK_RATE);
		attackRateMag += GetItemOptionPoint(OptionTypeEnum.kATTACK_RATE);
		attackRateMag += GetCostumeOption(OptionTypeEnum.kATTACK_RATE);
		if (_constellationBuff != null)
		{
			attackRateMag += GetConstellationBuff(OptionTypeEnum.kATTACK_RATE);
		}
		
		if (leaderSkill != null)
		{
			attackRateMag += CharacterManager.Instance.GetLeaderSkillOptionPoint(OptionTypeEnum.kATTACK_RATE);
		}
		
		
		attackRateMag += (float)_guildBuff_AttackRate;
		
        // Turns the rate sum into a multiplier around 1: a sum of zero gives 1.0 and a sum equal
        // to kMaxAngularSpeed gives 2.0. A sum at or below minus kMaxAngularSpeed would give zero
        // or less, so it is floored to 0.01 to keep attack positive.
        attackPercent = 1.0f + attackRateMag / kMaxAngularSpeed;
		if (attackPercent <= 0)
		{
			attackPercent = 0.01f;
		}
		
		
		LevelTableData levelTable = LevelTable.GetPropertyFromLevel((int)_level);
		// HeroAttackList is indexed by grade from zero, so Grade 1 reads element 0; _level picks
		// the LevelTable row.
		int HeroAttackValue = levelTable.HeroAttackList[Data.Grade - 1];

		
		// The inner round fixes the level-table base before enchant and rates apply; if both
		// attack factors equal kMaxAngularSpeed, the base is HeroAttackValue unchanged. attackPlus
		// is added after every multiplier, so it is never scaled.
		float result = (float)System.Math.Round(System.Math.Round((double)((HeroAttackValue * (Data.AttackFactor_1 / kMaxAngularSpeed) * (Data.AttackFactor_2 / kMaxAngularSpeed)))) * (1.0f + ((float)_enchant * enchantRate / kMaxAngularSpeed)) * attackPercent + attackPlus);
		return result;
	}

	/// <summary>
	/// Same shape as GetAttackPoint without a skill contribution. Buff, item, costume,
	/// constellation and leader values feed both a flat sum and a rate sum, the guild defence
	/// percentage joins the rate, and the rate multiplier is floored at 0.01.
	/// </summary>
	public override float GetDefencePoint()
	{
		float attackPoint = (float)_defence;
		float enchantRate   = (float)_enchantRate;
		float defencePlus = 0;
		float defenceRate = 0;
		
		
		defencePlus = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
		defenceRate = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_RATE);

		
		defencePlus += GetItemOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
		defencePlus += GetCostumeOption(OptionTypeEnum.kDEFENCE_PLUS);
		if (_constellationBuff != null)
		{
			defencePlus += GetConstellationBuff(OptionTypeEnum.kDEFENCE_PLUS);
		}
		if (leaderSkill != null)
		{
			defencePlus += GetLeaderSkillOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
		}
		
		
		defenceRate += GetItemOptionPoint(OptionTypeEnum.kDEFENCE_RATE);
		defenceRate += GetCostumeOption(OptionTypeEnum.kDEFENCE_RATE);
		if (_constellationBuff != null)
		{
			defenceRate += GetConstellationBuff(OptionTypeEnum.kDEFENCE_RATE);
		}
		if (leaderSkill != null)
		{
			defenceRate += GetLeaderSkillOptionPoint(OptionTypeEnum.kDEFENCE_RATE);
		}
		
		
		defenceRate += (float)_guildBuff_DefenceRate;
		defenceRate = 1.0f + defenceRate / kMaxAngularSpeed;				
		if (defenceRate <= 0)
		{
			defenceRate = 0.01f;
		}
		
		
		LevelTableData levelTable = LevelTable.GetPropertyFromLevel((int)_level);
		int HeroDefenceValue = levelTable.HeroDefenceList[Data.Grade - 1];
		
		
		// The flat defencePlus is added last, outside the enchant and rate multipliers.
		float result = (float)System.Math.Round(System.Math.Round((double)((HeroDefenceValue * (Data.DefenceFactor_1 / kMaxAngularSpeed) * (Data.DefenceFactor_2 / kMaxAngularSpeed)))) * (1.0f + ((float)_enchant * enchantRate / kMaxAngularSpeed)) * defenceRate + defencePlus);
		return result;
	}
	
	
	/// <summary>
	/// Recomputes _maxHp from the level table, HP factors, enchant and summed HP bonuses, applies a
	/// PvP mode scale, and refills _hp to the new maximum, so any call also restores full health.
	/// SetHeroData calls it only after buffs, items and leader skill are in place, because it reads
	/// all of them.
	/// </summary>
	public override void UpdateMaxHp()
	{
		float hpValue = _data.HP;
		float enchantRate   = (float)_enchantRate;
		
		float hpPlus = 0;
		float hpRate = 0;
		
		
		hpPlus = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
		
		hpRate = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_RATE);

		
		hpPlus += GetItemOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
		hpPlus += GetCostumeOption(OptionTypeEnum.kMAX_HP_PLUS);
		// The flat HP constellation bonus is gated on _constellationBuff, like every other
		// constellation lookup.
		if (_constellationBuff != null)
		{
			hpPlus += GetConstellationBuff(OptionTypeEnum.kMAX_HP_PLUS);
		}
		if (leaderSkill != null)
		{
			hpPlus += GetLeaderSkillOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
		}
		
		
		hpRate += GetItemOptionPoint(OptionTypeEnum.kMAX_HP_RATE);
		hpRate += GetCostumeOption(OptionTypeEnum.kMAX_HP_RATE);
		if (_constellationBuff != null)
		{
			hpRate += GetConstellationBuff(OptionTypeEnum.kMAX_HP_RATE);
		}
		if (leaderSkill != null)
		{
			hpRate += GetLeaderSkillOptionPoint(OptionTypeEnum.kMAX_HP_RATE);
		}
		
		
		// The guild HP percentage joins the rate sum, which the formula below applies directly as
		// (1 + hpRate / kMaxAngularSpeed).
		hpRate += (float)_guildBuff_HPRate;
		
		
		LevelTableData levelTable = LevelTable.GetPropertyFromLevel((int)_level);

		int HeroHPValue = levelTable.HeroHPList[Data.Grade - 1];

		
		// The outer round runs before the int cast, so a raw 1234.6 becomes 1235 rather than 1234.
		_maxHp = (int)System.Math.Round(System.Math.Round((double)(HeroHPValue * (Data.HPFactor_1 / kMaxAngularSpeed) * (Data.HPFactor_2 / kMaxAngularSpeed))) * (1.0f + ((float)_enchant * enchantRate / kMaxAngularSpeed)) * (1 + (hpRate / kMaxAngularSpeed)) + hpPlus);
		
		
		// In team PvP and arena, HP is scaled by a global-table Note over kMaxAngularSpeed; a Note
		// equal to kMaxAngularSpeed leaves HP unchanged, and the int cast here truncates.
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
		{
			_maxHp = (int)(_maxHp * Table<GlobalTableData>.GetProperty("TeamMatchHPRate").Note / kMaxAngularSpeed);
		}
		else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
		{
			_maxHp = (int)(_maxHp * Table<GlobalTableData>.GetProperty("PvpArenaHPRate").Note / kMaxAngularSpeed);
		}
		

		_hp = _maxHp;
	}

	/// <summary>
	/// Fills _skillProperty and _skillCoolTime. Base attacks come from the two BaseAttackID
	/// entries, and the first one's UseDistance becomes the attack range. Each of the SkillCount
	/// slots takes the player's ordered skill if present, else the table default, then swaps in any
	/// _skill_list skill sharing its SkillGroup. Does nothing when _skill_list is null.
	/// </summary>
	void SetSkill()
	{
		if (_skill_list == null)
		{
			return;
		}
		
		for (int i = 0; i < 2; i++)
		{
			_baseAttackSkillProproperty[i] = Table<SkillInfoTableData>.GetProperty(_data.BaseAttackID[i]);
		}
		
		if (_baseAttackSkillProproperty[0] != null)
		{
			_attackRange = _baseAttackSkillProproperty[0].UseDistance;
		}
		
		if (_data.SkillCount > 0)
		{
			SkillOrderList orderlist = HeroInven.Instance.HeroSkillList.GetSkillOrderList(_heroTableID);
			for (int i = 0; i < _data.SkillCount; i++)
			{
				SkillInfoTableData skillData = null;
				
				if (orderlist != null && orderlist.Count > i)
				{
					// Order entries are looked up by 1-based position, so slot i reads index i+1.
					SkillOrderInfo skillOrder = orderlist.GetSkillInfoFromIdx(i+1);
					if(skillOrder != null)
					{
						skillData = Table<SkillInfoTableData>.GetProperty(skillOrder.skill_id);
					}
				}
				
				if(skillData == null)
				{
					skillData = Table<SkillInfoTableData>.GetProperty(_data.SkillID[i]);
				}

				
				if (skillData != null)
				{
					// The first _skill_list entry with a matching SkillGroup wins, in the
					// dictionary's enumeration order.
					foreach(KeyValuePair<int, int> skillinfo in _skill_list)
					{
						SkillInfoTableData _skill = Table<SkillInfoTableData>.GetProperty(skillinfo.Key);
						
						if (_skill != null && _skill.SkillGroup.Equals(skillData.SkillGroup))
						{
							skillData = _skill;
							break;
						}
					}
				}
				
				if (skillData != null)
				{
					_skillProperty.Add(skillData);
					_skillUseCount[i] = skillData.BeginSkillNo;				
					
					// Each kept skill gets its own SkillCoolTime component on this GameObject;
					// CoolTime is divided by 100, so a table value of 250 is passed as 2.5.
					// _skillCoolTime stays parallel to _skillProperty because both are appended
					// together.
					SkillCoolTime coolTime = gameObject.AddComponent<SkillCoolTime>();
					coolTime.SetCoolTime(skillData.CoolTime / 100.0f);
					
					_skillCoolTime.Add(coolTime);
				}
			}
		}
	}
	
	
	void PreLoadEffectSound()
	{
		
	}
	

	/// <summary>
	/// Sets up an owned hero from its table row and HeroInfo. It also pulls equipped gear from
	/// EquipInven by hero uid and, outside the scenario tutorial, the consumables chosen on the
	/// current mode's ready UI. Returns with nothing changed when heroData is null.
	/// </summary>
	public void SetHeroData(HeroTableData heroData, HeroInfo heroInfo, GuildBuff[] guildBuff)
	{
		if (heroData == null)
		{
			return;
		}
		
		tableID = heroData.ID;
		
		
		// DataCode is the part of the GameObject name before the first underscore, so Hero01_Clone
		// gives Hero01; a name without underscores is used whole.
		string[] dataCodeArr = gameObject.name.Split('_');
		if (dataCodeArr != null)
		{
			DataCode = dataCodeArr[0];
		}
		else
		{
			DataCode = gameObject.name;
		}
		

		_isEnemy = false;
		_data = heroData;
		_heroInfo = heroInfo;
		
		_heroTableID = _data.ID;
		_isHero = true;
		_attack = heroData.Attack;
		_defence = heroData.Defence;
		_hp = heroData.HP;
		_maxHp = heroData.HP;
		_runSpeed = heroData.RunSpeed;
		_dashSpeed = heroData.DashSpeed;
		_baseAttackRate = heroData.BaseAttackRate;
		_dashDistance = heroData.DashDistance;
		_enchantRate = heroData.EnchantRate;		
		_sightDistance = 5.0f;
		_moveActive = true;
		_randomDamageRate = heroData.RandomDamageRate;
		
		_level = heroInfo.level;
		_transLevel = heroInfo.trans_level;
		_enchant = heroInfo.enchant;
		
		_baseCriticalDamage = heroData.CriticalDamage;
		_baseCriticalRate = heroData.CriticalRate;
		
		_hPRecover = heroData.HPRecover;
		_recoverTime = (heroData.RecoverTime / 100f);
		
		_radius = (heroData.ColliderSize / 100f);
		_damageSound = _data.DamageSound;

		_fxScale = _data.FxScale / kMaxAngularSpeed;
		_totalDamage = 0;
		
		// heroInfo.attribute_id is read as an equip item ID: zero means attribute 0, otherwise the
		// item's AttributeID is used. If the item row is missing, _attributeID keeps whatever
		// value it already had.
		if(heroInfo.attribute_id == 0)
		{
			_attributeID = 0;			
		}
		else
		{
			
			EquipItemTableData attributeData = Table<EquipItemTableData>.GetProperty(heroInfo.attribute_id);
			if (attributeData != null)
			{
				_attributeID = attributeData.AttributeID;
			}
		}
 		_attributeTableData = Table<AttributeTableData>.GetProperty(_attributeID);
		_lastHPRecoverTime = 0;
		
		LevelTableData levelTable = LevelTable.GetPropertyFromLevel((int)_level);
		_attackGrade = levelTable.AttackGrade;
		
		_itemEnchantList.Clear();
		
		
		// Gear is matched by equip_hero_uid against this hero's uid and appended to
		// _equipItemList.
		if (EquipInven.Instance != null && EquipInven.Instance.InfoLists != null && heroInfo != null)
		{
			foreach (KeyValuePair<int, EquipInfo> equipPair in EquipInven.Instance.InfoLists)
			{
				
				if (equipPair.Value != null)
				{
					
					if (equipPair.Value.equip_hero_uid.Equals(heroInfo.uid))
					{
						
						_equipItemList.Add(equipPair.Value);
					}
				}
			}
		}
		
		
		
		ItemInfo itemInfo = null;
		
		if (!ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
		{
			int[] selectArr = null;
			
			if(BattleManager.Instance)
			{
				switch(BattleManager.Instance.GetCurrentBattleType())
				{
				case BattleTypeEnum.kAdvQuest:
					// Only non-zero entries of the UI's selected portions are kept, so empty slots
					// are dropped before the ItemInven lookup.
					if (AdvReadyUI.Instance) selectArr = Array.FindAll(AdvReadyUI.Instance.GetSelectPortion(), (int portion)=>{ return portion != 0; });
					break;
				case BattleTypeEnum.kPvpArena:
					if (HeroUIStatePvpArena.Instance) selectArr = Array.FindAll(HeroUIStatePvpArena.Instance.GetSelectPortion(), (int portion)=>{ return portion != 0; });
					break;
				case BattleTypeEnum.kPvpTeam:
					if (HeroUIStatePvpTeam.Instance) selectArr = Array.FindAll(HeroUIStatePvpTeam.Instance.GetSelectPortion(), (int portion)=>{ return portion != 0; });
					break;
				case BattleTypeEnum.kTownBattle:
					if (HeroUIStateTownBattle.Instance) selectArr = Array.FindAll(HeroUIStateTownBattle.Instance.GetSelectPortion(), (int portion)=>{ return portion != 0; });
					break;
				}
			}
			
			if (selectArr != null)
			{
				for (int i = 0; i < selectArr.Length; i++)
				{
					itemInfo = null;
					if (ItemInven.Instance.GetItemInfo(selectArr[i], out itemInfo))
					{
						_itemList.Add(itemInfo);
					}
				}
				
				// Consumable gold and exp rates go to QuestManager only in adventure quests and
				// only when positive, so a zero rate leaves the quest's existing rate alone.
				if(BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
				{
					float _costItemOption_goldRate = GetItemOptionPoint(OptionTypeEnum.kMONEY_RATE) / kMaxAngularSpeed;
					float _costItemOption_expRate = GetItemOptionPoint(OptionTypeEnum.kEXP_RATE) / kMaxAngularSpeed;
					
					if (_costItemOption_goldRate > 0)
					{
						QuestManager.Instance.SetGoldRate(_costItemOption_goldRate);
					}
					
					if (_costItemOption_expRate > 0)
					{
						QuestManager.Instance.SetExpRate(_costItemOption_expRate);
					}
				}
			}
		}
		
		
		AddAniClip("attack1");
		AddAniClip("attack2");
		
		// Attack-speed items scale both basic attack clips: a rate sum equal to kMaxAngularSpeed
		// plays them at double speed. Clips missing from the Animation component are skipped.
		float item_AttackSpeedRate = GetItemOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
		
		if (animation["attack1"] != null)
		{
			animation["attack1"].speed = 1.0f + item_AttackSpeedRate;
		}
		if (animation["attack2"] != null)
		{
			animation["attack2"].speed = 1.0f + item_AttackSpeedRate;
		}
		
		
		SetGuildBuff(guildBuff);
		
		
		SetConstellationBuff(UserInfo.Instance.UserInfoData.constellationID);
		
		// The leader skill comes from whichever hero HeroInven reports as leader, which need not
		// be this hero.
		if(HeroInven.Instance.GetLeaderHero() != null)
		{
			leaderSkill = Table<SkillInfoTableData>.GetProperty(HeroInven.Instance.GetLeaderHero().tableData.LeaderSkillID);
		}
		
		// Placed after guild, constellation, leader skill and item setup because the HP formula
		// reads all of them.
		UpdateMaxHp();
		
		_skill_list = _heroInfo.skill_enchant_list;
		SetSkill();
		
		_saveLevel = heroInfo.level;
		_saveExp = heroInfo.exp;
		
		PreLoadEffectSound();
		SetSetItem();
	}
	
	
	/// <summary>
	/// Sets up a hero from explicit values instead of HeroInfo: six gear slots, attribute, skill
	/// grades, guild buffs, constellation and leader hero ID. Unlike the HeroInfo path, it reads
	/// sight distance from the table, sets no HP recovery or saved level and exp, and loads no
	/// consumables.
	/// </summary>
	public void SetHeroData(HeroTableData heroData, int level, int transLevel, int enchant, EquipInfo weaponData, EquipInfo armorData, EquipInfo helmatData, EquipInfo shoseData, EquipInfo necklaceData, EquipInfo ringData, int attributeID, Dictionary<int, int> skill_list, GuildBuff[] guildBuff, int constellationID, int leader_id)
	{
		if (heroData == null)
		{
			return;
		}
		
		
		tableID = heroData.ID;
		
		
		string[] dataCodeArr = gameObject.name.Split('_');
		if (dataCodeArr != null)
		{
			DataCode = dataCodeArr[0];
		}
		else
		{
			DataCode = gameObject.name;
		}
		

		_isEnemy = false;
		_data = heroData;
		
		_heroTableID = _data.ID;
		_isHero = true;
		_attack = heroData.Attack;
		_defence = heroData.Defence;
		_hp = heroData.HP;
		_maxHp = heroData.HP;
		_runSpeed = heroData.RunSpeed;
		_dashSpeed = heroData.DashSpeed;
		_baseAttackRate = heroData.BaseAttackRate;
		_dashDistance = heroData.DashDistance;
		_enchantRate = heroData.EnchantRate;		
		_sightDistance = heroData.SightDistance;
		_moveActive = true;
		_randomDamageRate = heroData.RandomDamageRate;
		
		_level = level;
		_transLevel = transLevel;
		_enchant = enchant;
		
		_baseCriticalDamage = heroData.CriticalDamage;
		_baseCriticalRate = heroData.CriticalRate;

		_radius = (heroData.ColliderSize / 100f);
		_damageSound = _data.DamageSound;
		_fxScale = _data.FxScale / kMaxAngularSpeed;
		
		
		// A positive attributeID is tried first as an AttributeTableData ID, then as an equip item
		// ID whose AttributeID is used; if neither row exists, it falls back to attribute 0. Zero
		// or negative IDs are looked up as given.
		_attributeID = attributeID;
		if (attributeID > 0)
		{
			
			_attributeTableData = Table<AttributeTableData>.GetProperty(_attributeID);
			
			if (_attributeTableData == null)
			{
				EquipItemTableData attributeItemTableData = Table<EquipItemTableData>.GetProperty(_attributeID);
				if (attributeItemTableData != null) _attributeTableData = Table<AttributeTableData>.GetProperty(attributeItemTableData.AttributeID);				
				else
				{
					
					_attributeID = 0;
					_attributeTableData = Table<AttributeTableData>.GetProperty(_attributeID);
				}
			}
		}
		else
		{
			_attributeTableData = Table<AttributeTableData>.GetProperty(_attributeID);
		}
		
		LevelTableData levelTable = LevelTable.GetPropertyFromLevel((int)_level);
		_attackGrade = levelTable.AttackGrade;
		
		// The gear list is rebuilt from scratch, and a slot is kept only when both the info and
		// its tableData exist.
		_equipItemList = new List<EquipInfo>();
		if (weaponData != null && weaponData.tableData != null)_equipItemList.Add(weaponData);		
		if (armorData != null && armorData.tableData != null)_equipItemList.Add(armorData);		
		if (helmatData != null && helmatData.tableData != null)_equipItemList.Add(helmatData);		
		if (shoseData != null && shoseData.tableData != null)_equipItemList.Add(shoseData);		
		if (necklaceData != null && necklaceData.tableData != null)_equipItemList.Add(necklaceData);		
		if (ringData != null && ringData.tableData != null)_equipItemList.Add(ringData);
		
		
		AddAniClip("attack1");
		AddAniClip("attack2");
		
		float item_AttackSpeedRate = GetItemOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
		
		if (animation["attack1"] != null)
		{
			animation["attack1"].speed = 1.0f + item_AttackSpeedRate;
		}
		if (animation["attack2"] != null)
		{
			animation["attack2"].speed = 1.0f + item_AttackSpeedRate;
		}
		
		
		SetGuildBuff(guildBuff);
		
		
		SetConstellationBuff(constellationID);
		
		// leader_id is a hero table ID; a value of zero or below, or a missing row, leaves
		// leaderSkill as it was.
		if (leader_id > 0)
		{
			HeroTableData _leaderData = Table<HeroTableData>.GetProperty(leader_id);
			
			if (_leaderData != null)
			{
				leaderSkill = Table<SkillInfoTableData>.GetProperty(_leaderData.LeaderSkillID);
			}
		}
		
		UpdateMaxHp();
		
		_skill_list = skill_list;
		SetSkill();
		
		PreLoadEffectSound();
		SetSetItem();
	}	
	
	
	/// <summary>
	/// Matches each guild buff by option type to one of three percentages. Values are assigned, not
	/// added, so of two buffs with the same type the later one in the array wins. Entries with null
	/// Data are skipped, and a null array changes nothing.
	/// </summary>
	private void SetGuildBuff(GuildBuff[] guildBuff)
	{
		if (guildBuff != null)
		{
			for (int i = 0; i < guildBuff.Length; i++)
			{
				if (guildBuff[i].Data != null)
				{
					switch (guildBuff[i].Data.OptionType)
					{
					case OptionTypeEnum.kGUILD_ATTACK_RATE:
						_guildBuff_AttackRate = guildBuff[i].persent;
						break;
					case OptionTypeEnum.kGUILD_DEFENCE_RATE:
						_guildBuff_DefenceRate = guildBuff[i].persent;
						break;
					case OptionTypeEnum.kGUILD_MAX_HP_RATE:
						_guildBuff_HPRate = guildBuff[i].persent;
						break;
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Builds setOptionDic from equipped gear: counts pieces per Set_ID, then for each set adds
	/// every tier whose WearNo is at most that count. With 4 pieces and tiers needing 2, 4 and 6,
	/// the first two tiers apply. Same-type options from different sets are summed. With no
	/// equipment, setOptionDic is not replaced.
	/// </summary>
	private void SetSetItem()
	{
		int equipCount = 0;

		if (_equipItemList.Count > 0)
		{
			EquipItemSetTableData equipSetTable = null;			
			Dictionary<int, int> setItemCountDic = new Dictionary<int, int>();
			
			for (int i = 0; i < _equipItemList.Count; i++)
			{
				if (_equipItemList[i].tableData != null)
				{
					if (!setItemCountDic.ContainsKey(_equipItemList[i].tableData.Set_ID))
					{
						setItemCountDic.Add(_equipItemList[i].tableData.Set_ID, 1);
					}
					else
					{
						setItemCountDic[_equipItemList[i].tableData.Set_ID]++;
					}
				}
			}
			
			if (setItemCountDic != null)
			{
				setOptionDic = new Dictionary<OptionTypeEnum, int>();				
				foreach (KeyValuePair<int, int> countDic in setItemCountDic)
				{
					equipSetTable = Table<EquipItemSetTableData>.GetProperty(countDic.Key);
					
					if (equipSetTable != null)
					{
						if (countDic.Value >= equipSetTable.Set_Opt1_WearNo)
						{
							
							if (!setOptionDic.ContainsKey(equipSetTable.Set_Opt1_Type))
							{
								setOptionDic.Add(equipSetTable.Set_Opt1_Type, equipSetTable.Set_Opt1_State);
							}
							else
							{
								setOptionDic[equipSetTable.Set_Opt1_Type] += equipSetTable.Set_Opt1_State;
							}
						}
						
						if (countDic.Value >= equipSetTable.Set_Opt2_WearNo)
						{
							
							if (!setOptionDic.ContainsKey(equipSetTable.Set_Opt2_Type))
							{
								setOptionDic.Add(equipSetTable.Set_Opt2_Type, equipSetTable.Set_Opt2_State);
							}
							else
							{
								setOptionDic[equipSetTable.Set_Opt2_Type] += equipSetTable.Set_Opt2_State;
							}
						}
						
						if (countDic.Value >= equipSetTable.Set_Opt3_WearNo)
						{
							
							if (!setOptionDic.ContainsKey(equipSetTable.Set_Opt3_Type))
							{
								setOptionDic.Add(equipSetTable.Set_Opt3_Type, equipSetTable.Set_Opt3_State);
							}
							else
							{
								setOptionDic[equipSetTable.Set_Opt3_Type] += equipSetTable.Set_Opt3_State;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Switches into the skill state and hands it slot i's skill with animation name
	/// skill{AnimationNumber}, so AnimationNumber 2 plays skill2. The cast relies on
	/// ChangeState(eSkill) having left a CharacterSkillState in _currentState. Silence blocks the
	/// call.
	/// </summary>
	void HeroAutoSkillUse(int i)
	{
		if (IsBuffOption(OptionTypeEnum.kSILENCE))
		{
			return;
		}
		
		ChangeState(CharacterStateType.eSkill);
		CharacterSkillState state = (CharacterSkillState)_currentState;
		
		state._skill = _skillProperty[i];
		string skillAni = string.Format("skill{0}", state._skill.AnimationNumber);
		
		state.SetSkillAni(skillAni, i);
	}
	

	/// <summary>
	/// Runs from Update when auto-skill is on. In adventure quests and challenge tower it stops
	/// once every monster in the current step is dead, dropping any skill state to idle. Otherwise
	/// it fires at most one regular skill per call, the first in slot order whose UseAutoSkill
	/// succeeds, and then checks the accessory skill either way.
	/// </summary>
	void SkillAI()
	{
		if (IsBuffOption(OptionTypeEnum.kSILENCE))
		{
			return;
		}
		
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
		{
			if (CharacterManager.Instance.AllDeadCurrentStepMonster())
			{
				if (_currentState.StateType == CharacterStateType.eSkill)
				{
					ChangeState(CharacterStateType.eIdle);
				}
				
				return;
			}
		}
		
		for (int i=0; i<_skillProperty.Count; ++i)
		{
			if (_skillUseCount[i] > 0 || _skillUseCount[i] == -1)
			{
				if (IsEnabledUseSkill(i) == true)
				{
					SkillInfoTableData skill = _skillProperty[i];
					
					
					if (UseAutoSkill(skill, i)) break;
				}
			}
		}
		
		
		if (_accessorySkillProperty != null && _accessorySkillCoolTime != null)
		{
			if (IsEnabledUseAccessorySkill() == true)
			{
				UseAccessorySkillAI(_accessorySkillProperty);
			}
		}
	}
	
	/// <summary>
	/// Applies UseAutoSkill's rate, distance, aggro-time and own-HP triggers to the accessory
	/// skill; the team-based HP and debuff checks are not included.
	/// </summary>
	void UseAccessorySkillAI(SkillInfoTableData skill)
	{
		if (_target != null)
		{
			
			if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kActiveRate)
			{
				// Range on ints excludes its upper bound, so the roll is 1 to 9999; a
				// BeginSkillNote of 2500 fires on about a quarter of calls.
				if (UnityEngine.Random.Range(1, 10000) <= skill.BeginSkillNote)
				{
					UseAccessorySkill();
					return;
				}
			}
			else if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kAttackDistanceOut)
			{
				// BeginSkillNote is a distance times 100, so 350 means 3.5 units between local
				// positions.
				float distance = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
				if (distance >= (skill.BeginSkillNote / 100f))
				{
					UseAccessorySkill();
					return;
				}
			}
			else if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kAttackDistanceIn)
			{
				float distance = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
				if (distance <= (skill.BeginSkillNote / 100f))				{
					UseAccessorySkill();
					return;
				}
			}
			else if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kAgroTime)
			{
				// Fires once real time since _agroStartTime reaches BeginSkillNote / 100 seconds,
				// so 500 waits 5 seconds.
				if (Time.realtimeSinceStartup - _agroStartTime >= (skill.BeginSkillNote / 100f))
				{
					UseAccessorySkill();
					return;
				}
			}
		}
		
		if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kHitPoint)
		{
			// Compares the hero's own HP fraction with BeginSkillNote / kMaxAngularSpeed, and runs
			// even without a target.
			if ((float)_hp / (float)_maxHp <= (skill.BeginSkillNote / kMaxAngularSpeed))
			{
				UseAccessorySkill();
				return;
			}
		}
	}
	
	
	/// <summary>
	/// Starts the skill and returns true when its begin condition holds for slot skillNo. Rate,
	/// distance and aggro triggers need _target. HP and debuff triggers do not, and can also look
	/// at allies through the player, PvP team or boss raid managers.
	/// </summary>
	bool UseAutoSkill(SkillInfoTableData skill, int skillNo)		
	{
		if (_target != null)
		{
			
			if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kActiveRate)
			{
				
				if (UnityEngine.Random.Range(1, 10000) <= skill.BeginSkillNote)
				{
					
					HeroAutoSkillUse(skillNo);
					return true;
				}
			}
			
			else if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kAttackDistanceOut)
			{
				float distance = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
				
				if (distance >= (skill.BeginSkillNote / 100f))
				{
					
					HeroAutoSkillUse(skillNo);
					return true;
				}
			}
			
			else if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kAttackDistanceIn)
			{
				float distance = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
				
				if (distance <= (skill.BeginSkillNote / 100f))
				{
					
					HeroAutoSkillUse(skillNo);
					return true;
				}
			}
			
			else if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kAgroTime)
			{
				if (Time.realtimeSinceStartup - _agroStartTime >= (skill.BeginSkillNote / 100f))
				{
					
					HeroAutoSkillUse(skillNo);
					return true;
				}
			}
		}
		
		if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kHitPoint)
		{
			
			if ((float)_hp / (float)_maxHp <= (skill.BeginSkillNote / kMaxAngularSpeed))
			{
				HeroAutoSkillUse(skillNo);
				return true;
			}
			
			
			// A friend hero on the player's side also heals on the played character's HP fraction.
			// Other heroes ask the team PvP manager about their own side, or the boss raid manager
			// about the player party.
			if (_isFriendHero)
			{
				if (_isEnemy == false)
				{					
					Character character = PlayerManager.Instance.GetPlayCharacter();
					if (character != null && (float)character._hp / (float)character._maxHp <= (skill.BeginSkillNote / kMaxAngularSpeed))
					{
						HeroAutoSkillUse(skillNo);
						return true;
					}
				}
			}
			else
			{
				if (BattleManager.Instance != null)
				{
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam && PvpTeamManager.Instance != null)
					{
						if (_isEnemy)
						{
							if (PvpTeamManager.Instance.IsEnemmyPartyHealNeed(skill.BeginSkillNote / kMaxAngularSpeed))
							{
								HeroAutoSkillUse(skillNo);
								return true;
							}
						}
						else
						{
							if (PvpTeamManager.Instance.IsPlayerPartyHealNeed(skill.BeginSkillNote / kMaxAngularSpeed))
							{
								HeroAutoSkillUse(skillNo);
								return true;
							}
						}
					}
					else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid && BossRaidManager.Instance != null)
					{
						if (_isEnemy == false)
						{
							if (BossRaidManager.Instance.IsPlayerPartyHealNeed(skill.BeginSkillNote / kMaxAngularSpeed))
							{
								HeroAutoSkillUse(skillNo);
								return true;
							}
						}
					}
				}
			}
		}
		
		else if (skill.BeginSkillType == HeroBeginSkillTypeEnum.kCheckTeamDebuff)
		{
			
			// Fires when this hero carries any debuff, otherwise when the mode's manager reports a
			// debuff in the party; in boss raid only player-side heroes run that check.
			if (IsBuffKind(SkillOptionKind.kDeBuff))
			{
				HeroAutoSkillUse(skillNo);
				return true;
			}
			
			
			if (BattleManager.Instance != null)
			{
				if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam && PvpTeamManager.Instance != null)
				{
					if (PvpTeamManager.Instance.IsCheckPartyDebuff(_isEnemy))
					{
						HeroAutoSkillUse(skillNo);
						return true;
					}
				}
				else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid && BossRaidManager.Instance != null)
				{
					if (_isEnemy == false)
					{
						if (BossRaidManager.Instance.IsCheckPartyDebuff())
						{
							HeroAutoSkillUse(skillNo);
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// After the base update, runs skill AI unless the hero is hidden. It also keeps a friend hero
	/// near the player by calling MoveSet toward the player's position once the gap exceeds 30
	/// units.
	/// </summary>
	public override void Update()
	{
		base.Update();
		
		if (_currentState == null)
		{
			return;
		}
		
		if (_isAutoSkill)
		{
			if (_currentState.StateType != CharacterStateType.eHide)
			{
				SkillAI();
			}
		}
		
		
		if (_isFriendHero)
		{
			if(gameObject.activeSelf && PlayerManager.Instance.GetPlayCharacter() && 
				Vector3.Distance(PlayerManager.Instance.GetPlayCharacter().gameObject.transform.localPosition, gameObject.transform.localPosition) > 30f)
			{				
				MoveSet(PlayerManager.Instance.GetPlayCharacter().gameObject.transform.localPosition);
			}
		}
	}
	
	public int GetSkillGrade(int baseSkillID) 
	{
		int _skillGrade = 0;
		// TryGetValue sets the out value to 0 when baseSkillID is absent, so unknown skills report
		// grade 0.
		_skill_list.TryGetValue(baseSkillID, out _skillGrade);
		return _skillGrade;
	}
	
	/// <summary>
	/// Resets base stats, level, enchant, HP recovery and saved level and exp from the table row
	/// and HeroInfo. It touches no gear, buffs, skills, attribute or animation, and does not call
	/// UpdateMaxHp, so _maxHp is left at the raw table HP.
	/// </summary>
	public void SetCleanUpHeroData(HeroTableData heroData, HeroInfo heroInfo, GuildBuff[] guildBuff)
	{
		if (heroData == null)
		{
			return;
		}
		
		_isEnemy = false;
		_data = heroData;
		_heroInfo = heroInfo;
		
		_heroTableID = _data.ID;
		_isHero = true;
		_attack = heroData.Attack;
		_defence = heroData.Defence;
		_hp = heroData.HP;
		_maxHp = heroData.HP;
		_runSpeed = heroData.RunSpeed;
		_dashSpeed = heroData.DashSpeed;
		_baseAttackRate = heroData.BaseAttackRate;
		_dashDistance = heroData.DashDistance;
		_enchantRate = heroData.EnchantRate;
		_sightDistance = 5.0f;
		_moveActive = true;
		_randomDamageRate = heroData.RandomDamageRate;
		
		_level = heroInfo.level;
		_transLevel = heroInfo.trans_level;
		_enchant = heroInfo.enchant;
		
		_baseCriticalDamage = heroData.CriticalDamage;
		_baseCriticalRate = heroData.CriticalRate;
		
		_hPRecover = heroData.HPRecover;
		_recoverTime = (heroData.RecoverTime / 100f);
		
		_radius = (heroData.ColliderSize / 100f);
		_damageSound = _data.DamageSound;
		
		_fxScale = _data.FxScale / kMaxAngularSpeed;
		
		_saveLevel = heroInfo.level;
		_saveExp = heroInfo.exp;
	}
}
