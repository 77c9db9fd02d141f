/*
 * Counts a skill's remaining cooldown down in scaled real time, holding it while the battle is
 * paused, and keeps _fillAmount as the remaining share for display. ResetCoolTime starts a full
 * cooldown and ClearCoolTime ends one. A linked skill button is told when the cooldown is about to
 * end.
 */
using UnityEngine;

/// <summary>
/// Skill cool time.
/// </summary>
public class SkillCoolTime : MonoBehaviour
{
	private float _coolTime;
    public float _waitCoolTime;
    public float _fillAmount;
    private bool _isGlobalCoolTime;
	
	private float _latsUpdateTime;

    private SkillButton _skillButton;

    private void Start()
    {
    }

    private void OnEnable()
    {
        _latsUpdateTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        if (BattleManager.Instance && BattleManager.Instance.IsPause())
        {
            _latsUpdateTime = Time.realtimeSinceStartup;
            return;
        }

        if (_waitCoolTime >= 0f)
        {
            _waitCoolTime -= (Time.realtimeSinceStartup - _latsUpdateTime) * Time.timeScale;
            // The button animation fires on the frame where the remaining time is still positive
            // but one more frame's delta would take it to zero.
            if (_waitCoolTime > 0.0f && _waitCoolTime - Time.deltaTime <= 0.0f
                && _skillButton != null
                    )
            {
                _skillButton.EnableAni();
            }
            if (_waitCoolTime < 0f)
            {
                _waitCoolTime = 0f;
            }

            if(_isGlobalCoolTime)
            {
                // A global cooldown is measured against a fixed 3 s, while a normal one uses the
                // skill's cooldown: 4 s left of 10 gives 0.4.
                _fillAmount = _waitCoolTime / 3f;
            }
            else
            {
                _fillAmount = _waitCoolTime / _coolTime;
            }

            _latsUpdateTime = Time.realtimeSinceStartup;
        }
    }
	
	public void SetCoolTime(float time)
	{
        if(BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
        {
            // Skill test battles use a 2 s cooldown, whatever the table says.
            _coolTime = 2.0f;
        }
        else
        {
            _coolTime = time;
        }
    }

    private void SetGlobalCoolTime(float time)
    {
        // A global cooldown can only lengthen the current wait, never shorten it.
        if (time > _waitCoolTime)
        {
            _waitCoolTime = time;
            _isGlobalCoolTime = true;
        }
    }
    
    public void ResetCoolTime()
	{
        _isGlobalCoolTime = false;

        _waitCoolTime = _coolTime;
	    _latsUpdateTime = Time.realtimeSinceStartup;

        if(_skillButton != null)
        {
            _skillButton.PlayClick();
        }
    }
    
    public void SetSkillButton(SkillButton button)
	{
        _skillButton = button;
    }

    public void ClearCoolTime()
    {
        _waitCoolTime = 0f;
    }
}
