/*
 * Keeps the SkillInfoTableData last set. SetSkillInfo and SetEmpty switch the icon, level label
 * and empty marker, and OnPress hands the held data to whichever of three screens is active.
 */
using UnityEngine;

/// <summary>
/// One skill icon with its level, or an empty slot. Pressing it shows the skill's tooltip on the
/// screen it belongs to, and releasing hides it.
/// </summary>
public class SkillInfoSlot : MonoBehaviour
{
	public UISprite _imgSkill;
	public UILabel _lblLevel;
	public GameObject _objEmpty;

	private SkillInfoTableData _skillData = null;

	public void SetSkillInfo(SkillInfoTableData skillData)
	{
		_skillData = skillData;
		// Each UI reference is checked, so a prefab may leave any of them unset; skillData itself
		// must not be null.
		if (_imgSkill != null)
		{
			_imgSkill.gameObject.SetActive(true);
			_imgSkill.spriteName = skillData.SkillIcon;
		}
		if (_lblLevel != null) _lblLevel.text = string.Format("Lv.{0}", skillData.SkillLevel);
		if (_objEmpty != null) _objEmpty.SetActive(false);
	}

	public void SetEmpty()
	{
		_skillData = null;
		if (_imgSkill != null) _imgSkill.gameObject.SetActive(false);
		if (_lblLevel != null) _lblLevel.text = string.Empty;
		if (_objEmpty != null) _objEmpty.SetActive(true);
	}

	void OnPress(bool isPressed)
	{
		// An empty slot ignores presses and releases.
		if (_skillData == null)
			return;

		// The screens are tried in this order, and the first active one gets both the show and the
		// hide; if none is active, nothing happens.
		if (HeroManageUI.Instance != null && HeroManageUI.Instance.gameObject.activeInHierarchy)
		{
			if (isPressed) HeroManageUI.Instance.ShowSkillTooltip(_skillData);
			else HeroManageUI.Instance.HideSkillTooltip();
		}
		else if (SomeoneHeroInfo.Instance != null && SomeoneHeroInfo.Instance.gameObject.activeInHierarchy)
		{
			if (isPressed) SomeoneHeroInfo.Instance.ShowSkillTooltip(_skillData);
			else SomeoneHeroInfo.Instance.HideSkillTooltip();
		}
		else if (GuardianUpgradeUI.Instance != null && GuardianUpgradeUI.Instance.gameObject.activeInHierarchy)
		{
			if (isPressed) GuardianUpgradeUI.Instance.ShowToolTip(_skillData);
			else GuardianUpgradeUI.Instance.HideSkillTooltip();
		}
	}
}
