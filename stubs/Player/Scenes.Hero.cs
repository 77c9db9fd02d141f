// Stand-in for the hero and equipment screens' part of the UI scene: the handlers their toggles
// and buttons had in the inspector (with the widget as argument), the toggle groups, and the card
// prefabs (loaded prefabs, each holding its card component).
using System;
using UnityEngine;

public static partial class Scenes
{
    static void WireHeroScreens()
    {
        HeroManageUI hm = Find<HeroManageUI>();
        Toggles(hm._tglHeroLists, 11, hm.OnClickToggleHeroList);
        Toggles(new[] { hm._tglHeroInfo, hm._tglInventory }, 12, hm.OnClickToggle);
        Toggles(hm._tglSortBtns, 13, hm.OnClickItemToggle);
        Toggles(hm._tglHeroSkillIcons, 14, hm.OnClickTogglHeroSkillInfo);
        hm._slotpPrefab = Prefab("ManageHeroCard");
        hm._prefabItemCard = Prefab("ManageItemCard");
        hm._prefabEquipCard = Prefab("ManageHeroEquipCard");
    }

    // Toggles of one group, each calling the handler with itself when it changes.
    static void Toggles(UIToggle[] toggles, int group, Action<UIToggle> handler)
    {
        foreach (UIToggle t in toggles)
        {
            t.group = group;
            t.onChange.Add(new EventDelegate(() => handler(t)));
        }
    }

    static GameObject Prefab(string name) { return (GameObject)Resources.Load("Prefab/" + name); }
}
