using UnityEngine;

/// <summary>
/// Popup about a hero sent to a guild member: the hero, who sent it and the time it still stays.
/// </summary>
public class GuildSupportHeroInfoUI : MonoBehaviour
{
	public static GuildSupportHeroInfoUI Instance;

	public UISprite _heroIcon;
	public UISprite[] _sprite_Stars;
	public UISprite _transMark;
	public UILabel _label_HeroName;
	public UILabel _label_Sender;
	public UILabel _label_RemainTime;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Setup(S2C_Guild_Support_Info.Dispatch_Hero hero, int remainTime)
	{
		gameObject.SetActive(true);

		HeroTableData table = Table<HeroTableData>.GetProperty(hero.hero_tid);
		_heroIcon.spriteName = table != null ? table.IconID : string.Empty;
		_label_HeroName.text = table != null ? table.Name : string.Empty;
		for (int i = 0; i < _sprite_Stars.Length; i++)
		{
			_sprite_Stars[i].gameObject.SetActive(table != null && i < table.Grade);
		}
		_transMark.gameObject.SetActive(hero.trans > 0);
		_label_Sender.text = hero.dispatch_member_name;
		_label_RemainTime.text = GameUtil.GetTimeString(remainTime);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
