using UnityEngine;

/// <summary>
/// A hero slot of the hero screens (team members, transcendence base and material, the shared
/// hero list). Its state shows it normal, selected, active or as an empty team slot; a click on a
/// list slot goes to the screen that is open.
/// </summary>
public class HeroUISlotHero : MonoBehaviour
{
	public UISprite _imgPortrait;
	public UILabel _lblLevel;
	public UISprite[] _sprGrade;
	public UISprite _sprSelect;
	public UISprite _sprActive;
	public GameObject _objEmpty;

	public HeroInfo _heroData;

	private HeroUIConst.StateTypeCard _state = HeroUIConst.StateTypeCard.kNormal;

	public void Setup(HeroInfo hero)
	{
		_heroData = hero;
		if (hero != null && hero.tableData != null)
		{
			if (_imgPortrait != null) _imgPortrait.spriteName = hero.tableData.IconID;
			if (_lblLevel != null) _lblLevel.text = string.Format("Lv.{0}", hero.level);
			if (_sprGrade != null)
			{
				for (int i = 0; i < _sprGrade.Length; i++)
					_sprGrade[i].gameObject.SetActive(hero.tableData.Grade > i);
			}
		}
		ChangeState(HeroUIConst.StateTypeCard.kNormal);
	}

	public void ChangeState(HeroUIConst.StateTypeCard state)
	{
		_state = state;
		if (state == HeroUIConst.StateTypeCard.kNoTeamCard)
			_heroData = null;

		if (_objEmpty != null) _objEmpty.SetActive(state == HeroUIConst.StateTypeCard.kNoTeamCard);
		if (_imgPortrait != null) _imgPortrait.gameObject.SetActive(state != HeroUIConst.StateTypeCard.kNoTeamCard);
		if (_lblLevel != null) _lblLevel.gameObject.SetActive(state != HeroUIConst.StateTypeCard.kNoTeamCard);
		if (_sprSelect != null) _sprSelect.gameObject.SetActive(state == HeroUIConst.StateTypeCard.kSelect);
		if (_sprActive != null) _sprActive.gameObject.SetActive(state == HeroUIConst.StateTypeCard.kActive);
	}

	void OnClick()
	{
		// 기준/재료 표시 카드(kActive)와 빈 슬롯은 선택 대상이 아니다.
		if (_heroData == null || _state == HeroUIConst.StateTypeCard.kActive)
			return;

		if (HeroUITransLevel.Instance != null && HeroUITransLevel.Instance.gameObject.activeInHierarchy)
			HeroUITransLevel.Instance.OnClickSlot(this);
		else if (HeroUIUP.Instance != null && HeroUIUP.Instance.gameObject.activeInHierarchy)
			HeroUIUP.Instance.OnClickSlot(this);
		else if (HeroUITeam.Instance != null && HeroUITeam.Instance.gameObject.activeInHierarchy)
			HeroUITeam.Instance.OnClickSlot(this);
	}
}
