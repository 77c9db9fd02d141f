// Stand-in for the hero and equipment screens' part of the UI scene: the handlers their toggles
// and buttons had in the inspector (with the widget as argument), the toggle groups, the popups
// they hold, and their prefab fields (loaded prefabs: a clone holds the component asked for).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    static readonly Type[] HeroScreens = { typeof(HeroManageUI), typeof(ManagementPopupUI), typeof(HeroEnchantUI), typeof(HeroEvolutionUI),
        typeof(HeroMixUI), typeof(FormationManageUI), typeof(FormationManageEvent), typeof(EquipEnchantUI), typeof(EquipListUI), typeof(CreateItemList),
        typeof(HeroUIShare), typeof(HeroUITransLevel), typeof(PictureBookUI), typeof(HeroListUI) };

    static void WireHeroScreens(Transform root)
    {
        HeroManageUI hm = Find<HeroManageUI>();
        Toggles(hm._tglHeroLists, 11, hm.OnClickToggleHeroList);
        Toggles(new[] { hm._tglHeroInfo, hm._tglInventory }, 12, hm.OnClickToggle);
        Toggles(hm._tglSortBtns, 13, hm.OnClickItemToggle);
        Toggles(hm._tglHeroSkillIcons, 14, hm.OnClickTogglHeroSkillInfo);
        Buttons(hm._btnHeroSkillChangeIconAs, hm.OnClickHeroSkillChangeA);
        Buttons(hm._btnHeroSkillChangeIconBs, hm.OnClickHeroSkillChangeB);
        Popups(Find<ManagementPopupUI>());
        foreach (MonoBehaviour screen in new MonoBehaviour[] { Find<HeroEnchantUI>(), Find<HeroEvolutionUI>(), Find<HeroMixUI>(), Find<EquipEnchantUI>() })
            Popups(screen);
        Find<HeroEnchantUI>()._aniEnchant.clip = new AnimationClip { name = "hero_enchant" };
        EquipSellAllPopupUI sellAll = Find<ManagementPopupUI>()._equipSellAllPopupUI;
        foreach (UIToggle t in sellAll._tglCheckBoxes)
            t.onChange.Add(new EventDelegate(sellAll.OnClickCheckBox));
        FormationManageUI fm = Find<FormationManageUI>();
        Toggles(fm._tglFormationBtns, 16, t => fm.OnClickFormationTab());
        Toggles(fm._tglAdvTeams, 17, t => fm.OnClickAdvTeam());
        Toggles(fm._tglDefenceTypes, 18, t => fm.OnClickDefenceType());
        fm._eveAdvFormation = Add<FormationManageEvent>("_eveAdvFormation", fm.transform);
        fm._eveAdvFormation._dragDropType = ManageHeroCard.HeroCardType.kFormationList;
        SlotTypes(fm._eveAdvTeams, ManageHeroCard.HeroCardType.kFormationAdvTeamMember1);
        SlotTypes(fm._eveTeamBattleTeams, ManageHeroCard.HeroCardType.kTeamBattleMember1);
        SlotTypes(fm._evePlunderAttackMainTeams, ManageHeroCard.HeroCardType.kPlunderMainTeamMember1);
        SlotTypes(fm._evePlunderAttackSupportTeams, ManageHeroCard.HeroCardType.kPlunderSupportTeam1);
        foreach (HeroListUI list in root.GetComponentsInChildren<HeroListUI>(true))
            Toggles(list._tglSortBtns, 15, list.OnClickHeroToggle);
        foreach (MonoBehaviour c in root.GetComponentsInChildren<MonoBehaviour>(true))
            if (HeroScreens.Contains(c.GetType()) || c.transform.parent && c.transform.parent.GetComponent<ManagementPopupUI>())
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (f.FieldType == typeof(GameObject) && f.Name.ToLower().Contains("prefab"))
                        f.SetValue(c, Prefab(f.Name, "OnClickCard"));
        ItemCreateUI create = Find<ItemCreateUI>();
        create._createListObject = Prefab("CreateItemList", null);
        create._createListObject.GetComponent<CreateItemList>()._itemIconPrefab = Prefab("ItemIcon_Info", "OnClickItem");
        Find<HeroUIShare>().transform.SetParent(Find<HeroUIShareList>().transform, false);
        Add<Camera>("UI Camera1", root);
        HeroUIModelManager models = Find<HeroUIModelManager>();
        models._modelTweens = new UITweener[] { Add<TweenPosition>("_modelTweens0", models.transform) };
        GameObject title = Find<HeroUITransLevel>()._heroSlotTitlePrefab;
        FillArrays(title.AddComponent<HeroBG_Slot>(), title.transform);
        GameObject sub = Find<ManagementPopupUI>()._heroMixPopupUI._subPopupPrefab; // the evolution popup's too
        FillArrays(sub.GetComponent<HeroMixPopupSub>(), sub.transform);
        PictureBookUI book = Find<PictureBookUI>();
        book._state = PictureBookUI.PictureBookTabState.kTab_1;
        foreach (GameObject[] step in new[] { book._evolutionCharStep2, book._evolutionCharStep3, book._evolutionCharStep4, book._evolutionCharStep5 })
            foreach (GameObject g in step)
                FillArrays(g.AddComponent<PictureBookUISlotCharacter>(), g.transform);
        // The picture book is started with the scene (its Start takes the lobby's book replies), then
        // hidden; its tabs call OnClickTab1..7.
        Engine.Post(() => Engine.Post(() =>
        {
            book.gameObject.SetActive(true);
            Engine.Post(() =>
            {
                book.gameObject.SetActive(false);
                for (int i = 0; i < book._tabs.Length; i++)
                {
                    book._tabs[i].group = 19;
                    book._tabs[i].onChange.Add(new EventDelegate(book, "OnClickTab" + (i + 1)));
                }
            });
        }));
        Add<UILabel>("_label", book._subTitleObj.transform);
        Add<UISprite>("_sprite", book._subTitleObj.transform);
        // The assessment panel (AssessmentUI's object) shows the hero's portrait, name and grade.
        Transform assess = new GameObject("HeroUI").transform;
        assess.SetParent(Find<AssessmentUI>().transform, false);
        Add<UISprite>("HeroImage", assess);
        Add<UILabel>("HeroName", assess);
        book._label_assessmentPanel_grade.transform.SetParent(assess.parent, false);
        SelectPluckUI pluck = Find<SelectPluckUI>();
        pluck.obj_list_slot = Prefab("SelectPluckItem", "OnClickItem");
        pluck.heroInfoLayout = (SelectPluckUI.HeroInfoLayout)Element(pluck.transform, typeof(SelectPluckUI.HeroInfoLayout), "heroInfoLayout");
        ItemCreateResult result = Find<ItemCreateResult>();
        result.create_item_card = Add<ManageItemCard>("create_item_card", result.transform);
        foreach (string tab in new[] { "Weapon", "Armor", "Accessory", "Stone" })
        {
            UIButtonMessage button = new GameObject(tab).AddComponent<UIButtonMessage>();
            button.transform.SetParent(create.transform, false);
            button.target = create.gameObject;
            button.functionName = "OnTabClick";
        }
    }

    // A loaded prefab; a click on a clone of it calls the handler of its component.
    static GameObject Prefab(string name, string onClick)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefab/" + name);
        if (onClick != null && prefab.GetComponents<UIButtonMessage>().Length == 0)
            prefab.AddComponent<UIButtonMessage>().functionName = onClick;
        return prefab;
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

    // The card type of each slot of a formation, counted up from the first.
    static void SlotTypes(FormationManageEvent[] slots, ManageHeroCard.HeroCardType first)
    {
        for (int i = 0; i < slots.Length; i++)
            slots[i]._dragDropType = first + i;
    }

    // Buttons each calling the handler with itself when clicked.
    static void Buttons(UIButton[] buttons, Action<UIButton> handler)
    {
        foreach (UIButton b in buttons)
            b.onClick.Add(new EventDelegate(() => handler(b)));
    }

    // The popups a screen holds as children (hidden until shown): one for each of its empty fields
    // of a game component type.
    static void Popups(MonoBehaviour owner)
    {
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.GetValue(owner) == null && typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(Main).Assembly)
            {
                Component c = Add(f.FieldType, f.Name, owner.transform);
                f.SetValue(owner, c);
                c.gameObject.SetActive(false);
            }
    }
}
