/*
 * Applies damage over time. Setup derives the duration, tick interval and per-tick damage from the
 * skill option, then starts a coroutine that checks every 0.1 s. Time is counted in real time
 * scaled by the time scale and stands still while the battle is paused. When the duration runs
 * out, the component destroys itself.
 */
using UnityEngine;
using System.Collections;

public class DotDamage : MonoBehaviour
{
	private Character _target;
	private Character _attacker;

	private SkillInfoTableData _skillInfo;
	private int _damage;
	
	private float _lifeTime;
	private float _dotTime;

	private bool _playDamageAnimation;

	private float _nowDotTime;
	private float _lastUpdateTime;
    
	private void Awake()
	{
	}

	private void Start()
	{
	}

    private void Update()
    {
    }

	public void Setup(Character attacker, Character target, SkillInfoTableData skillInfo, SkillOptionType skillType, int damage)
    {
        _skillInfo = skillInfo;
		_attacker = attacker;
		_target = target;
		// Option notes are in hundredths of a second, so notes of 500 and 100 give a 5 s duration
		// with one tick per second.
		_lifeTime = skillType.optionNoteList[1] * 0.01f;
		_dotTime = skillType.optionNoteList[2] * 0.01f;

        // The damage value is a per-10000 share of the attacker's attack point, so an attack of
        // 2000 with 2500 gives 500 per tick, with a floor of 1.
        _damage = (int)System.Math.Round((double)(attacker.GetAttackPoint(skillInfo, -1) * (damage / 10000f)));
        if (_damage < 1)
        {
            _damage = 1;
        }

        _nowDotTime = 0.0f;
		_playDamageAnimation = skillInfo.UseHitAniCheck;
        _lastUpdateTime = Time.realtimeSinceStartup;
        
        if (_target != null && _target._currentState.StateType != CharacterStateType.eDead 
			&& _damage > 0.0f && _lifeTime > 0.0f && _dotTime > 0.0f)
		{
			StartCoroutine(StartDot());
		}
	}

	private IEnumerator StartDot()
	{
		while (true)
		{
		    if(!BattleManager.Instance.IsPause())
            {
		        // The tick counter starts at 0, so the first tick comes one loop pass after setup,
		        // once the counter has dropped below zero.
		        if (_nowDotTime < 0.0f)
		        {
		            if (_target != null && _target._currentState.StateType != CharacterStateType.eDead)
		            {
						if(_skillInfo.HitEffectID == EffectID.kNone)
						{
							// A missing hit effect is replaced with the default on the shared
							// skill data itself.
							_skillInfo.HitEffectID = EffectID.kHit;
						}

						EffectInfo effectData = EffectInfoTable.GetPropertyFromEffectID(_skillInfo.HitEffectID);
		                if (effectData != null)
		                {
		                    _target.CharacterAddEffect(_skillInfo.HitEffectID, effectData.attach);
		                }

						_target.SetDamageHP(_attacker, _skillInfo, _damage, _skillInfo.UseHitAniCheck, false);
		            }

		            _nowDotTime = _dotTime;			
		        }

		        _lifeTime -= (Time.realtimeSinceStartup - _lastUpdateTime) * Time.timeScale;
		        _nowDotTime -= (Time.realtimeSinceStartup - _lastUpdateTime)  * Time.timeScale;
                _lastUpdateTime = Time.realtimeSinceStartup;

                if (_lifeTime <= 0.0f)
		        {
		            Destroy(this);
		        }
		    }
		    else
            {
                _lastUpdateTime = Time.realtimeSinceStartup;
            }
            yield return new WaitForSeconds(0.1f);
		}
	}
}
