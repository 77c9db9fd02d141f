/*
 * Receives animation events on a character and turns them into calls on a Character, which Awake
 * takes from the same GameObject and SetCharacter can replace. Attack and skill events raise
 * HitCount and call the character's hooks. Effect events go to the character; only AddEffect has
 * its own path for objects without one, spawning the effect from the effect table with sound,
 * placement and particle scaling. MoveStart and MoveEnd look up the skill entry by animation
 * number to start and end rushes, warps and assure events. SetWarp saves the position in nowPos,
 * and SetWarpReturn moves back to it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/Actor/CharacterAnimationEvent")]
public class CharacterAnimationEvent : MonoBehaviour
{
	/// <summary>
	/// When this is null, most event handlers do nothing, and AddEffect falls back to spawning the
	/// effect itself.
	/// </summary>
	private Character _characterObj;
	/// <summary>
	/// Used as a set: AddMarker skips markers already present, so each marker is stored at most
	/// once.
	/// </summary>
	private List<MarkerType> _markers = new List<MarkerType>();
	/// <summary>
	/// Written by SetWarp just before the jump. Until a warp has happened it keeps the Vector3
	/// default, the origin.
	/// </summary>
	private Vector3 nowPos;

	public float EffectScale = 1.0f;

	/// <summary>
	/// Replaces whatever Character Awake found, so events can be routed to a character on another
	/// object.
	/// </summary>
	public void SetCharacter( Character chr )
	{
		_characterObj = chr;
	}

	void Awake()
	{
		_characterObj = GetComponent<Character>();
	}

    /// <summary>
    /// Acts only on effects that carry an EffectScaleMatching component, which get a uniform scale
    /// from the character; a _matchScale of 1.5 gives (1.5, 1.5, 1.5). It reads _characterObj
    /// without a null check, so it needs a character set.
    /// </summary>
    private void ScaleMatch(GameObject effectObj)
    {
        EffectScaleMatching scaleMatch = effectObj.GetComponent<EffectScaleMatching>();

        if (scaleMatch != null)
        {
            float matchScale = _characterObj._matchScale;

            effectObj.transform.localScale = new Vector3(matchScale, matchScale, matchScale);
        }
    }

	// Marker
	#region Marker

	public void ResetMarker()
	{
		_markers.Clear();
	}

	public void AddMarker( MarkerType marker )
	{
		if ( _markers.Contains( marker ) == false )
		{
			_markers.Add( marker );
		}
	}

	public void RemoveMarker( MarkerType marker )
	{
		_markers.Remove( marker );
	}

	public bool IsExistMarker( MarkerType marker )
	{
		return _markers.Contains( marker );
	}
	#endregion Marker  


	/// <summary>
	/// Only kAttack does anything. HitCount is raised before Attacked runs, so the hook sees the
	/// new count.
	/// </summary>
	public void SetAnimationEvent( AnimationEventType eventType )
	{
		if ( _characterObj )
		{
			switch ( eventType )
			{
			case AnimationEventType.kAttack:
				{
					// AttackCount 설정
					_characterObj.HitCount++;

					// HeroHittingEvent
					_characterObj.Attacked();
				}
				break;
			default:
				break;
			}
		}
	}

    /// <summary>
    /// Counts the hit the same way as an attack event, then passes the skill number to the
    /// character's skill hook.
    /// </summary>
    public void SkillAttacked(int skillNumber)
    {
        if (_characterObj)
        {
            _characterObj.HitCount++;

            _characterObj.SkillAttackedEvent(skillNumber);
        }
    }


    public void AssureEvent( int skillNumber )
    {
        if (_characterObj)
        {
            _characterObj.SkillAssureEvent(skillNumber);
        }
    }

    /// <summary>
    /// With a character, the effect is delegated as a detached effect and the method returns.
    /// Otherwise an id missing from the table, or a prefab that cannot be loaded, adds nothing,
    /// though a sound found in the table still plays.
    /// </summary>
    public void AddEffect(EffectID id)
    {
        if (_characterObj)
        {
            _characterObj.CharacterAddEffect(id, false);
            return;
        }

        bool attach = false;
        EffectInfo info = EffectInfoTable.GetPropertyFromEffectID(id);
        if (info != null)
        {
            if (string.IsNullOrEmpty(info.EffectSound) == false)
            {
                // 사운드
                SoundManager.Instance.PlaySound(info.EffectSound);
            }
            GameObject effect = ResourceManager.Instance.RetrieveObject<GameObject>(info.PrefabPath);
            if (effect != null)
            {
                GameObject effectInst = null;
                // Bone lookup under this transform; whether a bone is found and whether the effect
                // is attached decide which of four placements follows.
                GameObject parent = SystemUtil.FindChild(transform, info.Bone);
                Vector3 parentPosition = new Vector3(0.0f, 0.0f, 0.0f);
                attach = info.attach;
                if ( parent != null )
                {
                    if (attach)
                    {
                        // Attached with a bone: AddChild parents the instance to the bone, so it
                        // follows the bone's movement.
                        effectInst = NGUITools.AddChild(parent, effect);
                    }
                    else
                    {
						// Detached with a bone: an unparented instance later placed at the bone's
						// world position at this moment.
						effectInst = (GameObject)GameObject.Instantiate(effect);
                        parentPosition = parent.transform.position;
                    }
                }
                else
                {
					effectInst = (GameObject)GameObject.Instantiate(effect);

                    if (attach)
                    {
                        // Attached without a bone: reparented beside this object and given its
                        // local position, so both sit at the same spot under the same parent.
                        effectInst.transform.parent = this.transform.parent;
                        parentPosition = gameObject.transform.localPosition;
                        effectInst.transform.localPosition = parentPosition;
                    }
                    else
                    {
                        // Detached without a bone: placed at this object's world position.
                        parentPosition = gameObject.transform.position;
                    }
                }

                // Attached effects keep the local placement given by AddChild or set at the reparenting,
                // and only detached ones are moved to the bone or object position and given this
                // object's rotation and layer.
                if (effectInst != null && attach == false)
                {
                    effectInst.transform.position = parentPosition;
                    effectInst.transform.eulerAngles = gameObject.transform.eulerAngles;
				    int layer = gameObject.layer;
				    effectInst.gameObject.layer = layer;
				    NGUITools.SetChildLayer(effectInst.transform, layer);
                }

                // For UI characters the particles are scaled by EffectSclae / 252. A value of 126
                // gives 0.5, halving sizes, velocities and forces on legacy particle components
                // and the start size of ParticleSystem components. Each placement above creates
                // effectInst, so it is not null here.
                UICharacter tmpUiChracter = gameObject.GetComponent<UICharacter>();
                if (tmpUiChracter != null)
                {
                    float tmpParticalScale = tmpUiChracter.EffectSclae;

                    float per = tmpParticalScale / 252;

                    ParticleEmitter[] emitters = effectInst.GetComponentsInChildren<ParticleEmitter>();
                    foreach (ParticleEmitter emitter in emitters)
                    {
                        emitter.minSize *= per;
                        emitter.maxSize *= per;
                        emitter.worldVelocity *= per;
                        emitter.localVelocity *= per;
                        emitter.rndVelocity *= per;
                        emitter.emitterVelocityScale *= per;
                    }

                    ParticleAnimator[] animators = effectInst.GetComponentsInChildren<ParticleAnimator>();
                    foreach (ParticleAnimator animator in animators)
                    {
                        animator.sizeGrow *= per;
                        animator.force *= per;
                        animator.rndForce *= per;
                    }

                    ParticleRenderer[] renderers = effectInst.GetComponentsInChildren<ParticleRenderer>();
                    foreach (ParticleRenderer particale in renderers)
                    {
                        particale.lengthScale *= per;
                        particale.velocityScale *= per;
                        particale.maxPartileSize *= per;
                        particale.maxParticleSize *= per;
                    }

                    ParticleSystem[] system = effectInst.GetComponentsInChildren<ParticleSystem>();
                    foreach ( var syst in system )
                    {
                        syst.startSize *= per;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Attached variant; unlike AddEffect there is no fallback, so nothing happens without a
    /// character.
    /// </summary>
    public void AddAttachEffect(EffectID id)
    {
        if (_characterObj)
        {
            _characterObj.CharacterAddEffect(id, true);
        }
    }

    /// <summary>
    /// Draws on top, detached; needs a character.
    /// </summary>
    public void AddEffectOnTop(EffectID id)
    {
        if (_characterObj)
        {
            _characterObj.CharacterAddEffectOnTop(id, false);
        }
    }

    /// <summary>
    /// Draws on top, attached; needs a character.
    /// </summary>
    public void AddAttachEffectOnTop(EffectID id)
    {
        if (_characterObj)
        {
            _characterObj.CharacterAddEffectOnTop(id, true);
        }
    }

    /// <summary>
    /// Plays regardless of whether a character is set.
    /// </summary>
    public void PlaySound(string clipName)
    {
        SoundManager.Instance.PlaySound(clipName);
    }

	/// <summary>
	/// Runs only in the listed battle types and only for the player's own character. A request that
	/// comes while the main camera's animation is still playing is dropped, not queued and not
	/// allowed to interrupt.
	/// </summary>
	public void PlayCameraAni( string aniName )
	{
		if ( _characterObj )
		{
			if ( 
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || 
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower
                )
			{
				if ( PlayerManager.Instance
				     && PlayerManager.Instance.GetPlayCharacter() == _characterObj)
				{
					Animation camAni = Camera.main.gameObject.GetComponent<Animation>();
					if ( camAni )
					{
						if ( camAni.isPlaying == true )
						{
							return;
						}
						
						camAni.Play( aniName );
					}
				}
			}
		}
	}

	/// <summary>
	/// Acts only in the skill state. The first skill entry whose AnimationNumber equals skillNumber
	/// chooses the movement: both rush types call SetRush and differ only in the last flag.
	/// Movement types not listed here do nothing.
	/// </summary>
	public void MoveStart( int skillNumber )
	{
		if ( _characterObj )
		{
			if ( _characterObj._currentState.StateType == CharacterStateType.eSkill )
            {
                SkillInfoTableData property = _characterObj._skillProperty.Find(val => val.AnimationNumber.Equals(skillNumber));

                if (property != null)
                {
                    if ( property.MovingStartType == SkillMovingType.kRush )
                    {
                        _characterObj.SetRush( property.MovingMaxDistance, property.MovingSpeed, false );
                    }
                    else if ( property.MovingStartType == SkillMovingType.kRushPeirce )
                    {
                        _characterObj.SetRush(property.MovingMaxDistance, property.MovingSpeed, true);
                    }
                    else if (property.MovingStartType == SkillMovingType.kWarp)
                    {
                        SetWarp();
                    }
                    else if (property.MovingStartType == SkillMovingType.kAssure)
                    {
                        AssureEvent(skillNumber);
                    }
                }
				
			}

		}
	}

    /// <summary>
    /// Turns to face the target, then moves forward by the centre distance minus both radii so the
    /// edges just touch. For a distance of 10 and radii 1 and 1.5, it moves 7.5. If the two already
    /// overlap, the result is negative and it moves backward. The new facing stays after the move.
    /// </summary>
    public void SetWarp()
    {
        if (_characterObj != null && _characterObj._target != null)
        {
            Transform tr = transform;

            nowPos = tr.position;

            tr.LookAt(_characterObj._target.transform);
            float distance = Vector3.Distance(tr.position, _characterObj._target.transform.position) - (_characterObj._radius.Get() + _characterObj._target._radius.Get());

            tr.position += tr.forward * distance;
        }

    }

    /// <summary>
    /// Restores the position saved by the last SetWarp.
    /// </summary>
    public void SetWarpReturn()
    {
        transform.position = nowPos;
    }

	/// <summary>
	/// A skillNumber of zero or less goes straight to the general stop. A positive number with no
	/// matching entry stops nothing, but still removes the rush component below. The kWarpReturn
	/// and kAssure end types skip the general stop.
	/// </summary>
	public void MoveEnd( int skillNumber = 0)
	{
		if ( _characterObj )
		{
            if ( skillNumber > 0 )
            {
                SkillInfoTableData property = _characterObj._skillProperty.Find(val => val.AnimationNumber.Equals(skillNumber));

                if (property != null)
                {
                    if (property.MovingEndType == SkillMovingType.kWarpReturn)
                    {
                        SetWarpReturn();
                    }
                    else if (property.MovingEndType == SkillMovingType.kAssure)
                    {
                        AssureEvent(property.AnimationNumber);
                    }
                    else
                    {
                        _characterObj.MoveStop();
                        // Puts avoidance and speed back to normal running after a rush may have
                        // changed them.
                        _characterObj.SetAvoidance(UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance);
                        _characterObj.SetMoveSpeed((float)_characterObj._runSpeed);
                        _characterObj.EndRush();
                    }
                }

            }
            else
            {
                _characterObj.MoveStop();
                _characterObj.SetAvoidance(UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance);
                _characterObj.SetMoveSpeed((float)_characterObj._runSpeed);
                _characterObj.EndRush();
            }

			// Runs whenever a character is set, whichever branch ran above, so a leftover rush
			// component is removed at the end of every move.
			CharacterRushEvent rushEvent = GetComponent<CharacterRushEvent>();
			if ( rushEvent != null )
			{
				Destroy( rushEvent );
			}
		}
	}
}
