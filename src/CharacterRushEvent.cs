/*
 * Turns a rushing attacker into a moving hit area. After RushSet, each physics step damages
 * active, living, opposing characters that touch it, each at most once, until the skill's target
 * count is reached. The component removes itself once the attacker leaves the skill state or stops
 * playing the skill animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterRushEvent : MonoBehaviour
{
    private const int kMaxDamageMissile = 3;

	private float _destroyDistance;
	private Character _target;
	public float _radius;
	
	private int _damage;
	private int _targetCount;
	private Character _attacker;

	private SkillInfoTableData _skillInfo;

	public EffectID _damagedEffect;
	public bool _damageEffectAttach;

	public List<Character> _damagedCharacterList;
	
	private bool _isDestroyWait;

	private int _HitCount;
    private string animName;

    public void RushSet(Character attacker, Character target, SkillInfoTableData skillInfo, int HitCount)
    {
        // The expected animation name joins the attacker's data code and the skill number, giving
        // DataCode_skillN. When that animation ends, the rush ends.
        animName = string.Format("skill{0}", skillInfo.AnimationNumber);
        animName = string.Format("{0}_{1}", attacker.DataCode, animName);

        _damagedCharacterList = new List<Character>();
		_target = target;
		_skillInfo = skillInfo;
		// The hit reach adds 0.2 to the skill radius, and FixedUpdate also adds the victim's
		// radius plus 0.1. A skill radius of 1.0 and a victim radius of 0.5 therefore hit within
		// 1.8.
		_radius = skillInfo.Radius + 0.2f;

		_HitCount = HitCount;
		
		if (attacker)
		{
			_attacker = attacker;
		}
		else
		{
			_attacker = null;
		}
		
		_targetCount = 0;
		
		_destroyDistance = _skillInfo.ProjectileDistance;
	}

    void FixedUpdate()
    {
        if (_skillInfo == null)
        {
            Destroy(this);
            return;
        }

        {
            List<Character> characters = CharacterManager.Instance.GetCharacters();

            for (int i = 0; i < characters.Count && (_targetCount < _skillInfo.ApplyTargetCount); i++)
            {
                if (characters[i] == null || !characters[i].IsActive())
                {
                    continue;
                }

                if (characters[i]._isPortal || characters[i].IsDead || characters[i]._isEnemy == _attacker._isEnemy)
                {
                    continue;
                }

                // The damaged list keeps one rush from hitting the same character twice.
                if (!_damagedCharacterList.Exists(rhs => rhs == characters[i]))
                {
                    if ((Vector3.Distance(transform.position, characters[i].transform.position) <= _radius + characters[i]._radius + 0.1f))
                    {
                        characters[i].CharacterAddEffect(_damagedEffect, _damageEffectAttach);
                        characters[i].SetSkillDamage(_attacker, 0, _skillInfo, _HitCount);
                        _damagedCharacterList.Add(characters[i]);

                        _targetCount += 1;
                    }
                }
            }
        }

        if (_targetCount > _skillInfo.ApplyTargetCount)
        {
            Destroy(this);
            return;
        }

        // A null current state does not end the rush; only a state other than eSkill does.
        if (_attacker._currentState != null && _attacker._currentState.StateType != CharacterStateType.eSkill)
        {
            Destroy(this);
            return;
        }

        if (string.IsNullOrEmpty(animName) || !_attacker._animation.IsPlaying(animName))
        {
            Destroy(this);
            return;
        }
    }
}
