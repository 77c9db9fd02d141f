/*
 * Drives a guardian enemy built on Character. LoadGuardian copies stats from a GuardianTableData
 * row, recomputes max HP, loads the base-attack and skill entries with their cooldown components,
 * and enters idle. Attack, defence and max HP come from a per-level table indexed by the row's
 * grade, scaled by two factors in ten-thousandths, then by summed rate options, plus flat options.
 * Every frame, Update runs the base update and then a throttled skill AI, which fires a skill once
 * its use count, readiness and trigger condition all allow it. Respone brings the guardian back at
 * full HP and registers it again.
 */
using System;
using UnityEngine;

public class GuardianCharacter : Character
{
    //! 스킬을 ai에 의해 사용하는 딜레이
    private const float kSkillAIUpdateTime = 0.2f;
    private const int kPetMaxLevel = 30;

    // Property
    GuardianTableData _data;
    public GuardianTableData Data { get { return _data; } }

    private float _lastSkillAIUpdateTime = 0f;
    /// <summary>
    /// Slot i is read as the remaining use count of _skillProperty[i]: -1 means unlimited, 0 means
    /// used up, and a positive value is decremented on each use.
    /// </summary>
    private int[] _skillUseCount = new int[4];

    public override void Awake()
    {
        // The group ID is set before base.Awake runs.
        _groupID = -1;
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    #region CharacterProperty

    /// <summary>
    /// Skill options at this HitCount are summed with buff, item and costume options. With a
    /// level-table attack of 1000 and factors 15000 and 20000, 1000*1.5*2 = 3000. A rate of 500
    /// makes that 3000*1.05 = 3150, and a flat 20 gives 3170 after rounding.
    /// </summary>
    public override float GetAttackPoint(SkillInfoTableData skill, int HitCount)
    {
        float result = _attack;
        float optionPoint = skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_PLUS, HitCount);
        optionPoint += GetBuffOptionPoint(OptionTypeEnum.kATTACK_PLUS);
        optionPoint += GetItemOptionPoint(OptionTypeEnum.kATTACK_PLUS);
        optionPoint += GetCostumeOption(OptionTypeEnum.kATTACK_PLUS);

        float optionRate = skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_RATE, HitCount);
        optionRate += GetBuffOptionPoint(OptionTypeEnum.kATTACK_RATE);
        optionRate += GetItemOptionPoint(OptionTypeEnum.kATTACK_RATE);
        optionRate += GetCostumeOption(OptionTypeEnum.kATTACK_RATE);

