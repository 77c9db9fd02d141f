using UnityEngine;

/// <summary>
/// A creature summoned by a skill. It fights on its owner's side with its owner's attack, is
/// never a target and takes no damage, and dies when its summon time runs out or its owner dies.
/// </summary>
public class SummonCharacter : Character
{
    public Character _owner;

    private GameObject _attachBone;
    private float _lifeTime;

    /// <summary>
    /// The summon row gives the base attack and the life time (hundredths of a second); the
    /// combat values are the owner's.
    /// </summary>
    public void LoadSummon(Character owner, int summonCode, GameObject attachBone)
    {
        _owner = owner;
        _attachBone = attachBone;
        _isSummon = true;
        tableID = summonCode;

        _isEnemy = owner._isEnemy;
        _pvpMode = owner._pvpMode;
        _pvpUID = owner._pvpUID;
        _level = owner._level;
        _attack = owner._attack;
        _defence = owner._defence;
        _hp = owner._maxHp;
        _maxHp = owner._maxHp;
        _runSpeed = owner._runSpeed;
        _dashSpeed = owner._dashSpeed;
        _radius = owner.OriNavAgentRadius / 0.8f;
        _attackDelay = owner._attackDelay;
        _attackGrade = owner._attackGrade;
        _attributeID = owner._attributeID;
        _attributeTableData = owner._attributeTableData;
        _baseAttackRate = owner._baseAttackRate;
        _randomDamageRate = owner._randomDamageRate;
        _baseCriticalRate = owner._baseCriticalRate;
        _baseCriticalDamage = owner._baseCriticalDamage;
        _sightDistance = owner._sightDistance;
        _dashDistance = owner._dashDistance;

        SummonTableData data = Table<SummonTableData>.GetProperty(summonCode);
        _lifeTime = data.LifeTime / 100f;
        for (int i = 0; i < BASE_ATTACK_COUNT; i++)
        {
            _baseAttackSkillProproperty[i] = SkillInfoTable.GetProperty(data.BaseAttackID);
        }
        _attackRange = _baseAttackSkillProproperty[0].UseDistance;
    }

    public override float GetAttackPoint(SkillInfoTableData skill, int HitCount)
    {
        return _owner.GetAttackPoint(skill, HitCount);
    }

    public override float GetDefencePoint()
    {
        return _owner.GetDefencePoint();
    }

    public override void Update()
    {
        if (IsDead)
        {
            return;
        }
        _lifeTime -= Time.deltaTime;
        if (_lifeTime <= 0f || _owner == null || _owner.IsDead)
        {
            ChangeState(CharacterStateType.eDead);
        }
    }

    void OnDisable()
    {
        if (_attachBone != null)
        {
            Destroy(_attachBone);
        }
    }
}
