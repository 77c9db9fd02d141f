using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One hero's state plus derived attack, defence and HP; bonuses are read from inventory, user and
/// constellation singletons on every access.
/// </summary>
public class HeroInfo
{
	/// <summary>
	/// Keyed by skill ID with grade as value; key 0 is never kept.
	/// </summary>
	private Dictionary<int, int>	_skill_enchant_list;				// < 스킬 ID, 강화 등급>

	public int					costume_id;

	public long					create_time;
	public DateTime				delete_time;

	// 파티
	private int[]				_partyData = new int[HeroEnum.MAX_ADV_TEAM];
	/// <summary>
	/// One slot per expedition team; a value above 0 means the hero is in that team.
	/// </summary>
	public int[] partyData
	{
		get { return _partyData; }
		set { _partyData = value; }
	}

	/// <summary>
	/// 마을 오브젝트 seq ID
	/// </summary>
	private int					_town_object_seq;					
	public int town_object_seq
	{
		get { return _town_object_seq; }
		set { _town_object_seq = value; }
	}

	/// <summary>
	/// The _guild_dispatch_seq.
	/// </summary>
	private int					_guild_dispatch_seq;				
	public int guild_dispatch_seq
	{
		get { return _guild_dispatch_seq; }
		set { _guild_dispatch_seq = value; }
	}

	private SecureInt			_enchant_exp	= new SecureInt();	
	private HeroTableData		_heroTableData;
	public HeroTableData tableData
	{
		get { return _heroTableData; }
	}


	private HeroEvolutionTableData	_evolutionTableData;
	public HeroEvolutionTableData EvolutionData
	{
		get { return _evolutionTableData; }
	}

	#region 잠금 (2018.03.16)
	public int	is_lock;						/// 값으로 변경 후 게임에서 사용하는 경우 바로 교체
	/// <summary>
	/// Any nonzero is_lock reads as locked; writing stores exactly 1 or 0.
	/// </summary>
	public bool isLock
	{
		get { return Convert.ToBoolean(is_lock); }
		set { is_lock = (value) ? 1 : 0; }
	}
	#endregion 잠금 (2018.03.16)