        GuardianLevelTableData levelTableData = GuardianLevelTable.GetLevelData(_level);
        // Grade is 1-based, so grade 1 reads element 0 of the per-level list.
        int guardianAttack = levelTableData.GuardianAttackList[Data.Grade - 1];
        float finalAttackPoint = (float)Math.Round(Math.Round((double)(guardianAttack * (Data.AttackFactor_1 / 10000f) * (Data.AttackFactor_2 / 10000f))) * (1f + optionRate / 10000f) + optionPoint);
        return finalAttackPoint;
    }

    /// <summary>
    /// Uses the same formula as attack, but only buff and item options apply; there are no skill or
    /// costume terms.
    /// </summary>
    public override float GetDefencePoint()
    {
        float result = _defence;
        float enchantOption = _enchantRate;
        float optionPoint = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
        float optionRate = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_RATE);
        optionPoint += GetItemOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
        optionRate += GetItemOptionPoint(OptionTypeEnum.kDEFENCE_RATE);

        GuardianLevelTableData levelTableData = GuardianLevelTable.GetLevelData(_level);
        int guardianDefence = levelTableData.GuardianDefenceList[Data.Grade - 1];
        float finalDefencePoint = (float)Math.Round(Math.Round((double)(guardianDefence * (Data.DefenceFactor_1 / 10000f) * (Data.DefenceFactor_2 / 10000f))) * (1f + optionRate / 10000f) + optionPoint);
        return finalDefencePoint;
    }

    /// <summary>
    /// Uses the same table-and-factor formula as attack and also refills _hp, so calling it
    /// mid-fight fully heals.
    /// </summary>
    public override void UpdateMaxHp()
    {
        float result = _data.HP;
        float enchantOption = _enchantRate;
        float optionPoint = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
        float optionRate = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_RATE);
        optionPoint += GetItemOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
        optionRate += GetItemOptionPoint(OptionTypeEnum.kMAX_HP_RATE);

        GuardianLevelTableData levelTableData = GuardianLevelTable.GetLevelData(_level);
        int guardianHP = levelTableData.GuardianHPList[Data.Grade - 1];
        _maxHp = (int)Math.Round(Math.Round((double)(guardianHP * (Data.HPFactor_1 / 10000f) * (Data.HPFactor_2 / 10000f))) * (1f + optionRate / 10000f) + optionPoint);
        _hp = _maxHp;
    }
    #endregion

    /// <summary>
    /// A null tableInfo leaves _data null and returns after only the enemy flag is set, so no
    /// stats, skills or state change are applied.
    /// </summary>
    public void LoadGuardian(GuardianTableData tableInfo, int level)
    {
        _isEnemy = true;
        _data = tableInfo;

        if (_data == null)
            return;

        _attack = _data.Attack;
        _defence = _data.Defence;
        _hp = _data.HP;
        _maxHp = _data.HP;
        _runSpeed = _data.RunSpeed;
        _dashSpeed = _runSpeed;            // 04/23/2015 대쉬 스피드 추가
        _isEnemy = true;
        _baseAttackRate = _data.BaseAttackRate;
        _level = level;

        // The attack grade comes from the general level table, not the guardian table.
        LevelTableData levelProperty = LevelTable.GetPropertyFromLevel(_level);
        _attackGrade = levelProperty.AttackGrade;

        // Table values are stored in hundredths; for example, 1500 becomes 15.
        _sightDistance = _data.SightDistance / 100f;
        // A run speed of zero turns movement off.
        _moveActive = _runSpeed > 0;

        _randomDamageRate = _data.RandomDamageRate;
        _baseCriticalDamage = _data.CriticalDamage;
        _baseCriticalRate = _data.CriticalRate;
        _radius = _data.ColliderSize / 100f;
        _damageSound = _data.DamageSound;
        _isGuardian = true;

        _fxScale = _data.FxScale / 10000f;

        _attributeID = _data.AttributeID;
        _attributeTableData = Table<AttributeTableData>.GetProperty(_attributeID);

        // This must follow the _level assignment, because UpdateMaxHp reads the level table with
        // it. It also overwrites the raw HP values set above.
        UpdateMaxHp();
        SetSkill();
        ChangeState(CharacterStateType.eIdle);
    }

    /// <summary>
    /// Revives the guardian: it restores full HP, plays the show state, rebuilds the HP bar, turns
    /// navigation back on and adds itself to the character manager.
    /// </summary>
    public void Respone()
    {
        _hp = _maxHp;
        IsDead = false;

        ChangeState(CharacterStateType.eShow);
        CreateHpBar();
        NavAgentEnable(true);
        CharacterManager.Instance.AddCharacter(this);
    }

    private void SetSkill()
    {
        // The two base-attack slots are filled from the table, and the attack range comes from the
        // first slot only.
        for (int i = 0; i < 2; i++)
        {
            _baseAttackSkillProproperty[i] = Table<SkillInfoTableData>.GetProperty(_data.BaseAttackID[i]);
            if (_baseAttackSkillProproperty[i] == null)
                continue;
        }
        if (_baseAttackSkillProproperty[0] != null)
            _attackRange = _baseAttackSkillProproperty[0].UseDistance;

        if (_data.SkillCount > 0)
        {
            for (int i = 0; i < _data.SkillCount; i++)
            {
                SkillInfoTableData _data2 = Table<SkillInfoTableData>.GetProperty(_data.SkillID[i]);
                if (_data2 != null)
                {
                    _skillProperty.Add(_data2);
                    // BeginSkillNo seeds the use count, where -1 keeps the skill unlimited.
                    _skillUseCount[i] = _data2.BeginSkillNo;

                    // One cooldown component is added per skill found, in the same order as
                    // _skillProperty.
                    SkillCoolTime tempTime = gameObject.AddComponent<SkillCoolTime>();
                    // Cooldowns are stored in hundredths of a second; for example, 250 becomes
                    // 2.5.
                    tempTime.SetCoolTime(_data2.CoolTime / 100f);
                    _skillCoolTime.Add(tempTime);
                }
            }
        }
    }

    private void UseAutoSkill(int i)
    {
        // A silenced guardian returns here without changing state or spending a use.
        if (IsBuffOption(OptionTypeEnum.kSILENCE)) return;
        SkillInfoTableData tempData = _skillProperty[i];

        string aniName = string.Format("skill{0}", tempData.AnimationNumber);
        ChangeState(CharacterStateType.eSkill);

        // The cast relies on ChangeState having just made the skill state current.
        CharacterSkillState _state = (CharacterSkillState)_currentState;
        _state._skill = _skillProperty[i];
        _state.SetSkillAni(aniName, i);

        // Only positive counts are decremented, so -1 stays unlimited.
        if (_skillUseCount[i] > 0)
            _skillUseCount[i]--;
    }

    private void SkillAI()
    {                
        // Uses real time, so the check runs at most once every 0.2 seconds whatever the time scale
        // is.
        if (Time.realtimeSinceStartup - _lastSkillAIUpdateTime > kSkillAIUpdateTime)
        {
            _lastSkillAIUpdateTime = Time.realtimeSinceStartup;
            for (int i = 0; i < _skillProperty.Count; i++)
            {
                // A skill is only considered if it has uses left or is unlimited, and
                // IsEnabledUseSkill reports it ready.
                if (_skillUseCount[i] > 0 || _skillUseCount[i] == -1)
                {
                    if (IsEnabledUseSkill(i) == true)
                    {
                        SkillInfoTableData temp = _skillProperty[i];
                        if (temp.MobBeginSkillType == MobBeginSkillTypeEnum.kActiveRate)
                        {
                            if (_target == null)
                                continue;
                            // The integer Range excludes its maximum, so the roll is 1 to 9999. A
                            // note of 2500 fires about a quarter of the time, and 10000 always
                            // fires.
                            if (UnityEngine.Random.Range(1, 10000) <= temp.MobBeginSkillNote)
                            {
                                UseAutoSkill(i);
                            }
                        }
                        else if (temp.MobBeginSkillType == MobBeginSkillTypeEnum.kAttackDistanceOut)
                        {
                            if (_target == null)
                                continue;
                            var temp2 = Vector3.Distance(_target.gameObject.transform.localPosition,
                                                         this.gameObject.transform.localPosition);
                            // The note is in hundredths of a unit: a note of 500 fires once the
                            // target is at least 5 units away.
                            if (temp2 >= temp.MobBeginSkillNote / 100.0f)
                            {
                                UseAutoSkill(i);
                            }
                        }
                        else if (temp.MobBeginSkillType == MobBeginSkillTypeEnum.kAttackDistanceIn)
                        {
                            if (_target == null)
                                continue;
                            var temp2 = Vector3.Distance(_target.gameObject.transform.localPosition,
                                                        this.gameObject.transform.localPosition);
                            // A note of 300 fires while the target is within 3 units.
                            if (temp2 <= temp.MobBeginSkillNote / 100.0f)
                            {
                                UseAutoSkill(i);
                            }
                        }
                        else if (temp.MobBeginSkillType == MobBeginSkillTypeEnum.kAgroTime)
                        {
                            if (_target == null)
                                continue;
                            // A note of 300 fires once 3 seconds of real time have passed since
                            // _agroStartTime.
                            if (Time.realtimeSinceStartup - _agroStartTime >= temp.MobBeginSkillNote / 100.0f)
                            {
                                UseAutoSkill(i);
                            }
                        }
                        else if (temp.MobBeginSkillType == MobBeginSkillTypeEnum.kHitPoint)
                        {
                            // This is the only trigger that needs no target. A note of 3000 fires
                            // while HP is below 30% of max.
                            if (_hp / (float)(_maxHp) < temp.MobBeginSkillNote / 10000f)
                            {
                                UseAutoSkill(i);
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

        // Skill AI is skipped while there is no current state.
        if (!_currentState)
            return;

        SkillAI();
    }
}
