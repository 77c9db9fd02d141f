/*
 * Animates one hero's experience bar on the result screen, from the level and exp saved before the
 * quest to the hero's current level and exp. Show computes both endpoints as fractions of the
 * level-up requirement for the hero's grade and starts a sound coroutine. Update then advances the
 * shown fraction each frame, rolling over levels and playing the level-up animation, and it sets
 * isExpUp so the coroutine plays the gauge sound. ImmediateExpUpdate jumps straight to the end
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdvQuestResultHeroSlot : MonoBehaviour 
{
	public UISprite _sprite_HeroIcon;
	public UISprite _filledSprite_Exp;
	public UILabel _label_HeroName;
	public UILabel _label_HeroExp;
	public Animation _levelUpAnimation;
	public GameObject _levelUpEffectObj;
	public UISprite[] _starGrade;

	// 인챈트
	public UILabel _labelEnchant;
	
	// 속성
	public UISprite _attribute;
	public UISprite _attributeBG;

	// 보여질 경험치
	private int _showlevel;
	private float _showExp;

	// 최종 경험치
	private int _endLevel;
	private float _endExp;

	// 환생레벨
	private int _transLevel;

	private HeroCharacter _hero;

	bool isExpUp = false;

	public void Show(HeroCharacter hero)
	{
		gameObject.SetActive(true);

		_hero = hero;

		_label_HeroName.text = hero.Data.Name;
		_sprite_HeroIcon.spriteName = hero.Data.IconID;

		_showlevel = hero._saveLevel.Get();
		LevelTableData data = LevelTable.GetPropertyFromLevel(_showlevel+1);
		// The fraction uses the next level's requirement for this grade. For example, saved exp of
		// 450 against a requirement of 1000 gives 0.45, shown as Lv.5 (45%).
		_showExp = (float)hero._saveExp / data.LevelUpExp[hero.Data.Grade-1];

		_endLevel = hero._heroInfo.level;
		_endExp = (float)hero._heroInfo.exp / (float)hero._heroInfo._nextLevelData.LevelUpExp[hero.Data.Grade-1];

		_transLevel = hero._heroInfo.trans_level;

		if ((bool)_labelEnchant)
		{
			_labelEnchant.text = (hero._enchant.Get() > 0) ? string.Format("+{0}", hero._enchant.Get()) : string.Empty;
		}

		// 속성 바뀜
		if (_attribute != null)
		{
			if((int)hero._attributeID > 0)
			{
				var attribute = Table<AttributeTableData>.GetProperty((int)hero._attributeID);
				if(attribute != null)
				{
					_attribute.spriteName = attribute.IconID;
					_attributeBG.spriteName = EquipItemTableData.AttrIconBackName(attribute.AttackAttributeGrade);
				}
				else
				{
					_attribute.spriteName = EquipItemTableData.AttrIconDefault;
					_attributeBG.spriteName = EquipItemTableData.AttrIconBackName(0);
				}
			}
			else
			{
				_attribute.spriteName = EquipItemTableData.AttrIconDefault;
				_attributeBG.spriteName = EquipItemTableData.AttrIconBackName(0);
			}
		}

		if (_starGrade != null && _starGrade.Length > 0)
		{
			for (int i = 0; i < _starGrade.Length; i++)
			{
				_starGrade[i].gameObject.SetActive(hero.Data.Grade > i);
			}
		}

		if (_endExp >= 100)
			_endExp = 100;

		_filledSprite_Exp.fillAmount = _showExp;
		_label_HeroExp.text = string.Format("Lv.{0} ({1}%)", _showlevel,((int)(_showExp*100)).ToString(""));

		_levelUpEffectObj.SetActive(false);

		StartCoroutine ("PlaySoundExp");
	}

	/// <summary>
	/// This loops until the object is deactivated, which stops its coroutines, and plays the gauge
	/// sound every 0.1 s while the bar is moving.
	/// </summary>
	IEnumerator PlaySoundExp()
	{
		while (true)
        {
			if (isExpUp)
	        {
		        SoundManager.Instance.PlaySound("UIFX_Gauge_UP");
	        }

            yield return new WaitForSeconds(0.1f);
        }
    }

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		if(_showlevel < _endLevel || _showExp<_endExp )
		{
			// The bar fills at 0.75 of its length per second, so a full bar takes about 1.33 s.
			_showExp += Time.deltaTime * 0.75f;

			if (_showlevel == _endLevel)
			{
				if (_showExp > _endExp)
					_showExp = _endExp;
			}

			// A rollover resets the bar to 0 and drops any overshoot. Going from Lv.5 at 0.4 to
			// Lv.6 at 0.2, the bar fills for 0.8 s, restarts at Lv.6 and stops at 0.2 through the
			// clamp above.
			if (_showExp >= 1.0f && _showlevel < _endLevel)
			{
				_showExp = 0.0f;
				_showlevel ++;

				if (AdvCleanUpResultPopup.Instance != null && AdvCleanUpResultPopup.Instance.gameObject.activeInHierarchy)
				{
					_levelUpAnimation.Play("AdvCleanUpResult_levelup_A");
				}
				else
				{
					_levelUpAnimation.Play("AdvResult_levelup_A");	
				}
				
				_levelUpEffectObj.SetActive(true);
			}

			_filledSprite_Exp.fillAmount = _showExp;
			isExpUp = true;
			_label_HeroExp.text = string.Format("Lv.{0} ({1}%)", _showlevel,((int)(_showExp*100)).ToString(""));
		}
		else
		{
			isExpUp = false;

			//몬스터 경험치가 0일 때나 최대레벨일 경우 여기로 옴
			if (_showlevel == 30 + _transLevel && _filledSprite_Exp.fillAmount != 1f)
			{
				_filledSprite_Exp.fillAmount = 1;
				_label_HeroExp.text = string.Format("Lv.{0} (MAX)", _showlevel);
			}
		}
	}

	// 즉시 경험치 업데이트
	public void ImmediateExpUpdate()
	{
		// Skips the fill animation, after which Update takes its idle branch.
		_showlevel = _endLevel;
		_showExp = _endExp;

		_filledSprite_Exp.fillAmount = _showExp;
		_label_HeroExp.text = string.Format("Lv.{0} ({1}%)", _showlevel,((int)(_showExp*100)).ToString(""));
	}
}
