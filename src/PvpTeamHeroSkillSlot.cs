/*
 * Mirrors one skill's cooldown: SetSkillSlot hands over the SkillCoolTime object, and Update polls
 * it each frame.
 */
using UnityEngine;

public class PvpTeamHeroSkillSlot : MonoBehaviour {

	public UISprite _skillIconSprite;
	public UISprite _coolTimeSprite;

	private SkillCoolTime _skillCoolTime;

	void Update()
	{
		if(null == _skillCoolTime)
			return;
		
		// The overlay shows _fillAmount only while a wait remains. The activeSelf checks skip
		// redundant SetActive calls.
		if(_skillCoolTime._waitCoolTime > 0)
		{
			if(_coolTimeSprite.gameObject.activeSelf == false)
				_coolTimeSprite.gameObject.SetActive(true);
			
			_coolTimeSprite.fillAmount = _skillCoolTime._fillAmount;
		}
		else
		{
			if(_coolTimeSprite.gameObject.activeSelf == true)
				_coolTimeSprite.gameObject.SetActive(false);
		}
	}

	//스킬의 쿨타임을 표시할 정보를 전달합니다
	public void SetSkillSlot(SkillCoolTime skillCoolTime, string skillIconSpriteName)
	{
		_skillIconSprite.spriteName = skillIconSpriteName;
		_skillCoolTime = skillCoolTime;
	}
}
