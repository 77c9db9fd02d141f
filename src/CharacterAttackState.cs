/*
 * Drives a character's basic attack loop. Each frame it checks that the target is still valid,
 * chases the target when it is out of reach, and, when it is in reach, starts a coroutine that
 * waits the attack delay and plays one of two attack animations. While that coroutine runs or an
 * attack animation plays, the rest of Update is skipped, so only one swing happens at a time. The
 * target is stored on the character and is cleared when it hides, dies, is on the same side
 * outside the PvP arena, or is the character itself, which sends the character toward idle.
 */
using System;
using UnityEngine;
using System.Collections;

public class CharacterAttackState : CharacterState
{
    string _curAanimationStr = "attack1";
	
	private int _curAttackIdx;
    
	private Coroutine _attackDelayCoroutine;
	private bool _isFirstAttack;
    
	public int GetCurrectBaseAttackIdx()
	{
		return _curAttackIdx;
	}
	
	private void ResetAttackAnimation()
	{
        if (CharacterObj != null)
		{
			CharacterObj.HitCount = 0;
			// Picks attack1 when a roll in 0..9999 is below _baseAttackRate, so a rate of 7000
			// gives attack1 about 70 percent of the time and attack2 otherwise. The hit counter
			// restarts for each new swing.
			_curAttackIdx = (UnityEngine.Random.Range(0, 10000) < CharacterObj._baseAttackRate) ? 0 : 1;
			if (_curAttackIdx == 0)
			{
                _curAanimationStr = "attack1";
            }
			else
			{
                _curAanimationStr = "attack2";
            }
		}
	}

    public virtual void Awake()
	{
	    base.Awake();
	    StateType = CharacterStateType.eAttack;

        // Stops any delay coroutine left from earlier so a stale one cannot fire, and makes the
        // first swing skip the delay.
        if (_attackDelayCoroutine != null)
        {
            StopCoroutine(_attackDelayCoroutine);
        }
        _attackDelayCoroutine = null;
        
		_isFirstAttack = true;
	}

	public override void Execute()
	{
		base.Execute();
	}

	public override void StateStop()
	{
        // Leaving the state cancels a pending swing, so no attack animation starts after the
        // switch.
        if (_attackDelayCoroutine != null)
        {
            StopCoroutine(_attackDelayCoroutine);
        }
        _attackDelayCoroutine = null;
        base.StateStop();
	}

