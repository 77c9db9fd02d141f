/*
 * Idle behaviour that looks for something to attack. Outside PvP, each Update has a character
 * without a target ask the character manager for one and switch to attack, or only walk toward a
 * portal target; a character that already has a target moves to it and attacks. In PvP mode it
 * acts only on an existing target. Execute plays the idle animation, makes sure an HP bar exists
 * and, in the PvP arena, reports the local player's idle and drops a dead target.
 */
using UnityEngine;

public class CharacterIdleState : CharacterState
{
    float updateTime = 0f;

	public CharacterIdleState()
	{
	}

    public override void Awake()
    {
        base.Awake();
        StateType = CharacterStateType.eIdle;
    }

    private void Update()
    {
		if (CharacterObj != null && CharacterObj._isEnemy == true)
		{
			if (CharacterObj._isPortal == true)
			{
				return;
			}

            // Enemies only act about every 0.1 seconds. Once the accumulated time passes 0.1, it
            // resets to zero and this frame goes ahead, discarding the overshoot; at 60 fps that
            // is roughly one frame in seven.
            updateTime += Time.deltaTime;
            if(updateTime > 0.1f)
            {
                updateTime = 0f;
            }
            else
            {
                return;
            }
        }

		if (CharacterObj != null)
		{
			// A sight distance of zero or less leaves the character idle with no target search.
			if (CharacterObj._sightDistance <= 0f)
			{
				return;
			}
		}

		if(CharacterObj._pvpMode == true)
		{
			if(CharacterObj._target != null)
			{
				CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
				CharacterObj.ChangeState(CharacterStateType.eAttack);
			}
			else
			{
				if(CharacterObj.HasPath() == false)
				{
					if(CharacterObj.IsPlayAnimation("idle") == false)
					{
						CharacterObj.PlayAnimation("idle");
					}
				}
            }
		}
		else
		{
			if (CharacterObj._target == null)
			{
                Character target = CharacterManager.Instance.GetFindAttackTarget(CharacterObj);

                if (BattleManager.Instance != null)
                {
                    // The skill test battle type never picks up a target and keeps a held target
                    // standing idle.
                    if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
                    {
                        target = null;
                    }
                }

                if (target != null)
                {
				    CharacterObj._target = target;

                    // A portal target is walked to without entering the attack state.
                    if(target._isPortal == false)
                    {
				        CharacterObj.ChangeState(CharacterStateType.eAttack);

				        if (CharacterObj._isEnemy == false && PlayerManager.Instance != null)
				        {
					        if(PlayerManager.Instance.GetPlayCharacter() != null)
					        {
						        // Only the local player's character marks its new target with the
						        // targeting effect.
						        if(PlayerManager.Instance.GetPlayCharacter() == CharacterObj)
						        {
							        target.CharacterAddEffectOnTop(EffectID.kTargeting, true);
						        }
					        }
				        }
                    }
                    else
                    {
                        if(CharacterObj != null)
                        {
                            if(CharacterObj._target != null)
                            {
                                CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
                            }
                        }
                    }
                }
                else
                {
                    if(CharacterObj.IsPlayAnimation("idle") == false)
                    {
                        CharacterObj.PlayAnimation("idle");
                    }
                }
            }
            else
            {
                if (BattleManager.Instance != null)
                {
                    if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
                    {
                        if (CharacterObj.IsPlayAnimation("idle") == false)
                        {
                            CharacterObj.PlayAnimation("idle");
                        }

                        return;
                    }
                }

                CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
                CharacterObj.ChangeState(CharacterStateType.eAttack);
            }
		}
    }

    public override void Execute()
    {
        base.Execute();

        if (CharacterObj != null)
        {
            if (CharacterObj.IsPlayAnimation("idle") == false)
            {
                if(CharacterObj.HasPath() == false)
                {
                    CharacterObj.PlayAnimation("idle");
                }
            }
        }

		if(CharacterObj._barUI == null)
		{
            CharacterObj.CreateHpBar();
		}

        if(BattleManager.Instance)
        {
            if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
            {
                if(CharacterObj != null)
				{
					if(PlayerManager.Instance != null)
					{
						// Only the local player's switch to idle is sent to the PvP arena server.
						if(CharacterObj == PlayerManager.Instance.GetPlayCharacter())
						{
							PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_ChangeIdle();
						}
					}
				}

				if(CharacterObj != null)
				{
					if(CharacterObj._target != null)
					{
						// A dead target is dropped so the PvP branch of Update does not send the
						// character back to attack it.
						if(CharacterObj._target.IsDead == true)
						{
							CharacterObj._target = null;
						}
					}
				}
			}
		}
	}
}
