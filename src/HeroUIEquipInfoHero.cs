/*
 * Fills a hero-detail panel for the card selected in HeroUIEquipInfo, with the hero's data looked
 * up through HeroInven. Show runs ShowInfoHero, which writes the name, grade, stat, enchant and
 * level labels, then runs ExpGuage, ShowSkills and ShowTransLevelInfo in that order.
 * ShowTransLevelInfo reuses the percent text that ExpGuage has just written, so that order
 * matters. ShowSkills caches skill records in _skillDatas, which the four OnClickSkill handlers
 * read to place a tooltip. With no valid selection the panel hides itself.
 */
using UnityEngine;

public class HeroUIEquipInfoHero : HeroUIEquipBase {
    public UILabel[] _staticLabels;
	public UILabel _lblHeroName;
    public UILabel _lblHeroTitle;
    public UILabel _lblHeroGrade;
	public UISprite _expImage;
	public UILabel _lblHeroLevel;
	public UILabel _lblHeroLevelPercent;
    public UILabel _heroTransLevel;
	public UILabel _lblHeroEnchant;

	public UILabel _lblHeroType;
	public UILabel _lblHeroAttack;
	public UILabel _lblHeroDefense;
	public UILabel _lblHeroHP;

    public Camera _mainCamera;
    public UISprite[] _skillSlots;
    public BoxCollider[] _skillColliders;
    /// <summary>
    /// Indexed like _skillSlots; an entry stays null where that slot has no skill, which turns its
    /// click handler into a no-op.
    /// </summary>
    public SkillInfoTableData[] _skillDatas;
    public GameObject[] _skillPositions;

