/// <summary>
/// Builds a monster from its table row and runs its skill AI. LoadMonster copies the stats,
/// converts hundredth-based values into units, sets the monster flags and calls SetSkill, which
/// adds a SkillCoolTime component and a reserved use count for each skill. On each Update, SkillAI
/// checks every 0.2 s of real time which skills have uses left, can be used and meet their trigger
/// condition. MonsterUseSkill then switches the character into the skill state and spends one
/// reserved use. Attack, defence and max HP combine base values with flat and rate options.
/// </summary>
public class MonsterCharacter : Character
{
    private const float kSkillAIUpdateTime = 0.2F;

    public int _monsterTableID;
	public MONSTER_TYPE _monsterType;
	
	private MonsterTableData _data;
	public MonsterTableData Data
	{
		get { return _data; }
	}

	public AppearTypeEnum AppearType;
	public int[] AppearNote;
	public int AppearDelay;

	private float _lastSkillAIUpdateTime;
	/// <summary>
	/// Remaining reserved uses per skill slot. A value of -1 is never decremented, so that skill
	/// stays eligible, while 0 keeps SkillAI from choosing it.
	/// </summary>
	private int[] _skillUseCount = new int[4];

	public override void Awake()
	{
		// Marked as unset before base initialisation; LoadMonster fills in the real table ID.
		_monsterTableID = -1;
		_groupID = -1;
		base.Awake();
	}

    public override void Start()
    {
        base.Start();
    }

    public override float GetAttackPoint(SkillInfoTableData skill, int HitCount)
	{
        float AP = (float)_attack;

		float AP_Plus = skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_PLUS, HitCount);
		AP_Plus += GetBuffOptionPoint(OptionTypeEnum.kATTACK_PLUS);

