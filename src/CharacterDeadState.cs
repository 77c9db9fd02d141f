/*
 * Handles a character's death. Execute does the one-time work: it disables a collider, removes
 * damage-over-time, marks the character dead, knocks it back and applies the outcome for the
 * current battle type. AniStart plays the die animation and sets _isPlayAniStart once that
 * animation is seen playing. Only then does Update start timing. After the animation ends and a
 * short wait passes, Update disables navigation and either shuts down a town object or destroys an
 * ordinary monster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterDeadState : CharacterState
{
	float _deadStartTime;
	/// <summary>
	/// Set by AniStart once the die animation is seen playing. Until then, Update would take the
	/// not-yet-started animation for a finished one.
	/// </summary>
	bool _isPlayAniStart = false;

	public CharacterDeadState()
	{
	}

    public virtual void Awake()
    {
        base.Awake();

        StateType = CharacterStateType.eDead;
    }

	void Update()
	{
		if(_isPlayAniStart == false)
		{
			return;
		}

		if(CharacterObj == null)
		{
			return;
		}

		if(CharacterObj.IsPlayAnimation("die") == false)
		{
			_deadStartTime += Time.deltaTime;

            // Bosses linger 1.3 seconds after the die animation ends, and everyone else 0.2
            // seconds.
            float deadWaitTime = 0.2f;
            if(CharacterObj._isBoss == true)
            {
                deadWaitTime = 1.3f;
            }

			if(_deadStartTime > deadWaitTime && CharacterObj.gameObject.activeInHierarchy)
			{
				CharacterObj.NavAgentEnable(false);
				CharacterObj.StopAllCoroutines();

				// Town objects stay in the scene with their colliders off, and disabling this
				// component also stops further Update calls.
				if(CharacterObj._isTownObject)
				{
					TownObjectCharacter objectCharacter = CharacterObj.GetComponent<TownObjectCharacter>();
					if(objectCharacter)
					{
						CapsuleCollider capsuleCollider = CharacterObj.gameObject.GetComponent<CapsuleCollider>();
						if(capsuleCollider)
						{
							capsuleCollider.enabled = false;
						}
						BoxCollider boxCollider = CharacterObj.gameObject.GetComponent<BoxCollider>();
						if(boxCollider)
						{
							boxCollider.enabled = false;
						}

						this.enabled = false;
					}
				}
				else
				{
					// Bosses and PvP characters are never destroyed here; other characters are
					// hidden at once and then destroyed.
					if(CharacterObj._pvpMode == false && CharacterObj._isBoss == false)
					{
						CharacterObj.gameObject.SetActive(false);
						Object.Destroy(CharacterObj.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns one coin worth gold with a random yaw and registers it with the quest manager. It is
	/// offset on the ground plane by Random.Range(-range, range)/100 per axis; the int overload
	/// excludes the maximum, so range 100 gives -1.0 to 0.99 units.
	/// </summary>
	private void MakeCoin(int gold, int range)
	{
		string prefabPath = "Resources/Arts/Effect/Instant_Coin/Instant_Coin";
		GameObject objectBase = ResourceManager.Instance.RetrieveObject<GameObject>(prefabPath) as GameObject;
		if (objectBase != null)
		{
			objectBase = (GameObject)Object.Instantiate(objectBase, this.gameObject.transform.localPosition +
				new Vector3(Random.Range(-range, range) / 100.0f, 0.0f, Random.Range(-range, range) / 100.0f),
				 Quaternion.Euler(0, Random.Range(0, 360), 0));

			if (objectBase != null)
			{
				InstantCoin coin = objectBase.GetComponent<InstantCoin>();
				if (coin != null)
				{
					coin.SetDropCoin(gold);
					QuestManager.Instance.AddCoin(coin);
				}
			}
		}
    }

	/// <summary>
	/// Bosses drop DropGold as coins of 5 plus one remainder coin, spread over a wider area; for 23
	/// that is four coins of 5 and one of 3. Ordinary monsters drop a single coin of the full
	/// amount. Both grant Exp.
	/// </summary>
	private void DropCoinAndExp()
	{
		if (CharacterObj._isBoss == true)
		{
			MonsterCharacter mon = CharacterObj as MonsterCharacter;
			int coinCount = mon.Data.DropGold / 5;
			int remainCoin = mon.Data.DropGold % 5;

            mon._bossHpBar.SetZero();

			for (int i = 0; i < coinCount; ++i)
			{
				MakeCoin(5, 100);
			}

			if(remainCoin > 0)
			{
				MakeCoin(remainCoin, 100);
			}

			QuestManager.Instance.GetExp(mon.Data.Exp);
		}
		else if(CharacterObj._isMonster == true)
		{
			MonsterCharacter mon = CharacterObj as MonsterCharacter;
			MakeCoin(mon.Data.DropGold, 25);
			QuestManager.Instance.GetExp(mon.Data.Exp);
		}
    }

    /// <summary>
    /// The guard requires that the die animation is not playing and the character is not yet dead,
    /// so entering the state again does not repeat drops, kill counts or removal.
    /// </summary>
    public override void Execute()
    {
        base.Execute();

        CharacterObj.isHitShader = false;
        CharacterObj.ResetHitShader();

        if (CharacterObj != null && CharacterObj.IsPlayAnimation("die") == false && CharacterObj.IsDead == false)
        {
		    // Only one collider is disabled: the capsule if there is one, otherwise a box collider
		    // if there is one.
		    CapsuleCollider capCollider = gameObject.GetComponent<CapsuleCollider>();
		    if(capCollider == null)
		    {
			    BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
			    if(boxCollider == null)
			    {
			    }
			    else
			    {
				    boxCollider.enabled = false;
			    }
		    }
		    else
		    {
			    capCollider.enabled = false;
		    }

			CharacterObj.StopAllCoroutines();

			DotDamage[] dot = CharacterObj.GetComponents<DotDamage>();
			for (int i = 0; i < dot.Length; ++i)
			{
				Destroy(dot[i]);
			}

			// Portals switch to the wait state instead of dying, before IsDead is set.
			if (CharacterObj._isPortal == true)
			{
				CharacterObj.ChangeState(CharacterStateType.eWait);
				return;
			}

			// If this object is inactive, the coroutine is not started, _isPlayAniStart stays
			// false and Update never removes the body.
			if (this.gameObject.activeSelf)
			{
				StartCoroutine("AniStart");
			}

			CharacterObj.IsDead = true;
			CharacterObj._target = null;

			_deadStartTime = 0f;

			if(CharacterObj._isTownObject)
			{
				CharacterObj.NavAgentEnable(false);
			}
			else
			{
				DeadMove();
			}

			// Dead enemies are removed from the character manager's list, except in the PvP arena.
			if(CharacterObj._isPortal == false && CharacterObj._isEnemy == true)
			{
				if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
				{
				}
				else
				{
					CharacterManager.Instance.RemoveDeadCharacter(CharacterObj);
				}
			}

            // Only adventure quests drop coins and experience; the challenge tower shares the kill
            // bookkeeping below.
            if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                if (QuestManager.Instance)
                {
					if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
					{
                    	DropCoinAndExp();
					}

                    // A boss kill marks the current step's monsters all dead and checks for quest
                    // clear, unless a scenario tutorial is playing.
                    if (CharacterObj._isBoss == true)
                    {
                        MonsterCharacter mon = CharacterObj.GetComponent<MonsterCharacter>();

                        QuestManager.Instance.KillBoss(mon._monsterTableID);
                        CharacterManager.Instance.SetCurrentStepMonsterAllDead();

                        if (ScenarioTutorialManager.Instance != null)
                        {
                            if(ScenarioTutorialManager.Instance._isScenarioTutorialPlay == false)
				            {
                                QuestManager.Instance.CheckClear();
                            }
						}

						if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
						{
							mon._bossHpBar.SetZero();
						}
					}
                    else if (CharacterObj._isMonster == true || CharacterObj._isBoss == true)
                    {
						MonsterCharacter monsterCharacter = CharacterObj.GetComponent<MonsterCharacter>();
						if (monsterCharacter)
						{
							QuestManager.Instance.KillMonster(monsterCharacter._monsterTableID);
							QuestManager.Instance.CheckAppearMonsterWithOtherMonsterStepAllDead(monsterCharacter);
						}
					}
                }
            }
			else if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
			{
				// Each death in a town battle either ends the battle, after marking all town pets
				// dead, or refreshes which town objects can be targeted.
				if(TownBattleManager.Instance.CheckTownBattleClear() == true)
				{
					CharacterManager.Instance.SetAllDeadTownPet();
					TownBattleManager.Instance.TownBattleEnd();
				}
				else
				{
					TownBattleManager.Instance.UpdateTownObjectTargetEnable();
				}
			}
			else if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
			{
				if(CharacterObj._pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid)
				{
					PvpArenaManager.Instance.PlayerDead();
				}

				// The player's target is cleared if it was this character or was already null.
				if(CharacterObj == PlayerManager.Instance.GetPlayCharacter()._target || PlayerManager.Instance.GetPlayCharacter()._target == null)
				{
					PlayerManager.Instance.GetPlayCharacter()._target = null;
					PvpArenaBattleUI.Instance.ClearTarget();
				}
			}
            else if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
            {
				if(CharacterObj._isBoss == true)
				{
					if(BossRaidManager.Instance != null)
					{
						BossRaidManager.Instance.EndBattle();
					}
				}
			}
		}
	}

	public void DeadMove()
	{
		if (CharacterObj != null && CharacterObj.NavAgent != null && CharacterObj.NavAgent.enabled && CharacterObj.gameObject.activeSelf)
		{
			// The agent is parked at its current position. MoveKnockBack then drives the
			// destination 3 units backwards for a boss and 2 for others.
			CharacterObj.NavAgent.destination = CharacterObj.gameObject.transform.localPosition;

			CharacterObj.NavAgent.Stop();
			CharacterObj.NavAgent.speed = 10.0f;
			CharacterObj.NavAgent.updatePosition = true;
			CharacterObj.NavAgent.angularSpeed = 0;
			CharacterObj.SetAvoidance(UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance);

			Vector3 destPos = Vector3.zero;
			Vector3 back = -CharacterObj.gameObject.transform.forward;

			if(CharacterObj._isBoss == true)
			{
				destPos = CharacterObj.gameObject.transform.localPosition + (back * 3f);
			}
			else
			{
				destPos = CharacterObj.gameObject.transform.localPosition + (back * 2f);
			}

			StartCoroutine(MoveKnockBack(destPos));
		}
	}


	/// <summary>
	/// The factor 10 maps 0.1 seconds of frame time onto the full lerp. With 0.016-second frames
	/// the fractions run 0.16, 0.32 and so on, and Vector3.Lerp clamps the last step at destPos.
	/// </summary>
	IEnumerator MoveKnockBack(Vector3 destPos)
	{
		Vector3 currentPos = this.gameObject.gameObject.transform.localPosition;
		CharacterObj.NavAgent.updateRotation = false;

		float moveTime = 0f;
		while(moveTime < 0.1f)
		{
			moveTime += Time.deltaTime;
			CharacterObj.NavAgent.destination = Vector3.Lerp(currentPos, destPos, moveTime * 10f);
			yield return new WaitForSeconds(0.01f);
		}

		yield break;
	}

	IEnumerator AniStart()
	{
		_isPlayAniStart = false;
		CharacterObj.PlayAnimation("die");
		// Polls every 0.1 seconds until the die animation reports that it is playing.
		while(CharacterObj.IsPlayAnimation("die") == false)
		{
			yield return new WaitForSeconds(0.1f);
		}

		_isPlayAniStart = true;
		yield break;
	}
}