    float updateTime;
    #region Update
    private void Update()
	{
        // Enemies run this logic only after more than 0.1 s of frame time has built up, not every
        // frame.
        if (CharacterObj && CharacterObj._isEnemy)
        {
            updateTime += Time.deltaTime;
            if (updateTime > 0.1f)
            {
                updateTime = 0.0f;
            }
            else
            {
                return;
            }
        }


        if (CharacterObj == null)
		{
			return;
		}

        // While the delay coroutine runs, it owns the next swing and nothing else is decided here.
        if (_attackDelayCoroutine != null)
		{
			return;
		}


        if (CharacterObj._target == null || CharacterObj._target == CharacterObj)
		{
			CharacterObj._target = null;
			
			if (!CharacterObj.IsPlayAnimation(_curAanimationStr))
			{
				CharacterObj.ChangeState(CharacterStateType.eIdle);
			}
			
			return;
		}



        if (CharacterObj._target.IsHide())
        {
            CharacterObj._target = null;
            
            CharacterObj.ChangeState(CharacterStateType.eIdle);
            return;
        }
        else if(CharacterObj._target._isEnemy == CharacterObj._isEnemy && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
		{
			CharacterObj._target = null;
			CharacterObj.ChangeState(CharacterStateType.eIdle);

			return;
		}

        if (CharacterObj._isEnemy && CharacterObj.IsPlayAnimation("damage"))
        {
            return;
        }

		if (CharacterObj.IsPlayAnimation(_curAanimationStr))
		{
			return;
		}

		if (!CharacterObj.HasPath())
		{
            // Reach is the distance between centres minus both radii, compared with stop distance
            // plus attack range. For example, a distance of 3 with radii 0.5 and 0.5 gives 2,
            // which is inside a stop distance of 0.5 plus a range of 1.5.
            if (CharacterObj._target && 
				Vector3.Distance(CharacterObj.transform.position, CharacterObj._target.transform.position) 
				- CharacterObj._radius - CharacterObj._target._radius <= CharacterObj.NavStopDistance + CharacterObj._attackRange)
			{
                if (CharacterObj._target)
				{
					CharacterObj.transform.LookAt(CharacterObj._target.transform.localPosition);
				}

				if (CharacterObj._target._isPortal)
				{
					CharacterObj.ChangeState(CharacterStateType.eIdle);
					return;
				}

                if (!CharacterObj.IsPlayAnimation(_curAanimationStr))
                {
					if (CharacterObj._target.IsDead)
					{
						CharacterObj._target = null;
						CharacterObj.ChangeState(CharacterStateType.eIdle);
						return;
					}

                    if (_attackDelayCoroutine != null)
                    {
                        StopCoroutine(_attackDelayCoroutine);
                    }
                    _attackDelayCoroutine = StartCoroutine("ResetAttack");
                }

				CharacterObj.MoveStop();
			}
			else if (CharacterObj._target != null && !CharacterObj.HasPath() && !CharacterObj.IsPlayAnimation(_curAanimationStr))
			{
				// Chasing marks the next swing as a first attack, so it starts without the attack
				// delay once the target is reached.
				CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
				_isFirstAttack = true;
			}
		}
		else if (CharacterObj._target && !CharacterObj._target._isPortal && 
					Vector3.Distance(CharacterObj.transform.position, CharacterObj._target.transform.position) 
					- CharacterObj._radius - CharacterObj._target._radius <= CharacterObj.NavStopDistance + CharacterObj._attackRange)
		{
			if (CharacterObj._target._isPortal)
			{
				CharacterObj.ChangeState(CharacterStateType.eIdle);
				return;
			}
			
			// The target is already in reach while a path is still being followed, so the path is
			// dropped and a swing is scheduled.
			CharacterObj.MoveStop();
			
			if (!CharacterObj.IsPlayAnimation(_curAanimationStr))
			{
				if (CharacterObj._target.IsDead)
				{
					CharacterObj._target = null;
					CharacterObj.ChangeState(CharacterStateType.eIdle);
					return;
				}

                if (_attackDelayCoroutine != null)
                {
                    StopCoroutine(_attackDelayCoroutine);
                }
                _attackDelayCoroutine = StartCoroutine("ResetAttack");
            }
		}
		else if (!CharacterObj.IsPlayAnimation(_curAanimationStr) 
					&& CharacterObj._target != null)
		{
			CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
			_isFirstAttack = true;
		}
	}
	#endregion

	private IEnumerator ResetAttack()
	{
		// The first swing after entering the state, or after a chase, plays at once. Later swings
		// show idle for _attackDelay seconds first.
		if (_isFirstAttack)
		{
			_isFirstAttack = false;
		}
		else
		{
			CharacterObj.PlayAnimation("idle");
			yield return new WaitForSeconds(CharacterObj._attackDelay);
		}

		if (CharacterObj._target)
		{
			// Reach is checked again after the wait, because the target may have moved or been
			// lost in the meantime.
			if (CharacterObj._target && !CharacterObj._target._isPortal && 
				Vector3.Distance(CharacterObj.transform.position, CharacterObj._target.transform.position) 
				- CharacterObj._radius - CharacterObj._target._radius <= CharacterObj.NavStopDistance + CharacterObj._attackRange

				||

                CharacterObj._target && 
				Vector3.Distance(CharacterObj.transform.position, CharacterObj._target.transform.position) 
				- CharacterObj._radius - CharacterObj._target._radius <= CharacterObj.NavStopDistance + CharacterObj._attackRange)
			{
				ResetAttackAnimation();
				CharacterObj.gameObject.transform.LookAt(CharacterObj._target.transform.localPosition);
				CharacterObj.PlayAnimation(_curAanimationStr);
				
				CharacterObj.NavMeshAgentStopMove();
			}
		}
        // Clearing the handle lets Update schedule the next swing.
        _attackDelayCoroutine = null;
	}

	private void LateUpdate()
	{
		if (BattleManager.Instance)
		{
			// In quest and challenge tower battles, a quest pause moves the character into the
			// wait state on every frame the pause lasts.
			if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest
				|| BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
			{
				if(QuestManager.Instance.IsPause)
				{
					if(CharacterObj != null)
					{
						CharacterObj.ChangeState(CharacterStateType.eWait);
					}
				}
			}
		}
	}
}