		float AP_Rate = skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_RATE, HitCount);
		AP_Rate += GetBuffOptionPoint(OptionTypeEnum.kATTACK_RATE);

		// The rate is divided by kMaxAngularSpeed and applied to the base before the flat bonus is
		// added. Skill options for the hit count and buff options are summed for both rate and
		// bonus.
		float retVal = AP * (1 + (AP_Rate / kMaxAngularSpeed)) + AP_Plus;

		return retVal;
    }

	public override float GetDefencePoint()
	{
        float DP = (float)_defence;

		float DP_Plus = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);

		float DP_Rate = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_RATE);

		// Defence uses buff options only, with the same rate-then-bonus order as attack.
		float retVal = ((float)_defence * (1 + (DP_Rate / kMaxAngularSpeed)) + DP_Plus);
        return retVal;
    }

	public override void UpdateMaxHp()
	{
		float HP = _data.HP;

		float HP_Plus = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);

		float HP_Rate = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_RATE);

		// Max HP starts again from the table HP on every call, so expired buffs drop out of the
		// result on the next call.
		_maxHp = (SecureInt)(HP * (1 + (HP_Rate / kMaxAngularSpeed)) + HP_Plus);
	}

	private void PreLoadEffectSound()
	{
		if (_data.EffectList != null)
		{
			for (int i = 0; i < _data.EffectList.Length; ++i)
			{
                // Effect names are parsed into EffectID without regard to case, and Enum.Parse
                // throws on a name that matches no member.
                EffectID effectID = (EffectID)System.Enum.Parse(typeof(EffectID), _data.EffectList[i], true);
                EffectInfo effectData = EffectInfoTable.GetPropertyFromEffectID(effectID);
				if(effectData != null)
				{
					ResourceManager.Instance.RetrieveObject<UnityEngine.GameObject>(effectData.PrefabPath);
				}
			}
		}
		
		if (_data.SoundList != null)
		{
			for (int i = 0; i < _data.SoundList.Length; ++i)
			{
				ResourceManager.Instance.RetrieveObject<UnityEngine.GameObject>(string.Format("Resources/Sounds/{0}", _data.SoundList[i]));
			}
		}
	}

	public void LoadMonster(int monsterTableID)
	{
		_isEnemy = true;
		_monsterTableID = monsterTableID;
		tableID = _monsterTableID;
		_data = MonsterTable.GetProperty(_monsterTableID);
		if (_data == null)
		{
			// With no table row, the monster keeps only the enemy flag and the table IDs; no stats
			// or skills are set.
			return;
		}
		_attack = (SecureInt)_data.Attack;
		_defence = (SecureInt)_data.Defense;
		_hp = (SecureInt)_data.HP;
		_maxHp = (SecureInt)_data.HP;
		// Speeds, collider size and attack delay are stored in hundredths in the table, so a
		// RunSpeed of 350 becomes 3.5.
		_runSpeed = (SecureFloat)(_data.RunSpeed / 100.0f);
		_dashSpeed = (SecureFloat)(_data.DashSpeed / 100.0f);
		_isEnemy = true;

		_monsterType = (MONSTER_TYPE)_data.MonsterType;
		_baseAttackRate = (SecureInt)_data.BaseAttackRate;
		_dashDistance = _data.DashSpace;
		_level = (SecureInt)_data.Level;

        LevelTableData levelData = LevelTable.GetPropertyFromLevel((int)_level);
        _attackGrade = (SecureFloat)levelData.AttackGrade;
        _sightDistance = _data.SightDistance;
		// Movement needs a converted run speed of at least 1. A RunSpeed of 50 gives 0.5, which
		// truncates to 0 and leaves the monster unable to move.
		_moveActive = ((int)_runSpeed > 0);

		_randomDamageRate = (SecureInt)_data.RandomDamageRate;
		_baseCriticalDamage = (SecureInt)_data.CriticalDamage;
		_baseCriticalRate = (SecureInt)_data.CriticalRate;
		_radius = (SecureFloat)(_data.ColliderSize / 100.0f);

		_damageSound = _data.DamageSound;

		_fxScale = _data.FxScale / (float)kMaxAngularSpeed;
		_attackDelay = (SecureFloat)(_data.AttackDelay / 100.0f);

		// An AttributeID of 99999 in plunder mission mode takes its attribute from the current
		// mission target, and stays unchanged when there is none. Otherwise the table value is
		// used.
		if(_data.AttributeID == 99999 && (TownBattleManager.Instance != null) && TownBattleManager.Instance.isPlunderMissionMode)
		{
            if(CastleMissionUI.Instance != null && CastleMissionUI.Instance.MissionTargetData != null)
			    _attributeID = (SecureInt)CastleMissionUI.Instance.MissionTargetData.AttributeID;
		}
		else
		{
			_attributeID = (SecureInt)_data.AttributeID;
		}

		_attributeTableData = AttributeTable.GetProperty(_attributeID);

		// MonsterType 2 marks a boss and 7 a town object; every other type counts as a regular
		// monster.
		if(_data.MonsterType == 2)
		{
			_isBoss = true;
		}
		else if(_data.MonsterType == 7)
		{
			_isTownObject = true;
		}
		else
		{
			_isMonster = true;
		}

		SetSkill();

		if(BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
		{
			// Skill test battles give the monster a million HP.
			_maxHp = (SecureInt)(1000 * 1000);
			_hp = (SecureInt)(1000 * 1000);
		}
		PreLoadEffectSound();
	}

    private void SetSkill()
	{
        for (int i = 0; i < 2; ++i)
        {
            // Two base attack slots are read, and the first one's use distance sets the attack
            // range.
            _baseAttackSkillProproperty[i] = SkillInfoTable.GetProperty(_data.BaseAttackID[i]);
        }
        if(_baseAttackSkillProproperty[0] != null)
        {
            _attackRange = _baseAttackSkillProproperty[0].UseDistance;
        }

        // 몬스터 스킬 추가
		if(_data.SkillCount > 0)
		{
			for( int i = 0; i < _data.SkillCount; i++ )
			{
				SkillInfoTableData skillTable = SkillInfoTable.GetProperty(_data.SkillID[i]);
				if(skillTable != null)
				{
					_skillProperty.Add(skillTable);
                    // The use-count slot follows table position i, and each skill starts with
                    // MobBeginSkillNo reserved uses.
                    _skillUseCount[i] = skillTable.MobBeginSkillNo;	// 스킬 예약횟수 셋팅
                    SkillCoolTime cooltime = gameObject.AddComponent<SkillCoolTime>();
                    // Cooldowns in the table are in hundredths of a second, so 500 becomes 5 s.
                    cooltime.SetCoolTime(skillTable.CoolTime / 100.0f);
					_skillCoolTime.Add(cooltime);
				}
			}
		}
    }

	private void MonsterUseSkill(int i)
	{
		if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
		{
			return;
		}

		if (IsBuffOption(OptionTypeEnum.kSILENCE))
		{
			return;
		}

		SkillInfoTableData skillProperty = _skillProperty[i];

        string skillAniName = string.Format("skill{0}", skillProperty.AnimationNumber);

		ChangeState(CharacterStateType.eSkill);
		// The cast relies on ChangeState having already made the skill state current.
		CharacterSkillState skillState = ((CharacterSkillState)_currentState);
		skillState._skill = _skillProperty[i];
		skillState.SetSkillAni(skillAniName, i);
		
		// 예약횟수를 썼다면 -1
		if( _skillUseCount[i] > 0)
		{
			_skillUseCount[i]--;
		}
	}

	private void SkillAI()
    {
        if (UnityEngine.Time.realtimeSinceStartup - _lastSkillAIUpdateTime > kSkillAIUpdateTime)
        {
            _lastSkillAIUpdateTime = UnityEngine.Time.realtimeSinceStartup;

            for (int i = 0; i < _skillProperty.Count; ++i)
            {
                // The loop keeps going after a skill fires, so several skills can trigger in the
                // same check.
                if (_skillUseCount[i] > 0 || _skillUseCount[i] == -1)
                {
                    if (IsEnabledUseSkill(i))
                    {
                        SkillInfoTableData prop = _skillProperty[i];
                        if ((int) prop.MobBeginSkillType == 0)
                        {
                            if (_target == null)
                            {
                                continue;
                            }

                            // Range(1, 10000) yields 1 to 9999, so a note of 2500 fires on about a
                            // quarter of checks.
                            if (UnityEngine.Random.Range(1, 10000) <= prop.MobBeginSkillNote)
                            {
                                MonsterUseSkill(i);
                            }
                        }
                        else if (prop.MobBeginSkillType == MobBeginSkillTypeEnum.kAttackDistanceOut)
                        {
                            if (_target == null)
                            {
                                continue;
                            }

                            float dist = UnityEngine.Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
                            // Distance notes are in hundredths, so a note of 500 fires when the
                            // target is at least 5 units away.
                            if (dist >= prop.MobBeginSkillNote / 100.0f)
                            {
                                MonsterUseSkill(i);
                            }
                        }
                        else if (prop.MobBeginSkillType == MobBeginSkillTypeEnum.kAttackDistanceIn)
                        {
                            if (_target == null)
                            {
                                continue;
                            }

                            float dist = UnityEngine.Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
                            if (dist <= prop.MobBeginSkillNote / 100.0f)
                            {
                                MonsterUseSkill(i);
                            }
                        }
                        else if (prop.MobBeginSkillType == MobBeginSkillTypeEnum.kAgroTime)
                        {
                            if (_target == null)
                            {
                                continue;
                            }

                            // Agro time is counted in seconds since _agroStartTime, so a note of
                            // 1000 means 10 s.
                            if (UnityEngine.Time.realtimeSinceStartup - _agroStartTime >= prop.MobBeginSkillNote / 100.0f)
                            {
                                MonsterUseSkill(i);
                            }
                        }
                        else if (prop.MobBeginSkillType == MobBeginSkillTypeEnum.kHitPoint)
                        {
                            // The current HP fraction is compared with the note divided by
                            // kMaxAngularSpeed.
                            if (_hp / (float)_maxHp < prop.MobBeginSkillNote / kMaxAngularSpeed)
                            {
                                MonsterUseSkill(i);
                            }
                        }
                        else if (prop.MobBeginSkillType == MobBeginSkillTypeEnum.kCheckTeamDebuff)
                        {
                            // This checks the monster's own buffs for one of the debuff kind.
                            if (IsBuffKind(SkillOptionKind.kDeBuff))
                            {
                                MonsterUseSkill(i);
                            }
                        }
                    }
                }
            }
        }
    }

	public override void Update()
	{
		base.Update();

		if (!_currentState)
		{
			return;
		}

		SkillAI();
	}
}