	#region 파티
	/// <summary>
	/// 파티 정보 초기화
	/// </summary>
	public void PartyClear()
	{
		for (int i = 0; i < _partyData.Length; i++)
		{
			_partyData[i] = 0;
		}
	}
	/// <summary>
	/// 파티 정보 입력하기
	/// </summary>
	/// <param name="party"></param>
	/// <param name="member"></param>
	public void PartySet(int party, int member)
	{
		// party is 1-based here, so party 1 fills slot 0; party 0 or a negative member is ignored.
		if (0 >= party || 0 > member) return;

		_partyData[party - 1] = member;
	}
	/// <summary>
	/// 원정대에 소속된 유저인지 여부, 인덱스가 0이면 미참여 
	/// </summary>
	/// <returns></returns>
	public bool IsPartyMember()
	{
		if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null)
		{
			// Slots holding 0 are empty and never count as a match.
			return Array.Exists(HeroInven.Instance.HeroInvenData.SelectPartyMembers,
				data => { return (data > 0 && data == _uid); });
		}
		return false;
	}
	/// <summary>
	/// 해당 원정대에 참여여부
	/// </summary>
	/// <param name="party"></param>
	/// <returns></returns>
	public bool IsPartyMember(int party)
	{
		// Unlike PartySet, party is a 0-based slot index here.
		if (0 <= party && 0 < _partyData[party])
			return true;

		return false;
	}

	/// <summary>
	/// 해당 원정대에서 대표 팀원인지 여부
	/// </summary>
	/// <returns>파티원중 0번 인덱스의 uid가 자신의 uid하고 동일하면 리더</returns>
	public bool IsPartyLeader(int party)
	{
		bool result = false;
		if( HeroInven.Instance != null && 0 <= party && party < HeroEnum.MAX_ADV_TEAM && 0 < _partyData[party])
		{
			// The first uid in a party row is its leader.
			int uid = HeroInven.Instance.HeroInvenData.party[party][0];
			if(0 < uid && uid == _uid)
			{
				result = true;
			}
		}
		return result;
	}
	#endregion 파티

	#region 팀
	/// <summary>
	/// 성주의 팀에 해당 영웅이 포함돼있는지 여부
	/// </summary>
	public bool IsTeamMember
	{
		get
		{
			bool isTeamMember = false;
			if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null)
			{
				for (int i = 0; i < HeroInven.Instance.HeroInvenData.party.Length; i++)
				{
					// True if the uid appears in any party row, not only the selected one.
					if (Array.Exists(HeroInven.Instance.HeroInvenData.party[i], data => { return data == _uid; }))
					{
						isTeamMember = true;
						break;
					}
				}
			}
			return isTeamMember;
		}
	}

	/// <summary>
	/// pvp를 위한 팀에 해당영웅이 포함되어 있는지 여부
	/// </summary>
	public bool IsPvpTeamMember
	{
		get
		{
			bool isPvpTeamMember = false;
			if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null &&
				HeroInven.Instance.HeroInvenData.teamBattle_party != null)
			{
				isPvpTeamMember = Array.Exists(HeroInven.Instance.HeroInvenData.teamBattle_party,
					data => { return data == _uid; });
			}
			return isPvpTeamMember;
		}
	}
	#endregion 팀

	/// <summary>
	/// enchant_exp.
	/// </summary>
	public int enchant_exp
	{
		get { return _enchant_exp; }
		set
		{
			_enchant_exp = value;
		}
	}

	private int						_setItemID;							
	public int SetItemID
	{ 
		get
		{
			return _setItemID; 
		}
		set
		{
			// Zero or negative IDs are all stored as 0, meaning no set.
			if ( value > 0  )
			{
				_setItemID = value; 
			}
			else
			{
				_setItemID = 0; 
			}
		}
	} 
	
	public int MaxLevel
	{
		get
		{
			// 값이 필요한 곳에서 30이라는 숫자가 있을때 여기로만 수정하도록 한다.
			return 30 + trans_level;
		}
	}

	public int EnchantNeedExp
	{
		get
		{
			int result = 0;
			if( Table<HeroEnchantEXPInfoTableData>.DataList != null && tableData != null )
			{
				// 영웅 강화시 필요한 경험치에 대한 것이다.
				HeroEnchantEXPInfoTableData enchantExpTableData = Table<HeroEnchantEXPInfoTableData>.TableList.Find(
					data => { return (data.HeroGrade == tableData.Grade && data.MaterialType == tableData.MaterialType); } );
				// Gives 0 when tables are not loaded, no row matches grade and material, or
				// enchant is past the last step.
				if(enchantExpTableData != null && enchant < enchantExpTableData.EnchantSetps_EXP.Length )
				{
					result = enchantExpTableData.EnchantSetps_EXP[enchant];
				}
			}
			return result;
		}
	}

	public float EnchantPercnet
	{
		get
		{
			float percent = 0.0f;
			// Gives 0 with no enchant exp or for grade 10 and up, e.g. 150 of 300 needed exp gives
			// 0.5.
			if(0 < _enchant_exp && tableData.Grade < 10 )
			{
				HeroEnchantLevelInfoTableData enchantLevelTableData = Table<HeroEnchantLevelInfoTableData>.TableList.Find(
					data => { return (data.HeroGrade == tableData.Grade && data.EnchantStep == enchant); } );
				if(enchantLevelTableData != null)
				{
					percent = (float)enchant_exp / enchantLevelTableData.EnchantNeedEXP;
				}
			}
			return percent;
		}
	}
	
	public float ExpPercent
	{
		get
		{
			float percent = 0.0f;
			// Gives 0 at max level, since no next level applies.
			if( 0 < _exp && level < HeroEnum.MAX_HERO_LEVEL)
			{
				LevelTableData nextLevelTableData = Table<LevelTableData>.TableList.Find(
					data => { return (data.Level == level + 1); } );
				
				if(nextLevelTableData != null)
				{
					// LevelUpExp is indexed by grade minus 1, so grade 1 reads index 0.
					percent = (float)_exp / nextLevelTableData.LevelUpExp[tableData.Grade - 1];
				}
			}
			return percent;
		}
	}
	
	#region 영웅이 착용한 장비에 대한 인챈트 합산 2016.12.12
	/// <summary>
	/// 영웅이 착용한 장비에 대한 인챈트 합산
	/// </summary>
	private Dictionary<OptionTypeEnum, int>		_heroEquipOptionMap;
	
	/// <summary>
	/// Call after equipment changes; the stat formulas only read this cached map.
	/// </summary>
	public void UpdateEquipItemInfos()
	{
		if (_heroEquipOptionMap != null)
		{
			_heroEquipOptionMap.Clear();
			_heroEquipOptionMap = null;
		}
		
		// Cached per hero uid, so uid must be set first.
		_heroEquipOptionMap = EquipInven.Instance.GetHeroEquipOptionMap(_uid);
	}

	/// <summary>
	/// The _equip info dictionary의 null 값 확인 및 clear
	/// </summary>
	public void ClearEquipItemInfos()
	{
		if(_heroEquipOptionMap != null)
		{
			_heroEquipOptionMap.Clear();
		}
	}


	/// <summary>
	/// Returns null if nothing applies, else [divisor, total]; the total sums equipment, costume,
	/// constellation and leader skill in that order.
	/// </summary>
	public int[] GetEquipOptionValue(OptionTypeEnum optionType)
	{
		int[] value = null;
		if(OptionTypeEnum.kNONE_OPTION != optionType && _heroEquipOptionMap != null && 0 < _heroEquipOptionMap.Count && _heroEquipOptionMap.ContainsKey(optionType) )
		{
			OptionTableData optionTableData = OptionTable.GetPropertyFromOptionType(optionType);
			if(optionTableData != null)
			{
				value = new int[2];
				value[0] = optionTableData.Divide_1;
				// Equipment sets the starting total; later sources only add to it.
				value[1] = _heroEquipOptionMap[optionType]; 
			}
		}
		
		// 전설유물 효과(성주 작위수당)을 활성화 하였을 경우, 각 영웅별의 착용된 복장의 능력치의 총 합산한 값을 전차해 준다...
		CostumeTableData equipCostume = UserInfo.Instance.GetEquipCostume(hero_table_id);
		if(null != equipCostume)
		{
			for(int i = 0; i < equipCostume.AttributeData.Length; ++i)
			{
				if(true == equipCostume.AttributeData[i].OptionType.Equals(optionType))
				{
					if(null == value)
						value = new int[2];
					
					// A matching costume attribute replaces the divisor taken from equipment.
					value[0] = equipCostume.AttributeData[i].Divide_1;
					value[1] += equipCostume.AtrributeStat[i];
				}
			}
		}
		
		// 2016.12.27
		// 별자리 스킬에 적용 가능한 옵션타입들에 대하여 
		// 별자리 스킬에서 지정된 옵션타입의 값과 비교해서 NULL일때 별자리 스킬의 값을 셋팅해 준다.
		if (ConstellationUI.Instance != null)
		{
			int constellationValue	=	(int)ConstellationUI.Instance.GetConstellationBuff(optionType);
			if (constellationValue > 0)
			{
				if (null == value)
				{
					value = new int[2];
					// The divisor comes from the option table only when no earlier source created
					// the array.
					OptionTableData optionTableData = OptionTable.GetPropertyFromOptionType(optionType);
					value[0] = optionTableData.Divide_1;
				}
				value[1] += constellationValue;
			}
		}
		
		// 2016.04.25 만약 리더의 스킬의 옵션 타입들중에 Null 값 인 경우 리더스킬의 옵션의 타입들 값을 셋팅해준다.
		SkillInfoTableData leaderSkill = HeroInven.Instance.GetLeaderSkill();
		if( null != leaderSkill )
		{
			for( int i = 0; i < leaderSkill.OptionList.Length; ++i )
			{
				// 2016.05.30 skill option 툴에서 그룹 1에 속하는 값은, 무조건 skill_effect::get(0, 0) 이 된다.
				// 무조건 skill_effect:get(0, 0) 이므로 기준 값 참조없이, 0번째 배열의 인덱스 0번의 값과 0번째 배열에 속하는 인덱스 0번째 있는, option값을 그대로 활용하면된다.
				
				// 각 영웅의 장비/복장의 주요효과별 값 합산과 비교해 본다
				if( true == leaderSkill.OptionList[i].option_Type.Equals(optionType) )
				{
					// 각 영웅의 장비/복장의 주요효과별 값 합산과 일치하면 스킬 값을 적용해 준다.
					int value_skill = leaderSkill.OptionList[i].optionNoteList[0];
					if( 0 < value_skill )
					{
						if(null == value)
						{
							value = new int[2];
							OptionTableData optionTableData = OptionTable.GetPropertyFromOptionType(optionType);
							value[0] = optionTableData.Divide_1;
						}
						value[1] += value_skill;
					}
					// Only the first matching leader option counts here, while the stat formulas
					// add every match.
					break;
				}
			}
		}

		return value;
	}

	public int Attack
	{
		get
		{
			return (AttackFormula(level, enchant, false));
		}
	}

	/// <summary>
	/// With isTableDataOnly true, only table values count and every bonus is skipped.
	/// </summary>
	public int AttackFormula(int level, int enchant, bool isTableDataOnly)
	{
		SecureInt				sec_attack = 0;				// 비밀값.
		if(tableData != null)
		{
			int attackPoint			= 0;
			int attackRate			= 0;

			LevelTableData levelTableData = LevelTable.GetPropertyFromLevel(level);
			// Per-level stat lists are indexed by grade minus 1.
			int BaseValue = levelTableData.HeroAttackList[tableData.Grade - 1];

			if(isTableDataOnly == false)
			{
				if(_heroEquipOptionMap != null && 0 < _heroEquipOptionMap.Count)
				{
					if (_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kATTACK_PLUS))
						attackPoint = _heroEquipOptionMap[OptionTypeEnum.kATTACK_PLUS];
	
					if(_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kATTACK_RATE))
						attackRate = _heroEquipOptionMap[OptionTypeEnum.kATTACK_RATE];
				}

                if (ConstellationUI.Instance != null)
					attackPoint += (int)Math.Round(ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kATTACK_PLUS));

                if (ConstellationUI.Instance != null)
					attackRate += (int)Math.Round(ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kATTACK_RATE));

				// 해당 영웅의 복장이 장착되있다면 해당 인덱스의 복장 타입을 가져온다 2016.12.29
				CostumeTableData equipCostume = UserInfo.Instance.GetEquipCostume(hero_table_id);
				if(null != equipCostume)
				{
					attackPoint += equipCostume.GetOptionPointWithType(OptionTypeEnum.kATTACK_PLUS);
					attackRate += equipCostume.GetOptionPointWithType(OptionTypeEnum.kATTACK_RATE);
				}
				
				// 길드 정보가 없으면 하지 않도록 수정.	2020.09.18
				if(false == string.IsNullOrEmpty( UserInfo.Instance.UserInfoData.guild_id ) &&
					UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
				{
					for (int i=0; i< UserInfo.Instance.Guild_Skill.guildBuff.Length; ++i)
					{
						//기본 공격.
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_ATTACK_PLUS)
							attackPoint += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
						//공격력 %.
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_ATTACK_RATE)
							attackRate += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
					}
				}
				
				// 2016.04.25 만약 리더의 스킬의 옵션 타입들중에 Null 값 인 경우 리더스킬의 옵션의 타입들 값을 셋팅해준다.
				SkillInfoTableData leaderSkill = HeroInven.Instance.GetLeaderSkill();
				if( null != leaderSkill )
				{
					for( int i = 0; i < leaderSkill.OptionList.Length; ++i )
					{
						// 2016.05.30 skill option 툴에서 그룹 1에 속하는 값은, 무조건 skill_effect::get(0, 0) 이 된다.
						// 무조건 skill_effect:get(0, 0) 이므로 기준 값 참조없이, 0번째 배열의 인덱스 0번의 값과 0번째 배열에 속하는 인덱스 0번째 있는, option값을 그대로 활용하면된다.
						
						// 각 영웅의 장비/복장의 주요효과별 값 합산과 비교해 본다
						if( true == leaderSkill.OptionList[i].option_Type.Equals(OptionTypeEnum.kATTACK_PLUS) )
						{
							// 각 영웅의 장비/복장의 주요효과별 값 합산과 일치하면 스킬 값을 적용해 준다.
							attackPoint += leaderSkill.OptionList[i].optionNoteList[0];
						}
						if( true == leaderSkill.OptionList[i].option_Type.Equals(OptionTypeEnum.kATTACK_RATE) )
						{
							// 각 영웅의 장비/복장의 주요효과별 값 합산과 일치하면 스킬 값을 적용해 준다.
							attackRate += leaderSkill.OptionList[i].optionNoteList[0];
						}
					}
				}
			}


			// Factors and rates are in 1/10000. E.g. base 1000 with both factors 10000 gives 1000
			// (rounded); enchant 2 at EnchantRate 500 gives 1100; rate 1000 gives 1210; plus 50
			// points gives 1260.
			sec_attack = (int)Math.Round( Math.Round( (BaseValue * (tableData.AttackFactor_1 / 10000f)) * (tableData.AttackFactor_2 / 10000f )) * (1 + enchant * tableData.EnchantRate / 10000f) *
				( 1.0f + ( attackRate / 10000f )) + attackPoint );
		}
		return sec_attack;
	}
	
	public int Defense
	{
		get
		{
			return (DefenseFormula(level, enchant, false));
		}
	}
	
	/// <summary>
	/// Same pipeline as AttackFormula with defence tables and options.
	/// </summary>
	public int DefenseFormula(int level, int enchant, bool isTableDataOnly)
	{
		SecureInt				sec_defense = 0;				// 비밀값.
		if(tableData != null)
		{
			
			int defensePoint		= 0;
			int defenseRate			= 0;
			
			LevelTableData levelTableData = LevelTable.GetPropertyFromLevel(level);
			int BaseValue = levelTableData.HeroDefenceList[tableData.Grade - 1];

			if(isTableDataOnly == false)
			{
				if(_heroEquipOptionMap != null && 0 < _heroEquipOptionMap.Count)
				{
					if (_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kDEFENCE_PLUS))
						defensePoint = _heroEquipOptionMap[OptionTypeEnum.kDEFENCE_PLUS];
				
					
					if(_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kDEFENCE_RATE))
						defenseRate = _heroEquipOptionMap[OptionTypeEnum.kDEFENCE_RATE];
				}

                if (ConstellationUI.Instance != null)
					defensePoint += (int)Math.Round(ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kDEFENCE_PLUS));

                if (ConstellationUI.Instance != null)
					defenseRate += (int)Math.Round(ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kDEFENCE_RATE));

				// 해당 영웅의 복장이 장착되있다면 해당 인덱스의 복장 타입을 가져온다 2016.12.29
				CostumeTableData equipCostume = UserInfo.Instance.GetEquipCostume(hero_table_id);
				if(null != equipCostume)
				{
					defensePoint += equipCostume.GetOptionPointWithType(OptionTypeEnum.kDEFENCE_PLUS);
					defenseRate += equipCostume.GetOptionPointWithType(OptionTypeEnum.kDEFENCE_RATE);
				}

				// 길드 정보가 없으면 하지 않도록 수정.	2020.09.18
				if(false == string.IsNullOrEmpty( UserInfo.Instance.UserInfoData.guild_id ) &&
					UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
				{
					for (int i=0; i< UserInfo.Instance.Guild_Skill.guildBuff.Length; ++i)
					{
						//기본 방어.
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_DEFENCE_PLUS)
							defensePoint += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
						//방어력 %.
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_DEFENCE_RATE)
							defenseRate += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
					}
				}
				
				// 2016.04.25 만약 리더의 스킬의 옵션 타입들중에 Null 값 인 경우 리더스킬의 옵션의 타입들 값을 셋팅해준다.
				SkillInfoTableData leaderSkill = HeroInven.Instance.GetLeaderSkill();
				if( null != leaderSkill )
				{
					for( int i = 0; i < leaderSkill.OptionList.Length; ++i )
					{
						// 2016.05.30 skill option 툴에서 그룹 1에 속하는 값은, 무조건 skill_effect::get(0, 0) 이 된다.
						// 무조건 skill_effect:get(0, 0) 이므로 기준 값 참조없이, 0번째 배열의 인덱스 0번의 값과 0번째 배열에 속하는 인덱스 0번째 있는, option값을 그대로 활용하면된다.
						
						// 각 영웅의 장비/복장의 주요효과별 값 합산과 비교해 본다
						if( true == leaderSkill.OptionList[i].option_Type.Equals(OptionTypeEnum.kDEFENCE_PLUS) )
						{
							// 각 영웅의 장비/복장의 주요효과별 값 합산과 일치하면 스킬 값을 적용해 준다.
							defensePoint += leaderSkill.OptionList[i].optionNoteList[0];
						}
						if( true == leaderSkill.OptionList[i].option_Type.Equals(OptionTypeEnum.kDEFENCE_RATE) )
						{
							// 각 영웅의 장비/복장의 주요효과별 값 합산과 일치하면 스킬 값을 적용해 준다.
							defenseRate += leaderSkill.OptionList[i].optionNoteList[0];
						}

					}
				}
			}

			// The inner round applies to the base times factors before enchant and rate scaling,
			// so moving it changes results.
			sec_defense = (int)Math.Round( Math.Round( (BaseValue * (tableData.DefenceFactor_1 / 10000f)) * (tableData.DefenceFactor_2 / 10000f )) * (1 + enchant * tableData.EnchantRate / 10000f) *
				( 1.0f + ( defenseRate / 10000f )) + defensePoint );
		}
		return sec_defense;
	}
	
	public int HP
	{
		get
		{
			return (HPFormula(level, enchant, false));
		}
	}
	
	/// <summary>
	/// Same pipeline as AttackFormula with HP tables and options.
	/// </summary>
	public int HPFormula(int level, int enchant, bool isTableDataOnly)
	{
		SecureInt				sec_hp = 0;					// 비밀값.
		if(tableData != null)
		{
			
			int hpPoint				= 0;
			int hpRate				= 0;

			LevelTableData levelTableData = LevelTable.GetPropertyFromLevel(level);
			int BaseValue = levelTableData.HeroHPList[tableData.Grade - 1];
			
			if(isTableDataOnly == false)
			{
				if(_heroEquipOptionMap != null && 0 < _heroEquipOptionMap.Count)
				{
					if (_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kMAX_HP_PLUS))
						hpPoint = _heroEquipOptionMap[OptionTypeEnum.kMAX_HP_PLUS];
	
					if(_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kMAX_HP_RATE))
						hpRate = _heroEquipOptionMap[OptionTypeEnum.kMAX_HP_RATE];
				}

                if (ConstellationUI.Instance != null)
					hpPoint += (int)Math.Round(ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kMAX_HP_PLUS));

                if (ConstellationUI.Instance != null)
					hpRate += (int)Math.Round(ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kMAX_HP_RATE));

				// 해당 영웅의 복장이 장착되있다면 해당 인덱스의 복장 타입을 가져온다 2016.12.29
				CostumeTableData equipCostume = UserInfo.Instance.GetEquipCostume(hero_table_id);
				if(null != equipCostume)
				{
					hpPoint += equipCostume.GetOptionPointWithType(OptionTypeEnum.kMAX_HP_PLUS);
					hpRate += equipCostume.GetOptionPointWithType(OptionTypeEnum.kMAX_HP_RATE);
				}
				
				// 길드 정보가 없으면 하지 않도록 수정.	2020.09.18
				if(false == string.IsNullOrEmpty( UserInfo.Instance.UserInfoData.guild_id ) &&
					UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
				{
					for (int i=0; i< UserInfo.Instance.Guild_Skill.guildBuff.Length; ++i)
					{
						//기본 HP.
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_MAX_HP_PLUS)
							hpPoint += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
						//HP %.
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_MAX_HP_RATE)
							hpRate += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
					}
				}
				
				// 2016.04.25 만약 리더의 스킬의 옵션 타입들중에 Null 값 인 경우 리더스킬의 옵션의 타입들 값을 셋팅해준다.
				SkillInfoTableData leaderSkill = HeroInven.Instance.GetLeaderSkill();
				if( null != leaderSkill )
				{
					for( int i = 0; i < leaderSkill.OptionList.Length; ++i )
					{
						// 2016.05.30 skill option 툴에서 그룹 1에 속하는 값은, 무조건 skill_effect::get(0, 0) 이 된다.
						// 무조건 skill_effect:get(0, 0) 이므로 기준 값 참조없이, 0번째 배열의 인덱스 0번의 값과 0번째 배열에 속하는 인덱스 0번째 있는, option값을 그대로 활용하면된다.
						
						// 각 영웅의 장비/복장의 주요효과별 값 합산과 비교해 본다
						if( true == leaderSkill.OptionList[i].option_Type.Equals(OptionTypeEnum.kMAX_HP_PLUS) )
						{
							// 각 영웅의 장비/복장의 주요효과별 값 합산과 일치하면 스킬 값을 적용해 준다.
							hpPoint += leaderSkill.OptionList[i].optionNoteList[0];
						}
						if( true == leaderSkill.OptionList[i].option_Type.Equals(OptionTypeEnum.kMAX_HP_RATE) )
						{
							// 각 영웅의 장비/복장의 주요효과별 값 합산과 일치하면 스킬 값을 적용해 준다.
							hpRate += leaderSkill.OptionList[i].optionNoteList[0];
						}
					}
				}
			}

			sec_hp = (int)Math.Round( Math.Round( (BaseValue * (tableData.HPFactor_1 / 10000f)) * (tableData.HPFactor_2 / 10000f )) * (1 + enchant * tableData.EnchantRate / 10000f) *
				( 1.0f + ( hpRate / 10000f )) + hpPoint );

		}
		return sec_hp;
	}
	#endregion 영웅이 착용한 장비에 대한 인챈트 합산 2016.12.12

	/// <summary>
	/// uid
	/// </summary>
	private int					_uid;								
	public int uid
	{
		get { return _uid; }
		set { _uid = value; }
	}

	/// <summary>
	/// The _id.
	/// </summary>
	private int					_id;								
	/// <summary>
	/// The _hero table data.
	/// </summary>
	public int hero_table_id
	{
		get { return _id; }
		set
		{
			// Table data is reloaded only when the id changes.
			if ( _id != value )
			{
				HeroTableData heroTableData = Table<HeroTableData>.GetProperty(value);
				if( heroTableData != null )
				{
					_heroTableData = (HeroTableData)heroTableData;
					_id = value;
				}
				else
				{
					// An unknown id sets the id to 0 but keeps the previous table data.
					_id = 0;
				}

				HeroEvolutionTableData heroEvolutionTableData = Table<HeroEvolutionTableData>.GetProperty(_id);
				// Evolution data is replaced only when a row exists for the new id.
				if( heroEvolutionTableData != null )
				{
					_evolutionTableData = heroEvolutionTableData;
				}
			}
		}
	}

	/// <summary>
	/// _level.
	/// </summary>
	private SecureInt				_level = new SecureInt();			
	public LevelTableData           _nextLevelData;
	public int level
	{
		get { return (int)_level; }
		set 
		{ 
			// Zero or negative levels are stored as 1.
			if ( value <= 0 )
			{
				_level = (SecureInt)1;
			}
			else
			{
				_level = value;
			}

			// Cached next-level row; null past the last table level is possible.
			_nextLevelData = LevelTable.GetPropertyFromLevel(_level + 1);
		}
	}

	private SecureInt				_trans_level = new SecureInt();		
	public int trans_level
	{
		get { return _trans_level; }
		set { _trans_level = value; }
	}

	/// <summary>
	/// The _exp.
	/// </summary>
	private SecureInt				_exp = new SecureInt();				
	public int exp
	{
		get { return _exp; }
		set { _exp = value; }
	}

	/// <summary>
	/// _weapon_id.
	/// </summary>
	private SecureInt				_weapon_id = new SecureInt();		
	public int weapon_id
	{
		get { return (int)_weapon_id; }
		set { _weapon_id = value; }
	}

	/// <summary>
	/// _armor_id.
	/// </summary>
	private SecureInt				_armor_id = new SecureInt();		
	public int armor_id
	{
		get { return (int)_armor_id; }
		set { _armor_id = value; }
	}
	
	/// <summary>
	/// _accessory_id.
	/// </summary>
	private SecureInt				_accessory_id = new SecureInt();	
	public int accessory_id
	{
		get { return (int)_accessory_id; }
		set { _accessory_id = value; }
	}

	/// <summary>
	/// 해당 영웅의 속성값 인덱스 2017.06.23
	/// </summary>
	private SecureInt				_attribute_id = new SecureInt();	
	public int attribute_id
	{
		get { return (int)_attribute_id; }
		set { _attribute_id = value; }
	}
	
	/// <summary>
	/// _enchant.
	/// </summary>
	private SecureInt				_enchant = new SecureInt();			
	public int enchant
	{
		get { return (int)_enchant; }
		set { _enchant = value; }
	}


	public Dictionary<int, int> skill_enchant_list
	{
		get
		{
			// An empty or missing list is rebuilt from the hero table with every skill at grade 0.
			if(_skill_enchant_list == null || _skill_enchant_list.Count == 0)
			{
				if(tableData != null)
				{
					_skill_enchant_list		= new Dictionary<int, int>();
					
					for(int i = 0;i < tableData.SkillCount;i++)
					{
						// Skill IDs of 0 or less are empty slots and are skipped.
						if(tableData.SkillID[i] > 0)
							_skill_enchant_list.Add(tableData.SkillID[i], 0);
					}
				}
			}
			return _skill_enchant_list;
		}
		set
		{
			if (value != null)
			{
				// Drops key 0 from the caller's dictionary itself before storing it; null is
				// ignored.
				if (value.ContainsKey(0))
				{
					// remove null skill
					value.Remove(0);
				}
				_skill_enchant_list = value;
			}
		}
	}

	/// <summary>
	/// Write-only alias that fills the same dictionary as skill_enchant_list.
	/// </summary>
	public Dictionary<int, int> skill_list
	{
		set
		{
			if (value != null)
			{
				if (value.ContainsKey(0))
				{
					// remove null skill
					value.Remove(0);
				}
				_skill_enchant_list = value;
			}
		}
	}

	public int GetSkillGrade(int baseSkillID)
	{
		int grade = 0;
		// A skill not in the list gives grade 0.
		skill_enchant_list.TryGetValue(baseSkillID, out grade);
		return grade;
	}

	public SkillInfoTableData GetSkillDataFromGrade(int baseSkillID, int grade)
	{
		SkillInfoTableData baseSkillData = Table<SkillInfoTableData>.GetProperty(baseSkillID);
		// Skills of one group share SkillGroup and differ by SkillLevel.
		SkillInfoTableData[] sameSkillDataList = Array.FindAll(Table<SkillInfoTableData>.DataList, val => val.SkillGroup.Equals(baseSkillData.SkillGroup));
		if(sameSkillDataList != null && sameSkillDataList.Length > 0)
		{
			// Null when no skill in the group has that level.
			return Array.Find(sameSkillDataList, val => val.SkillLevel.Equals(grade));
		}
		return null;
	}
}
