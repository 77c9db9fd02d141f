/*
 * Holds one stat option on a character and counts its lifetime down in scaled real time, which
 * stops while the battle is paused. When a heal interval and skill data are set, it also heals the
 * owner once per interval. On expiry it detaches itself from the owner and removes the component.
 */
using UnityEngine;

public class Buff : MonoBehaviour
{
    public Character _owner;
	public Character _attacker;

	public SkillInfoTableData skill;
	public SkillOptionType skillType;

	//옵션 1
	public OptionTypeEnum _optionType_1;
    public int _optionPoint_1;
	
	//스킬 옵션
	public float _lifeTime;
	private float _lastUpdateTime;

	//지속시간 힐
	public float _dotHealTime;
	private float _lastDotUpateTime;
	

    private void Awake()
    {
        _lastUpdateTime = Time.realtimeSinceStartup;
    }

	/// <summary>
	/// Returns the option's points only when the asked type matches the single option slot; any
	/// other type gives 0.
	/// </summary>
	public int GetOptionPointWithType(OptionTypeEnum optionType)
	{
		int OptionPoint = 0;

		if(_optionType_1 == optionType)
		{
			OptionPoint += _optionPoint_1;
		}

		return OptionPoint;
	}
    
    private void Update()
    {
        if (BattleManager.Instance.IsPause())
        {
            _lastUpdateTime = Time.realtimeSinceStartup;
            return;
        }

		_lifeTime -= (Time.realtimeSinceStartup - _lastUpdateTime) * Time.timeScale;

		if(_dotHealTime > 0.0f && skill != null && skillType != null)
		{
			_lastDotUpateTime -= (Time.realtimeSinceStartup - _lastUpdateTime);
			if (_lastDotUpateTime <= 0.0f)
			{
				_lastDotUpateTime = _dotHealTime;
				_owner.Heal(skill, skillType, _attacker, false);
			}
		}

		if (_lifeTime <= 0.0f)
		{
		    DestroyBuff();
		}

        _lastUpdateTime = Time.realtimeSinceStartup;
    }
	
	private void DestroyBuff()
	{
        _owner.RemoveBuff(this);
        Destroy(this);
	}
}
