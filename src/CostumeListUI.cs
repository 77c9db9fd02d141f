using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The costume list of the costume screen, by hero: which heroes the player owns (a costume is
/// worn by an owned hero), refreshed when the hero inventory comes in.
/// </summary>
public class CostumeListUI : MonoBehaviour
{
	public static CostumeListUI Instance;

	public UIDraggableCamera draggableCamera;
	public UILabel _lblHeroCount;

	private List<int> _ownedHeroIds = new List<int>();

	void Awake()
	{
		Instance = this;
	}

	public void CheckHero()
	{
		_ownedHeroIds.Clear();
		foreach (HeroInfo hero in HeroInven.Instance.InfoLists.Values)
		{
			if (hero != null && !_ownedHeroIds.Contains(hero.hero_table_id))
				_ownedHeroIds.Add(hero.hero_table_id);
		}
		if (_lblHeroCount != null)
			_lblHeroCount.text = _ownedHeroIds.Count.ToString();
	}
}