    void Start ()
    {
        Localization();
    }
    public void Localization()
    {
        // Indexed by label position, so _staticLabels must have no more than these seven entries
        // and must follow this order.
        string[] keys = new string[]
        {
            "Type",
            "Level",
            "Enchant",
            "Text_HeroUI_Info_Skill",
            "Attack",
            "Defense",
            "HP",
        };

        string localTxt = string.Empty;
        string missingList = string.Empty;
        for(int i = 0; i < _staticLabels.Length; i++)
        {
            if(_staticLabels[i] != null && keys[i] != null)
            {
                localTxt = InGameMessageTable.GetPropertyFromLanguage(keys[i]);
                // A missing or empty translation leaves the label's existing text unchanged.
                if(!string.IsNullOrEmpty(localTxt))
                    _staticLabels[i].text = localTxt;
                else
                    missingList += string.Format("{0}\n", keys[i]);
            }
        }
    }
    public override void Show()
    {
        base.Show();
        ShowInfoHero();
    }
    /// <summary>
    /// After hiding, CommonUI's OnClickToolTip runs only when its second stage object is active;
    /// the length check keeps index 1 in range.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (CommonUI.Instance != null && 1 < CommonUI.Instance._stages.Length)
        {
            if (CommonUI.Instance._stages[1].activeSelf)
                CommonUI.Instance.OnClickToolTip();
        }
    }
    public void Close()
    {
        Hide();
    }

    public void ShowInfoHero()
    {
        if(HeroUIEquipInfo.Instance != null)
        {
            // A selection of zero or less counts as none and falls through to the Hide call at the
            // end.
            if(0 < HeroUIEquipInfo.Instance.SelectHeroCard)
            {
                HeroInfo hero = HeroInven.Instance.GetHeroInfo(HeroUIEquipInfo.Instance.SelectHeroCard);
                if(hero != null)
                {
                    SwitchStage(1);

                    _lblHeroTitle.text = hero.tableData.Title;
		            _lblHeroName.text = hero.tableData.Name;
                    _lblHeroGrade.text = hero.tableData.Grade.ToString();

                    // 1. Card Status Info
                    HeroUIConst.HeroStatus status = HeroUIDataManager.Instance.HeroStatus(hero);
                    // A null status blanks the stat labels so the previous hero's numbers are not
                    // left showing.
                    if(status != null)
                    {
                        // The "N0" format adds group separators and drops decimals, e.g. 12345
                        // becomes "12,345" under an English culture.
                        _lblHeroAttack.text = status.attack.ToString("N0");
                        _lblHeroDefense.text = status.defense.ToString("N0");
                        _lblHeroHP.text = status.hp.ToString("N0");
                    }
                    else
                    {
                            _lblHeroAttack.text = string.Empty;
                            _lblHeroDefense.text = string.Empty;
                            _lblHeroHP.text = string.Empty;
                    }
                    _lblHeroType.text = hero.tableData.HeroTypeToString;
		            _lblHeroEnchant.text = string.Format("+{0}", hero.enchant);
                    _lblHeroLevel.text = hero.level.ToString();

                    ExpGuage(hero);

                    // 3. Skill Info
                    ShowSkills(hero);

                    // 4. Trans Level Info
                    ShowTransLevelInfo(hero);

                    return;
                }
            }
        }
        Hide();
    }
    private void ExpGuage(HeroInfo hero)
    {
        int levelUpExp = 0;
        int grade = hero.tableData.Grade;
        // A hero at or above max level shows a full gauge, and no level-table lookup is made.
        if(hero.MaxLevel <= hero.level)
        {
            _expImage.fillAmount = 1f;
            _lblHeroLevelPercent.text = "(Max)";
            return;
        }

        // Finds the row for the next level; its LevelUpExp holds one cost per grade. Example:
        // grade 3 at level 10 uses row 11, entry [2]; exp 250 of 1000 gives fill 0.25 and "(25%)".
        // The int cast truncates, so 0.257 shows 25%.
        LevelTableData tableData = System.Array.Find(Table<LevelTableData>.DataList, (levelData) =>
            (levelData.Level == hero.level + 1));
        if( tableData != null && 0 < grade && grade <= 6 && grade <= tableData.LevelUpExp.Length)
        {
            levelUpExp = tableData.LevelUpExp[grade - 1];
            float amount = (float)hero.exp / (float)levelUpExp;
		    _expImage.fillAmount = amount;
        	_lblHeroLevelPercent.text = string.Format("({0}%)", (int)(amount * 100));
            return;
        }
        // Used when there is no next-level row or the grade is outside 1..6 or past the array.
        _expImage.fillAmount = 0;
        _lblHeroLevelPercent.text = "(-)";
    }

    private void ShowSkills(HeroInfo info)
    {
        HeroTableData tableData = info.tableData;
        if(tableData != null && _skillSlots != null && Table<SkillInfoTableData>.DataList != null)
        {
            int skillCount = tableData.SkillCount;
            int slotCount = _skillSlots.Length;

            int[] skillIDs = new int[tableData.SkillID.Length];
            for(int i = 0; i < tableData.SkillID.Length; i++)
                skillIDs[i] = tableData.SkillID[i];

            if(_skillDatas == null)
                _skillDatas = new SkillInfoTableData[_skillSlots.Length];

            // Cleared on every call so tooltips cannot show skills from a previously displayed
            // hero.
            System.Array.Clear(_skillDatas, 0, _skillDatas.Length);
            SkillInfoTableData skillData = null;
            // A hero with no enchant list gets one with a zero entry for each table skill, stored
            // on the hero itself.
            if(info.skill_enchant_list == null)
            {
                info.skill_enchant_list = new System.Collections.Generic.Dictionary<int, int>();
                for(int i = 0; i < info.tableData.SkillCount; i++)
                    info.skill_enchant_list.Add(info.tableData.SkillID[i], 0);
            }

            for(int i = 0; i < slotCount; i++)
            {
                // A slot below SkillCount whose skill data resolves to null keeps its old active
                // state and icon, but its cache entry stays null.
                if(i < skillCount)
                {
                    int skillEnchant = 0;
                    // An absent key leaves skillEnchant at 0.
                    info.skill_enchant_list.TryGetValue(tableData.SkillID[i], out skillEnchant);
                    skillData = info.GetSkillDataFromGrade(tableData.SkillID[i], skillEnchant);
                    if(skillData != null)
                    {
                        skillIDs[i] = skillData.ID;

                        _skillSlots[i].gameObject.SetActive(true);
                        _skillColliders[i].gameObject.SetActive(true);

                        _skillSlots[i].spriteName = skillData.SkillIcon;
                        _skillDatas[i] = skillData;
                    }
                }
                else
                {
                    // Slots past SkillCount hide both the icon and its collider, so they take no
                    // clicks.
                    _skillSlots[i].gameObject.SetActive(false);
                    _skillColliders[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each handler shows the cached skill at a fixed slot index, so _skillDatas and
    /// _skillPositions need at least four entries; the tooltip anchor is the slot marker's world
    /// position projected to screen space by _mainCamera.
    /// </summary>
    public void OnClickSkill1()
    {
        int index = 0;
        if(_skillDatas[index]!=null && CommonUI.Instance != null)
        {
            CommonUI.Instance.ToolTip(_skillDatas[index].Name,
                                      _skillDatas[index].SkillDescription,
                                      _mainCamera.name,
                                       _mainCamera.WorldToScreenPoint(_skillPositions[index].transform.position));
        }
    }

    public void OnClickSkill2()
    {
        int index = 1;
        if(_skillDatas[index]!=null && CommonUI.Instance != null)
        {
            CommonUI.Instance.ToolTip(_skillDatas[index].Name,
                                      _skillDatas[index].SkillDescription,
                                      _mainCamera.name,
                                       _mainCamera.WorldToScreenPoint(_skillPositions[index].transform.position));
        }
    }
    public void OnClickSkill3()
    {
        int index = 2;
        if(_skillDatas[index]!=null && CommonUI.Instance != null)
        {
            CommonUI.Instance.ToolTip(_skillDatas[index].Name,
                                      _skillDatas[index].SkillDescription,
                                      _mainCamera.name,
                                       _mainCamera.WorldToScreenPoint(_skillPositions[index].transform.position));
        }
    }
    public void OnClickSkill4()
    {
        int index = 3;
        if(_skillDatas[index]!=null && CommonUI.Instance != null)
        {
            CommonUI.Instance.ToolTip(_skillDatas[index].Name,
                                      _skillDatas[index].SkillDescription,
                                      _mainCamera.name,
                                       _mainCamera.WorldToScreenPoint(_skillPositions[index].transform.position));
        }
    }
   
    /// <summary>
    /// This runs after ExpGuage, so _lblHeroLevelPercent already holds this hero's percent text.
    /// </summary>
    public void ShowTransLevelInfo(HeroInfo aHero)
    {
        if (_heroTransLevel != null && _lblHeroLevel != null && _lblHeroLevelPercent != null)
        {
            // Level 30, "(40%)" and max 50 produce "30 (40%) Max50". This line replaces the plain
            // level label only for a transcended hero below max level. Every other case swaps back
            // to the plain label.
            if (0 < aHero.trans_level && aHero.level < aHero.MaxLevel)
            {
                string level = string.Empty;
                level = string.Format("{0} {1} Max{2}", 
                    aHero.level,
                    _lblHeroLevelPercent.text, 
                    aHero.MaxLevel);
                if(!string.IsNullOrEmpty(level))
                    _heroTransLevel.text = level;

                if(_lblHeroLevel.gameObject.activeSelf)
                    _lblHeroLevel.gameObject.SetActive(false);

                if(!_heroTransLevel.gameObject.activeSelf)
                    _heroTransLevel.gameObject.SetActive(true);
            }
            else 
            {
                if (!_lblHeroLevel.gameObject.activeSelf)
                    _lblHeroLevel.gameObject.SetActive(true);

                if (_heroTransLevel.gameObject.activeSelf)
                    _heroTransLevel.gameObject.SetActive(false);
            }
        }
    }
}
