/*
 * Shows a direction marker for one monster. On each LateUpdate it places an arrow effect on the
 * player character and turns it toward the monster. The marker is shown while the monster is
 * farther than the show distance and is neither hidden nor dead. A static counter shared by every
 * instance tracks how many markers are active, and no new one is turned on once four are.
 * SetMonster must be called first, and when the owner is gone any existing marker is destroyed or
 * hidden.
 */
using UnityEngine;

public class MonsterDirectionEffect : MonoBehaviour
{
    /// <summary>
    /// Count of active markers across all instances. Each activation adds one and each
    /// deactivation, or destruction while active, takes one away.
    /// </summary>
    public static int ShowCount = 0;

    const float kShowDistance = 7.0f;

    Character _owner;
    GameObject _effect = null;

    float lastUpdateTime;

    public void SetMonster(Character monster)
    {
        _owner = monster;
        lastUpdateTime = 0.0f;
    }

    void OnDestroy()
    {
        // An active marker is still in the shared count, so it is released when this component is
        // destroyed.
        if (_effect != null && _effect.activeSelf)
        {
            ShowCount--;
        }
    }

    public void HideEffect()
    {
        if (_effect != null && _effect.activeSelf)
        {
            _effect.SetActive(false);
            ShowCount--;
        }
    }

    void LateUpdate()
    {
        if (PlayerManager.Instance == null)
        {
            return;
        }

        if (PlayerManager.Instance.GetPlayCharacter() == null)
        {
            return;
        }

        // When the quest or town battle has ended, or there is no battle type, the marker is left
        // exactly as it is.
        if (BattleManager.Instance != null)
        {
            switch (BattleManager.Instance.GetCurrentBattleType())
            {
                case BattleTypeEnum.kAdvQuest:
                case BattleTypeEnum.kChallengeTower:
                    {
                        if (QuestManager.Instance.GetQuestState() == QuestState.kEnd)
                        {
                            return;
                        }
                        break;
                    }

                case BattleTypeEnum.kTownBattle:
                    {
                        if (TownBattleManager.Instance.State == TownBattleState.kEnd)
                        {
                            return;
                        }
                        break;
                    }
                case BattleTypeEnum.kBattleTypeNone:
                    return;
            }
        }

        // A dead player hides the marker and skips all other checks for this frame.
        if (PlayerManager.Instance.GetPlayCharacter().IsDead && _effect != null && _effect.activeSelf)
        {
            _effect.SetActive(false);
            ShowCount--;
            return;
        }

        if (_owner == null)
        {
            if (_effect != null)
            {
                // Outside the PvP arena a marker with no owner is destroyed. In the arena, or with
                // no battle manager, it is only hidden.
                if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
                {
                    if (_effect.activeSelf)
                    {
                        ShowCount--;
                    }
                    Destroy(_effect);
                }
                else if (_effect.activeSelf)
                {
                    _effect.SetActive(false);
                    ShowCount--;
                }
            }
            return;
        }
        else if (_owner.gameObject.activeSelf == false)
        {
            if (_effect != null)
            {
                if (_effect.activeSelf)
                {
                    _effect.SetActive(false);
                    ShowCount--;
                }
                return;
            }
        }

        // For example, a distance of exactly 7.0 is not greater than kShowDistance, so the marker
        // is not shown. At 7.1 it is shown if fewer than four markers are active.
        float distance = Vector3.Distance(PlayerManager.Instance.GetPlayCharacter().transform.position, _owner.transform.position);
        if (_owner.gameObject.activeSelf && distance > kShowDistance && ShowCount < 4 && _owner._currentState != null && _owner._currentState.StateType != CharacterStateType.eHide && _owner._currentState.StateType != CharacterStateType.eDead)
        {
            if (_effect == null)
            {
                _effect = _owner.CharacterAddEffect(EffectID.kDirection_Sign, false);
            }

            if (_effect != null && !_effect.activeSelf)
            {
                _effect.SetActive(true);
                ShowCount++;
            }
        }
        else if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
        {
            // The marker is hidden only when the player is near or the owner is hidden or dead. A
            // marker still active after these checks, for example in the PvP arena, keeps
            // following below.
            if (_effect != null && (distance <= kShowDistance || (_owner._currentState != null && (_owner._currentState.StateType == CharacterStateType.eHide || _owner._currentState.StateType == CharacterStateType.eDead))) && _effect.activeSelf)
            {
                _effect.SetActive(false);
                ShowCount--;
                return;
            }
        }

        if (_effect != null && _effect.activeSelf)
        {
            // The marker sits on the player and faces the monster, so its forward axis points
            // toward it.
            _effect.transform.position = PlayerManager.Instance.GetPlayCharacter().transform.position;
            _effect.transform.LookAt(_owner.transform.position);
        }
    }
}
