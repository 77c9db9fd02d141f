using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hero screen state of the evolution: a hero card clicked in the list is chosen or let go as a
/// material.
/// </summary>
public class HeroUIStateEvolution : HeroUIStateBase
{
	public static HeroUIStateEvolution Instance;

	public GameObject _ui;

	private List<int> _materialUids = new List<int>();

	void Awake()
	{
		Instance = this;
	}

	public void OnClickCard(HeroCard card)
	{
		if (card.Info == null || HeroInven.Instance.ActiveHero == null || card.Info.uid == HeroInven.Instance.ActiveHero.uid)
			return;

		if (_materialUids.Remove(card.Info.uid))
		{
			card.UnSelectedCard();
		}
		else if (_materialUids.Count < HeroEnum.MAX_HERO_EVOLUTION_MATERIAL)
		{
			_materialUids.Add(card.Info.uid);
			card.SelectedCard();
		}
	}
}
