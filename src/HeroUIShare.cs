using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero list shared by the hero screens: one slot per owned hero except the active one, by
/// grade then level, highest first. Members of the shown team are marked selected.
/// </summary>
public class HeroUIShare : MonoBehaviour
{
	public static HeroUIShare Instance;

	public GameObject _slotRoot;
	public GameObject _slotPrefab;
	public int _slotGap = 120;

	private List<HeroUISlotHero> _slots = new List<HeroUISlotHero>();

	void Awake()
	{
		Instance = this;
	}

	public void Setup()
	{
		List<HeroInfo> heroes = new List<HeroInfo>(HeroInven.Instance.InfoLists.Values);
		HeroInfo active = HeroInven.Instance.ActiveHero;
		heroes.RemoveAll(hero => hero == null || hero.tableData == null || active != null && hero.uid == active.uid);
		heroes.Sort((a, b) => a.tableData.Grade != b.tableData.Grade ? b.tableData.Grade.CompareTo(a.tableData.Grade) : b.level.CompareTo(a.level));

		int[] team = null;
		if (HeroUITeam.Instance != null && HeroUITeam.Instance.gameObject.activeInHierarchy)
			team = HeroInven.Instance.HeroInvenData.party[HeroUITeam.Instance.TeamGet() - 1];

		for (int i = 0; i < heroes.Count || i < _slots.Count; i++)
		{
			if (i == _slots.Count)
			{
				GameObject go = NGUITools.AddChild(_slotRoot, _slotPrefab);
				go.transform.localPosition = new Vector3(_slotGap * i, 0f, 0f);
				_slots.Add(go.GetComponent<HeroUISlotHero>());
			}

			_slots[i].gameObject.SetActive(i < heroes.Count);
			if (i < heroes.Count)
			{
				_slots[i].Setup(heroes[i]);
				if (team != null && System.Array.IndexOf(team, heroes[i].uid) >= 0)
					_slots[i].ChangeState(HeroUIConst.StateTypeCard.kSelect);
			}
		}
	}
}
