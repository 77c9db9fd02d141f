/*
 * Moves a skill projectile and applies its damage. Fire sets the missile up from the attacker, the
 * target and the skill row, and picks a flight mode from the skill shape. FixedUpdate then either
 * homes on the target's hit bone or flies straight. Homing missiles hit once: arrows stick to the
 * target for a while, and chain missiles spawn a new missile toward the next character in a list
 * shared by every hop. Straight missiles hit each valid character they pass, up to
 * ApplyTargetCount, until their range is used up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Missile : MonoBehaviour {

    /// <summary>
    /// An arrow sticks to its target only while the target holds fewer than this many damage
    /// missiles.
    /// </summary>
    private const int kMaxDamageMissile = 3;
    private MissileTypeEnum _missileType;
    public float _speedPerSecond = 6;
    private float _destroyDistance;

    private Vector3 _fireDir;
    private GameObject _targetHitBone;
    private NavMeshAgent _navMeshAgent;
    private Character _target;
    public float _radius;

    private int _damage;
    private int _targetCount;
    private Character _attacker;
    private SkillInfoTableData _skillInfo;

    public EffectID _damagedEffect;
    public bool _damageEffectAttach = false;
    /// <summary>
    /// Records the characters already hit. A chain passes the same list to each missile it spawns,
    /// so the list is shared along the whole chain.
    /// </summary>
    public List<Character> _damagedCharacterList;

    /// <summary>
    /// Once set, a homing missile stops moving and hitting while it waits to be destroyed.
    /// </summary>
    private bool _isDestroyWait = false;
    private int _HitCount;
    public float waitDamageTime;

	// Use this for initialization
	void Start () {
	    
	}

    // 미사일 발사시 스킬속성을 적용하고 타겟과 함께 발사
    public void Fire( Character attacker, Character target, SkillInfoTableData skillInfo, int HitCount, List<Character> damageList = null  ) {
        // Without both an attacker and a target the missile destroys itself before any field is
        // set, and FixedUpdate then finds _target null.
        if ( attacker == null || target == null ) {
            Destroy( gameObject );
            return;
        }
        _skillInfo = skillInfo;
        // The hit radius is the skill radius plus 0.2, so Radius 1.0 gives 1.2.
        _radius = skillInfo.Radius + 0.2f;
        _HitCount = HitCount;
        _damagedCharacterList = damageList == null ? new List<Character>() : damageList;
        if ( attacker ) {
            _attacker = attacker;
        }
        else {
            _attacker = null;
        }

        _targetCount = 0;
        switch ( _skillInfo.ShapeType ) {
            case SkillShapeType.kGuidance:
                // A guidance shot counts as an arrow only when its GameObject name contains
                // "arrow" in any case; only arrows can stick to a target.
                if ( gameObject.name.ToLower().Contains( "arrow" ) ) {
                    _missileType = MissileTypeEnum.kArrow;
                }
                else { 
                    _missileType = MissileTypeEnum.kGuidance;
                }
                break;
            case SkillShapeType.kDirection:
                _missileType = MissileTypeEnum.kDirection;
                break;
            case SkillShapeType.kMultiShot:
                _missileType = MissileTypeEnum.kMultiShot;
                break;
            case SkillShapeType.kChain:
                _missileType = MissileTypeEnum.kChain;
                break;
            default:
                _missileType = MissileTypeEnum.kNone;
                break;
        }

        // This is the remaining range that straight-flying missiles use up as they move.
        _destroyDistance = _skillInfo.ProjectileDistance;
        _target = target;

        // Aims at a child named "Hit" and falls back to the target's root object.
        _targetHitBone = SystemUtil.FindChild( _target.transform, "Hit" );
        if( _targetHitBone == null ) {
            _targetHitBone = _target.gameObject;
        }

        // 미사일이 멀티타겟일 경우
        if ( _missileType == MissileTypeEnum.kMultiShot ) {
            // 보스는 위치가 조금 높게 있으면 광선의 방향이 달라지기 때문에 y는 제외합니다.
            Vector3 pos = new Vector3( _attacker.transform.position.x, gameObject.transform.position.y, _attacker.transform.position.z );
            // Looking at the attacker and turning 180 degrees points the shot away from the
            // attacker. Using the missile's own height keeps that direction level.
            transform.LookAt( pos );
            transform.Rotate( new Vector3( 0, 180, 0 ) );
        }
        else {
            transform.forward = attacker.transform.forward;
        }

        _speedPerSecond = skillInfo.ProjectileSpeed;
    }
	
	void FixedUpdate () {
        // Homing missiles are removed when the target dies; straight missiles keep flying past a
        // dead target.
        if ( _target == null || ( _target != null && _target.IsDead && 
                _missileType != MissileTypeEnum.kDirection && _missileType != MissileTypeEnum.kMultiShot ) ) {

            Destroy( gameObject );
            return;
        }
        if ( _skillInfo != null ) {
            // 스킬의 공격형태에 따라서
            if ( _missileType == MissileTypeEnum.kGuidance 
                || _missileType == MissileTypeEnum.kArrow 
                || _missileType == MissileTypeEnum.kChain ) {


                //  미사일이 유도형일떄   
                if ( _target && !_isDestroyWait ) {


                    // A hit happens within the target radius plus 0.1 of the hit bone; e.g. radius
                    // 0.5 means 0.6 units.
                    if ( Vector3.Distance( gameObject.transform.position, _targetHitBone.transform.position ) <= _target._radius + 0.1f ) {
                        _target.Damage( _attacker, _damage, _skillInfo , _HitCount, waitDamageTime);
                        _target.CharacterAddEffect( _damagedEffect, _damageEffectAttach );    // 데미지 이펙트 붙이기
                        if ( _missileType == MissileTypeEnum.kArrow ) {
                            if ( _target.GetDamageMissileCount() < kMaxDamageMissile ) {
                                GameObject child = SystemUtil.FindChild( gameObject.transform, "fx" );
                                if ( child != null ) {
                                    child.SetActive( false );
                                }
                                // The arrow hides its "fx" child, attaches to the hit bone at zero
                                // offset and, if the target is alive, is destroyed two seconds
                                // later.
                                _isDestroyWait = true;
                                transform.parent = _targetHitBone.transform;
                                transform.localPosition = new Vector3( 0, 0 ,0 );
                                if ( _target.IsDead ) {
                                    Destroy( gameObject );
                                }
                                else if (gameObject.activeInHierarchy && gameObject.name.ToLower().Contains("arrow")) {
                                    Destroy( gameObject, 2 );
                                }
                                else 
                                    Destroy( gameObject );
                            }
                            else {
                                Destroy( gameObject );
                            }
                        }
                        // 여러명에게 데미지를 줄 경우 ( 체인라이트닝 )
                        else if ( _missileType == MissileTypeEnum.kChain ) {
                            // Removes the character just hit, so the first entry left becomes the
                            // next hop's target.
                            _damagedCharacterList.Remove( _target );
                            _isDestroyWait = true;

                            if ( _damagedCharacterList != null && _damagedCharacterList.Count > 0 ) {
                                // The next hop is a new instance of the skill's projectile prefab.
                                // It starts at the current target's hit bone, or at this missile
                                // when there is no hit bone, and takes the rotation of the
                                // target's NavAgent.
                                string effectPath = "Resources/Arts/Effect/fx_Projectile/" + _skillInfo.MissileEffectCode;
                                GameObject effect = (GameObject)ResourceManager.Instance.RetrieveObject<GameObject>( effectPath );

                                if ( effect != null ) {
                                    GameObject clone = (GameObject)Instantiate( effect );
                                    GameObject hitBone = SystemUtil.FindChild( _target.transform, "Hit" );

                                    Vector3 hitPosition = new Vector3( 0, 0, 0 );
                                    if ( hitBone != null ) {
                                        hitPosition = hitBone.transform.position;
                                    }
                                    else {
                                        hitPosition = gameObject.transform.position;
                                    }

                                    Vector3 hitRotation = _target.NavAgent.transform.eulerAngles;
                                    clone.transform.position = hitPosition;
                                    clone.transform.eulerAngles = hitRotation;

                                    Missile missile = clone.GetComponent<Missile>();
                                    // Passes the shared list, so each hop removes its own target
                                    // from it. The chain ends when the list is empty or the prefab
                                    // cannot be loaded.
                                    missile.Fire( _attacker, _damagedCharacterList[0], _skillInfo, _HitCount,_damagedCharacterList );
                                }
                                List<Character> list = CharacterManager.Instance.GetCharacters();
                            }

                            Destroy( gameObject );                            
                        }
                        else
                            Destroy( gameObject );
                    }
                    else { 
                        // 타겟이 근처에 있을 경우 obj 앞을 타겟방향으로 회전한다
                        Vector3 dir = _targetHitBone.transform.position - transform.position;
                        transform.LookAt( _targetHitBone.transform.position );
                        // Time.deltaTime inside FixedUpdate returns the fixed step. At 0.02 s and
                        // speed 10 the missile moves 0.2 units toward the hit bone per step,
                        // facing it.
                        transform.position += Vector3.Normalize(dir) * (Time.deltaTime * _speedPerSecond);
                    }
                }
            }
                
            if (_missileType == MissileTypeEnum.kDirection 
                || _missileType == MissileTypeEnum.kMultiShot ) {
                float distance = Time.deltaTime * _speedPerSecond;
                transform.position += transform.forward * distance;
                // With ProjectileDistance 10 and 0.1 units per step, the missile lasts 100 fixed
                // steps.
                _destroyDistance -= distance;

                // 미사일의 방향으로 나감
                List<Character> characters = CharacterManager.Instance.GetCharacters();

                // The scan stops as soon as _targetCount reaches ApplyTargetCount.
                for ( int i = 0; i < characters.Count && _targetCount < _skillInfo.ApplyTargetCount; i++ ) {
                    // 데미지를 입을 대상이 없다면 리턴
                    if ( characters[i] == null || characters[i].IsActive() == false ) 
                        continue;

                    if (characters[i]._isPortal)
                        continue;

                    // 멀티샷으로 날아가지만 대상이 적이 아니면 리턴( 오동)
                    if ( PvpArenaManager.Instance != null && PvpArenaManager.Instance._isPvpArenaStart ) {
                        // In a running PvP arena, sides are decided per character rather than by
                        // team: kAlly hits only the attacker and kEnemy hits anyone except the
                        // attacker.
                        if ( _skillInfo.ApplyTarget == SkillApplyTarget.kAlly ) {
                            if ( _attacker != characters[i] )
                                continue;
                        }
                        else if ( _skillInfo.ApplyTarget == SkillApplyTarget.kEnemy ) {
                            if ( _attacker == characters[i] )
                                continue;
                        }
                    }
                    else {
                        if ( _skillInfo.ApplyTarget == SkillApplyTarget.kAlly ) {
                            // Outside the arena, sides are decided by comparing _isEnemy with the
                            // attacker's.
                            if ( characters[i]._isEnemy != _attacker._isEnemy )
                                continue;
                        }
                        else if ( _skillInfo.ApplyTarget == SkillApplyTarget.kEnemy ) {
                            if ( characters[i]._isEnemy == _attacker._isEnemy  )
                                continue;
                        }
                    }
                    if ( characters[i].IsDead )
                        continue;

                    // 이미 데미지를 입힌 자는 리턴;
                    if ( _damagedCharacterList.Exists( rhs => rhs == characters[i] ) )
                        continue;

                    // 거리를 체크한다
                    if ( Vector3.Distance( gameObject.transform.position,
                        characters[i].transform.position ) <= _radius + _target._radius + 0.1f) {
                        // 맞은 대상은 리스트에 추가시킨다
                        _damagedCharacterList.Add( characters[i] );
                        // The damage effect is added to the original target on every hit, as well
                        // as to the character actually hit.
                        _target.CharacterAddEffect( _damagedEffect, _damageEffectAttach );    // 데미지 이펙트 붙이기

                        // 데미지 이펙트 붙이기
                        characters[i].CharacterAddEffect(_damagedEffect, _damageEffectAttach);

                        characters[i].Damage( _attacker, _damage, _skillInfo, _HitCount, waitDamageTime );

                        _targetCount++;
                    }
                }

                // 미사일 방향으로 맞는 대상이 실제로 스킬 속성에 지정된 대상을 넘어갈 시 or 사거리를 넘어설 시 미사일 파괴
                if ( _targetCount > _skillInfo.ApplyTargetCount || _destroyDistance <= 0 ) {
                    Destroy( gameObject );
                }
            }
        }
        
	}

}
