/*
 * Carries out one skill use. _skill is assigned from outside this class, and SetSkillAni or
 * SetSkillAniPvpArena supplies the animation name and cooldown slot; Execute clears the used flag
 * and the play count. Each Update first settles the target: a self skill targets the caster, and
 * other skills ask the character manager for a target with distance 100. It then walks into range,
 * faces the target, gathers chain targets and plays the skill animation with a cooldown reset.
 * When the animation ends, it restores movement settings and returns to idle.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSkillState : CharacterState
{
    /// <summary>
    /// True from the frame the skill animation starts until the state is entered again. It switches
    /// Update from approaching to waiting for the animation to finish.
    /// </summary>
    private bool _useSkill = false;
	private int _skillIdx;
    public SkillInfoTableData _skill;
    /// <summary>
    /// How many times the animation has been started since Execute. The cooldown reset and skill
    /// text only trigger at zero, that is, on the first play.
    /// </summary>
    private int _playCount;
    private bool _isPvpArena = false;

	private string _skillAniName = string.Empty;

    public CharacterSkillState()
	{
	}

    public override void Awake()
    {
        base.Awake();
        StateType = CharacterStateType.eSkill;
    }

    private void Update()
    {
        if (_skill == null)
        {
            return;
        }

		if(CharacterObj._target != null)
		{
        	// A dead target is dropped only before the skill starts and while its animation is not
        	// playing, so a cast in progress keeps its target.
        	if (CharacterObj._target.IsDead == true && _useSkill == false && 
                   CharacterObj.IsPlayAnimation(_skillAniName) == false)
        	{
            	CharacterObj._target = null;
			}

			// Before use, a self skill aimed at someone else loses that target, so the branch
			// below retargets the caster.
			if(_skill.UseTargetEnum == SkillUseTarget.Self)
			{
				if(_useSkill == false)
				{
					if(CharacterObj._target != CharacterObj)
					{
						if(CharacterObj.IsPlayAnimation(_skillAniName) == false)
						{
            				CharacterObj._target = null;
						}
					}
				}
			}
		}

        if (CharacterObj._target == null && _useSkill == false &&
            CharacterObj.IsPlayAnimation(_skillAniName) == false)
        {
            // Self skills fire at once, with no range check, then return; the caster's agent stops
            // moving.
            if (_skill.UseTargetEnum == SkillUseTarget.Self)
            {
                CharacterObj._target = CharacterObj;
                CharacterObj.PlayAnimation(_skillAniName);
                _useSkill = true;

                if(_playCount == 0)
                {
                    CharacterObj._skillCoolTime[_skillIdx].ResetCoolTime();
                    if (CharacterObj != null)
                    {
                        if (PlayerManager.Instance)
                        {
                            if (PlayerManager.Instance.GetPlayCharacter() == CharacterObj)
                            {
                                CharacterObj.AddSkillText(_skill.Name);
                            }
                        }
                    }
                }

                CharacterObj.NavMeshAgentStopMove();
                _playCount++;

                // In a running PvP arena, non-chain skills send UseSkill with no target list, and
                // chain skills send a move message instead; a chain skill aimed at others sends
                // its list later, when it fires in range.
                if(PvpArenaManager.Instance._isPvpArenaStart)
				{
					if(PlayerManager.Instance != null)
					{
						if(PlayerManager.Instance.GetPlayCharacter() != null)
						{
							if(PlayerManager.Instance.GetPlayCharacter() == CharacterObj)
							{
                                if (_skill.ShapeType != SkillShapeType.kChain)
                                {
                                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill(_skillIdx, null);
                                }
                                else
                                {
                                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Move();
                                }
                            }
						}
					}
				}

                return;
            }
            else
            {
                // Comparing a Character with false uses Unity's object-to-bool conversion, so a
                // null or destroyed result sends the caster back to idle.
                CharacterObj._target = CharacterManager.Instance.GetFindAttackTargetDistance(CharacterObj, 100f);

                if (CharacterObj._target == false)
                {
                    CharacterObj.ChangeState(CharacterStateType.eIdle);
                    return;
                }

                if(PvpArenaManager.Instance._isPvpArenaStart)
				{
					if(PlayerManager.Instance != null)
					{
						if(PlayerManager.Instance.GetPlayCharacter() != null)
						{
							if(PlayerManager.Instance.GetPlayCharacter() == CharacterObj)
							{
                                if (_skill.ShapeType != SkillShapeType.kChain)
                                {
                                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill(_skillIdx, null);
                                }
                                else
                                {
                                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Move();
                                }
                            }
						}
					}
				}
            }
        }

        // An enemy-targeted skill whose target is the caster itself, or has _isEnemy false, is
        // retargeted the same way.
        if (CharacterObj._target != null && _skill.UseTargetEnum == SkillUseTarget.Enemy)
        {
            if (CharacterObj._target == CharacterObj || 
                 CharacterObj._target._isEnemy == false)
            {
                    CharacterObj._target = CharacterManager.Instance.GetFindAttackTargetDistance(CharacterObj, 100f);

                    if (CharacterObj._target == false)
                    {
                        CharacterObj.ChangeState(CharacterStateType.eIdle);
                        return;
                    }

                    if(PvpArenaManager.Instance._isPvpArenaStart)
				    {
					    if(PlayerManager.Instance != null)
					    {
						    if(PlayerManager.Instance.GetPlayCharacter() != null)
						    {
							    if(PlayerManager.Instance.GetPlayCharacter() == CharacterObj)
							    {
                                    if (_skill.ShapeType != SkillShapeType.kChain)
                                    {
                                        PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill(_skillIdx, null);
                                    }
                                    else
                                    {
                                        PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Move();
                                    }
                                }
						    }
					    }
					}
            }
        }

        // Once the skill has fired, losing the target ends the state only after the animation has
        // finished; before firing, it ends the state at once.
        if(_useSkill)
        {
            if(CharacterObj._target == null)
            {
                if(CharacterObj.IsPlayAnimation(_skillAniName) == false)
                {
                    CharacterObj.ChangeState(CharacterStateType.eIdle);
                    return;
                }
                return;
            }
        }
        else
        {
            if(CharacterObj._target == null)
            {
                CharacterObj.ChangeState(CharacterStateType.eIdle);
                return;
            }
        }

        // Portal targets are walked to in the move state rather than hit by the skill.
        if(CharacterObj._target._isPortal)
        {
            CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
            CharacterObj.ChangeState(CharacterStateType.eMove);
            return;
        }

        if (_useSkill == false)
        {
            // Range is measured edge to edge: the distance between centres minus both radii. For
            // example, centres 5 apart with radii 0.5 and 1 leave a gap of 3.5, so a skill with
            // UseDistance 3 keeps approaching.
            if (((Vector3.Distance(CharacterObj.transform.position, CharacterObj._target.transform.position)) - CharacterObj._radius - CharacterObj._target._radius) > _skill.UseDistance)
            {
                CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
                
				// If the local player's character, not an enemy, holds the left button during the
				// approach in these battle types, the skill is dropped, avoidance and run speed
				// are restored and the character goes idle.
				if(CharacterObj == PlayerManager.Instance.GetPlayCharacter() && _useSkill == false && Main.Instance.onLeftButtonDown == true && CharacterObj._isEnemy == false)
				{
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || 
					    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower || 
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
					{
						CharacterObj.MoveStop();
						CharacterObj.SetAvoidance(UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance);
						CharacterObj.SetMoveSpeed(CharacterObj._runSpeed);
						CharacterObj.ChangeState(CharacterStateType.eIdle);
						return;
					}
				}
            }
            else
            {
                CharacterObj.MoveStop();

                if (CharacterObj._target)
                {
                    CharacterObj.gameObject.transform.LookAt(CharacterObj._target.transform.localPosition);

                    if(CharacterObj._target._isPortal == true)
                    {
                        CharacterObj.ChangeState(CharacterStateType.eIdle);
                        return;
                    }
                }

                // Chain targets are gathered just before the animation plays. In a running PvP
                // arena only the local player's character gathers and sends them; other characters
                // keep their previous ChainTargetList.
                if(_skill.ShapeType == SkillShapeType.kChain)
                {
                    if(PvpArenaManager.Instance._isPvpArenaStart)
                    {
                        if(PlayerManager.Instance != null)
                        {
                            if(PlayerManager.Instance.GetPlayCharacter() != null)
                            {
                                if(PlayerManager.Instance.GetPlayCharacter() == CharacterObj)
                                {
                                    CharacterObj.ChainTargetList = GetChainTarget();
                                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill(_skillIdx, CharacterObj.ChainTargetList);
                                }
                            }
                        }
                    }
                    else
                    {
                        CharacterObj.ChainTargetList = GetChainTarget();
                    }
                }

                CharacterObj.PlayAnimation(_skillAniName);
                _useSkill = true;

                if(_playCount == 0)
                {
                    CharacterObj._skillCoolTime[_skillIdx].ResetCoolTime();
                    if(CharacterObj != null)
                    {
                        if(PlayerManager.Instance)
                        {
                            if(PlayerManager.Instance.GetPlayCharacter() == CharacterObj)
                            {
                                CharacterObj.AddSkillText(_skill.Name);
                            }
                        }
                    }
                }

                CharacterObj.NavMeshAgentStopMove();
                _playCount++;
            }
        }
        else
        {
			// After the animation finishes, the caster stops, gets back high-quality avoidance and
			// run speed, and goes idle. Rushes whose moving start type is kNone or kRushPeirce are
			// ended after the state change.
			if(CharacterObj.IsPlayAnimation(_skillAniName) == false)
			{
				CharacterObj.MoveStop();
				CharacterObj.SetAvoidance(UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance);
				CharacterObj.SetMoveSpeed(CharacterObj._runSpeed);

				CharacterObj.ChangeState(CharacterStateType.eIdle);
				if (_skill.MovingStartType == SkillMovingType.kNone || _skill.MovingStartType == SkillMovingType.kRushPeirce)
				{
					CharacterObj.EndRush();
				}

				return;
			}
		}
	}

	/// <summary>
	/// Sets the animation to play and the cooldown slot index into _skillCoolTime, and zeroes the
	/// caster's HitCount. It must run before Update, since Update plays _skillAniName.
	/// </summary>
	public void SetSkillAni(string skillAniName, int skillNumber)
	{
        CharacterObj.HitCount = 0;
        _skillAniName = skillAniName;
		_skillIdx = skillNumber;
	}

    /// <summary>
    /// Same as SetSkillAni, but also sets _isPvpArena.
    /// </summary>
    public void SetSkillAniPvpArena(string skillAniName, int skillNumber)
    {
        _isPvpArena = true;

        CharacterObj.HitCount = 0;
        _skillAniName = skillAniName;
        _skillIdx = skillNumber;
    }

    public override void Execute()
    {
        base.Execute();

        if(CharacterObj != null)
        {
            _useSkill = false;
            _playCount = 0;
        }
    }

    /// <summary>
    /// Builds the chain list: the current target first, then other characters in the manager's list
    /// order until ApplyTargetCount is reached, so the first ones that qualify win, not the
    /// nearest. Candidates must be active, alive, not portals, on the side ApplyTarget names
    /// (kAlly: same _isEnemy as the caster; kEnemy: the other side), not already listed, and close
    /// enough to the primary target. Returns an empty list when no chain skill is set.
    /// </summary>
    public List<Character> GetChainTarget()
    {
        List<Character> characters = new List<Character>();

        if(_skill != null)
        {
            if(_skill.ShapeType == SkillShapeType.kChain)
            {
                characters.Add(CharacterObj._target);

                // With ApplyTargetCount 3 the loop adds at most two more characters; with 1 or
                // less it adds none.
                int currentTargetCount = 1;

                List<Character> findChars = CharacterManager.Instance.GetCharacters();
                for(int i = 0; i < findChars.Count && _skill.ApplyTargetCount > currentTargetCount; ++i)
                {
                    if(findChars[i] == null || findChars[i].IsActive() == false)
                    {
                        continue;
                    }

                    if(findChars[i]._isPortal || findChars[i].IsDead)
                    {
                        continue;
                    }

                    if(findChars[i] == CharacterObj._target)
                    {
                        continue;
                    }

                    if(_skill.ApplyTarget == SkillApplyTarget.kAlly)
                    {
                        if(CharacterObj._isEnemy != findChars[i]._isEnemy)
                        {
                            continue;
                        }
                    }
                    else if(_skill.ApplyTarget == SkillApplyTarget.kEnemy)
                    {
                        if(CharacterObj._isEnemy == findChars[i]._isEnemy)
                        {
                            continue;
                        }
                    }

                    if(characters.Exists(rhs => rhs == findChars[i]) == false)
					{
						// The distance is measured from the primary target, not from the caster,
						// yet the limit adds the caster's radius and the candidate's radius to
						// Radius.
						if (Vector3.Distance(CharacterObj._target.transform.position, findChars[i].transform.position) <= _skill.Radius + CharacterObj._radius + findChars[i]._radius)
                    	{
                        	characters.Add(findChars[i]);
                        	currentTargetCount++;
                    	}
					}
                }
            }
        }

        return characters;
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool IsLastSkillCount()
    {
        return false;
    }
}
