using UnityEngine;

/// <summary>
/// A hero card of another player's hero list: portrait, level, enchant and grade. A click shows
/// that hero's info and marks the card selected.
/// </summary>
public class SomeOneHeroCard : MonoBehaviour
{
	public UISprite _imgPortrait;
	public UILabel _lblLevel;
	public UILabel _lblEnchant;
	public UISprite[] _sprGrade;
	public UISprite _sprSelect;

	private SomeoneInfo _info;

	public void Set(SomeoneInfo info)
	{
		_info = info;
		HeroTableData data = info.hero_data;
		if (data != null)
		{
			_imgPortrait.spriteName = data.IconID;
			for (int i = 0; i < _sprGrade.Length; i++)
				_sprGrade[i].gameObject.SetActive(data.Grade > i);
		}
		_lblLevel.text = string.Format("Lv.{0}", info.level);
		_lblEnchant.text = info.enchant > 0 ? string.Format("+{0}", info.enchant) : string.Empty;
		_sprSelect.gameObject.SetActive(false);
	}

	public void OnClcik()
	{
		SomeoneHeroInfo owner = SomeoneHeroInfo.Instance;
		if (owner.select_Hero_Card != null && owner.select_Hero_Card != this)
			owner.select_Hero_Card._sprSelect.gameObject.SetActive(false);
		owner.select_Hero_Card = this;
		_sprSelect.gameObject.SetActive(true);
		owner.heroInfoSet(_info);
	}
}
