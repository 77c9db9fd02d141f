/*
 * Drives one battle unit in Unity. It owns a NavMeshAgent for movement, an Animation whose clips
 * are named with a DataCode prefix, and one state component per state type, which ChangeState
 * swaps by stopping the old state before executing the new one. Stats sit in SecureInt and
 * SecureFloat wrappers. Option points from buffs, items, costume, constellation and leader skill
 * are summed and divided by 10000 to adjust move speed, attack clip speed, critical damage and the
 * hit roll. A hit flows from an animation event (Attacked or SkillEvent) through a dispatch on
 * skill shape, then Damage or SetShapeRangeType, then SetSkillDamage for the hit and critical
 * rolls, and finally SetDamageHP, which scales by attribute, lowers HP and moves the unit to the
 * dead state. Most branches read the current battle type from BattleManager and write into
 * singleton UI objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GetAttackPoint, GetDefencePoint and UpdateMaxHp are virtual and return 0 or do nothing in this
/// class. With those bodies, SetSkillDamage computes 0 before its floor, so a plain Character deals
/// 1 damage per landed hit, and GetDamageReduce returns 0.
/// </summary>
public class Character : MonoBehaviour
{

    /// <summary>
    /// Start fetches this agent or adds one. MoveSet, CharacterAddEffect and
    /// CharacterAddEffectOnTop fetch it again when it is still null, because they can be called
    /// before Start.
    /// </summary>
    private NavMeshAgent _navAgent;
    /// <summary>
    /// Start assigns this with AlwaysAnimate culling, so clips keep advancing while off screen.
    /// PlayAnimation and AddAniClip fill it from the GameObject if it is still null.
    /// </summary>
    public Animation _animation;

    public int tableID = 0;
    private bool _bStart = false;

    private Vector3 saveDeltaPostion;
    private Quaternion saveDeltaRotation;

    public bool _bIsUI = false;

    private float updatePositionTime = 0;
    /// <summary>
    /// Real time of the last target change, stamped by the _target setter. The auto re-target check
    /// in LateUpdate waits at least one second after this before it drops a distant target.
    /// </summary>
    public float _agroStartTime = 0;
    /// <summary>
    /// Latched by AddExclamationMark before it knows whether the mode can show the mark. Nothing in
    /// this class clears it, so a character gets at most one mark.
    /// </summary>
    private bool _bShowExclamationMark = false;

    /// <summary>
    /// Backing field of _target. Writing this field directly skips every filter, the group
    /// broadcast and the pvp notice in the setter.
    /// </summary>
    public Character _realTarget = null;
    /// <summary>
    /// Holds the real target while a self-targeted attack or skill points _target at this
    /// character. Attacked and SkillEvent restore or clear it after their shape dispatch and always
    /// reset it to null.
    /// </summary>
    public Character _saveTarget = null;

    /// <summary>
    /// Filtered target. The getter returns _realTarget as it is. The setter drops the assignment,
    /// including null, while the component is destroyed, dead, inactive, stateless, hidden or
    /// waiting. It also rejects friend heroes as targets, portals for friend heroes, and bosses for
    /// summons until the boss intro has played. A summon given as target is replaced by its owner.
    /// </summary>
    public Character _target
    {
        get
        {

            return _realTarget;

        }
        set
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // setter call on a destroyed character returns before touching gameObject.
            if (this == null)
            {
                return;
            }
            if (IsDead)
            {
                return;
            }
            if (!gameObject.activeSelf)
            {
                return;
            }
            // _currentState is first set by the ChangeState at the end of Start, so no target can
            // be stored before then.
            if (_currentState == null)
            {
                return;
            }
            if (_currentState != null)
            {
                // Hidden and waiting characters keep whatever target they had. Because the guard
                // comes before the null check, assigning null in these states does not clear the
                // target either.
                if (_currentState.StateType == CharacterStateType.eHide || _currentState.StateType == CharacterStateType.eWait)
                {
                    return;
                }
            }
            if (value != null)
            {
                if (BattleManager.Instance != null)
                {
                    // In skill tests, enemy characters cannot acquire any non-null target through
                    // this setter.
                    if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest && _isEnemy)
                    {
                        return;
                    }
                }
                if (value._isFriendHero)
                {
                    return;
                }
                if (_isFriendHero && value._isPortal)
                {
                    return;
                }
                if (BattleManager.Instance != null)
                {
                    if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
                    {
                        // A summon may target a boss only when _isBossAppearPlay is true and
                        // _isBossAppearPlaing is false. For example, both true, or
                        // _isBossAppearPlay false, makes the setter return.
                        if (_isSummon && value._isBoss && QuestManager.Instance != null)
                        {
                            if (!QuestManager.Instance._isBossAppearPlay || (QuestManager.Instance._isBossAppearPlay && QuestManager.Instance._isBossAppearPlaing))
                            {
                                return;
                            }
                        }
                    }
                }
            }
            // Redirects to the owner and returns at once, so the group broadcast, agro timestamp,
            // exclamation mark and pvp notice below are skipped for summon targets.
            if (value && value._isSummon)
            {
                _realTarget = ((SummonCharacter)value)._owner;
                return;
            }
            // Outside pvp, an enemy that gains a non-null target passes it to its group through
            // CharacterManager, and that call runs before the town-object check below.
            if (_isEnemy && value != null && !_pvpMode)
            {
                CharacterManager.Instance.TargetBroadcastInGroup(this, value);
            }
            // Town objects end every assignment with no target, whatever value was passed.
            if (_isTownObject)
            {
                _realTarget = null;
                return;
            }
            // The agro time resets only when the target actually changes, and a change to null
            // counts as a change.
            if (_realTarget != value)
            {
                _agroStartTime = Time.realtimeSinceStartup;
            }
            // A monster shows its exclamation mark on the first non-enemy target it acquires.
            if (_isMonster && !_bShowExclamationMark && value != null && !value._isEnemy)
            {
                AddExclamationMark();
            }

            // In adventure quest and challenge tower, a monster or boss whose AppearType is the
            // group-call kind calls other monster groups every time it is given a non-null target.
            // The explicit cast requires such characters to be MonsterCharacter instances.
            if (_isMonster || _isBoss)
            {
                if (value != null && QuestManager.Instance != null)
                {
                    if ((BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest) ||
                        (BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower))
                    {
                        MonsterCharacter myMonster = (MonsterCharacter)this;
                        if (myMonster != null && myMonster.AppearType == AppearTypeEnum.kOtherMonsterGroupCall)
                        {
                            QuestManager.Instance.OtherMonsterGroupCall(myMonster);
                        }
                    }
                }
            }
            // Only the local player's own character in pvp reports target changes to the arena
            // server. A new non-null target also refreshes the battle rank list.
            if (_pvpMode && this == PlayerManager.Instance.GetPlayCharacter())
            {
                _realTarget = value;
                PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_ChangeTarget(); //타겟 업뎃
                if (_realTarget != null)
                {
                    PvpArenaBattleUI.Instance.UpdateBattleRankList();
                }
            }
            else
            {
                _realTarget = value;
            }
        }
    }

    /// <summary>
    /// The level cap is 30 plus _transLevel. For example, _transLevel 5 gives a cap of 35.
    /// </summary>
    public int MaxLevel
    {
        get
        {
            return 30 + (int)_transLevel;
        }
    }

    /// <summary>
    /// Reads and writes the same flag as the public _bDead field, so code may use either one.
    /// </summary>
    public bool IsDead
    {
        get { return _bDead; }
        set { _bDead = value; }
    }

    /// <summary>
    /// Start sets this agent height to twice the configured _radius, before _radius is rescaled.
    /// </summary>
    public float _height
    {
        get
        {
            return _navAgent.height;
        }

    }

    /// <summary>
    /// Returns 0 until Start has fetched or added the agent.
    /// </summary>
    public float NavRadius
    {
        get
        {
            if (_navAgent == null)
            {
                return 0;
            }
            return _navAgent.radius;
        }
    }

    /// <summary>
    /// Agent radius captured in Start, which is 0.8 times the configured _radius. SetRush widens
    /// the agent to 1.2, and ChangeState and EndRush restore it from this value.
    /// </summary>
    private float _OriNavAgentRadius = 0f;
    public float OriNavAgentRadius
    {
        get
        {
            return _OriNavAgentRadius;
        }
    }

    public float NavStopDistance
    {
        get
        {
            if (_navAgent == null)
            {
                return 0;
            }
            return _navAgent.stoppingDistance;
        }
    }

    public NavMeshAgent NavAgent
    {
        get { return _navAgent; }
    }

    public float _attackRange = 1f;

    public float _matchScale = 1f;


    /// <summary>
    /// Combat stats are wrapped in SecureInt and SecureFloat and read through explicit casts, such
    /// as (int)_hp or (float)_maxHp. Writes such as _hp = 0 and _hp -= damage go through the
    /// wrappers' conversions and operators.
    /// </summary>
    public SecureInt _attack = new SecureInt();
    public SecureInt _defence = new SecureInt();
	public SecureInt _hp = new SecureInt();
    public SecureInt _maxHp = new SecureInt();
    public SecureFloat _runSpeed = new SecureFloat();
    public SecureFloat _dashSpeed = new SecureFloat();
    public SecureInt _level = new SecureInt();
    public SecureInt _transLevel = new SecureInt();
    public SecureFloat _attackGrade = new SecureFloat();
    public SecureInt _enchantRate = new SecureInt();
    public SecureInt _enchant = new SecureInt();
    public SecureInt _baseAttackRate = new SecureInt();
    /// <summary>
    /// Both rates here use a 10000 scale. _randomDamageRate 500 spreads each hit from 0.95 up to
    /// just under 1.05 in SetSkillDamage. _baseCriticalRate 1000 is compared with a roll of 1 to
    /// 9999, which gives about a 10 percent chance of a critical.
    /// </summary>
    public SecureInt _randomDamageRate = new SecureInt();
    public SecureInt _baseCriticalRate = new SecureInt();
    /// <summary>
    /// Also on a 10000 scale. GetCriticalDamage divides the summed total and uses it directly as
    /// the damage multiplier, so 15000 makes a critical hit 1.5 times a normal one.
    /// </summary>
    public SecureInt _baseCriticalDamage = new SecureInt();
    public SecureInt _hPRecover = new SecureInt();
    public SecureFloat _recoverTime = new SecureFloat();

    /// <summary>
    /// Passed as the hit index into the skill's OptionHappenCheck and DamageHappenCheck, so which
    /// options and damage apply can differ from hit to hit of the same skill.
    /// </summary>
    public int HitCount { get; set; }
    /// <summary>
    /// Configured body radius. Start derives the agent radius (times 0.8) and height (times 2) from
    /// it, then multiplies it by localScale.x and adds 0.1. For example, 0.5 at scale 2 gives agent
    /// radius 0.4, height 1.0 and a final _radius of 1.1. Skill distance and pull checks subtract
    /// this final value.
    /// </summary>
    public SecureFloat _radius = new SecureFloat();
    public SecureInt _attributeID = new SecureInt();
    public SecureFloat _attackDelay = new SecureFloat();
    public int _step = 1; //SN축 스탭

    public int _groupID = -1;
    public int _pvpEnemmyIndex = -1;

    private float _updateTargetSearchTime = 0f;

    public bool _isEnemy = false;
    private float _updateActtackDelayTimer = 0f;

    public bool _bDead = false;

    /// <summary>
    /// Read from the defender's side in SetDamageHP. Its AttackAttributeType and
    /// AttackAttributeGrade choose which of the attacker's Defense entries scales a non-fixed hit,
    /// so it must be set before such a hit lands.
    /// </summary>
    public AttributeTableData _attributeTableData;

    public float _sightDistance = 0f;
    /// <summary>
    /// MoveToPoint dashes only when the target is closer than this and farther than 1 unit. For
    /// example, with 6 here, a target 4 units away triggers a dash and one 7 units away does not.
    /// </summary>
    public float _dashDistance = 0f;

    /// <summary>
    /// When false, MoveToPoint and MoveStop return without touching the agent.
    /// </summary>
    public bool _moveActive = true;

    public float _useDistance = 0.5f;

    public bool _isAutoMove = false;

    /// <summary>
    /// Multiplier that SetFxScale applies to the particle sizes, velocities and forces of the
    /// character and of every effect it spawns.
    /// </summary>
    public float _fxScale = 1f;

    /// <summary>
    /// State entered at the end of Start, except for town objects, which start in eWait.
    /// SetDefaultState changes it, and only a call made before Start affects the first state.
    /// </summary>
    protected CharacterStateType _defaultStateType = CharacterStateType.eIdle;

    /// <summary>
    /// Both fields point at components from _stateDic. ChangeState moves the outgoing state into
    /// _prevState before switching, and after the very first switch both fields hold the same
    /// state.
    /// </summary>
    public CharacterState _currentState;
    public CharacterState _prevState;

    /// <summary>
    /// Child named Top, found in CreateHpBar. Critical, evasion and exclamation texts anchor to it
    /// and fall back to the prefab's own placement when it is null.
    /// </summary>
    public GameObject _topBoneObj = null;

    /// <summary>
    /// Indexed by the attack state's current base attack index in Attacked. BASE_ATTACK_COUNT
    /// matches the attack1 and attack2 clips whose speed SetAttackSpeed adjusts.
    /// </summary>
    public SkillInfoTableData[] _baseAttackSkillProproperty = new SkillInfoTableData[BASE_ATTACK_COUNT];
    /// <summary>
    /// Parallel to _skillCoolTime. IsEnabledUseSkill bounds-checks an index against this list and
    /// then reads _skillCoolTime at the same index, so the cooldown list must be at least as long.
    /// </summary>
    public List<SkillInfoTableData> _skillProperty = new List<SkillInfoTableData>();
    public List<SkillCoolTime> _skillCoolTime = new List<SkillCoolTime>();

    public const int BASE_ATTACK_COUNT = 2;

    public AttackType _attackType;


    /// <summary>
    /// Created by CreateHpBar. LateUpdate keeps its active state in step with this object, and
    /// OnDestroy destroys it one second after this character.
    /// </summary>
    public HpBarUI _barUI = null;
    public BossHpBar _bossHpBar = null;

    /// <summary>
    /// One state component per state type, added in Awake. ChangeState looks states up by type
    /// here, and a type missing from the dictionary leaves _currentState null.
    /// </summary>
    private Dictionary<CharacterStateType, CharacterState> _stateDic;

    public bool _bAuto = false;

    /// <summary>
    /// Role flags. CreateHpBar makes no bar for portals, summons, town pets, friend heroes or town
    /// objects. Damage skips portals and friend heroes, and SetSkillDamage and SetDamageHP also
    /// skip summons.
    /// </summary>
    public bool _isPortal = false;
    public bool _isBoss = false;
    public bool _isMonster = false;
    public bool _isSummon = false;
    public bool _isHero = false;
    public bool _isTownObject = false;
    public bool _isTownPet = false;
    public bool _isPet = false;
    public bool _isGuardian = false;
    public bool _isFriendHero = false;

    /// <summary>
    /// Start clears this outside arena battles before CreateHpBar reads it, and CreateHpBar clears
    /// it again in quest-like, team pvp and town battle modes. Only an arena bar can show a name
    /// that was set before Start.
    /// </summary>
    public string _nickName = string.Empty;

    public bool _isAutoSkill = false;

    /// <summary>
    /// Active Buff components. Move speed, attack speed and the rate getters sum over this list,
    /// and IsBuffOption and the immunity checks look only at each buff's _optionType_1.
    /// </summary>
    public List<Buff> _buffList = new List<Buff>();
    private List<Missile> _damageMissileList = new List<Missile>();
    /// <summary>
    /// Timed effect instances named after their EffectID string. CharacterAddEffectOnTime looks up
    /// an existing instance by that name to extend its lifetime, and BuffClearSkill finds instances
    /// by name to destroy them.
    /// </summary>
    private List<GameObject> _buffEffectList = new List<GameObject>();

    /// <summary>
    /// The GameObject name up to its first underscore, taken once in Awake. For example,
    /// "Hero_3(Clone)" becomes "Hero". Every prefixed clip name and animation resource path is
    /// built from this value.
    /// </summary>
    public string DataCode = string.Empty;

    /// <summary>
    /// Clips this character loaded from resources. OnDestroy nulls the entries and then the list
    /// itself.
    /// </summary>
    public List<AnimationClip> _anmationResList = new List<AnimationClip>();

    /// <summary>
    /// The accessory skill is optional. IsEnabledUseAccessorySkill returns false while either of
    /// these is null.
    /// </summary>
    public SkillCoolTime _accessorySkillCoolTime = null;
    public SkillInfoTableData _accessorySkillProperty = null;

    public CostumeTableData _costumeData = null;
    public List<ItemInfo> _itemList = new List<ItemInfo>(); //주문서 정보.(인첸트정보도 같이 저장)
    public List<int> _itemEnchantList = new List<int>();    //주문서 현재 강화 수치.
    public Dictionary<OptionTypeEnum, int> setOptionDic = new Dictionary<OptionTypeEnum, int>();   //세트 옵션이 적용된 Dictionary.
    public List<EquipInfo> _equipItemList = new List<EquipInfo>();   //장비템 정보.

    /// <summary>
    /// True only while the MoveAssure coroutine is running.
    /// </summary>
    public bool _isMoveAssure = false;

    /// <summary>
    /// Arena mode. Local HP changes only when the local player or its summon lands the hit, and
    /// those hits are reported to the server. A hit never makes a pvp character target its
    /// attacker.
    /// </summary>
    public bool _pvpMode = false;
    public int _pvpUID = 0;

    /// <summary>
    /// Raid damage total for this hero, increased by the same trimmed amount as the raid score in
    /// SetDamageHP.
    /// </summary>
    public int _totalDamage = 0;
    /// <summary>
    /// Last time the auto re-target distance check ran in LateUpdate, which limits that check to
    /// once per second.
    /// </summary>
    private float _agroCheckTime = 0f;
    private bool _bMoveStep = false;
    private float _fMoveStepStartTime = 0f;
    private float _lastUpdateTime = 0f;
    /// <summary>
    /// Seconds since the low-HP screen effect last showed, which limits that effect to about once
    /// per second.
    /// </summary>
    private float lastShowDangerTimer = 0f;

    /// <summary>
    /// Hides the model's children unless the character is a portal, derives DataCode from the
    /// object name, and adds one state component per state type. Because this runs before Start,
    /// every ChangeState made from Start onward can find its state.
    /// </summary>
    public virtual void Awake()
    {
        if (!_isPortal)
        {
            // HideObj deactivates the children and sets isHideObj. The first ChangeState in Start
            // then re-activates them through ShowObj.
            HideObj();
        }
        _anmationResList.Clear();
        // Instantiated objects get a (Clone) suffix. Stripping it first keeps the suffix out of
        // DataCode when the name has no underscore, for example "Boss(Clone)" becomes "Boss".
        gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
        string[] split = gameObject.name.Split('_');
        if (split != null)
        {
            DataCode = split[0];
        }
        else
        {
            DataCode = gameObject.name;
        }
        // Dictionary.Add throws on a repeated key, so each state type may appear only once in this
        // list. Each component is added to the same GameObject as this character.
        _stateDic = new Dictionary<CharacterStateType, CharacterState>();
        _stateDic.Add(CharacterStateType.eIdle, gameObject.AddComponent<CharacterIdleState>());
        _stateDic.Add(CharacterStateType.eAttack, gameObject.AddComponent<CharacterAttackState>());
        _stateDic.Add(CharacterStateType.eDamaged, gameObject.AddComponent<CharacterDamagedState>());
        _stateDic.Add(CharacterStateType.eDead, gameObject.AddComponent<CharacterDeadState>());
        _stateDic.Add(CharacterStateType.eHide, gameObject.AddComponent<CharacterHideState>());
        _stateDic.Add(CharacterStateType.eShow, gameObject.AddComponent<CharacterShowState>());
        _stateDic.Add(CharacterStateType.eSkill, gameObject.AddComponent<CharacterSkillState>());
        _stateDic.Add(CharacterStateType.eNextPosition, gameObject.AddComponent<CharacterNextPositionState>());
        _stateDic.Add(CharacterStateType.eMove, gameObject.AddComponent<CharacterMoveState>());
        _stateDic.Add(CharacterStateType.eStun, gameObject.AddComponent<CharacterStunState>());
        _stateDic.Add(CharacterStateType.eWait, gameObject.AddComponent<CharacterWaitState>());
        _stateDic.Add(CharacterStateType.eKnockBack, gameObject.AddComponent<CharacterKnockBackState>());
        _stateDic.Add(CharacterStateType.eMoveBack, gameObject.AddComponent<CharacterMoveBackState>());
        _stateDic.Add(CharacterStateType.eTown, gameObject.AddComponent<CharacterTownState>());
        _bIsUI = false;
        _bDead = false;
        _bAuto = false;
    }

    /// <summary>
    /// Used both as the agent's turn speed and acceleration and as the 10000 divisor for every rate
    /// option, critical multiplier and hit roll in this class.
    /// </summary>
    public const float kMaxAngularSpeed = 10000f;
    /// <summary>
    /// Set while a hit flash is active. StartHitShader ignores new hits while this is set.
    /// </summary>
    public bool isHitShader = false;
    private SkinnedMeshRenderer[] _skins;

    /// <summary>
    /// Sets up the agent, animation, HP bars, collider, first state, direction effect and attack
    /// speed. The order matters: the agent must exist before SetMoveSpeed, DataCode from Awake
    /// before PlayAnimation, and the nickname must be cleared before CreateHpBar reads it.
    /// </summary>
    public virtual void Start()
    {
        isHitShader = false;
        // Skinned renderers are cached once here, so the hit flash only affects renderers that
        // exist at Start.
        _skins = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        _bDead = false;

        // Enemy portals register themselves with CharacterManager here, which puts them into lists
        // such as the one SetShapeRangeType scans.
        if (_isPortal)
        {
            if (_isEnemy)
            {
                if (CharacterManager.Instance)
                {
                    CharacterManager.Instance.AddCharacter(this);
                }
            }
        }

        _navAgent = gameObject.GetComponent<NavMeshAgent>();
        if (_navAgent == null)
        {
            _navAgent = gameObject.AddComponent<NavMeshAgent>();
        }

        _animation = gameObject.GetComponent<Animation>();
        _animation.cullingType = AnimationCullingType.AlwaysAnimate;

        // Summons get no obstacle avoidance, so they pass through other agents. Every other
        // character starts with high-quality avoidance.
        if (_isSummon)
        {
            _navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        }
        else
        {
            _navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        }

        // In Unity a lower avoidance priority is more important. Town objects at 1 give way least,
        // then players at 50, enemies at 80 and summons at 95. Town objects also stop the agent
        // from driving their position and rotation.
        if (_isTownObject)
        {
            _navAgent.avoidancePriority = 1;
            _navAgent.updatePosition = false;
            _navAgent.updateRotation = false;
        }
        else if (_isSummon)
        {
            _navAgent.avoidancePriority = 95;
        }
        else if (_isEnemy)
        {
            _navAgent.avoidancePriority = 80;
        }
        else
        {
            _navAgent.avoidancePriority = 50;
        }
        // An angular speed and acceleration of 10000 make turns and speed changes effectively
        // instant.
        _navAgent.angularSpeed = kMaxAngularSpeed;
        _navAgent.stoppingDistance = 0f;
        _navAgent.radius = (float)_radius * 0.8f;
        _navAgent.height = (float)_radius * 2f;
        _OriNavAgentRadius = _navAgent.radius;
        // _radius is rescaled only after the agent values are taken from it, so the agent keeps
        // the unscaled size while distance checks use the scaled value plus 0.1.
        _radius *= transform.localScale.x;
        _radius = _radius + 0.1f;

        _navAgent.acceleration = kMaxAngularSpeed;
        _navAgent.angularSpeed = kMaxAngularSpeed;
        // Town objects get zero acceleration and turning speed on top of the disabled position and
        // rotation updates.
        if (_isTownObject)
        {
            _navAgent.acceleration = 0f;
            _navAgent.angularSpeed = 0f;
        }
        // SetMoveSpeed adds the buff, item, costume, constellation and leader modifiers to the
        // base run speed, which converts from SecureFloat to float here.
        SetMoveSpeed(_runSpeed);

        // Adds the animation event relay if the prefab lacks one and hands it this character, so
        // clip events reach Attacked and the skill event methods.
        CharacterAnimationEvent animationEvent = gameObject.GetComponent<CharacterAnimationEvent>();
        if (animationEvent == null)
        {
            animationEvent = gameObject.AddComponent<CharacterAnimationEvent>();
        }
        if (animationEvent != null)
        {
            animationEvent.SetCharacter(this);
        }

        // Plays the appear clip, loading it from resources under its prefixed name if the
        // Animation does not already hold it.
        PlayAnimation("appear");

        _hitBone = SystemUtil.FindChild(gameObject.transform, "Hit");



        // Blanks the nickname in every mode except the arena, before CreateHpBar reads it.
        if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
        {
            CharacterNickname(string.Empty);
        }


        CreateHpBar();
        // Bosses in quest, challenge tower and boss raid also get a separate boss HP bar spawned
        // under that mode's UI root. The LinkObjects prefab reference is replaced by the spawned
        // instance.
        if (_isBoss)
        {
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                var unit = LinkObjects.Instance.BossHpBar;
                unit = NGUITools.AddChild(AdvQuestUI.Instance.gameObject, unit);
                _bossHpBar = unit.GetComponent<BossHpBar>();
                _bossHpBar.SetCharacter(this);
            }
            else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
            {
                var unit = LinkObjects.Instance.BossHpBar;
                unit = NGUITools.AddChild(BossRaidbattleUI.Instance.gameObject, unit);
                _bossHpBar = unit.GetComponent<BossHpBar>();
                _bossHpBar.SetCharacter(this);
            }
        }
        // SetColliderEnable returns without change for summons and while a scenario tutorial is
        // playing.
        SetColliderEnable(true);
        // This first ChangeState also runs ShowObj, which re-activates the children that Awake
        // hid.
        if (_isTownObject)
        {
            ChangeState(CharacterStateType.eWait);
        }
        else
        {
            ChangeState(_defaultStateType);
        }

        SetFxScale(gameObject);
        // Preloads the die clip under its unprefixed name.
        AddAniClip("die");

        // Enemies outside team pvp get one MonsterDirectionEffect, added only if the object does
        // not already carry one.
        if (_isEnemy
            && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpTeam
            && gameObject.GetComponent<MonsterDirectionEffect>() == null)
        {
            MonsterDirectionEffect monsterDirEffect = gameObject.AddComponent<MonsterDirectionEffect>();
            if (monsterDirEffect != null)
            {
                monsterDirEffect.SetMonster(this);
            }
        }

        // Attack clip speeds are set last, so buffs, items and costume present at spawn already
        // count.
        SetAttackSpeed();
    }

    /// <summary>
    /// Turns the collider on or off. For non-enemies a box collider always ends disabled whatever
    /// the flag says, and a capsule collider follows the flag but is shrunk to radius 0.1.
    /// </summary>
    public void SetColliderEnable(bool flag)
    {
        if (_isSummon)
        {
            return;
        }

        if (ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
        {
            return;
        }

        CapsuleCollider collider = gameObject.GetComponent<CapsuleCollider>();
        if (collider == null)
        {
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            if (boxCollider == null)
            {
                return;
            }
            boxCollider.enabled = flag;
            if (_isEnemy != true)
            {
                boxCollider.enabled = false;
            }
        }
        else
        {
            // Records the capsule's radius on the first call where the cache is still 0.
            if (_tempColliderRadius == 0f)
            {
                _tempColliderRadius = collider.radius;
            }

            collider.enabled = flag;
            if (_isEnemy != true)
            {
                collider.radius = 0.1f;
            }
        }
    }

    /// <summary>
    /// Capsule radius recorded by SetColliderEnable before it may shrink the collider for
    /// non-enemies.
    /// </summary>
    private float _tempColliderRadius = 0f;

    public void CharacterNickname(string nickname)
    {
        _nickName = nickname;
    }
        

    /// <summary>
    /// Spawns at most one HP bar, under the current mode's UI root. It returns without a bar when
    /// the Top child is missing, and battle types not listed here leave unit null, so no bar is
    /// created.
    /// </summary>
    public void CreateHpBar()
    {
        // The _barUI null check makes repeat calls return without creating a second bar.
        if (_barUI == null && !_isPortal && !_isSummon && !_isTownPet && !_isFriendHero && !_isTownObject)
        {
            GameObject unit = null;
            if (LinkObjects.Instance != null && LinkObjects.Instance.HPBarPanel != null)
            {
                _topBoneObj = SystemUtil.FindChild(transform, "Top");
                if (_topBoneObj == null)
                {
                    return;
                }

                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower ||
                    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
                {
                    unit = NGUITools.AddChild(AdvQuestUI.Instance._questUIPanel.gameObject, LinkObjects.Instance.HPBarPanel);
                    // Quest, challenge tower, skill test, team pvp and town battle bars never show
                    // a name, even one set earlier.
                    _nickName = string.Empty;
                }
                else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
                {
                    unit = NGUITools.AddChild(PvpTeamUI.Instance.gameObject, LinkObjects.Instance.HPBarPanel);
                    _nickName = string.Empty;
                }
                else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
                {
                    unit = NGUITools.AddChild(TownBattleUI.Instance._townBattleUIObj, LinkObjects.Instance.HPBarPanel);
                    _nickName = string.Empty;
                }
                else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
                {
                    unit = NGUITools.AddChild(PvpArenaBattleUI.Instance.gameObject, LinkObjects.Instance.HPBarPanel);
                }
                else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
                {
                    unit = NGUITools.AddChild(BossRaidbattleUI.Instance.gameObject, LinkObjects.Instance.HPBarPanel);
                }


                if (unit != null)
                {
                    unit.SetActive(true);
                    // The bar starts full at progress 1, is linked to this character and shows the
                    // current nickname.
                    _barUI = unit.GetComponent<HpBarUI>();
                    if (_barUI != null)
                    {
                        _barUI.SetPlayer(this);
                        _barUI.SetProgress(1f);
                        _barUI.SetNickName(_nickName);
                    }
                }
            }
        }
    }

    public void SetDefaultState(CharacterStateType satetType)
    {
        _defaultStateType = satetType;
    }



    public void SetEnemy()
    {
        _isEnemy = true;
    }

    public void SetUI(bool flag)
    {
        _bIsUI = flag;
    }

	/// <summary>
	/// Sets the agent speed to moveSpeed scaled by the run speed options, each divided by 10000.
	/// For example, buff 2000 and item 1000 give 0.3, so a base of 4 becomes 5.2. Totals below -0.5
	/// are clamped, so slowing options can at most halve speed. Any kNOTMOVE buff sets the factor
	/// to -1, which makes the speed 0.
	/// </summary>
	public void SetMoveSpeed(float moveSpeed)
	{
		// An inactive character keeps its old speed, so a buff change made while it is inactive
		// shows only on a later call.
		if( !gameObject.activeSelf )
		{
			return;
		}
		
	    if (_isPortal)
	    {
	        _navAgent.speed = 0f;
	    }
        float tempMoveSpeed = 0f;
        if (IsBuffOption(OptionTypeEnum.kNOTMOVE))
        {
            tempMoveSpeed = -1f;
        }
        else
        {
            tempMoveSpeed += GetBuffOptionPoint(OptionTypeEnum.kRUN_SPEED_RATE) / kMaxAngularSpeed;
            tempMoveSpeed += GetItemOptionPoint(OptionTypeEnum.kRUN_SPEED_RATE) / kMaxAngularSpeed;
            tempMoveSpeed += GetCostumeOption(OptionTypeEnum.kRUN_SPEED_RATE) / kMaxAngularSpeed;
            // Constellation options count only after SetConstellationBuff has built its
            // dictionary, and leader options only while leaderSkill is set.
            if (_constellationBuff != null)
            {
                tempMoveSpeed += GetConstellationBuff(OptionTypeEnum.kRUN_SPEED_RATE) / kMaxAngularSpeed;
            }
            if (leaderSkill != null)
            {
                tempMoveSpeed += GetLeaderSkillOptionPoint(OptionTypeEnum.kRUN_SPEED_RATE) / kMaxAngularSpeed;
            }
            if (tempMoveSpeed < -0.5f)
            {
                tempMoveSpeed = -0.5f;
            }
        }
        if (_isEnemy)
        {
            _navAgent.speed = moveSpeed + moveSpeed * tempMoveSpeed;
        }
        else
        {
            _navAgent.speed = moveSpeed + moveSpeed * tempMoveSpeed;
        }
    }

    /// <summary>
    /// Builds the DataCode-prefixed name (town objects use the bare name) and returns false when
    /// that clip is not loaded, so unlike PlayAnimation it never loads a clip.
    /// </summary>
    public bool IsPlayAnimation(string animationName)
    {
        if (!_isTownObject)
        {
            animationName = string.Format("{0}_{1}", DataCode, animationName);
        }

        if (_animation == null)
        {
            return false;
        }
        if (_animation.GetClip(animationName) == null)
        {
            return false;
        }
        return _animation.IsPlaying(animationName);
    }

    /// <summary>
    /// Loads a clip from resources and adds it under its bare clipName when the Animation does not
    /// already hold a clip of that name. Start uses it for the die clip.
    /// </summary>
    public void AddAniClip(string clipName)
    {
        if (_animation == null)
        {
            _animation = GetComponent<Animation>();
        }

        if (_animation != null)
        {

            string resourcePath = string.Format("Resouces/Arts/Character/Animation/{0}/{1}_{2}",
                                        DataCode,
                                        DataCode,
                                        clipName);

            AnimationClip clip = _animation.GetClip(clipName);
            if (clip == null)
            {
                clip = ResourceManager.Instance.RetrieveObject<AnimationClip>(resourcePath);
                _anmationResList.Add(clip);
                if (clip != null)
                {
                    _animation.AddClip(clip, clipName);
                }
            }
        }
    }

    /// <summary>
    /// Plays a DataCode-prefixed clip, loading it from resources on first use. A root buff turns a
    /// requested dash into run. A clip that is already playing is not restarted, so calls repeated
    /// every frame keep its current time.
    /// </summary>
    public void PlayAnimation(string animationName)
    {
        if (IsBuffOption(OptionTypeEnum.kNOTMOVE) && animationName == "dash")
        {
            animationName = "run";
        }
        if (!_isTownObject)
        {
            animationName = string.Format("{0}_{1}", DataCode, animationName);
        }

        if (_animation == null)
        {
            _animation = gameObject.GetComponent<Animation>();
        }

        if (_animation != null)
        {
            // Assigning _animation.clip also makes this the Animation's default clip.
            _animation.clip = _animation.GetClip(animationName);
            if (_animation.clip == null)
            {
                string resourcePath = string.Format("Resources/Arts/Character/Animation/{0}/{1}",
                                    DataCode,
                                    animationName);
                AnimationClip clip = ResourceManager.Instance.RetrieveObject<AnimationClip>(resourcePath);

                if (clip != null)
                {
                    _anmationResList.Add(clip);
                    _animation.AddClip(clip, animationName);
                    _animation.clip = _animation.GetClip(animationName);
                }
            }
            // _playAnimationName records the last clip actually started, which
            // GetPlayAnimationName returns.
            if (_animation.clip != null && !_animation.IsPlaying(animationName))
            {
                _playAnimationName = animationName;
                _animation.Play(_playAnimationName);
            }
        }
    }

    public void StopAnimation()
    {
        if (_animation != null)
        {
            _animation.Stop();
        }
    }

    /// <summary>
    /// Returns false while the state forbids skills, when the index is out of range, or while the
    /// cooldown runs. During the scenario tutorial the wait state does not block skills. Skills
    /// with a use distance of 0 pass without any target check; for others only a portal target
    /// fails, and distance is not checked here.
    /// </summary>
    public bool IsEnabledUseSkill(int skillIdx)
    {
        if (ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
        {
            if (_currentState.StateType == CharacterStateType.eSkill ||
            _currentState.StateType == CharacterStateType.eNextPosition ||
            _currentState.StateType == CharacterStateType.eStun ||
            _currentState.StateType == CharacterStateType.eDead ||
            _currentState.StateType == CharacterStateType.eKnockBack)
            {
                return false;
            }
        }
        else
        {
            if (_currentState.StateType == CharacterStateType.eSkill ||
            _currentState.StateType == CharacterStateType.eWait ||
            _currentState.StateType == CharacterStateType.eNextPosition ||
            _currentState.StateType == CharacterStateType.eStun ||
            _currentState.StateType == CharacterStateType.eDead ||
            _currentState.StateType == CharacterStateType.eKnockBack)
            {
                return false;
            }
        }

        // Guards _skillProperty; the next line then reads _skillCoolTime at the same index.
        if (skillIdx < 0 || _skillProperty.Count <= skillIdx)
        {
            return false;
        }
        if ((_skillCoolTime[skillIdx]._waitCoolTime > 0f))
        {
            return false;
        }
        if (_currentState)
        {
            if (_currentState.StateType == CharacterStateType.eSkill || _currentState.StateType == CharacterStateType.eNextPosition)
            {
                return false;
            }
        }
        if (_skillProperty[skillIdx].UseDistance == 0f)
        {
            return true;
        }

        if (_target && _target._isPortal)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the same state and cooldown gates as regular skills. An enemy-targeted accessory skill
    /// with a positive use distance also needs a target within that distance measured between body
    /// edges. For example, centers 5 apart with radii 1.1 and 0.6 leave a gap of 3.3, so a use
    /// distance of 3 fails.
    /// </summary>
    public bool IsEnabledUseAccessorySkill()
    {
        if (_accessorySkillProperty != null && _accessorySkillCoolTime != null)
        {
            if (_currentState.StateType == CharacterStateType.eSkill ||
                _currentState.StateType == CharacterStateType.eWait ||
                _currentState.StateType == CharacterStateType.eNextPosition ||
                _currentState.StateType == CharacterStateType.eStun ||
                _currentState.StateType == CharacterStateType.eDead ||
                _currentState.StateType == CharacterStateType.eKnockBack)
            {
                return false;
            }
            if (_accessorySkillCoolTime._waitCoolTime > 0f)
            {
                return false;
            }
            if (_currentState)
            {
                if (_currentState.StateType == CharacterStateType.eSkill || _currentState.StateType == CharacterStateType.eNextPosition)
                {
                    return false;
                }
            }
            if (_accessorySkillProperty.UseDistance == 0f)
            {
                return true;
            }

            if (_accessorySkillProperty.UseTargetEnum == SkillUseTarget.Enemy)
            {
                if (_target == null)
                {
                    return false;
                }
                if (_accessorySkillProperty.UseDistance > 0
                    && Vector3.Distance(gameObject.transform.position, _target.transform.position) - (float)_radius - (float)_target._radius
                    > _accessorySkillProperty.UseDistance)
                {
                    return false;
                }
            }

            if (_target && _target._isPortal)
            {
                return false;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Restarts the accessory cooldown and fires the skill through SkillEvent without checking
    /// IsEnabledUseAccessorySkill again.
    /// </summary>
    public void UseAccessorySkill()
    {
        if (_accessorySkillCoolTime != null)
        {
            _accessorySkillCoolTime.ResetCoolTime();
            SkillEvent(_accessorySkillProperty);
        }
    }

    /// <summary>
    /// Rotates by rot degrees around the local Y axis, relative to the current facing rather than
    /// to an absolute angle.
    /// </summary>
    public void SetRotateY(float rot)
    {
        gameObject.transform.Rotate(new Vector3(0, rot, 0));
    }

    public float GetRotateY()
    {
        return gameObject.transform.rotation.y;
    }

    /// <summary>
    /// Empty per-frame hook that subclasses can override; the per-frame logic of this class runs in
    /// LateUpdate.
    /// </summary>
    public virtual void Update()
    {

    }

    /// <summary>
    /// Reports false when no agent has been fetched yet.
    /// </summary>
    public bool HasPath()
    {
        if (_navAgent)
        {
            return _navAgent.hasPath;
        }
        return false;
    }

    /// <summary>
    /// Points the destination at the current position before Stop, which discards the old
    /// destination. It acts only when the object is active in the hierarchy, the agent exists and
    /// is enabled, and movement is allowed.
    /// </summary>
    public void MoveStop()
    {
        if (gameObject.activeInHierarchy && _navAgent && _navAgent.enabled && _moveActive)
        {
            _navAgent.destination = transform.position;
            _navAgent.Stop();
        }
    }

    /// <summary>
    /// Uses activeSelf, so a character under an inactive parent still counts as active.
    /// </summary>
    public bool IsActive()
    {
        if (gameObject == null)
        {
            return false;
        }

        return gameObject.activeSelf;
    }

    /// <summary>
    /// Sets the agent destination and picks run or dash speed and animation. The controlled side
    /// dashes under joystick control when the target is between 1 unit and _dashDistance away, and
    /// during a skill only if that skill allows dashing. Enemies and manual control run. It ends by
    /// turning agent position and rotation driving back on, which rushes and knockbacks switch off.
    /// </summary>
    public void MoveToPoint(Vector3 movePos)
    {
        if (!IsActive() ||
            !_navAgent)
        {
            return;
        }
        if (!_moveActive)
        {
            return;
        }
        // Stops any current path before the new destination is chosen below.
        if (_navAgent.hasPath)
        {
            _navAgent.Stop();
        }

        if (movePos != gameObject.transform.localPosition)
        {
            if( !_navAgent.enabled || !_navAgent.gameObject.activeSelf )
            {
                return;
            }
            // 스킬 사용 중일 경우 스킬 대시 설정에 따른 모션 및 MoveSpeed 조절( 기존 대시만 존재 )

            SkillInfoTableData currentSkill = null;

            // During a skill, the skill's UseDashCheck decides between dash and run in both
            // control paths.
            if (_currentState.StateType == CharacterStateType.eSkill)
            {
                currentSkill = ((CharacterSkillState)_currentState)._skill;
            }

            _navAgent.destination = movePos;
            // Two control paths: when a TestMain instance exists its button flag and this
            // character's enemy flag drive the choice, otherwise the Main instance and pvp mode
            // do.
            if (TestMain.Instance)
            {
                if (_isEnemy == false) //조작 유닛
                {
                    if (TestMain.Instance.onLeftButtonDown == false)  // 조이스틱 조작
                    {
                        // Example: with _dashDistance 6 and the target 4 units away and no dash
                        // playing, the character dashes at _dashSpeed. At 0.8 or 7 units it falls
                        // to the run branch, which only starts run when neither dash nor run is
                        // already playing.
                        if (_target != null
                           && Vector3.Distance(gameObject.transform.localPosition, _target.transform.localPosition) < _dashDistance
                           && Vector3.Distance(gameObject.transform.localPosition, _target.transform.localPosition) > 1f
                           && !IsPlayAnimation("dash"))
                        {
                            if (currentSkill != null)
                            {
                                if (currentSkill.UseDashCheck)
                                {
                                    SetMoveSpeed(_dashSpeed);
                                    PlayAnimation("dash");
                                }
                                else
                                {
                                    SetMoveSpeed(_runSpeed);
                                    PlayAnimation("run");
                                }
                            }
                            else
                            {
                                SetMoveSpeed(_dashSpeed);
                                PlayAnimation("dash");
                            }
                        }
                        else
                        {
                            if (!IsPlayAnimation("dash") && !IsPlayAnimation("run"))
                            {
                                SetMoveSpeed(_runSpeed);
                                PlayAnimation("run");
                            }
                        }
                    }
                    else // 수동 조작
                    {
                        if (!IsPlayAnimation("dash") && !IsPlayAnimation("run"))
                        {
                            SetMoveSpeed(_runSpeed);
                            PlayAnimation("run");
                        }
                        // Under manual control run speed is set again, even while a dash clip
                        // keeps playing.
                        SetMoveSpeed(_runSpeed);
                    }
                }
                else // 적군.
                {
                    SetMoveSpeed(_runSpeed);
                    PlayAnimation("run");
                }
            }
            else
            {
                // Outside pvp, enemies always run at run speed.
                if (_isEnemy && !_pvpMode) // 적군.
                {
                    SetMoveSpeed(_runSpeed);
                    PlayAnimation("run");
                }
                else if (Main.Instance && !Main.Instance.onLeftButtonDown
                    && _target != null
                    && Vector3.Distance(gameObject.transform.localPosition, _target.transform.localPosition) < _dashDistance
                    && !IsPlayAnimation("dash"))
                {
                    // Pvp characters never dash; within dash range they run.
                    if (!_pvpMode && Vector3.Distance(gameObject.transform.localPosition, _target.transform.localPosition) > 1f)
                    {
                        if (currentSkill != null)
                        {
                            if (currentSkill.UseDashCheck)
                            {
                                SetMoveSpeed(_dashSpeed);
                                PlayAnimation("dash");
                            }
                            else
                            {
                                SetMoveSpeed(_runSpeed);
                                PlayAnimation("run");
                            }
                        }
                        else
                        {
                            SetMoveSpeed(_dashSpeed);
                            PlayAnimation("dash");
                        }
                    }
                    else
                    {
                        SetMoveSpeed(_runSpeed);
                        PlayAnimation("run");
                    }
                }
                else if (_animation != null && !IsPlayAnimation("dash") && !IsPlayAnimation("run"))
                {
                    SetMoveSpeed(_runSpeed);
                    PlayAnimation("run");
                }

                if (Main.Instance && Main.Instance.onLeftButtonDown) // 수동 조작
                {
                    SetMoveSpeed(_runSpeed);
                }
            }
            _navAgent.updatePosition = true;
            _navAgent.updateRotation = true;
            _navAgent.angularSpeed = kMaxAngularSpeed;
        }
    }

    /// <summary>
    /// Stops the agent from moving the transform while leaving its path. MoveToPoint,
    /// NavAgentEnable and the rush, knockback and assure helpers turn position updates back on.
    /// </summary>
    public void NavMeshAgentStopMove()
    {
        if (_navAgent)
        {
            _navAgent.updatePosition = false;
        }
    }
	
    /// <summary>
    /// Teleports the agent with Warp, which places it without pathing. It fetches the agent if
    /// Start has not run yet.
    /// </summary>
    public void MoveSet(Vector3 pos)
    {
        if (_navAgent == null)
        {
            _navAgent = gameObject.GetComponent<NavMeshAgent>();
        }
        if (_navAgent.hasPath)
        {
            _navAgent.Stop();
        }
        _navAgent.Warp(pos);
    }


    /// <summary>
    /// Destroys the HP bar one second after this object and the boss bar at once, clears the skill
    /// and buff lists, releases the loaded clip references and hides the direction effect.
    /// _anmationResList is left null, so clip loading must not run on this character afterwards.
    /// </summary>
    void OnDestroy()
    {
        if (_barUI != null && _barUI.gameObject != null)
        {
            Destroy(_barUI.gameObject, 1f);
            _barUI = null;
        }
        if (_bossHpBar != null)
        {
            Destroy(_bossHpBar.gameObject);
            _bossHpBar = null;
        }

        _buffList.Clear();
        _skillCoolTime.Clear();
        _skillProperty.Clear();

        // Nulls each entry to drop the clip references before the list itself is released.
        for( int i = 0 ; i < _anmationResList.Count ; i++ )
        {
            _anmationResList[i] = null;
        }
        _anmationResList.Clear();
        _anmationResList = null;
        MonsterDirectionEffect monsterDirEffect = gameObject.GetComponent<MonsterDirectionEffect>();
        if (monsterDirEffect != null)
        {
            monsterDirEffect.HideEffect();
        }
    }

    /// <summary>
    /// Per-frame upkeep after Update: a fallback reset of the hit flash, syncing the HP bar's
    /// visibility, re-targeting in auto modes, the low-HP warning, a tutorial HP floor and keeping
    /// skill-test enemies at full HP and in place.
    /// </summary>
    void LateUpdate()
    {
        if(!gameObject.activeSelf)
        {
            return;
        }
        
	// Every half second, if the hit flag is still set, materials are restored through
	// ResetHitShader. This also covers the case where the UpdateHitShader coroutine stopped
	// because the object was deactivated.
	if (Time.realtimeSinceStartup - _lastUpdateTime > 0.5f)
        {
            _lastUpdateTime = Time.realtimeSinceStartup;
            if (isHitShader)
            {
                ResetHitShader();
            }
        }

        // Keeps the HP bar and its progress bar active exactly when this object is.
        if (_barUI != null && gameObject.activeSelf != _barUI.gameObject.activeSelf)
        {
            _barUI.gameObject.SetActive(gameObject.activeSelf);
            if (_barUI._progressBar != null)
            {
                _barUI._progressBar.SetActive(gameObject.activeSelf);
            }
        }

        // Auto-playing heroes drop a target more than 7 units away and ask CharacterManager for a
        // new one. The check runs at most once a second and not within a second of the last target
        // change.
        if (BattleManager.Instance && _target != null)
        {
            if (_isHero)
            {
                if ((BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest && QuestManager.Instance.IsAuto) ||
                    (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle && TownBattleManager.Instance.IsAuto) ||
                    (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower && QuestManager.Instance.IsChallengeAuto))
                {
                    if (Time.realtimeSinceStartup - _agroCheckTime > 1f && Time.realtimeSinceStartup - _agroStartTime > 1f)
                    {
                        _agroCheckTime = Time.realtimeSinceStartup;
                        if (Vector3.Distance(gameObject.transform.localPosition, _target.gameObject.transform.localPosition) > 7f)
                        {
                            _target = CharacterManager.Instance.GetFindAttackTarget(this);
                        }
                    }
                }
            }
        }

        // For the player's own character in quest, town battle and challenge tower,
        // PlayerManager's auto-change check runs every frame.
        if (!_isEnemy)
        {
            if (BattleManager.Instance)
            {
                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle ||
                    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
                {
                    if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() == this)
                    {
                        PlayerManager.Instance.AutoChangeCheck();
                    }
                }
            }
        }

        // Outside team pvp, the player's character below 30 percent HP shows the danger screen
        // effect at most once per second. For example, _maxHp 1000 and _hp 250 qualifies.
        lastShowDangerTimer += Time.deltaTime;
        if (!_isEnemy)
        {
            if (BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpTeam)
            {
                if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() == this &&
                    (float)_hp < ((float)_maxHp * 0.3f) && lastShowDangerTimer > 1f)
                {
                    ShowCriticalScreenEffect();
                    lastShowDangerTimer = 0f;
                }
            }
        }

        // During a scenario tutorial or the tutorial quest, the player's HP is held at 60 percent
        // or more. With _maxHp 1000, any HP below 600 is raised to 600.
        if (ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay
            || TutorialUI.Instance && TutorialUI.Instance._isAdvQuestPlay)
        {
            if (PlayerManager.Instance.GetPlayCharacter() != null
            && (PlayerManager.Instance.GetPlayCharacter() == this && (float)PlayerManager.Instance.GetPlayCharacter()._hp < ((float)_maxHp * 0.6f)))
            {
                PlayerManager.Instance.GetPlayCharacter()._hp = ((float)_maxHp * 0.6f);
            }
        }

        // Skill-test enemies have their HP refilled every frame and are walked back to their slot
        // whenever they stray more than 3 units.
        if (_isEnemy && BattleManager.Instance != null
            && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
        {
            if ((int)_hp < (int)_maxHp)
            {
                _hp = _maxHp;
            }

            Vector3 pos = Vector3.zero;
            // The slot is the highest digit from 0 to 5 that appears anywhere in the object name.
            // For example, a name containing 1 and 2 uses slot 2. With no such digit, pos stays at
            // the world origin.
            for (int i = 0; i < 6; i++)
            {
                if (gameObject.name.Contains(i.ToString()))
                {
                    pos = QuestManager.Instance._skillTestEnemmyPos[i].transform.position;
                }
            }
            if (Vector3.Distance(transform.position, pos) > 3)
            {
                MoveToPoint(pos);
                ChangeState(CharacterStateType.eMove);
            }
        }
    }

    /// <summary>
    /// Returns to the previous state, first passing through eShow unless that state was eHide or
    /// eDead. The state is copied beforehand because the eShow switch overwrites _prevState.
    /// </summary>
    public void ChangePrevState()
    {
        if (_prevState != null)
        {
            CharacterState state = _prevState;
            if (_prevState.StateType != CharacterStateType.eHide && _prevState.StateType != CharacterStateType.eDead)
            {
                ChangeState(CharacterStateType.eShow);
            }
            ChangeState(state.StateType);
        }
    }

    /// <summary>
    /// Stops the current state, looks up the new one in _stateDic and executes it. A repeated eDead
    /// is ignored, skill-test enemies are redirected from attack or skill to wait, and any
    /// rush-widened agent radius is restored.
    /// </summary>
    public void ChangeState(CharacterStateType stateType)
    {
        // Entering eHide also hides the monster direction indicator.
        if (stateType == CharacterStateType.eHide)
        {
            MonsterDirectionEffect monsterDirEffect = gameObject.GetComponent<MonsterDirectionEffect>();
            if (monsterDirEffect != null)
            {
                monsterDirEffect.HideEffect();
            }
        }
        if (stateType != CharacterStateType.eHide ||
            stateType != CharacterStateType.eDead)
        {
            // ShowObj only acts after HideObj, re-activating the children hidden in Awake.
            ShowObj();
        }

        // A second eDead while already dead returns here, so death handling does not run again
        // when several hits land on a dead character.
        if (stateType == CharacterStateType.eDead && _currentState != null)
        {
            if (_currentState.StateType == CharacterStateType.eDead)
            {
                return;
            }
        }

        if (BattleManager.Instance != null)
        {
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest && _isEnemy)
            {
                if (stateType == CharacterStateType.eAttack || stateType == CharacterStateType.eSkill)
                {
                    stateType = CharacterStateType.eWait;
                }
            }
        }

	    // SetRush can widen the agent radius to 1.2; every state change puts back the radius
	    // captured in Start.
	    if (NavAgent != null && NavAgent.radius != OriNavAgentRadius)
        {
            NavAgent.radius = OriNavAgentRadius;
        }

        // _prevState takes the outgoing state before the lookup below, even if that lookup finds
        // nothing.
        _prevState = _currentState;
        if (_currentState != null)
        {
            _currentState.StateStop();
        }

        if (_stateDic != null)
        {
            // TryGetValue sets _currentState to null when the type is missing from the dictionary.
            _stateDic.TryGetValue(stateType, out _currentState);
        }

        // On the very first change there is no outgoing state, so previous and current end up
        // equal.
        if (_prevState == null)
        {
            _prevState = _currentState;
        }

        if (_currentState != null)
        {
            // The new state's Execute runs after the old state's StateStop, never before it.
            _currentState.Execute();
        }
    }

    /// <summary>
    /// Tapping an enemy makes it the player's target. In quest-like modes the player stops and is
    /// assigned the target at once, except during a boss appearance. In the arena a first tap only
    /// highlights the matching rank-list entry, and a tap on an already highlighted entry assigns
    /// the target. Every other entry is unhighlighted.
    /// </summary>
    void OnMouseDown()
    {
        if (_isEnemy)
        {
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                // While a boss is appearing in quest or challenge tower, taps on enemies are
                // ignored.
                if (QuestManager.Instance.GetQuestState() == QuestState.kBossAppear)
                {
                    return;
                }
            }

            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
               BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
            {
                // The targeting marker appears over the tapped enemy even if the _target setter
                // then rejects the assignment.
                CharacterAddEffectOnTop(EffectID.kTargeting, true);
                if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
                {
                    PlayerManager.Instance.GetPlayCharacter().MoveStop();
                    PlayerManager.Instance.GetPlayCharacter()._target = this;    // 강제 타겟 지정
                }
            }
            else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
            {
                if (_currentState != null
                    && _currentState.StateType != CharacterStateType.eDead
                    && !IsDead)
                {
                    CharacterAddEffectOnTop(EffectID.kTargeting, true);
                    if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
                    {
                        PlayerManager.Instance.GetPlayCharacter().MoveStop();
                    }

                    // Matching is by pvp uid. The player's own entry never matches, so tapping
                    // your own character only clears the other highlights.
                    for (int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; i++)
                    {
                        if (PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID == _pvpUID
                            && PlayerManager.Instance.GetPlayCharacter() != null
                            && PlayerManager.Instance.GetPlayCharacter()._pvpUID != _pvpUID)
                        {
                            if (PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget)
                            {
                                PlayerManager.Instance.GetPlayCharacter()._target = this;    // 타겟 지정 되었으니 강제 타겟 지정 사용.
                            }
                            else
                            {
                                PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = true;
                                PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive(true);
                            }
                        }
                        else
                        {
                            PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = false;
                            PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns an effect from EffectInfoTable and plays its sound. An attached effect becomes a
    /// child of the named bone or, without the bone, a sibling of this character at its local
    /// position. A detached effect is placed at the bone or character world position with the
    /// character's rotation. Returns null when the table entry, the agent or the prefab is missing.
    /// </summary>
    public GameObject CharacterAddEffect(EffectID effectID, bool attach = true)
    {
        EffectInfo effect = EffectInfoTable.GetPropertyFromEffectID(effectID);
        if (_navAgent == null)
        {
            _navAgent = gameObject.GetComponent<NavMeshAgent>();
        }

        if ((effect != null) && (_navAgent != null))
        {
            if (!string.IsNullOrEmpty(effect.EffectSound))
            {
                SoundManager.Instance.PlaySound(effect.EffectSound);
            }
			
            GameObject effectPrefab = ResourceManager.Instance.RetrieveObject<GameObject>(effect.PrefabPath);
            if (effectPrefab != null)
            {
                GameObject effectObject = null;
                GameObject boneObj = SystemUtil.FindChild(transform, effect.Bone);
                Vector3 worldPosition = new Vector3(0f, 0f, 0f);
                if (boneObj != null)
                {
                    if (attach)
                    {
                        effectObject = NGUITools.AddChild(boneObj, effectPrefab);
                    }
                    else
                    {
                        effectObject = Instantiate(effectPrefab) as GameObject;
                        worldPosition = boneObj.transform.position;
                    }
                }
                else
                {
                    effectObject = Instantiate(effectPrefab) as GameObject;
                    if (attach)
                    {
                        effectObject.transform.parent = transform.parent;
                        // Attached effects without a bone take the parent's space, so the local
                        // position is used.
                        worldPosition = gameObject.transform.localPosition;
                        effectObject.transform.localPosition = worldPosition;
                    }
                    else
                    {

                        worldPosition = gameObject.transform.position;
                    }
                }

                Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                if (effectObject != null && attach == false)
                {
                    effectObject.transform.position = worldPosition;
                    effectObject.transform.eulerAngles = eulerAngles;
                }

                // 캐릭터 이펙트 스케일 조정
                SetFxScale(effectObject);

                return effectObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Multiplies legacy particle and ParticleSystem sizes, velocities and forces by _fxScale on
    /// the object and all its children. Each call multiplies again, so scaling one object twice
    /// applies the factor twice. Portals are never scaled.
    /// </summary>
    private void SetFxScale(GameObject effectObj)
    {
        if (_isPortal)
        {
            return;
        }

        float worldScale = _fxScale;

        ParticleEmitter[] particleEmitters = effectObj.GetComponentsInChildren<ParticleEmitter>();
        foreach (ParticleEmitter emitter in particleEmitters)
        {
            emitter.minSize *= worldScale;
            emitter.maxSize *= worldScale;
            emitter.worldVelocity *= worldScale;
            emitter.localVelocity *= worldScale;
            emitter.rndVelocity *= worldScale;
            emitter.emitterVelocityScale *= worldScale;
        }

        ParticleAnimator[] particleAnimators = effectObj.GetComponentsInChildren<ParticleAnimator>();
        foreach (ParticleAnimator anim in particleAnimators)
        {
            anim.sizeGrow *= worldScale;
            anim.force *= worldScale;
            anim.rndForce *= worldScale;
        }

        ParticleRenderer[] particleRenderers = effectObj.GetComponentsInChildren<ParticleRenderer>();
        foreach (ParticleRenderer ren in particleRenderers)
        {
            ren.lengthScale *= worldScale;
            ren.velocityScale *= worldScale;
            ren.maxPartileSize *= worldScale;
            ren.maxParticleSize *= worldScale;
        }

        ParticleSystem[] particleSystems = effectObj.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particleSystems)
        {
            ps.startSize *= worldScale;
        }
    }

    /// <summary>
    /// Works like CharacterAddEffect, but a detached effect is also moved toward the camera by 1.5
    /// times the agent radius. For example, an agent radius of 0.4 moves it 0.6 units along the
    /// line to the camera.
    /// </summary>
    public GameObject CharacterAddEffectOnTop(EffectID effectID, bool attach = true)
    {
        EffectInfo effect = EffectInfoTable.GetPropertyFromEffectID(effectID);
        if (effect != null)
        {
            GameObject effectPrefab = ResourceManager.Instance.RetrieveObject<GameObject>(effect.PrefabPath);
            if (_navAgent == null)
            {
                _navAgent = gameObject.GetComponent<NavMeshAgent>();
            }
            if ((effectPrefab != null) && (_navAgent != null))
            {
                if (!string.IsNullOrEmpty(effect.EffectSound))
                {
                    SoundManager.Instance.PlaySound(effect.EffectSound);
                }
                GameObject effectObject = null;
                GameObject boneObj = SystemUtil.FindChild(transform, effect.Bone);
                Vector3 worldPosition = new Vector3(_navAgent.transform.position.x,
                                                    _navAgent.transform.position.y + (_navAgent.height / 2f),
                                                    _navAgent.transform.position.z);
                if (boneObj != null)
                {
                    if (attach)
                    {
                        effectObject = NGUITools.AddChild(boneObj, effectPrefab);

                    }
                    else
                    {
                        effectObject = Instantiate(effectPrefab) as GameObject;
                        worldPosition = boneObj.transform.position;
                    }
                }
                else
                {
                    effectObject = Instantiate(effectPrefab) as GameObject;

                    if (attach)
                    {
                        effectObject.transform.parent = transform.parent;
                        worldPosition = gameObject.transform.localPosition;
                        effectObject.transform.localPosition = worldPosition;
                    }
                    else
                    {
                        worldPosition = gameObject.transform.position;
                    }
                }

                // The camera offset changes worldPosition, which is written to the effect only
                // when it is not attached.
                Vector3 posOffset = Camera.main.transform.position - gameObject.transform.position;
                posOffset.Normalize();
                worldPosition += posOffset * _navAgent.radius * 1.5f;

                Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                if (effectObject != null && attach == false)
                {
                    effectObject.transform.position = worldPosition;
                    effectObject.transform.eulerAngles = eulerAngles;
                }

                // 캐릭터 이펙트 스케일 조정
                SetFxScale(effectObject);
                return effectObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Spawns a timed effect, or extends an existing effect with the same EffectID in
    /// _buffEffectList instead of adding a duplicate. Lifetimes are counted in frames at 30 per
    /// second, so frame 90 lasts 3 seconds. Heal effects are never merged and always spawn anew.
    /// </summary>
    public void CharacterAddEffectOnTime(EffectID effectID, bool attach, int frame)
    {
        EffectInfo effect = EffectInfoTable.GetPropertyFromEffectID(effectID);

        if ((effect != null) && (_navAgent != null))
        {
            if (!string.IsNullOrEmpty(effect.EffectSound))
            {
                SoundManager.Instance.PlaySound(effect.EffectSound);
            }
            GameObject effectPrefab = _buffEffectList.Find(val => val != null && val.name.Equals(effectID.ToString()));
            // An existing effect only ever gets a longer lifetime: with 2 seconds left, a request
            // of 30 frames (1 second) leaves it unchanged.
            if (effectPrefab != null && !effectID.Equals(EffectID.kCommon_Heal))
            {
                DestroyTimer timer = effectPrefab.GetComponent<DestroyTimer>();
                if (timer == null)
                {
                    timer = effectPrefab.AddComponent<DestroyTimer>();
                }
                if (timer != null && timer._lifeTime < frame / 30f)
                {
                    timer._lifeTime = frame / 30f;
                }
                return;
            }

            effectPrefab = ResourceManager.Instance.RetrieveObject<GameObject>(effect.PrefabPath);

            if (effectPrefab != null)
            {
                // Renames the loaded prefab itself to the EffectID string.
                effectPrefab.name = effectID.ToString();
                GameObject effectObject = null;
                GameObject boneObj = SystemUtil.FindChild(transform, effect.Bone);
                Vector3 worldPosition = new Vector3(0f, 0f, 0f);

                if (boneObj != null)
                {
                    if (attach)
                    {
                        effectObject = NGUITools.AddChild(boneObj, effectPrefab);
                    }
                    else
                    {
                        effectObject = Instantiate(effectPrefab) as GameObject;
                        worldPosition = boneObj.transform.position;
                    }
                }
                else
                {
                    effectObject = Instantiate(effectPrefab) as GameObject;
                    if (attach)
                    {
                        if (effectObject != null)
                        {
                            effectObject.transform.parent = transform.parent;
                        }
                        worldPosition = gameObject.transform.localPosition;
                        effectObject.transform.localPosition = worldPosition;
                    }
                    else
                    {

                        worldPosition = gameObject.transform.position;
                    }
                }

                Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                if (effectObject != null && attach == false)
                {
                    effectObject.transform.position = worldPosition;
                    effectObject.transform.eulerAngles = eulerAngles;
                }
                // The instance is named after the EffectID explicitly, because Instantiate would
                // otherwise add a (Clone) suffix and the lookup above would miss it.
                effectObject.name = effectID.ToString();
                _buffEffectList.Add(effectObject);

                if (effectObject != null)
                {
                    DestroyTimer destroyTimer = effectObject.GetComponent<DestroyTimer>();
                    if (destroyTimer == null)
                    {
                        destroyTimer = effectObject.AddComponent<DestroyTimer>();
                    }
                    if (destroyTimer != null)
                    {
                        // DestroyTimer receives the frame count as the effect's length.
                        destroyTimer.LengthFrame = frame;
                    }
                }

                if (effectObject != null)
                    SetFxScale(effectObject);
            }
        }
    }

    /// <summary>
    /// Animation-event hit for basic attacks. It uses the base attack skill chosen by the attack
    /// state and dispatches on its shape like SkillEvent, without summons or rush. It does nothing
    /// unless there is a target and the current state is eAttack.
    /// </summary>
    public void Attacked()
    {
        if (this._target != null)
        {
            if (_currentState && _currentState.StateType == CharacterStateType.eAttack)
            {
                CharacterAttackState attackState = (CharacterAttackState)_currentState;
                // The attack state reports which of the two base attacks is playing, and that
                // index picks the skill data.
                int attackIndex = attackState.GetCurrectBaseAttackIdx();
                SkillInfoTableData skill = _baseAttackSkillProproperty[attackIndex];
                switch (skill.UseTargetEnum)
                {
                    // Self-targeted attacks point _target at this character for the dispatch;
                    // _saveTarget holds the real target so it can be restored afterwards.
                    case SkillUseTarget.Self:
                        if (_target != null)
                        {
                            _saveTarget = _target;
                        }
                        _target = this;
                        break;
                    case SkillUseTarget.Enemy:
                        break;
                }

                switch (skill.ShapeType)
                {
                    // Area shapes pass the hit to the target's Damage, which spreads it according
                    // to the skill's ApplyTarget.
                    case SkillShapeType.kRange:
                    case SkillShapeType.kTargetRange:
                    case SkillShapeType.kCorn: //범위 공격
                        _target.Damage(this, 0, skill, this.HitCount);
                        break;

                    // Projectile shapes spawn the missile prefab at the Shot child, or at this
                    // character, facing the agent's rotation. Missile.Fire receives the attacker,
                    // target, skill and hit count.
                    case SkillShapeType.kDirection:
                    case SkillShapeType.kGuidance:
                    case SkillShapeType.kChain:
                        {
                            string effectName = "Resources/Arts/Effect/fx_Projectile/" + skill.MissileEffectCode;
                            GameObject effect = ResourceManager.Instance.RetrieveObject<GameObject>(effectName);
                            if (effect != null)
                            {
                                GameObject effectObj = Instantiate(effect) as GameObject;
                                GameObject shotBoneObj = SystemUtil.FindChild(gameObject.transform, "Shot");
                                Vector3 worldPosition = new Vector3(0f, 0f, 0f);

                                if (shotBoneObj != null)
                                {
                                    worldPosition = shotBoneObj.transform.position;
                                }
                                else
                                {
                                    worldPosition = gameObject.transform.position;
                                }

                                Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                                effectObj.transform.position = worldPosition;
                                effectObj.transform.eulerAngles = eulerAngles;
                                Missile missile = effectObj.GetComponent<Missile>();
                                missile.Fire(this, _target, skill, this.HitCount);
                            }
                        }
                        break;

                    // Multi-shot fires one missile from the Shot child and then one more from each
                    // of its children, so a Shot with three children fires four.
                    case SkillShapeType.kMultiShot:
                        {
                            string effectName = "Resources/Arts/Effect/fx_Projectile/" + skill.MissileEffectCode;
                            GameObject effect = ResourceManager.Instance.RetrieveObject<GameObject>(effectName);
                            if (effect != null)
                            {
                                GameObject effectObj = Instantiate(effect) as GameObject;
                                GameObject shotBoneObj = SystemUtil.FindChild(gameObject.transform, "Shot");
                                Vector3 worldPosition = new Vector3(0f, 0f, 0f);

                                if (shotBoneObj != null)
                                {
                                    worldPosition = shotBoneObj.transform.position;
                                }
                                else
                                {
                                    worldPosition = gameObject.transform.position;
                                }

                                Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                                effectObj.transform.position = worldPosition;
                                effectObj.transform.eulerAngles = eulerAngles;
                                Missile missile = effectObj.GetComponent<Missile>();
                                missile.Fire(this, _target, skill, this.HitCount);
                            }
                        }
                        GameObject shot = SystemUtil.FindChild(gameObject.transform, "Shot");
                        if (shot)
                        {
                            for (int i = 0; i < shot.transform.childCount; i++)
                            {
                                string effectName = "Resources/Arts/Effect/fx_Projectile/" + skill.MissileEffectCode;
                                GameObject effect = ResourceManager.Instance.RetrieveObject<GameObject>(effectName);
                                if (effect != null)
                                {
                                    GameObject effectObj = Instantiate(effect) as GameObject;
                                    Transform shotBoneObj = shot.transform.GetChild(i);
                                    Vector3 worldPosition = new Vector3(0f, 0f, 0f);

                                    if (shotBoneObj != null)
                                    {
                                        worldPosition = shotBoneObj.position;
                                    }
                                    else
                                    {
                                        worldPosition = gameObject.transform.position;
                                    }

                                    Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                                    effectObj.transform.position = worldPosition;
                                    effectObj.transform.eulerAngles = eulerAngles;
                                    Missile missile = effectObj.GetComponent<Missile>();
                                    missile.Fire(this, _target, skill, this.HitCount);
                                }
                            }
                        }
                        break;

                    // Line shapes spawn the shared line box object and let LineBoxCheck find the
                    // victims.
                    case SkillShapeType.kLine:
                        {
                            GameObject lineObject = LinkObjects.Instance.LineBoxObject;
                            GameObject lineBoxObject = Instantiate(lineObject) as GameObject;
                            LineBoxCheck lineBoxCheck = lineBoxObject.GetComponent<LineBoxCheck>();
                            lineBoxCheck.BoxCheck(this, skill, HitCount);
                        }
                        break;
                }
                // If the setter rejected the self-target, _target still equals the saved target
                // and is cleared. Otherwise the saved target is put back.
                if (_saveTarget != null)
                {
                    if (_saveTarget == _target)
                    {
                        _target = null;
                    }
                    else
                    {
                        _target = _saveTarget;
                    }
                    _saveTarget = null;
                }


            }
        }
    }

    /// <summary>
    /// Uses the first skill whose AnimationNumber matches the event number. With no match, skill
    /// stays null and SkillEvent returns at once.
    /// </summary>
    public void SkillAttackedEvent(int skillNumber)
    {
        SkillInfoTableData skill = null;
        for (int i = 0; i < _skillProperty.Count; i++)
        {
            if (_skillProperty[i].AnimationNumber == skillNumber)
            {
                skill = _skillProperty[i];
                break;
            }
        }
        SkillEvent(skill);
    }

    /// <summary>
    /// Not filled in this class; SkillEvent passes it only to chain missiles.
    /// </summary>
    public List<Character> ChainTargetList;
    /// <summary>
    /// Carries out a skill: it removes any leftover rush component, spawns summons for summon
    /// options, then dispatches on shape. Area shapes whose MovingStartType is kNone or kRushPeirce
    /// go through a new CharacterRushEvent, while other area shapes need a target and hit it
    /// directly. Projectile and line shapes work as in Attacked.
    /// </summary>
    public void SkillEvent(SkillInfoTableData skill)
    {
        if (skill == null)
        {
            return;
        }

        CharacterRushEvent rushEvent = GetComponent<CharacterRushEvent>();
        if (rushEvent != null)
        {
            Destroy(rushEvent);
        }


        #region 스킬 발동시 소환정보 체크
        // A summon skill clears the caster's target before spawning.
        if (skill.CheckOptionType(OptionTypeEnum.kSUMMON))
        {
            _target = null;
            if (skill.UseOptionCount > 0)
            {
                for (int i = 0; i < skill.UseOptionCount; i++)
                {
                    if (skill.OptionHappenCheck(i, HitCount)
                        && skill.OptionList[i].option_Type == OptionTypeEnum.kSUMMON)
                    {
                        // The first option note holds the summon code looked up in
                        // SummonTableData.
                        int summonCode = skill.OptionList[i].optionNoteList[0];
                        SummonTableData summonData = Table<SummonTableData>.GetProperty(summonCode);

                        string resourcePath = ResourceManager.CharacterPath() + summonData.DataCode;

                        GameObject effectPrefab = ResourceManager.Instance.RetrieveObject<GameObject>(resourcePath);
                        if (effectPrefab != null)
                        {
                            GameObject bone = SystemUtil.FindChild(transform, summonData.AttachBoneName);
                            GameObject effectObject = null;
                            Vector3 worldPosition = new Vector3(0f, 0f, 0f);

                            if (bone != null)
                            {
                                // With an attach bone, the bone object itself is cloned under this
                                // character at the bone's local pose, and that clone is handed to
                                // LoadSummon. AttachType then decides whether the summon becomes a
                                // child of the bone or is placed at its world pose.
                                effectObject = Instantiate(bone) as GameObject;
                                Transform cloneTransform = effectObject.transform;
                                cloneTransform.parent = gameObject.transform;
                                cloneTransform.localPosition = bone.transform.localPosition;
                                cloneTransform.localRotation = bone.transform.localRotation;

                                if (summonData.AttachType)
                                {
                                    effectPrefab = NGUITools.AddChild(bone, effectPrefab);
                                }
                                else
                                {
                                    effectPrefab = Instantiate(effectPrefab, bone.transform.position, bone.transform.rotation) as GameObject;
                                }
                            }
                            else
                            {
                                if (summonData.AttachType)
                                {
                                    effectPrefab = NGUITools.AddChild(gameObject, effectPrefab);
                                }
                                else
                                {
                                    effectPrefab = Instantiate(effectPrefab, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
                                }
                            }

                            SummonCharacter summon = effectPrefab.AddComponent<SummonCharacter>();
                            summon.LoadSummon(this, summonCode, effectObject);
                            // Summons register with CharacterManager, which puts them into the
                            // lists that range checks and rushes scan.
                            CharacterManager.Instance.AddCharacter(summon);
                        }
                    }
                }
            }
        }
        #endregion

        switch (skill.UseTargetEnum)
        {
            case SkillUseTarget.Self:
                if (_target != null)
                {
                    _saveTarget = _target;
                }
                _target = this;
                break;
            case SkillUseTarget.Enemy:
                break;

        }

        switch (skill.ShapeType)
        {
            case SkillShapeType.kRange:
            case SkillShapeType.kTargetRange:
            case SkillShapeType.kCorn: //범위 공격
                if (skill.MovingStartType == SkillMovingType.kNone || skill.MovingStartType == SkillMovingType.kRushPeirce)
                {
                    gameObject.AddComponent<CharacterRushEvent>().RushSet(this, _target, skill, HitCount);
                }
                else
                {
                    if (_target == null)
                    {
                        return;
                    }
                    _target.Damage(this, 0, skill, HitCount);
                }
                break;

            case SkillShapeType.kDirection:
            case SkillShapeType.kGuidance:
            case SkillShapeType.kChain:
                {
                    string effectName = "Resources/Arts/Effect/fx_Projectile/" + skill.MissileEffectCode;
                    GameObject effect = ResourceManager.Instance.RetrieveObject<GameObject>(effectName);
                    if (effect != null)
                    {
                        GameObject effectObj = Instantiate(effect) as GameObject;
                        GameObject shotBoneObj = SystemUtil.FindChild(gameObject.transform, "Shot");
                        Vector3 worldPosition = new Vector3(0f, 0f, 0f);

                        if (shotBoneObj != null)
                        {
                            worldPosition = shotBoneObj.transform.position;
                        }
                        else
                        {
                            worldPosition = gameObject.transform.position;
                        }
                        
                        Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                        effectObj.transform.position = worldPosition;
                        effectObj.transform.eulerAngles = eulerAngles;

                        Missile missile = effectObj.GetComponent<Missile>();
                        // Only chain missiles also receive ChainTargetList.
                        if (skill.ShapeType == SkillShapeType.kChain)
                        {
                            missile.Fire(this, _target, skill, this.HitCount, ChainTargetList);
                        }
                        else
                        {
                            missile.Fire(this, _target, skill, this.HitCount);
                        }
                    }
                }
                break;

            case SkillShapeType.kMultiShot:
                {
                    string effectName = "Resources/Arts/Effect/fx_Projectile/" + skill.MissileEffectCode;
                    GameObject effect = ResourceManager.Instance.RetrieveObject<GameObject>(effectName);
                    if (effect != null)
                    {
                        GameObject effectObj = Instantiate(effect) as GameObject;
                        GameObject shotBoneObj = SystemUtil.FindChild(gameObject.transform, "Shot");
                        Vector3 worldPosition = new Vector3(0f, 0f, 0f);

                        if (shotBoneObj != null)
                        {
                            worldPosition = shotBoneObj.transform.position;
                        }
                        else
                        {
                            worldPosition = gameObject.transform.position;
                        }

                        Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                        effectObj.transform.position = worldPosition;
                        effectObj.transform.eulerAngles = eulerAngles;

                        Missile missile = effectObj.GetComponent<Missile>();
                        missile.Fire(this, _target, skill, this.HitCount);
                    }
                }

                // The extra multi-shot missiles, one per Shot child, follow the main missile.
                GameObject shot = SystemUtil.FindChild(gameObject.transform, "Shot");
                if (shot)
                {
                    for (int i = 0; i < shot.transform.childCount; i++)
                    {
                        string effectName = "Resources/Arts/Effect/fx_Projectile/" + skill.MissileEffectCode;
                        GameObject effect = ResourceManager.Instance.RetrieveObject<GameObject>(effectName);
                        if (effect != null)
                        {
                            GameObject effectObj = Instantiate(effect) as GameObject;
                            Transform shotBoneObj = shot.transform.GetChild(i);
                            Vector3 worldPosition = new Vector3(0f, 0f, 0f);

                            if (shotBoneObj != null)
                            {
                                worldPosition = shotBoneObj.position;
                            }
                            else
                            {
                                worldPosition = gameObject.transform.position;
                            }

                            Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                            effectObj.transform.position = worldPosition;
                            effectObj.transform.eulerAngles = eulerAngles;

                            Missile missile = effectObj.GetComponent<Missile>();
                            missile.Fire(this, _target, skill, this.HitCount);
                        }
                    }
                }
                break;

            case SkillShapeType.kLine:
                {
                    GameObject lineObject = LinkObjects.Instance.LineBoxObject;
                    GameObject lineBoxObject = Instantiate(lineObject) as GameObject;
                    LineBoxCheck lineBoxCheck = lineBoxObject.GetComponent<LineBoxCheck>();
                    lineBoxCheck.BoxCheck(this, skill, HitCount);
                }
                break;
        }
        // Restores or clears the target as in Attacked.
        if (_saveTarget != null)
        {
            if (_saveTarget == _target)
            {
                _target = null;
            }
            else
            {
                _target = _saveTarget;
            }
            _saveTarget = null;
        }
    }

    #region 버프 관련

    /// <summary>
    /// Sums one raw option value over all buffs. Callers that treat it as a rate divide by 10000.
    /// </summary>
    public float GetBuffOptionPoint(OptionTypeEnum optionType)
    {
        float optionPointOrigin = 0f;
        for (int i = 0; i < _buffList.Count; i++)
        {
            optionPointOrigin += _buffList[i].GetOptionPointWithType(optionType);
        }
        return optionPointOrigin;
    }

    /// <summary>
    /// Sums one option type over scroll items at their enchant level, equipment main options, sub
    /// options and prefix bonuses, and set options.
    /// </summary>
    public float GetItemOptionPoint(OptionTypeEnum optionType)
    {
        float optionPointOrigin = 0f;
        for (int i = 0; i < _itemList.Count; i++)
        {
            optionPointOrigin += _itemList[i].tableData.GetOptionPointWithType(optionType, _itemList[i].enchant);
        }
        for (int i = 0; i < _equipItemList.Count; i++)
        {
            if (_equipItemList[i].main_option.Equals(optionType))
            {
                optionPointOrigin += _equipItemList[i].main_option_value;
            }
            if (_equipItemList[i].GetSubOptionMap().ContainsKey(optionType))
            {
                optionPointOrigin += _equipItemList[i].GetSubOptionMap()[optionType];
            }
            // A prefix bonus counts only with a positive prefix id and loaded prefix data whose
            // attribute type matches.
            if (_equipItemList[i].prefix_table_id > 0 && _equipItemList[i].prefixTableData != null && _equipItemList[i].prefixTableData.Attribute_Type == optionType)
            {
                optionPointOrigin += _equipItemList[i].prefixTableData.Attribute_Stat;
            }
        }

        if (setOptionDic != null && setOptionDic.ContainsKey(optionType))
        {
            optionPointOrigin += setOptionDic[optionType];
        }
        return optionPointOrigin;
    }

    //버프 옵션 타입 비교
    public bool IsBuffOption(OptionTypeEnum optionType)
    {
        // Only each buff's first option type is compared.
        if (_buffList == null)
        {
            return false;
        }
        for (int i = 0; i < _buffList.Count; i++)
        {
            if (_buffList[i]._optionType_1 == optionType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Matches on the buff's skill option kind rather than its option type, so any buff or debuff
    /// of that kind counts.
    /// </summary>
    public bool IsBuffKind(SkillOptionKind optionKind)
    {
        if (_buffList == null)
        {
            return false;
        }
        for (int i = 0; i < _buffList.Count; i++)
        {
            if (_buffList[i].skillType.option_Kind == optionKind)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns 0 when no costume data is set.
    /// </summary>
    public float GetCostumeOption(OptionTypeEnum optionType)
    {
        float costumOriginPoint = 0f;
        if (_costumeData != null)
        {
            costumOriginPoint = _costumeData.GetOptionPointWithType(optionType);
        }
        return costumOriginPoint;
    }

    /// <summary>
    /// Adds a Buff component from a skill option. Note 0 is the option point, note 1 the lifetime
    /// in hundredths of a second (500 gives 5 seconds), and note 2 the tick time for dot heals. A
    /// new silence refreshes an existing silence buff instead of stacking; any other type adds a
    /// new component. Speed buffs trigger a recalculation, and the player's hero gets a buff icon.
    /// </summary>
    public void AddBuff(SkillInfoTableData skill, SkillOptionType _skillType, Character attacker = null)                       //  스킬타입 (버프)
    {
        Buff buff = null;
        if (_skillType.option_Type == OptionTypeEnum.kSILENCE && IsBuffOption(OptionTypeEnum.kSILENCE))
        {
            buff = _buffList.Find(val => val != null && val._optionType_1 == OptionTypeEnum.kSILENCE);
        }

        if (buff == null)
        {
            buff = gameObject.AddComponent<Buff>();                 //  버프 추가
        }
        buff._owner = this;
        buff._optionType_1 = _skillType.option_Type;
        buff._optionPoint_1 = _skillType.optionNoteList[0];
        buff._lifeTime = _skillType.optionNoteList[1] * 0.01f;
        buff.skill = skill;
        buff.skillType = _skillType;
        buff._attacker = attacker;

        // Dot heals show no apply effect here. Other buffs show it unless the character is hidden.
        if (_skillType.option_Type == OptionTypeEnum.kDOT_HEAL)
        {
            buff._dotHealTime = _skillType.optionNoteList[2] * 0.01f;
        }
        else if (_currentState != null && _currentState.StateType != CharacterStateType.eHide)
        {
            // When a skill has several apply effects, this one is delayed by half a second per
            // earlier entry, so the third entry waits 1 second. An effect missing from the list
            // waits 0.5 times the list length.
            float time = 0f;
            if (skill.ApplyEffectCodeList != null && skill.ApplyEffectCodeList.Length > 1)
            {
                for (int i = 0; i < skill.ApplyEffectCodeList.Length; i++)
                {
                    if (skill.ApplyEffectCodeList[i].Equals(_skillType.ApplyEffectCode))
                    {
                        break;
                    }
                    time += 0.5f;
                }
            }
            StartCoroutine(ApplyEffectDelay(skill, _skillType, time));
        }

        // The Contains check keeps a refreshed silence buff from being listed twice.
        if (!_buffList.Contains(buff))
        {
            _buffList.Add(buff);
        }
        if (buff._optionType_1 == OptionTypeEnum.kATTACK_SPEED_RATE)
        {
            SetAttackSpeed();
        }
        else if (buff._optionType_1 == OptionTypeEnum.kRUN_SPEED_RATE 
            || buff._optionType_1 == OptionTypeEnum.kNOTMOVE)
        {
            SetMoveSpeed(_runSpeed);
        }

        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            // Icons appear only for the player's visible, living hero in quest, skill test and
            // challenge tower, keyed by skill ID plus option type.
            if (!_isEnemy && _isHero && AdvQuestUI.Instance._partyHeroSlot[0] != null && GetStateType() != CharacterStateType.eHide && GetStateType() != CharacterStateType.eDead)
            {
                // A key whose value is null gets a new icon, and a live icon only has its lifetime
                // reset.
                if (PlayerManager.Instance._buffSloteDic.ContainsKey(skill.ID + _skillType.option_Type.ToString()))
                {
                    if (PlayerManager.Instance._buffSloteDic[skill.ID + _skillType.option_Type.ToString()] == null)
                    {
                        GameObject advHeroSlotBuffObj = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot, LinkObjects.Instance.AdvHeroSlotBuff);
                        AdvHeroSlotBuffIcon buffObj = advHeroSlotBuffObj.GetComponent<AdvHeroSlotBuffIcon>();
                        AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;
                        buffObj.SetBuff(skill, _skillType);

                        PlayerManager.Instance._buffSloteDic[skill.ID + _skillType.option_Type.ToString()] = buffObj;
                    }
                    else
                    {
                        PlayerManager.Instance._buffSloteDic[skill.ID + _skillType.option_Type.ToString()]._lifeTime = _skillType.optionNoteList[1] * 0.01f;  //lifeTime
                    }
                }
                else
                {
                    GameObject advHeroSlotBuffObj = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot, LinkObjects.Instance.AdvHeroSlotBuff);
                    AdvHeroSlotBuffIcon buffObj = advHeroSlotBuffObj.GetComponent<AdvHeroSlotBuffIcon>();
                    AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;
                    buffObj.SetBuff(skill, _skillType);

                    PlayerManager.Instance._buffSloteDic.Add(skill.ID + _skillType.option_Type.ToString(), buffObj);
                }
            }
        }
    }

    /// <summary>
    /// Removes every buff of the given kind together with its effect object, found by the
    /// BuffEffectCode name or else the StateEffectID name, and destroys its slot icon. The loop
    /// runs over a FindAll copy, so RemoveBuff shrinking _buffList does not skip entries.
    /// </summary>
    private void BuffClearSkill(SkillOptionKind kind)
    {
        List<Buff> list = _buffList.FindAll(val => val != null && val.skillType.option_Kind.Equals(kind));

        if (list != null)
        {
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveBuff(list[i]);

                    GameObject effect = _buffEffectList.Find(val => val != null && val.name.Equals(list[i].skillType.BuffEffectCode.ToString()));
                    if (effect != null)
                    {
                        _buffEffectList.Remove(effect);
                        Destroy(effect);
                    }
                    else
                    {
                        effect = _buffEffectList.Find(val => val != null && val.name.Equals(list[i].skillType.StateEffectID.ToString()));
                        if (effect != null)
                        {
                            _buffEffectList.Remove(effect);
                            Destroy(effect);
                        }
                    }

                    // Slot icons are looked up by skill ID plus option type, the same key AddBuff
                    // uses.
                    if (PlayerManager.Instance._buffSloteDic.ContainsKey(list[i].skill.ID + list[i].skillType.option_Type.ToString()))
                    {
                        PlayerManager.Instance._buffSloteDic[list[i].skill.ID + list[i].skillType.option_Type.ToString()].DestroyBuff();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Waits, then shows the apply effect unless the character became hidden during the wait.
    /// </summary>
    private IEnumerator ApplyEffectDelay(SkillInfoTableData skill, SkillOptionType _skillType, float time)
    {
        yield return new WaitForSeconds(time);
        if (_currentState != null
            && _currentState.StateType != CharacterStateType.eHide)
        {
            ShowApplyEffect(skill, _skillType);
        }
    }

    /// <summary>
    /// Removes an icon key; a missing key is ignored.
    /// </summary>
    public void DeleteBuffDic(string key)
    {
        if (PlayerManager.Instance._buffSloteDic.ContainsKey(key))
        {
            PlayerManager.Instance._buffSloteDic.Remove(key);
        }
    }

    /// <summary>
    /// Shows floating apply-effect text over the HP bar and a timed buff effect on the body. The
    /// effect lasts the buff lifetime converted to frames at 30 per second, so note 500 gives 150
    /// frames. A heal effect always lasts 45 frames, 1.5 seconds.
    /// </summary>
    private void ShowApplyEffect(SkillInfoTableData skill, SkillOptionType skillType)
    {
        if (!string.IsNullOrEmpty(skillType.ApplyEffectCode) && _barUI != null)
        {
            // The literal string kNone means the option has no apply text.
            if (skillType.ApplyEffectCode == "kNone")
            {
                return;
            }
            GameObject unit = LinkObjects.Instance.ApplyEffect;
            unit = NGUITools.AddChild(_barUI._progressBar.gameObject, unit);
            // Placed at half the bar background's width and 50 units up, in the bar's local space.
            unit.transform.localPosition = new Vector3(_barUI._bg.width / 2f, 50, 0);
            ApplyEffect script = unit.GetComponent<ApplyEffect>();
            script.Show(skillType.ApplyEffectCode);
        }

        if (skillType.BuffEffectCode != EffectID.kNone)
        {
            int frameTime = 0;
            if (skillType.BuffEffectCode == EffectID.kCommon_Heal)
            {
                frameTime = 45;
            }
            else
            {
                frameTime = (int)(skillType.optionNoteList[1] * 0.01f * 30f);
            }
            CharacterAddEffectOnTime(skillType.BuffEffectCode, true, frameTime);
        }
    }

    /// <summary>
    /// Takes the buff out of the list before destroying its component, so the speed recalculations
    /// after it no longer count that buff.
    /// </summary>
    public void RemoveBuff(Buff buff)
    {
        if (buff != null)
        {
            _buffList.Remove(buff);
            // Only run-speed and root buffs trigger a move-speed recalculation on removal. Attack
            // speed is recalculated for every removal.
            if (buff._optionType_1 == OptionTypeEnum.kRUN_SPEED_RATE || buff._optionType_1 == OptionTypeEnum.kNOTMOVE)
            {
                SetMoveSpeed(_runSpeed);
            }
            Destroy(buff);

            SetAttackSpeed();
        }
    }

    /// <summary>
    /// Sets the playback speed of the attack1 and attack2 clips to 1 plus the attack speed options
    /// divided by 10000, with the total clamped to at least -0.5. For example, buff 3000 and item
    /// -1000 give a speed of 1.2. A missing clip is loaded from resources first.
    /// </summary>
    private void SetAttackSpeed()
    {
        if (_animation == null)
        {
            return;
        }
        float tempAttackSpeed = GetBuffOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
        tempAttackSpeed += GetItemOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
        tempAttackSpeed += GetCostumeOption(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
        if (leaderSkill != null)
        {
            tempAttackSpeed += GetLeaderSkillOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
        }
        if (tempAttackSpeed < -0.5f)
        {
            tempAttackSpeed = -0.5f;
        }
        string animationName = string.Format("{0}_{1}", DataCode, "attack1");
        // base.animation is the legacy Component shortcut to the Animation on this object.
        if (base.animation[animationName] != null)
        {
            base.animation[animationName].speed = 1f + tempAttackSpeed;
        }
        else
        {
            string resourcePath = string.Format("Resources/Arts/Character/Animation/{0}/{1}",
                                        DataCode,
                                        animationName);
            AnimationClip clip = ResourceManager.Instance.RetrieveObject<AnimationClip>(resourcePath);

            if (clip != null)
            {
                _anmationResList.Add(clip);
                _animation.AddClip(clip, animationName);
            }
            if (base.animation[animationName] != null)
            {
                base.animation[animationName].speed = 1f + tempAttackSpeed;
            }
        }

        animationName = string.Format("{0}_{1}", DataCode, "attack2");
        if (base.animation[animationName] != null)
        {
            base.animation[animationName].speed = 1f + tempAttackSpeed;
        }
        else
        {
            string resourcePath = string.Format("Resources/Arts/Character/Animation/{0}/{1}",
                                        DataCode,
                                        animationName);
            AnimationClip clip = ResourceManager.Instance.RetrieveObject<AnimationClip>(resourcePath);

            if (clip != null)
            {
                _anmationResList.Add(clip);
                _animation.AddClip(clip, animationName);
            }
            if (base.animation[animationName] != null)
            {
                base.animation[animationName].speed = 1f + tempAttackSpeed;
            }
        }
    }

    /// <summary>
    /// Removes buffs one at a time through RemoveBuff, so speeds are recalculated, then destroys
    /// every buff effect object.
    /// </summary>
    public void RemoveAllBuff()
    {
        while (_buffList.Count > 0)
        {
            RemoveBuff(_buffList[0]);
        }
        for (int i = 0; i < _buffEffectList.Count; i++)
        {
            if (_buffEffectList[i] != null)
            {
                // Detaching first takes the effect out of the hierarchy at once, since Destroy
                // only completes at the end of the frame.
                _buffEffectList[i].transform.parent = null;
                Destroy(_buffEffectList[i]);
            }
        }

        _buffEffectList.Clear();
    }

    #endregion

    /// <summary>
    /// 캐릭터가 공격 받았을 경우 처리
    /// </summary>
    /// <param name="attacker">오브젝트 공격자</param>
    /// <param name="skill">공격자가 가지고 있는 스킬</param>
    /// <param name="damage">공격에 따른 데미지</param>
    public void Damage(Character attacker, int damage, SkillInfoTableData skill, int _HitCount, float waitTime = 0)           // 스킬은 공격자가 가지고 있는 스킬
    {
        // Entry point for a skill hit. Portals and friend heroes ignore it, and bosses in quest
        // and challenge tower ignore it until their appear sequence has played. The shape then
        // chooses between area handling and a direct hit on this character.
        if (_isPortal || _isFriendHero)
        {
            return;
        }
        // The boss guard applies only when the tutorial manager exists and no scenario tutorial is
        // playing.
        if (ScenarioTutorialManager.Instance && !ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
        {
            if (BattleManager.Instance != null)
            {
                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
                {
                    if (_isBoss && QuestManager.Instance != null)
                    {
                        if (!QuestManager.Instance._isBossAppearPlay || (QuestManager.Instance._isBossAppearPlay && QuestManager.Instance._isBossAppearPlaing))
                        {
                            return;
                        }
                    }
                }
            }
        }

        // Range and cone hits centre on the attacker, target-range and guidance hits centre on
        // this character, and direction, chain and line hits land on this character alone.
        if (skill.ShapeType == SkillShapeType.kRange) //범위 시작
        {
            SetShapeRangeType(attacker, damage, skill, false, _HitCount, waitTime);
        }
        else if (skill.ShapeType == SkillShapeType.kTargetRange) //범위 시작
        {
            SetShapeRangeType(attacker, damage, skill, true, _HitCount, waitTime);
        }
        else if (skill.ShapeType == SkillShapeType.kCorn) //부채꼴 시작
        {
            SetShapeRangeType(attacker, damage, skill, false, _HitCount, waitTime);
        }
        else if (skill.ShapeType == SkillShapeType.kGuidance) //추적
        {
            SetShapeRangeType(attacker, damage, skill, true, _HitCount, waitTime);
        }
        else if (skill.ShapeType == SkillShapeType.kDirection) //직선
        {
            SetTargetType(attacker, damage, skill, _HitCount, waitTime);
        }
        if (skill.ShapeType == SkillShapeType.kChain) //체인
        {
            SetTargetType(attacker, damage, skill, _HitCount, waitTime);
        }
        else if (skill.ShapeType == SkillShapeType.kLine) //라인
        {
            SetTargetType(attacker, damage, skill, _HitCount, waitTime);
        }
    }

    /// <summary>
    /// Effects this character has attached to ally monsters; ResetOtherMonsterEffect destroys them.
    /// </summary>
    private List<GameObject> _otherLineEffectList = new List<GameObject>();
    /// <summary>
    /// Attaches a skill effect half a unit up on an ally monster and tracks it for later cleanup.
    /// The loop after adding drops entries whose objects were destroyed.
    /// </summary>
    public void SetOtherMonsterEffect(EffectID skillEffectCode, Character allyMonster)
    {
        if (allyMonster != null)
        {
            GameObject effect = ResourceManager.Instance.RetrieveObject<GameObject>(EffectInfoTable.GetPropertyFromEffectID(skillEffectCode).PrefabPath);
            GameObject unit = NGUITools.AddChild(allyMonster.gameObject, effect);
            unit.transform.localPosition = new Vector3(0f, 0.5f, unit.transform.localPosition.z);
            _otherLineEffectList.Add(unit);

            for (int i = 0; i < _otherLineEffectList.Count; i++)
            {
                if (_otherLineEffectList[i] == null)
                {
                    _otherLineEffectList.Remove(_otherLineEffectList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Destroys every tracked ally effect that still exists and empties the list.
    /// </summary>
    public void ResetOtherMonsterEffect()
    {
        for (int i = 0; i < _otherLineEffectList.Count; i++)
        {
            if (_otherLineEffectList[i] != null)
            {
                Destroy(_otherLineEffectList[i]);
            }
        }
        _otherLineEffectList.Clear();
    }

    /// <summary>
    /// 캐릭터 주변 범위에 데미지 줌
    /// </summary>
    /// <param name="attacker">공격자</param>
    /// <param name="skill">공격 스킬</param>
    /// <param name="_isTarget">공격범위 중심 true.타켓 false.공격자 </param>
    public void SetShapeRangeType(Character attacker, int damage, SkillInfoTableData skill, bool _isTarget, int _HitCount, float waitTime = 0)
    {
        // Self skills hit only this character. Ally and enemy skills hit this character when it is
        // on the matching side, then scan CharacterManager for living, non-portal characters of
        // that side within skill.Radius of the centre, stopping at ApplyTargetCount hits. A cone
        // also requires the angle from the centre's forward to be below half of skill.Degree: with
        // Degree 90, a character 50 degrees off is missed.
        if (skill.ApplyTarget == SkillApplyTarget.kSelf)            // 스킬 타켓은 자기 자신
        {
            SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
        }
        else if (skill.ApplyTarget == SkillApplyTarget.kAlly)       //  스킬 타켓은 공격적
        {
            List<Character> characterList = CharacterManager.Instance.GetCharacters();
            int attackCount = 0;
            Vector3 hitPosition = new Vector3(0f, 0f, 0f);
            // _isTarget picks the centre: this character for target-centred shapes, otherwise the
            // attacker. The cone faces that centre's forward direction.
            Character temp = (_isTarget) ? this : attacker;
            hitPosition = temp.transform.position;

            // In a running arena, an ally area skill affects only the caster, and only when the
            // call lands on the caster itself.
            if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._isPvpArenaStart)
            {
                if (attacker == this)
                {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                }
                return;
            }
            // Ally means the attacker's side: enemy attackers help enemies, and other attackers
            // help non-enemies.
            if (attacker._isEnemy)
            {
                if (_isEnemy)
                {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    attackCount++;
                }

                // attackCount includes this character's own hit, so ApplyTargetCount 3 covers this
                // one plus two others.
                for (int i = 0; i < characterList.Count && attackCount < skill.ApplyTargetCount; i++)
                {
                    if (characterList[i] == null)
                    {
                        continue;
                    }
                    if (characterList[i]._isPortal)
                    {
                        continue;
                    }
                    if (characterList[i].IsDead)
                    {
                        continue;
                    }
                    if (characterList[i] == this)
                    {
                        continue;
                    }
                    if (characterList[i]._isEnemy == false)
                    {
                        continue;
                    }

                    if (Vector3.Distance(hitPosition, characterList[i].transform.position) < skill.Radius)
                    {
                        if (skill.ShapeType == SkillShapeType.kCorn)
                        {
                            Vector3 direction = characterList[i].transform.position - hitPosition;
                            float angle = Vector3.Angle(temp.transform.forward, direction);
                            if (angle < skill.Degree * 0.5f)
                            {
                                characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                attackCount++;
                            }
                        }
                        else
                        {
                            characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            attackCount++;
                        }
                    }
                }
            }
            else
            {
                if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._isPvpArenaStart)
                {
                    if (attacker == this)
                    {
                        SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    }
                    return;
                }

                if (_isEnemy == false)
                {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    attackCount++;
                }
                for (int i = 0; i < characterList.Count && attackCount < skill.ApplyTargetCount; i++)
                {
                    if (characterList[i] == null)
                    {
                        continue;
                    }
                    if (characterList[i]._isPortal)
                    {
                        continue;
                    }
                    if (characterList[i].IsDead)
                    {
                        continue;
                    }
                    if (characterList[i] == this)
                    {
                        continue;
                    }
                    if (characterList[i]._isEnemy)
                    {
                        continue;
                    }
                    if (Vector3.Distance(hitPosition, characterList[i].transform.position) < skill.Radius)
                    {
                        if (skill.ShapeType == SkillShapeType.kCorn)
                        {
                            Vector3 direction = characterList[i].transform.position - hitPosition;
                            float angle = Vector3.Angle(temp.transform.forward, direction);
                            if (angle < skill.Degree * 0.5f)
                            {
                                characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                attackCount++;
                            }
                        }
                        else
                        {
                            characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            attackCount++;
                        }
                    }
                }
            }
        }
        else if (skill.ApplyTarget == SkillApplyTarget.kEnemy)       //스킬 타켓은 적
        {
            List<Character> characterList = CharacterManager.Instance.GetCharacters();
            int attackCount = 0;
            Vector3 hitPosition = new Vector3(0f, 0f, 0f);
            Character temp = (_isTarget) ? this : attacker;
            hitPosition = temp.transform.position;

            // In a running arena every character except the attacker is a valid victim, whatever
            // its side. This character takes the first hit whenever it is not the attacker.
            if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._isPvpArenaStart)
            {
                if (attacker != this)
                {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime); // 대상 데미지 저장.
                    attackCount++;
                }

                for (int i = 0; i < characterList.Count && attackCount < skill.ApplyTargetCount; i++)
                {
                    if (characterList[i] == null)
                    {
                        continue;
                    }
                    if (characterList[i]._isPortal)
                    {
                        continue;
                    }
                    if (characterList[i].IsDead)
                    {
                        continue;
                    }
                    if (characterList[i] == this)
                    {
                        continue;
                    }
                    if (characterList[i] == attacker)
                    {
                        continue;
                    }
                    if (Vector3.Distance(hitPosition, characterList[i].transform.position) < skill.Radius)
                    {
                        if (skill.ShapeType == SkillShapeType.kCorn)
                        {
                            Vector3 direction = characterList[i].transform.position - hitPosition;
                            float angle = Vector3.Angle(temp.transform.forward, direction);
                            if (angle < skill.Degree * 0.5f)
                            {
                                characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                attackCount++;
                            }
                        }
                        else
                        {
                            characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            attackCount++;
                        }
                    }
                }
                return;
            }

            // Outside the arena, sides decide: enemy attackers hit non-enemies, and other
            // attackers hit enemies.
            if (attacker._isEnemy)
            {
                if (_isEnemy == false)
                {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    attackCount++;
                }

                for (int i = 0; i < characterList.Count && attackCount < skill.ApplyTargetCount; i++)
                {
                    if (characterList[i] == null)
                    {
                        continue;
                    }
                    if (characterList[i]._isPortal)
                    {
                        continue;
                    }
                    if (characterList[i].IsDead)
                    {
                        continue;
                    }
                    if (characterList[i] == this)
                    {
                        continue;
                    }
                    if (characterList[i]._isEnemy)
                    {
                        continue;
                    }

                    if (Vector3.Distance(hitPosition, characterList[i].transform.position) < skill.Radius)
                    {
                        if (skill.ShapeType == SkillShapeType.kCorn)
                        {
                            Vector3 direction = characterList[i].transform.position - hitPosition;
                            float angle = Vector3.Angle(temp.transform.forward, direction);
                            if (angle < skill.Degree * 0.5f)
                            {
                                characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                attackCount++;
                            }
                        }
                        else
                        {
                            characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            attackCount++;
                        }
                    }
                }
            }
            else
            {
                if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._isPvpArenaStart)
                {

                }

                if (_isEnemy)
                {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    attackCount++;
                }
                for (int i = 0; i < characterList.Count && attackCount < skill.ApplyTargetCount; i++)
                {
                    if (characterList[i] == null)
                    {
                        continue;
                    }
                    if (characterList[i]._isPortal)
                    {
                        continue;
                    }
                    if (characterList[i].IsDead)
                    {
                        continue;
                    }
                    if (characterList[i] == this)
                    {
                        continue;
                    }
                    if (characterList[i]._isEnemy == false)
                    {
                        continue;
                    }
                    if (Vector3.Distance(hitPosition, characterList[i].transform.position) < skill.Radius)
                    {
                        if (skill.ShapeType == SkillShapeType.kCorn)
                        {
                            Vector3 direction = characterList[i].transform.position - hitPosition;
                            float angle = Vector3.Angle(temp.transform.forward, direction);
                            if (angle < skill.Degree * 0.5f)
                            {
                                characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                attackCount++;
                            }
                        }
                        else
                        {
                            characterList[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            attackCount++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 직선, 추적일 경우 해당 캐릭터에 데미지를 줌.
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="damage"></param>
    /// <param name="skill"></param>

    public void SetTargetType(Character attacker, int damage, SkillInfoTableData skill, int _HitCount, float waitTime = 0)
    {
        // Single-target shapes go straight to the hit roll on this character.
        SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
    }


    /// <summary>
    /// Applies a skill's side options once the option rate roll passes. A roll from 0 to 100 above
    /// Option_Rate skips them all, so 30 fires about 30 percent of the time and 100 always fires.
    /// Each option then passes its own hit check and applies by kind: damage over time, fixed
    /// damage, buffs, debuffs, buff clears, knockback, pull, stun, root or heals, with
    /// invincibility and immunity checked per kind.
    /// </summary>
    public void SetAlwaysOptionEvent(Character attacker, SkillInfoTableData skill, int HitCount)
    {
        float randomValue = UnityEngine.Random.Range(0f, 100f);
        if (randomValue > skill.Option_Rate)
        {
            return;
        }

        if (skill.UseOptionCount > 0)
        {
            for (int i = 0; i < skill.UseOptionCount; i++)
            {
                if (skill.OptionHappenCheck(i, HitCount))
                {
                    switch (skill.OptionList[i].option_Kind)
                    {
                        case SkillOptionKind.kDamaged: // 데미지 
                            if (skill.OptionList[i].option_Type == OptionTypeEnum.kDOT_DAMAGE)
                            {
                                if (!IsUnbeatable()) // 무적 확인.
                                {
                                    // The effect length in frames is note 1 times note 2 percent
                                    // at 30 frames per second, so notes 5 and 200 give 300 frames.
                                    DotDamage dot = gameObject.AddComponent<DotDamage>();
                                    if (dot)
                                    {
                                        dot.Setup(attacker, this, skill, skill.OptionList[i], skill.OptionList[i].optionNoteList[0]);
                                        CharacterAddEffectOnTime(skill.OptionList[i].StateEffectID, true, (int)(skill.OptionList[i].optionNoteList[1] * (skill.OptionList[i].optionNoteList[2] / 100f) * 30f));
                                    }
                                }
                            }
                            else if (skill.OptionList[i].option_Type == OptionTypeEnum.kDAMAGE_FIX)
                            {
                                if (!IsUnbeatable()) // 무적 확인.
                                {
                                    // Fixed damage skips the hit roll and the attribute scaling;
                                    // the final argument marks it as fixed.
                                    SetDamageHP(attacker, skill, skill.OptionList[i].optionNoteList[0], skill.UseHitAniCheck, true);
                                }
                            }
                            break;

                        case SkillOptionKind.kBuff: // 버프
                            // A clear under kBuff strips this character's buffs and respects
                            // invincibility and immunity. A clear under kDeBuff strips debuffs
                            // without those checks.
                            if (skill.OptionList[i].option_Type == OptionTypeEnum.kBUFF_CLEAR)
                            {
                                if (!IsUnbeatable() && !IsMezImmune()) // 무적 확인.
                                {
                                    BuffClearSkill(SkillOptionKind.kBuff);
                                }
                            }
                            else
                            {
                                AddBuff(skill, skill.OptionList[i], null);
                            }
                            break;

                        case SkillOptionKind.kDeBuff: //디버프
                            if (skill.OptionList[i].option_Type == OptionTypeEnum.kBUFF_CLEAR)
                            {
                                BuffClearSkill(SkillOptionKind.kDeBuff);
                            }
                            else
                            {
                                if (!IsUnbeatable() && !IsMezImmune()) // 무적 확인.
                                {
                                    AddBuff(skill, skill.OptionList[i], null);
                                }
                            }
                            break;

                        case SkillOptionKind.kCrowdControl: // 이동제어효과
                            // IsMezImmune rolls afresh on each call, so this check and the one
                            // inside the stun branch are separate rolls.
                            if (!IsMezImmune()) // MEZ 면역
                            {
                                if (skill.OptionList[i].option_Type == OptionTypeEnum.kKNOCKBACK)
                                {
                                    SkillKnockBack(skill, attacker);
                                }
                                else if (skill.OptionList[i].option_Type == OptionTypeEnum.kPULL)
                                {
                                    SkillPull(skill, attacker);
                                }
                                else if (skill.OptionList[i].option_Type == OptionTypeEnum.kSTUN)
                                {
                                    if (!IsDead && !IsUnbeatable() && !IsMezImmune())
                                    {
                                        ChangeState(CharacterStateType.eStun);
                                        // After ChangeState the current state is the stun
                                        // component, which receives note 0 as its duration along
                                        // with the stun effect.
                                        CharacterStunState stunState = (CharacterStunState)_currentState;
                                        stunState.SetStunDurationTime(skill.OptionList[i].optionNoteList[0], skill.OptionList[i].StateEffectID);

                                        if (_pvpMode && PvpArenaManager.Instance != null)
                                        {
                                            // The arena server is told about the stun with this
                                            // character's pvp uid and the skill ID.
                                            PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Stun_Notice(_pvpUID, skill.ID);
                                        }
                                    }
                                }
                                else if (skill.OptionList[i].option_Type == OptionTypeEnum.kNOTMOVE)
                                {
                                    AddBuff(skill, skill.OptionList[i], null);
                                }
                            }
                            break;

                        case SkillOptionKind.kHeal: // 휴식
                            // Dot heals become buffs that carry the attacker; other heals apply at
                            // once through Heal.
                            if (skill.OptionList[i].option_Type == OptionTypeEnum.kDOT_HEAL)
                            {
                                AddBuff(skill, skill.OptionList[i], attacker);
                            }
                            else
                            {
                                Heal(skill, skill.OptionList[i], attacker);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 캐릭터가 평소 가지고 있는 공격력
    /// </summary>
    /// <returns>공격력</returns>
    public virtual float GetAttackPoint(SkillInfoTableData skill, int HitCount)                             // 스킬타입
    {
        // Returns 0 in this class, so SetSkillDamage and Heal fall back to their minimum of 1.
        return 0f;

    }

    /// <summary>
    /// 캐릭터의 평소 방어력 
    /// </summary>
    /// <returns>방어력</returns>
    public virtual float GetDefencePoint()
    {
        return 0f;
    }

    public virtual void UpdateMaxHp()
    {
        
    }

    /// <summary>
    /// 캐릭터의 명중률 
    /// </summary>
    /// <returns>명중률</returns>
    public float GetAccuracyRate()
    {
        // Accuracy is added to 10000 in SetSkillDamage's hit value, so 500 here cancels 500 points
        // of the target's evasion.
        float accuracy = 0f;
        accuracy += GetBuffOptionPoint(OptionTypeEnum.kACCURACY_PLUS);
        accuracy += GetItemOptionPoint(OptionTypeEnum.kACCURACY_PLUS);
        accuracy += GetCostumeOption(OptionTypeEnum.kACCURACY_PLUS);
        if (_constellationBuff != null)
        {
            accuracy += GetConstellationBuff(OptionTypeEnum.kACCURACY_PLUS);
        }
        if( leaderSkill != null )
        {
            accuracy += GetLeaderSkillOptionPoint(OptionTypeEnum.kACCURACY_PLUS);
        }
        return accuracy;
    }

    /// <summary>
    /// 캐릭터의 회피율 
    /// </summary>
    /// <returns>회피율</returns>
    public float GetEvasionRate()
    {
        // Subtracted from the hit value. Evasion 2000 against accuracy 0 gives 8000, which lands
        // about 80 percent of the time.
        float evasion = 0f;
        evasion += GetBuffOptionPoint(OptionTypeEnum.kEVASION_PLUS);
        evasion += GetItemOptionPoint(OptionTypeEnum.kEVASION_PLUS);
        evasion += GetCostumeOption(OptionTypeEnum.kEVASION_PLUS);
        if (_constellationBuff != null)
        {
            evasion += GetConstellationBuff(OptionTypeEnum.kEVASION_PLUS);
        }
        if(leaderSkill != null)
        {
            evasion += GetLeaderSkillOptionPoint(OptionTypeEnum.kEVASION_PLUS);
        }
        return evasion;
    }
    /// <summary>
    /// 캐릭터의 데미지 리덕스 
    /// </summary>
    /// <returns>데미지 삭감</returns>
    public float GetDamageReduce()
    {
        // The reduction is defence divided by defence plus A times level plus B, where A and B
        // come from two global table entries. For example, defence 500, A 10, level 20 and B 300
        // give 500 / 1000 = 0.5, which halves damage. A level of 0 is raised to 1 first.
        float returnValue = 0f;
        if ((int)_level == 0)
        {
            // The raise to 1 is written back into _level itself.
            _level = 1;
        }

        returnValue = GetDefencePoint() / (GetDefencePoint() + Table<GlobalTableData>.GetProperty("ReduceDamageOption_1").Note * (int)_level + Table<GlobalTableData>.GetProperty("ReduceDamageOption_2").Note);

        return returnValue;
    }

    /// <summary>
    /// 캐릭터의 공격 행위 
    /// </summary>
    /// <returns>공격 행위</returns>
    public float GetAttackGrade()
    {
        return (float)_attackGrade;
    }

    /// <summary>
    /// 캐릭터의 치명타 
    /// </summary>
    /// <returns>치명타(1~10000)</returns>
    public float GetCriticalRate()
    {
        // Raw points compared with a roll of 1 to 9999 in SetSkillDamage, so 2500 gives about a 25
        // percent chance of a critical.
        float returnValue = (float)_baseCriticalRate + GetBuffOptionPoint(OptionTypeEnum.kCRITICAL_PLUS)
        + GetItemOptionPoint(OptionTypeEnum.kCRITICAL_PLUS) + GetCostumeOption(OptionTypeEnum.kCRITICAL_PLUS);
        if (_constellationBuff != null)
        {
            returnValue += GetConstellationBuff(OptionTypeEnum.kCRITICAL_PLUS);
        }
        if (leaderSkill != null)
        {
            returnValue += GetLeaderSkillOptionPoint(OptionTypeEnum.kCRITICAL_PLUS);
        }
        return returnValue;
    }

    /// <summary>
    /// 캐릭터의 치명타 데미지 
    /// </summary>
    /// <returns>치명타 데미지</returns>
    public float GetCriticalDamage()
    {
        // The sum is divided by 10000 and used directly as the critical damage multiplier, so a
        // total of 15000 means 1.5 times.
        float returnValue = ((float)_baseCriticalDamage + GetBuffOptionPoint(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS)
        + GetItemOptionPoint(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS) + GetCostumeOption(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS)) / kMaxAngularSpeed;
        if (_constellationBuff != null)
        {
            returnValue += GetConstellationBuff(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS) / kMaxAngularSpeed;
        }
        if (leaderSkill != null)
        {
            returnValue += GetLeaderSkillOptionPoint(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS) / kMaxAngularSpeed;
        }
        return returnValue;
    }

    /// <summary>
    /// 스텟 턴제 공격
    /// </summary>
    /// <param name="attacker">공격자 타겟 캐릭터</param>
    /// <param name="damage">공격력 * attackRate</param>
    public void SetSkillDamage(Character attacker, int damage, SkillInfoTableData skill, int _HitCount, float waitTime = 0f)
    {
        // Rolls hit, damage, random spread and critical for one hit, then applies options, the hit
        // effect, HP loss and reactions. With a waitTime above 0, the effect, options and HP
        // change are deferred to waitForSetDamage, and the reaction block here is skipped.
        if (_isPortal
            || _isSummon
            || _isFriendHero)
        {
            return;
        }

        // Invincible, hidden, just-showing, inactive or stateless characters take no hit at all,
        // not even the evasion text.
        if (!gameObject.activeSelf || IsUnbeatable() || _currentState == null ||
            (_currentState != null && _currentState.StateType == CharacterStateType.eHide ||
            _currentState != null && _currentState.StateType == CharacterStateType.eShow))
        {
            return;
        }
        //(캐릭터 명중 + 캐릭터 공격 행위 – 상대 캐릭터 회피)  
        int hit = (int)Math.Round(kMaxAngularSpeed + attacker.GetAccuracyRate() - GetEvasionRate());

        // Example: accuracy 300 and evasion 800 give a hit value of 9500. A roll of 1 to 9999
        // above 9500 misses, about 5 percent of the time. A hit value of 0 or less always misses.
        if (hit > 0)
        {
            if (UnityEngine.Random.Range(1, 10000) > hit)
            {
                AddEvasionText();
                return;
            }
        }
        else
        {
            AddEvasionText();
            return;
        }

        //데미지 = 캐릭터 공격력 *(1 - 상대 캐릭터 데미지 리덕스)* (스킬 데미지 계수/10000);
        damage = (int)Math.Round(attacker.GetAttackPoint(skill, _HitCount) * (1f - GetDamageReduce()) * (skill.DamageRate / kMaxAngularSpeed));

        //캐릭터 랜덤 데미지(: _randomDamageRate 는 10000 )
        float denominator = (float)Character.kMaxAngularSpeed;
        // Example for the damage line above: attack 1000, reduction 0.25 and DamageRate 12000 give
        // 1000 * 0.75 * 1.2 = 900. _randomDamageRate 500 then scales that by a factor from 0.95 up
        // to just under 1.05, because the integer Range excludes its maximum.
        float randomDamageRate = 1f + UnityEngine.Random.Range(-(int)attacker._randomDamageRate, (int)attacker._randomDamageRate) / denominator;

        //캐릭터 치명타(공격자 기준)
        float criticalRate = attacker.GetCriticalRate();

        float criticalDamageRate = 1f;
        //치명타 확률 적용 시
        bool isCritical = false;
        // A critical is rolled only when the rate is positive. On a critical the multiplier
        // changes from 1 to GetCriticalDamage.
        if (criticalRate > 0f)
        {
            if (UnityEngine.Random.Range(1, 10000) <= criticalRate)
            {
                isCritical = true;

                criticalDamageRate = attacker.GetCriticalDamage();
                // For immediate hits, the listed modes show the critical text and shake the camera
                // only when the player's character attacked; other modes show the text for
                // everyone. Delayed hits handle this display in waitForSetDamage.
                if (waitTime == 0f)
                {
                    if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena
                    || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle
                    || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest
                    || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower
                    || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
                    {
                        if (attacker == PlayerManager.Instance.GetPlayCharacter())
                        {
                            AddCriticalText();
                            Animation mainCameraAni = Camera.main.gameObject.GetComponent<Animation>();
                            if (mainCameraAni)
                            {
                                mainCameraAni.Play("Shake_Shaking_20f");
                            }
                        }
                    }
                    else
                    {
                        AddCriticalText();
                    }
                    // When the player's character takes the critical, the screen also flashes.
                    if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() && PlayerManager.Instance.GetPlayCharacter() == this)
                    {
                        ShowCriticalScreenEffect();
                    }
                }

            }
        }

        // Example: 900 * 1.0 spread * 1.5 critical = 1350. Anything below 1 is raised to 1.
        damage = (int)(damage * randomDamageRate * criticalDamageRate);
        if (damage < 1)
        {
            damage = 1;
        }

        // Options fire here only for immediate hits; delayed hits fire them in the coroutine just
        // before the HP change.
        if (waitTime == 0f)
        {
            SetAlwaysOptionEvent(attacker, skill, _HitCount);
        }

        // A skill can carry only options. Without UseDamageCheck, or when DamageHappenCheck fails
        // for this hit count, no HP is lost.
        if (skill.UseDamageCheck && skill.DamageHappenCheck(_HitCount))
        {
            if (waitTime == 0f)
            {
                // Writes the default hit effect into the skill data itself, so later uses of the
                // same skill object also see kHit.
                if (skill.HitEffectID == EffectID.kNone)
                {
                    skill.HitEffectID = EffectID.kHit;
                }

                EffectInfo effectData = EffectInfoTable.GetPropertyFromEffectID(skill.HitEffectID);
                
                if (effectData != null)
                {
                    CharacterAddEffect(skill.HitEffectID, effectData.attach);
                }

                StartHitShader();
                SetDamageHP(attacker, skill, damage, skill.UseHitAniCheck);
            }
            else
            {
                StartCoroutine(waitForSetDamage(attacker, skill, damage, skill.UseHitAniCheck, isCritical, _HitCount, waitTime));
            }
        }

        // For an immediate hit on a living character that had no target: it targets the attacker
        // outside pvp, a critical knocks it back unless it is in a skill, and a hit from the other
        // side without stun or root switches it to attack unless it is hiding, waiting or stunned.
        // A character that already targets itself drops that target when hit by a heal skill.
        if (waitTime == 0f)
        {
            if (!IsDead)
            {
                if (_target == null)
                {
                    if (!_pvpMode)
                    {
                        _target = attacker;
                    }

                    if (isCritical)
                    {
                        if (_currentState && _currentState.StateType != CharacterStateType.eSkill)
                        {
                            CriticalKnockBack(attacker);
                        }
                    }
                    else
                    {
                        if (skill.CheckOptionType(OptionTypeEnum.kSTUN) == false && skill.CheckOptionType(OptionTypeEnum.kNOTMOVE) == false)
                        {
                            //상태이상을 넣어주지 않는 스킬이면서 숨기 상태가 아닐때 피격 당하면.
                            if (_isEnemy != attacker._isEnemy
                                && _isTownObject == false
                                && _pvpMode == false
                                && _currentState && _currentState.StateType != CharacterStateType.eHide
                                && _currentState.StateType != CharacterStateType.eWait
                                && _currentState.StateType != CharacterStateType.eStun
                                && _currentState != null)
                            {
                                if (_currentState.StateType != CharacterStateType.eWait ||
                                _currentState.StateType != CharacterStateType.eDead)
                                {
                                    ChangeState(CharacterStateType.eAttack);
                                }
                            }
                        }
                    }
                    // Turns the character to face the attacker.
                    if (_isTownObject == false && attacker != null)
                    {
                        this.transform.LookAt(attacker.gameObject.transform.localPosition);
                    }
                }
                else
                {
                    if (skill.CheckOptionKind(SkillOptionKind.kHeal) && _target == this)
                    {
                        _target = null;
                    }
                }
                return;
            }
            else
            {
                // Outside pvp a dead character still sets its attacker as target, but the setter
                // discards the value while IsDead is true.
                if (!_pvpMode)
                {
                    _target = attacker;
                }
            }
        }
    }

    /// <summary>
    /// The delayed half of SetSkillDamage. After waitTime, a character that is still alive gets the
    /// hit effect, flash, options and HP loss, followed by the same reactions as an immediate hit,
    /// plus the critical text and camera shake that the immediate path left out.
    /// </summary>
    IEnumerator waitForSetDamage(Character attacker, SkillInfoTableData skill, int damage, bool playHitAnimation, bool isCritical, int _HitCount, float waitTime = 0f)
    {
        yield return new WaitForSeconds(waitTime);
        // The dead check comes after the wait, so a character killed in the meantime takes no
        // further damage from this hit.
        if (!IsDead)
        {
            if (skill.HitEffectID == EffectID.kNone)
            {
                skill.HitEffectID = EffectID.kHit;
            }

            EffectInfo effectData = EffectInfoTable.GetPropertyFromEffectID(skill.HitEffectID);
            if (effectData != null)
            {
                CharacterAddEffect(skill.HitEffectID, effectData.attach);
            }

            StartHitShader();
            SetAlwaysOptionEvent(attacker, skill, _HitCount);
            SetDamageHP(attacker, skill, damage, skill.UseHitAniCheck);
            if (_target == null)
            {
                if (!_pvpMode)
                {
                    _target = attacker;
                }

                if (isCritical)
                {
                    if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                   BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena
                   || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle
                   || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest
                   || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
                    {
                        if (attacker == PlayerManager.Instance.GetPlayCharacter())
                        {
                            AddCriticalText();
                            Animation mainCameraAni = Camera.main.gameObject.GetComponent<Animation>();
                            if (mainCameraAni)
                            {
                                mainCameraAni.Play("Shake_Shaking_20f");
                            }
                        }
                    }
                    else
                    {
                        AddCriticalText();
                    }
                    if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() && PlayerManager.Instance.GetPlayCharacter() == this)
                    {
                        ShowCriticalScreenEffect();
                    }
                    if (_currentState && _currentState.StateType != CharacterStateType.eSkill)
                    {
                        CriticalKnockBack(attacker);
                    }
                }
                else
                {
                    if (skill.CheckOptionType(OptionTypeEnum.kSTUN) == false && skill.CheckOptionType(OptionTypeEnum.kNOTMOVE) == false)
                    {
                        //상태이상을 넣어주지 않는 스킬이면서 숨기 상태가 아닐때 피격 당하면.
                        if (_isEnemy != attacker._isEnemy
                            && _isTownObject == false
                            && _pvpMode == false
                            && _currentState && _currentState.StateType != CharacterStateType.eHide
                                 && _currentState.StateType != CharacterStateType.eWait
                            && _currentState.StateType != CharacterStateType.eStun
                            && _currentState != null)
                        {
                            if (_currentState.StateType != CharacterStateType.eWait ||
                                _currentState.StateType != CharacterStateType.eDead)
                            {
                                ChangeState(CharacterStateType.eAttack);
                            }
                        }
                    }
                }
                if (_isTownObject == false && attacker != null)
                {
                    this.transform.LookAt(attacker.gameObject.transform.localPosition);
                }
                yield break;
            }
            else
            {
                if (skill.CheckOptionKind(SkillOptionKind.kHeal) && _target == this)
                {
                    _target = null;
                }
            }
        }
        else
        {
            if (!_pvpMode)
            {
                _target = attacker;
            }
        }
        yield break;
    }

    /// <summary>
    /// Set by HideObj and cleared by ShowObj, so ShowObj only acts after a HideObj call.
    /// </summary>
    private bool isHideObj = false;

    /// <summary>
    /// Deactivates every direct child but leaves this object active, so its scripts and coroutines
    /// keep running.
    /// </summary>
    public void HideObj()
    {
        isHideObj = true;
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Re-activates every direct child, including any that were already off before HideObj ran.
    /// </summary>
    public void ShowObj()
    {
        if (isHideObj)
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                gameObject.transform.GetChild(i).gameObject.SetActive(true);
            }
            isHideObj = false;
        }
    }

    private float hitStartTime = 0f;
    /// <summary>
    /// Maps each swapped renderer to its original shared material, so ResetHitShader can put that
    /// material back.
    /// </summary>
    private Dictionary<SkinnedMeshRenderer, Material> _hitOriginMaterials = new Dictionary<SkinnedMeshRenderer, Material>();

    /// <summary>
    /// The hit flash lasts 0.05 seconds before the materials are restored.
    /// </summary>
    IEnumerator UpdateHitShader()
    {
        yield return new WaitForSeconds(0.05f);
        isHitShader = false;
        ResetHitShader();
    }

    /// <summary>
    /// Flashes the character by swapping matching materials to the hit shader. While a flash is
    /// active, isHitShader blocks new ones.
    /// </summary>
    private void StartHitShader()
    {
        if (isHitShader)
        {
            return;
        }
        hitStartTime = Time.realtimeSinceStartup;
        isHitShader = true;
        if (_skins != null)
        {
            Shader s = Shader.Find("Custom/HitShader");
            foreach (SkinnedMeshRenderer smr in _skins)
            {
                // A new material is created only for renderers that are swapped, and the material
                // it replaces is remembered so ResetHitShader can restore it.
                // Only materials using the wrapped-diffuse shader are swapped to the hit shader,
                // and ResetHitShader swaps only hit-shader materials back. Any other shader is
                // never touched.
                if (smr != null && smr.sharedMaterial != null && smr.sharedMaterial.shader.name.Equals("Custom/Diffuse Wrapped"))
                {
                    Material m = new Material(s);
                    m.CopyPropertiesFromMaterial(smr.sharedMaterial);
                    m.shader = s;
                    _hitOriginMaterials[smr] = smr.sharedMaterial;
                    smr.sharedMaterial = m;
                }
            }
            // The coroutine is started by name so that StopCoroutine with the same name can cancel
            // an earlier run. Unity cannot start a coroutine on an inactive object, hence the
            // active check.
            StopCoroutine("UpdateHitShader");
            if (gameObject.activeSelf)
            {
                StartCoroutine("UpdateHitShader");
            }
        }
    }

    /// <summary>
    /// Restores each remembered original material and destroys the temporary hit material. A
    /// renderer on the hit shader with no remembered original gets a new wrapped-diffuse copy of
    /// its current properties instead.
    /// </summary>
    public void ResetHitShader()
    {
        Shader s = Shader.Find("Custom/Diffuse Wrapped");
        if (_skins != null)
        {
            foreach (SkinnedMeshRenderer smr in _skins)
            {
                if (smr != null && smr.sharedMaterial != null && smr.sharedMaterial.shader.name.Equals("Custom/HitShader"))
                {
                    Material hit = smr.sharedMaterial;
                    Material origin;
                    if (_hitOriginMaterials.TryGetValue(smr, out origin) && origin != null)
                    {
                        smr.sharedMaterial = origin;
                        _hitOriginMaterials.Remove(smr);
                        Destroy(hit);
                    }
                    else
                    {
                        Material m = new Material(s);
                        m.CopyPropertiesFromMaterial(smr.sharedMaterial);
                        m.shader = s;
                        smr.sharedMaterial = m;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the final HP loss for a hit. Non-fixed damage is scaled by the attacker's Defense
    /// entry for this character's attack attribute and grade, so an entry of 12000 turns 1000 into
    /// 1200. At 0 HP the player's character may swap heroes instead of dying; otherwise the
    /// character enters eDead.
    /// </summary>
    public void SetDamageHP(Character attacker, SkillInfoTableData skill, int damage, bool playHitAnimation, bool isFixDamage = false)
    {
        if (_isPortal
            || _isSummon
            || _isFriendHero)
        {
            return;
        }

        if (!gameObject.activeSelf || IsUnbeatable() || _currentState == null ||
            (_currentState != null && _currentState.StateType == CharacterStateType.eHide ||
            _currentState != null && _currentState.StateType == CharacterStateType.eShow))
        {
            return;
        }

        if (!isFixDamage)
        {
            switch (_attributeTableData.AttackAttributeType)
            {
                case OptionTypeEnum.kNONE_OPTION:
                    damage = (int)(damage * (attacker._attributeTableData.DefenseNothing / kMaxAngularSpeed));
                    break;
                case OptionTypeEnum.kTREE:
                    damage = (int)(damage * (attacker._attributeTableData.DefenseTree[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
                    break;
                case OptionTypeEnum.kFIRE:
                    damage = (int)(damage * (attacker._attributeTableData.DefenseFire[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
                    break;
                case OptionTypeEnum.kLIGHT:
                    damage = (int)(damage * (attacker._attributeTableData.DefenseLight[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
                    break;
                case OptionTypeEnum.kDARK:
                    damage = (int)(damage * (attacker._attributeTableData.DefenseDark[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
                    break;
                case OptionTypeEnum.kWATER:
                    damage = (int)(damage * (attacker._attributeTableData.DefenseWater[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
                    break;
                default:
                    break;
            }
        }

        // Attribute scaling can round a small hit down to 0, and such a hit is raised back to 1.
        if (damage == 0)
        {
            damage = 1;
        }
        // In pvp, hits from anyone other than the local player or its summons change nothing here.
        if (!_pvpMode || (_pvpMode && attacker == PlayerManager.Instance.GetPlayCharacter()) ||
           (_pvpMode && attacker._isSummon && (SummonCharacter)attacker != null && ((SummonCharacter)attacker)._owner != null && ((SummonCharacter)attacker)._owner == PlayerManager.Instance.GetPlayCharacter()))
        {
            if (!_pvpMode)
            {
                if (_barUI != null)
                {
                    _barUI.AddDamageEffect(-damage, isFixDamage);
                }

                // HP before the hit is kept for the raid score below.
                int hpBeforeHit = (int)_hp;
                _hp -= damage;
                if ((int)_hp < 0)
                {
                    _hp = 0;
                }

                if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
                {
                    if (attacker != null && attacker._isHero)
                    {
                        // The raid score counts only the damage that actually removed HP. Overkill
                        // is trimmed to the HP it had before the hit.
                        if (hpBeforeHit < damage)
                        {
                            damage = hpBeforeHit;
                        }
                        BossRaidbattleUI.Instance.setScore(damage);
                        attacker._totalDamage += damage;
                    }
                }
            }
            else if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._pvpArenaReady != null && PvpArenaManager.Instance._pvpArenaReady.is_start)
            {
                if (_barUI != null)
                {
                    _barUI.AddDamageEffect(-damage, isFixDamage);
                }
                _hp -= damage;
                if ((int)_hp < 0)
                {
                    _hp = 0;
                }

                // The arena server receives the damage, the hit animation flag and whether a
                // summon dealt the hit.
                PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_SetDamage(_pvpUID, damage, playHitAnimation, attacker._isSummon);
            }

            // Town objects report the hit for points and refresh their town HP bar, except during
            // the scenario tutorial.
            if (_isTownObject)
            {
				if (ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
				{
				}
				else
				{
	                TownBattleManager.Instance.GetPoint(((TownObjectCharacter)this).Info.uid);
	                TownBattleUI.Instance.UpdateTownObjectHpBar(this);
				}
            }
            // With _hp at or below 0 this hit kills, unless the hero swap below applies.
            if ((int)_hp <= 0)
            {
                switch (BattleManager.Instance.GetCurrentBattleType())
                {
                    case BattleTypeEnum.kAdvQuest:
                    case BattleTypeEnum.kTownBattle:
                    case BattleTypeEnum.kChallengeTower:
                        // In quest, town battle and challenge tower, the player's character at 0
                        // HP is kept at 1 HP and swapped out when another hero is available,
                        // unless it is in the wait state. The return skips death handling
                        // entirely.
                        if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() == this)
                        {
                            if (PlayerManager.Instance.GetPlayCharacter()._currentState.StateType != CharacterStateType.eWait)
                            {
                                if (PlayerManager.Instance.CanChangeHero())
                                {
                                    _hp = 1;
                                    PlayerManager.Instance.AutoChangeHero();
                                    return;
                                }
                            }
                        }
                        break;
                }

                // Clears this character from the main targeting slot, and from the attacker's
                // target unless the attacker is in a skill.
                if (this == Main.Instance._targetCharacter)
                {
                    Main.Instance._targetCharacter = null;
                }
                if (attacker._target == this && attacker._currentState.StateType != CharacterStateType.eSkill)
                {
                    attacker._target = null;
                }

                ChangeState(CharacterStateType.eDead);

                // The death sound plays for everyone in team pvp and only for enemies elsewhere.
                if (!string.IsNullOrEmpty(_damageSound))
                {
                    if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
                    {
                        SoundManager.Instance.PlaySound(_damageSound);
                    }
                    else
                    {
                        if (_isEnemy)
                        {
                            SoundManager.Instance.PlaySound(_damageSound);
                        }
                    }
                }
            }
            else
            {
                // Outside pvp, a surviving character targets its attacker if it had no target.
                if (_target == null && !_pvpMode)
                {
                    _target = attacker;
                }
                // The damage clip plays when the skill asks for a hit animation and the character
                // is neither dead nor in a skill; town objects play it on every hit.
                if (playHitAnimation
                    && _currentState.StateType != CharacterStateType.eDead
                    && _currentState.StateType != CharacterStateType.eSkill) //데미지 입는 상태가 아닐때.
                {
                    PlayAnimation("damage");
                    if (!string.IsNullOrEmpty(_damageSound))
                    {
                        if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpTeam)
                        {
                            SoundManager.Instance.PlaySound(_damageSound);
                        }
                    }
                }
                else if (_isTownObject)
                {
                    PlayAnimation("damage");
                    if (!string.IsNullOrEmpty(_damageSound))
                    {
                        if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpTeam)
                        {
                            SoundManager.Instance.PlaySound(_damageSound);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(_damageSound))
                    {
                        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
                        {
                            if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpTeam)
                            {
                                SoundManager.Instance.PlaySound(_damageSound);
                            }
                        }
                        else
                        {
                            if (_isEnemy)
                            {
                                if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpTeam)
                                {
                                    SoundManager.Instance.PlaySound(_damageSound);
                                }
                            }
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// Sets HP to the given value instead of subtracting damage and shows a detached hit effect. At
    /// 0 or below it clears the target and enters eDead.
    /// </summary>
    public void SetPvpDamage(Character attacker, int damage, int hp, bool playHitAnimation)
    {
        this._hp = hp;
        CharacterAddEffect(EffectID.kHit, false);
        if ((int)_hp <= 0)
        {
            _target = null;
            ChangeState(CharacterStateType.eDead);
        }
    }

    /// <summary>
    /// With an attacker, the heal is its attack point times note 0 divided by 10000, at least 1:
    /// attack 800 with note 5000 heals 400. For pvp buff objects it is note 0 percent of max HP:
    /// 2000 with note 25 heals 500. Any other call heals nothing. HP is capped at max, and the
    /// local arena player reports the heal as negative damage.
    /// </summary>
    public void Heal(SkillInfoTableData skill, SkillOptionType skillType, Character attacker = null, bool isPvpBuffObject = false)
    {
        if (_bDead)
        {
            return;
        }

        int heal = 0;

        if (attacker != null)
        {
            heal = (int)Math.Round(attacker.GetAttackPoint(skill, -1) * (skillType.optionNoteList[0] / kMaxAngularSpeed));
            if (heal <= 0)
            {
                heal = 1;
            }
        }
        else if (isPvpBuffObject)
        {
            heal = (int)((float)_maxHp * (skillType.optionNoteList[0] * 0.01f));
        }
        if (heal <= 0)
        {
            return;
        }

        if (_barUI != null)
        {
            _barUI.AddDamageEffect(heal, false);
        }
        _hp += heal;
        if ((int)_hp > (int)_maxHp)
        {
            _hp = _maxHp;
        }
        ShowApplyEffect(skill, skillType);

        if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._pvpArenaReady != null
            && PvpArenaManager.Instance._pvpArenaReady.is_start
            && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null
            && PlayerManager.Instance.GetPlayCharacter() == this)
        {
            PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_SetDamage(_pvpUID, -heal, false, false);
        }
    }

    public void SetStopDistance(float distance)
    {
    }

    /// <summary>
    /// Reports eIdle until a first state exists.
    /// </summary>
    public CharacterStateType GetStateType()
    {
        if (_currentState == null)
        {
            return CharacterStateType.eIdle;
        }
        return _currentState.StateType;
    }

    /// <summary>
    /// Enabling also restores turning speed and position and rotation driving, which rushes,
    /// knockbacks and town setup switch off.
    /// </summary>
    public void NavAgentEnable(bool flag)
    {
        if (_navAgent != null)
        {
            _navAgent.enabled = flag;
            if (flag == true)
            {
                _navAgent.angularSpeed = kMaxAngularSpeed;
                _navAgent.updatePosition = true;
                _navAgent.updateRotation = true;
            }
        }

    }

    /// <summary>
    /// Both the hide state and an inactive GameObject count as hidden.
    /// </summary>
    public bool IsHide()
    {
        if (_currentState != null && _currentState.StateType == CharacterStateType.eHide)
        {
            return true;
        }
        if (!gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }


    private string _playAnimationName;

    public string GetPlayAnimationName()
    {
        return _playAnimationName;
    }

    /// <summary>
    /// Summons keep no obstacle avoidance whatever is requested.
    /// </summary>
    public void SetAvoidance(ObstacleAvoidanceType avoidType)
    {
        if (_navAgent)
        {
            _navAgent.obstacleAvoidanceType = avoidType;
            if (_isSummon)
            {
                _navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            }
        }
    }

    /// <summary>
    /// Set by SetRush and read by MoveRush to choose the avoidance priority after the rush.
    /// </summary>
    private bool _isPeirce = false;

    /// <summary>
    /// Starts a straight rush of distance units toward the target at the given speed. For example,
    /// distance 5 from the origin toward a target at (10,0,0) aims at (5,0,0). A piercing rush
    /// ignores other agents; otherwise avoidance stays on and the agent widens to radius 1.2, which
    /// ChangeState and EndRush restore.
    /// </summary>
    public void SetRush(float distance, float speed, bool isPeirce)
    {
        if (_target != null)
        {
            _isPeirce = isPeirce;

            _navAgent.updatePosition = true;
            if (isPeirce)
            {
                SetAvoidance(ObstacleAvoidanceType.NoObstacleAvoidance);
            }
            else
            {
                SetAvoidance(ObstacleAvoidanceType.HighQualityObstacleAvoidance);
                _navAgent.radius = 1.2f;
            }
            Vector3 sx = gameObject.transform.localPosition;
            Vector3 dir = _target.gameObject.transform.localPosition - gameObject.transform.localPosition;
            dir.Normalize();
            Vector3 destPos = gameObject.transform.localPosition + (distance) * dir;
            // Restarting by name cancels any rush still in progress.
            StopCoroutine("MoveRush");
            StartCoroutine("MoveRush", destPos);
            _navAgent.speed = speed;
        }
    }

    /// <summary>
    /// Unless this rusher is a boss, it first turns on position updates for every living, active
    /// character that is not a town object, so agents pushed by the rush actually move. It then
    /// re-issues the destination every 0.01 seconds, and at the end sets avoidance priority 90 for
    /// a piercing rush or 30 otherwise.
    /// </summary>
    IEnumerator MoveRush(Vector3 destPos)
    {
        Vector3 currentPos = gameObject.transform.localPosition;
        List<Character> characters = CharacterManager.Instance.GetCharacters();
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i] == null)
            {
                continue;
            }
            if (characters[i]._isTownObject)
            {
                continue;
            }
            if (characters[i].IsDead)
            {
                continue;
            }
            if (characters[i].gameObject.activeSelf == false)
            {
                continue;
            }
            if (_isBoss)
            {
                continue;
            }

            if (characters[i]._navAgent)
            {
                characters[i]._navAgent.updatePosition = true;
            }
        }
        // The loop ends as soon as the position changes at all, or when the agent loses its path
        // or becomes unusable; the agent then continues to the destination on its own.
        while (currentPos == gameObject.transform.localPosition)
        {
            if (gameObject.activeSelf && _navAgent.enabled == true)
            {
                _navAgent.SetDestination(destPos);
                _navAgent.destination = destPos;
                if (HasPath() == false)
                {
                    break;
                }
            }
            else
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
        if (_isPeirce)
        {
            _navAgent.avoidancePriority = 90;
        }
        else
        {
            _navAgent.avoidancePriority = 30;
        }
    }

    /// <summary>
    /// Cancels the rush coroutine, sets avoidance priority to 80 for monsters and bosses or 50
    /// otherwise, restores the agent radius captured in Start, and removes any rush event
    /// component.
    /// </summary>
    public void EndRush()
    {

        StopCoroutine("MoveRush");

        if (_isMonster || _isBoss)
        {
            _navAgent.avoidancePriority = 80;
        }
        else
        {
            _navAgent.avoidancePriority = 50;
        }
        if (_OriNavAgentRadius > 0)
        {
            _navAgent.radius = _OriNavAgentRadius;
        }

        CharacterRushEvent rushEvent = GetComponent<CharacterRushEvent>();
        if (rushEvent != null)
        {
            Destroy(rushEvent);
        }


    }

    /// <summary>
    /// Animation-event movement for the skill matching skillNumber. It moves the character
    /// backward, opposite its facing, by MovingMaxDistance at MovingSpeed, with avoidance and
    /// turning off. An unknown number does nothing.
    /// </summary>
    public void SkillAssureEvent(int skillNumber)
    {
        SkillInfoTableData skill = null;
        for (int i = 0; i < _skillProperty.Count; i++)
        {
            if (_skillProperty[i].AnimationNumber == skillNumber)
            {
                skill = _skillProperty[i];
                break;
            }
        }

        if (skill != null)
        {
            float distance = skill.MovingMaxDistance;
            _navAgent.updatePosition = true;
            _navAgent.angularSpeed = 0f;
            _navAgent.speed = skill.MovingSpeed;
            SetAvoidance(ObstacleAvoidanceType.NoObstacleAvoidance);
            Vector3 sx = gameObject.transform.localPosition;
            Vector3 dir = gameObject.transform.forward;
            dir.Normalize();
            Vector3 destPos = gameObject.transform.localPosition - distance * dir;
            StopCoroutine("MoveAssure");
            StartCoroutine("MoveAssure", destPos);
        }
    }

    /// <summary>
    /// Sets _isMoveAssure while it re-issues the destination until the first movement or path loss,
    /// then restores turning speed. Rotation driving stays off afterwards until, for example,
    /// MoveToPoint or NavAgentEnable turns it back on.
    /// </summary>
    IEnumerator MoveAssure(Vector3 destPos)
    {
        _isMoveAssure = true;
        float assureStartTime = Time.realtimeSinceStartup;
        Vector3 currentPos = gameObject.transform.localPosition;
        _navAgent.updateRotation = false; // 보간기능 꺼주기
        while (currentPos == gameObject.transform.localPosition)
        {
            if (gameObject.activeSelf && _navAgent.enabled == true)
            {
                _navAgent.destination = destPos;
                if (HasPath() == false)
                {
                    break;
                }
            }
            else
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }

        _navAgent.angularSpeed = kMaxAngularSpeed;
        _isMoveAssure = false;

    }

    /// <summary>
    /// Pushes this character away from the attacker. It faces the attacker, then moves backward by
    /// note 0 over 100 units at note 1 over 100 speed, so notes 300 and 1500 give 3 units at speed
    /// 15.
    /// </summary>
    public void SkillKnockBack(SkillInfoTableData skill, Character attacker)
    {
        if (_isTownObject || _navAgent == null)
        {
            return;
        }


        SkillOptionType tempOption = Array.Find<SkillOptionType>(skill.OptionList, val => val != null && val.option_Type == OptionTypeEnum.kKNOCKBACK);
        if (tempOption == null)
        {
            return;
        }
        float distance = tempOption.optionNoteList[0] / 100f;
        float speed = tempOption.optionNoteList[1] / 100f;


        _navAgent.updatePosition = true;
        _navAgent.angularSpeed = 0f;
        _navAgent.speed = speed;
        SetAvoidance(ObstacleAvoidanceType.NoObstacleAvoidance);

        this.transform.LookAt(attacker.gameObject.transform);
        Vector3 sx = gameObject.transform.localPosition;
        Vector3 dir = -gameObject.transform.forward;
        dir.Normalize();
        Vector3 destPos = gameObject.transform.localPosition + distance * dir;
        StopCoroutine("MoveKnockBack");
        StartCoroutine("MoveKnockBack", destPos);

    }

    /// <summary>
    /// Pulls this character forward until its body edge meets the attacker's, or for target-range
    /// and guidance shapes, the edge of the attacker's target. For example, centres 6 apart with
    /// radii 1.1 and 0.9 give a 4-unit pull. Speed is note 0 over 100. Nothing happens when this
    /// character is the attacker's own target.
    /// </summary>
    public void SkillPull(SkillInfoTableData skill, Character attacker)
    {
        if (_isTownObject || _navAgent == null || attacker._target == this)
        {
            return;
        }
        SkillOptionType tempOption = Array.Find<SkillOptionType>(skill.OptionList, val => val != null && val.option_Type == OptionTypeEnum.kPULL);
        if (tempOption == null)
        {
            return;
        }
        _navAgent.updatePosition = true;
        _navAgent.angularSpeed = 0f;
        float speed = tempOption.optionNoteList[0] / 100f;

        _navAgent.speed = speed;
        SetAvoidance(ObstacleAvoidanceType.NoObstacleAvoidance);

        float distance = 0f;
        if (skill.ShapeType == SkillShapeType.kTargetRange || skill.ShapeType == SkillShapeType.kGuidance)            // 범위 시작
        {
            distance = Vector3.Distance(attacker._target.transform.position, transform.position) - (float)attacker._target._radius - (float)_radius;
            this.transform.LookAt(attacker._target.gameObject.transform);
        }
        else
        {
            distance = Vector3.Distance(attacker.transform.position, transform.position) - (float)attacker._radius - (float)_radius;
            this.transform.LookAt(attacker.gameObject.transform);
        }


        Vector3 destPos = gameObject.transform.position + gameObject.transform.forward * distance;

        StopCoroutine("MoveKnockBack");
        StartCoroutine("MoveKnockBack", destPos);

    }

    /// <summary>
    /// Shoves this character 1 unit along the attacker's facing at speed 10 after a critical.
    /// Bosses are never shoved, and town objects are skipped while active in the hierarchy.
    /// </summary>
    public void CriticalKnockBack(Character attacker)
    {
        if (_isTownObject && gameObject.activeInHierarchy)
        {
            return;
        }
        if (_isBoss)
        {
            return;
        }

        // The knockback is skipped in the dead, knockback or skill states. Every other state, or
        // no state, proceeds.
        if (_currentState != null && (_currentState.StateType == CharacterStateType.eDead ||
            _currentState.StateType == CharacterStateType.eKnockBack ||
            _currentState.StateType == CharacterStateType.eSkill))
        {
            return;
        }
        MoveStop();
        float distance = 1f;
        float speed = 10f;



        if (_navAgent != null)
        {
            _navAgent.updatePosition = true;
            _navAgent.angularSpeed = 0f;
            _navAgent.speed = speed;
            SetAvoidance(ObstacleAvoidanceType.NoObstacleAvoidance);

            Vector3 sx = gameObject.transform.localPosition;
            Vector3 dir = attacker.gameObject.transform.forward;
            dir.Normalize();
            Vector3 destPos = gameObject.transform.localPosition + distance * dir;
            StopCoroutine("MoveKnockBack");
            StartCoroutine("MoveKnockBack", destPos);
        }
    }

    /// <summary>
    /// Cancels any knockback or pull, since both run through MoveKnockBack.
    /// </summary>
    public void StopCriticalKnockBack()
    {
        StopCoroutine("MoveKnockBack");
    }

    /// <summary>
    /// Enters eKnockBack unless stunned, then slides the destination from start to end over 0.1
    /// seconds; progress is moveTime times 10, so 0.05 seconds is halfway. Dead and skill states
    /// skip the slide. Afterwards it restores high-quality avoidance and, unless the character is
    /// stunned, changes to eIdle.
    /// </summary>
    IEnumerator MoveKnockBack(Vector3 destPos)
    {
        if (_currentState != null && _currentState.StateType != CharacterStateType.eDead &&
            _currentState.StateType != CharacterStateType.eSkill)
        {
            if (_currentState.StateType != CharacterStateType.eStun)
            {
                ChangeState(CharacterStateType.eKnockBack);
            }

            Vector3 currentPos = gameObject.transform.localPosition;
            _navAgent.updateRotation = false; // 보간기능 꺼주기
            float moveTime = 0f;
            while (moveTime < 0.1f)
            {
                moveTime += Time.deltaTime;
                _navAgent.SetDestination(Vector3.Lerp(currentPos, destPos, moveTime * 10f));
                _navAgent.destination = Vector3.Lerp(currentPos, destPos, moveTime * 10f);
                yield return new WaitForSeconds(0.01f);
            }
        }
        SetAvoidance(ObstacleAvoidanceType.HighQualityObstacleAvoidance);
        if (_currentState.StateType != CharacterStateType.eStun)
        {
            ChangeState(CharacterStateType.eIdle);
        }
    }

    /// <summary>
    /// Returns false in the dead, stun, hide and knockback states and true in every other state.
    /// </summary>
    public bool IsMove()
    {
        if (_currentState.StateType == CharacterStateType.eDead ||
            _currentState.StateType == CharacterStateType.eStun ||
            _currentState.StateType == CharacterStateType.eHide ||
            _currentState.StateType == CharacterStateType.eKnockBack)
        {
            return false;
        }

        return true;
    }

    #region 히트본 이펙트 관련

    private GameObject _hitBone;
    /// <summary>
    /// Played on death and on hits, as the mode and side rules in SetDamageHP allow; an empty value
    /// means no sound.
    /// </summary>
    public string _damageSound;

    public GameObject GetHitBone()
    {
        return _hitBone;
    }

    #endregion

    /// <summary>
    /// Spawns an effect prefab by resource path on the named bone or at the character, then
    /// destroys it after frame frames. Unlike the EffectID helpers it plays no sound and applies no
    /// fx scaling.
    /// </summary>
    public void AddEffectWithPrefab(string effectPath, bool attach, int frame, string bone)
    {
        if (_navAgent != null)
        {
            GameObject effectPrefab = ResourceManager.Instance.RetrieveObject<GameObject>(effectPath);
            if (effectPrefab != null)
            {
                GameObject effectObject = null;
                GameObject boneObj = SystemUtil.FindChild(transform, bone);
                Vector3 worldPosition = new Vector3(0f, 0f, 0f);
                if (boneObj != null)
                {
                    if (attach)
                    {
                        effectObject = NGUITools.AddChild(boneObj, effectPrefab);
                    }
                    else
                    {
                        effectObject = Instantiate(effectPrefab) as GameObject;
                        worldPosition = boneObj.transform.position;
                    }
                }
                else
                {
                    effectObject = Instantiate(effectPrefab) as GameObject;
                    worldPosition = gameObject.transform.position;
                }

                Vector3 eulerAngles = _navAgent.transform.eulerAngles;
                if (effectObject != null && attach == false)
                {
                    effectObject.transform.position = worldPosition;
                    effectObject.transform.eulerAngles = eulerAngles;
                }

                DestroyTimer destroyTimer = effectObject.AddComponent<DestroyTimer>();
                destroyTimer.LengthFrame = frame;
            }
        }
    }

    public void SetAutoSkill(bool isAuto)
    {
        _isAutoSkill = isAuto;
    }

    /// <summary>
    /// Any buff whose first option type is kUNBEATABLE makes the character ignore hits and hostile
    /// options.
    /// </summary>
    public bool IsUnbeatable()
    {
        if (IsBuffOption(OptionTypeEnum.kUNBEATABLE)) // 무적상태.
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rolls a fresh chance on each call. The summed kMEZ_IMMUNE points are divided by 100 and
    /// compared with Random.Range(1, 100), whose integer form returns 1 to 99, so 5000 points
    /// resist on rolls 1 to 50. Bosses in boss raids are always immune.
    /// </summary>
    public bool IsMezImmune()
    {
        if (IsBuffOption(OptionTypeEnum.kMEZ_IMMUNE)) // MEZ 면역상태 체크.
        {
            int guaranteedPercentage = (int)GetBuffOptionPoint(OptionTypeEnum.kMEZ_IMMUNE);
            if (UnityEngine.Random.Range(1, 100) <= (int)(guaranteedPercentage / 100f))
            {
                return true;
            }
        }

        if (BattleManager.Instance != null)
        {
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid &&
                _isBoss)
            {
                return true;
            }
        }
		
        return false;
    }

    public void AddDamageMissile(Missile missile)
    {
        _damageMissileList.Add(missile);
    }

    public int GetDamageMissileCount()
    {
        return _damageMissileList.Count;
    }

    public void RemoveDamageMissile(Missile missile)
    {
        _damageMissileList.Remove(missile);
    }

    /// <summary>
    /// Spawns critical text under the current mode's UI root. In team pvp it is anchored to the Top
    /// child; in other modes the prefab's own placement is used. Boss raid has no parent root, so
    /// no text appears there.
    /// </summary>
    public void AddCriticalText()
    {
        GameObject parentObj = null;
        switch (BattleManager.Instance.GetCurrentBattleType())
        {
            case BattleTypeEnum.kAdvQuest:
            case BattleTypeEnum.kSkillTest:
            case BattleTypeEnum.kChallengeTower:
                parentObj = AdvQuestUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kPvpArena:
                parentObj = PvpArenaUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kPvpTeam:
                parentObj = PvpTeamUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kTownBattle:
                parentObj = TownBattleUI.Instance.gameObject;
                break;
        }
        if (parentObj != null)
        {
            GameObject unit = null;
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
            {
                unit = NGUITools.AddChild(parentObj, LinkObjects.Instance.CriticalTextPvpTeam);
                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam && _topBoneObj != null)
                {
                    CriticalTextUI criticalText = unit.AddComponent<CriticalTextUI>();
                    criticalText.SetCriticalText(_topBoneObj.transform.position);
                }
            }
            else
            {
                unit = NGUITools.AddChild(parentObj, LinkObjects.Instance.CriticalText);
            }
        }
    }

    /// <summary>
    /// Shows an exclamation mark only in quest, challenge tower and skill test, attached to the Top
    /// child when it exists. The latch is set before the mode check, so in any other mode the mark
    /// is never shown later.
    /// </summary>
    public void AddExclamationMark()
    {
        if (_bShowExclamationMark == false)
        {
            _bShowExclamationMark = true;
            GameObject parentObj = null;
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
            {
                parentObj = AdvQuestUI.Instance.gameObject;
            }

            if (parentObj != null)
            {
                GameObject unit = null;
                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower ||
                    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
                {
                    unit = NGUITools.AddChild(parentObj, LinkObjects.Instance.ExclamationMark);
                    if (_topBoneObj != null)
                    {
                        AttachTextUI textMark = unit.AddComponent<AttachTextUI>();
                        if (textMark != null)
                        {
                            textMark.SetAttachObj(_topBoneObj);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Floats the skill name under the mode's UI root. Team pvp and modes that are not listed, such
    /// as boss raid, show nothing.
    /// </summary>
    public void AddSkillText(string skillName)
    {
        GameObject parentObj = null;
        switch (BattleManager.Instance.GetCurrentBattleType())
        {
            case BattleTypeEnum.kAdvQuest:
            case BattleTypeEnum.kSkillTest:
                parentObj = AdvQuestUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kPvpArena:
                parentObj = PvpArenaUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kPvpTeam:
                parentObj = null;
                break;
            case BattleTypeEnum.kTownBattle:
                parentObj = TownBattleUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kChallengeTower:
                parentObj = AdvQuestUI.Instance.gameObject;
                break;
            default:
                break;
        }
        if (parentObj != null)
        {
            GameObject unit = null;
            unit = NGUITools.AddChild(parentObj, LinkObjects.Instance.SkillText);
            SkillTextUI ui = unit.GetComponent<SkillTextUI>();
            if (ui != null)
            {
                ui.SetSkillName(skillName);
            }
        }
    }

    /// <summary>
    /// Miss text, anchored over the Top child when it exists. Skill test and boss raid have no
    /// parent root and show none.
    /// </summary>
    public void AddEvasionText()
    {
        GameObject parentObj = null;
        switch (BattleManager.Instance.GetCurrentBattleType())
        {
            case BattleTypeEnum.kAdvQuest:
                parentObj = AdvQuestUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kPvpArena:
                parentObj = PvpArenaUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kPvpTeam:
                parentObj = PvpTeamUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kTownBattle:
                parentObj = TownBattleUI.Instance.gameObject;
                break;
            case BattleTypeEnum.kChallengeTower:
                parentObj = AdvQuestUI.Instance.gameObject;
                break;
            default:
                break;
        }
        if (parentObj != null)
        {
            GameObject unit = NGUITools.AddChild(parentObj, LinkObjects.Instance.EvasionText);
            if (_topBoneObj != null)
            {
                CriticalTextUI criticalText = unit.AddComponent<CriticalTextUI>();
                criticalText.SetCriticalText(_topBoneObj.transform.position);
            }
        }
    }

    /// <summary>
    /// Each call adds another screen effect instance under the mode's UI root; LateUpdate limits
    /// the low-HP calls to one per second.
    /// </summary>
    void ShowCriticalScreenEffect()
    {
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
        {
            NGUITools.AddChild(AdvQuestUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect);
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
        {
            NGUITools.AddChild(PvpTeamUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect);
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
        {
            NGUITools.AddChild(TownBattleUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect);
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
        {
            NGUITools.AddChild(PvpArenaBattleUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect);
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
        {
            NGUITools.AddChild(BossRaidbattleUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect);
        }
    }

    /// <summary>
    /// 대기 중이던 모든 스킬 쿨타임 초기화
    /// </summary>
    public void ClearSkillCoolTime()
    {
        if (_skillCoolTime != null)
        {
            for (int i = 0; i < _skillCoolTime.Count; i++)
            {
                _skillCoolTime[i].ClearCoolTime();
            }
        }

        if (_accessorySkillCoolTime != null)
        {
            _accessorySkillCoolTime.ClearCoolTime();
        }
    }

    /// <summary>
    /// Applies the named layer to this object and all its children through NGUITools.
    /// </summary>
    public void SetLayer(string layername)
    {
        NGUITools.SetLayer(gameObject, LayerMask.NameToLayer(layername));
    }
    public void SetCostumeData(CostumeTableData costumeData)
    {
        _costumeData = costumeData;
    }

    /// <summary>
    /// Level from which GetConstellationBuff rebuilds the dictionary when it is still null.
    /// </summary>
    private int _constellID = 0;
    /// <summary>
    /// Null until SetConstellationBuff runs. The speed and rate getters skip constellation options
    /// while it is null.
    /// </summary>
    public Dictionary<OptionTypeEnum, int> _constellationBuff = null;

    /// <summary>
    /// Builds the dictionary on first use from the stored _constellID and returns 0 for a type it
    /// does not contain.
    /// </summary>
    public float GetConstellationBuff(OptionTypeEnum _type)
    {
        if (_constellationBuff == null)
        {
            SetConstellationBuff(_constellID);
        }
        if (_constellationBuff.ContainsKey(_type))
        {
            return _constellationBuff[_type];
        }
        return 0f;
    }

    /// <summary>
    /// Adds up the option counts of every constellation row with an ID up to constellID. Rows whose
    /// ID modulo 100 equals 10 also add their extra option, so ID 110 adds both and ID 105 adds
    /// only its main option.
    /// </summary>
    public void SetConstellationBuff(int constellID)
    {
        _constellID = constellID;
        _constellationBuff = new Dictionary<OptionTypeEnum, int>();
        List<ConstellationTableData> list = Table<ConstellationTableData>.TableList.FindAll(val => val.ID <= constellID);
        for (int i = 0; i < list.Count; i++)
        {
            if (_constellationBuff.ContainsKey(list[i].OptionType))
            {
                _constellationBuff[list[i].OptionType] = _constellationBuff[list[i].OptionType] + list[i].Option_Count;
            }
            else
            {
                _constellationBuff.Add(list[i].OptionType, list[i].Option_Count);
            }

            if (list[i].ID % 100 == 10)
            {
                if (_constellationBuff.ContainsKey(list[i].Add_Option_Type))
                {
                    _constellationBuff[list[i].Add_Option_Type] = _constellationBuff[list[i].Add_Option_Type] + list[i].Add_Option_Count;
                }
                else
                {
                    _constellationBuff.Add(list[i].Add_Option_Type, list[i].Add_Option_Count);
                }
            }
        }
    }

    /// <summary>
    /// Optional. When set, note 0 of its matching options adds to move speed, attack speed,
    /// accuracy, evasion and critical values.
    /// </summary>
    public SkillInfoTableData leaderSkill = null;
    /// <summary>
    /// Sums note 0 of every leader skill option of the given type; returns 0 without a leader
    /// skill.
    /// </summary>
    public float GetLeaderSkillOptionPoint(OptionTypeEnum _Type)
    {
        float point = 0f;
        if (leaderSkill != null)
        {
            for (int i = 0; i < leaderSkill.OptionList.Length; i++)
            {
                if (leaderSkill.OptionList[i].option_Type == _Type)
                {
                    point += leaderSkill.OptionList[i].optionNoteList[0];
                }
            }
        }
        return point;
    }
}
