/*
 * Shows the result of a hero enchant: a hero card, an animated enchant-experience gauge with stats
 * for each step, the hero's skills with their level changes, and an event bonus note. UpdateInfo
 * is the entry point. It takes the hero uid plus the skill list, enchant step and experience from
 * before the enchant, reads the current state from HeroInven, starts the EnchantLevelEffect
 * coroutine and fills the skill slots. The arrays _imgSkill, _lblSkill and _lblSkillLv are
 * parallel, with one index per slot. _skillInfos holds the skill data for each slot, which the
 * tooltip handlers read later. Show localizes the labels once and activates the object; the close
 * and continue handlers hide popups and then either close the enchant screen or set it up again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroEnchantPopupUI : MonoBehaviour
{
    public UILabel _txtTitle;

    public GameObject _heroCardRoot;
    public GameObject _heroCardPrefab;
    public UISprite _imgEnchantPointGuage;
    public UILabel _txtEnchantStep;
    public UILabel _lblEnchantStep;
    public UILabel _lblEnchantStep2;
    public UILabel _lblEnchantPercent;
    public UILabel _txtAttack;
    public UILabel _lblAttack;
    public UILabel _txtDefense;
    public UILabel _lblDefense;
    public UILabel _txtHP;
    public UILabel _lblHP;

    public UISprite[] _imgSkill;
    public UILabel[] _lblSkill;
    public UILabel[] _lblSkillLv;

    public UILabel _txtSkillUP;

    public UILabel _txtBtnContinue;
    public UILabel _txtBtnClose;
    public UILabel _txtBtnClose2;

    public GameObject _objBtnContinue;
    public GameObject _objBtnClose;

    public GameObject _obj_event;
    public UILabel _label_event_info;

    /// <summary>
    /// Card instance created on the first UpdateInfo and reused afterwards; OnClickContinue reads
    /// its Uid to set up the enchant screen again for the same hero.
    /// </summary>
    private ManageHeroCard _heroCard = null;
    /// <summary>
    /// Current hero state fetched in UpdateInfo; ShowToolTip does nothing while it is null.
    /// </summary>
    private HeroInfo _heroInfo = null;
    /// <summary>
    /// Set to false after the first Show so Localization runs once per instance; Start sets it back
    /// to true.
    /// </summary>
    private bool _isFirstShow = true;

    /// <summary>
    /// Skill data per slot index, read by ShowToolTip; entries may be null where a slot has no
    /// skill, so the tooltip checks each entry before use.
    /// </summary>
    [Header("SkillToolTip")] private List<SkillInfoTableData> _skillInfos = new List<SkillInfoTableData>();
    
    /// <summary>
    /// Handle of the running gauge animation, kept so a new UpdateInfo can stop the previous
    /// animation before starting another.
    /// </summary>
    private Coroutine _enchantLevelEffectCoroutine = null;
    /// <summary>
    /// UI camera cached on the first tooltip request and used to turn a slot icon's world position
    /// into screen coordinates.
    /// </summary>
    private Camera _mainCamera = null;

    #region UNITY
    void Start()
    {
        _isFirstShow = true;
    }
    #endregion

    /// <summary>
    /// Writes localized text into each static label that is assigned and skips the rest. The two
    /// close-button labels get the same text and are set only when both exist.
    /// </summary>
    private void Localization()
    {
        if (_txtTitle != null)
        {
            _txtTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtTitle");
        }

        if (_txtEnchantStep != null)
        {
            _txtEnchantStep.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtEnchantStep");
        }

        if (_txtAttack != null)
        {
            _txtAttack.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtAttack");
        }

        if (_txtDefense != null)
        {
            _txtDefense.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtDefense");
        }

        if (_txtHP != null)
        {
            _txtHP.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtHP");
        }

        if (_txtSkillUP != null)
        {
            _txtSkillUP.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtSkillUP");
        }

        if (_txtBtnContinue != null)
        {
            _txtBtnContinue.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtBtnContinue");
        }

        if (_txtBtnClose != null && _txtBtnClose2 != null)
        {
            _txtBtnClose.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtBtnClose");
            _txtBtnClose2.text = _txtBtnClose.text;
        }
    }

    /// <summary>
    /// Localizes on the first call only, then activates the popup if it is inactive.
    /// </summary>
    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf == true)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every management popup, then closes the management screen, but only while the hero
    /// enchant screen is the current one.
    /// </summary>
    public void OnClickClose()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.HideAll();
        }

        if (ManagementUI.Instance &&
            ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEnchantUI)
        {
            ManagementUI.Instance.CloseManageUI();
        }
    }

    /// <summary>
    /// Hides the popups and sets up the enchant screen again for the hero shown on the card, so the
    /// player can keep enchanting; it needs UpdateInfo to have created the card first.
    /// </summary>
    public void OnClickContinue()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.HideAll();
        }

        if (ManagementUI.Instance &&
            ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEnchantUI)
        {
            HeroEnchantUI.Instance.Setup(_heroCard.Uid, true);
        }
    }

    /// <summary>
    /// oldSkillList maps skill ids to values from before the enchant, and the two before values set
    /// where the gauge animation begins. Nothing happens unless uid is positive and oldSkillList is
    /// non-null. The dictionary is passed by ref but is only read here.
    /// </summary>
    public void UpdateInfo(int uid, ref Dictionary<int, int> oldSkillList, int beforeEnchantStep, int beforeEnchantPoint)
    {
        if (0 < uid && oldSkillList != null)
        {
            if (_heroCard == null)
            {
                // The card is built once from the prefab under the card root, and its collider is
                // disabled so the card does not receive NGUI input.
                if (_heroCardRoot != null && _heroCardPrefab != null)
                {
                    GameObject cardObj = NGUITools.AddChild(_heroCardRoot, _heroCardPrefab);
                    _heroCard = cardObj.GetComponent<ManageHeroCard>();
                    if (_heroCard != null)
                    {
                        _heroCard.GetCollider.enabled = false;
                    }
                }
            }

            if (_heroCard != null)
            {
                // Refreshes the card for this hero on every call, whether it was just created or
                // reused.
                _heroCard.UpdateCard(uid);
            }

            // The steps below read the hero's current enchant step, experience and skills from
            // this record; if the hero is not found, only the card is updated.
            _heroInfo = HeroInven.Instance.GetHeroInfo(uid);
            if (_heroInfo != null)
            {
                // Enchant step 10 is the top step in this popup: only Close is offered there, and
                // below it only Continue.
                if(_heroInfo.enchant == 10)
                {
                    if(_objBtnClose != null && _objBtnContinue != null)
                    {
                        _objBtnClose.SetActive(true);
                        _objBtnContinue.SetActive(false);
                    }
                }
                else
                {
                    if (_objBtnClose != null && _objBtnContinue != null)
                    {
                        _objBtnClose.SetActive(false);
                        _objBtnContinue.SetActive(true);
                    }
                }


                // The event banner appears only while the enchant-up event is active, with the
                // event's rate formatted into its label.
                if (UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp))
                {
                    _obj_event.SetActive(true);
                    _label_event_info.text = string.Format("경험치 {0}% 추가 획득", UserInfo.Instance._eventList.hero_enchant_up_rate);
                }
                else
                {
                    _obj_event.SetActive(false);
                }



                // Stops an animation left from an earlier call so two coroutines never write the
                // gauge and stat labels at once; the new one animates from the before values to
                // the hero's current enchant and enchant_exp.
                if (_enchantLevelEffectCoroutine != null)
                {
                    StopCoroutine(_enchantLevelEffectCoroutine);
                }
                _enchantLevelEffectCoroutine = StartCoroutine(EnchantLevelEffect(_heroInfo.hero_table_id,
                    _heroInfo.level,
                    beforeEnchantStep,
                    beforeEnchantPoint,
                    _heroInfo.enchant,
                    _heroInfo.enchant_exp));

                // Fills _skillInfos from the current enchant list in dictionary order; the ordered
                // branch below rebuilds it with one entry per slot.
                SetSkillList();
                if (_imgSkill != null && _lblSkill != null && _lblSkillLv != null)
                {
                    // Each index is used in all three slot arrays, so their lengths must match;
                    // otherwise the skill area is left untouched.
                    if (_imgSkill.Length == _lblSkill.Length && _lblSkill.Length == _lblSkillLv.Length)
                    {
                        if (_heroInfo.skill_enchant_list != null && 0 < _heroInfo.skill_enchant_list.Count)
                        {
                            bool isChanged = false;
                            int idx = 0;
                            // When the hero has a skill order list, slots follow that order;
                            // otherwise the fallback below lays skills out in the enumeration
                            // order of skill_enchant_list.
                            if (HeroInven.Instance != null &&
                              HeroInven.Instance.HeroSkillList != null &&
                              HeroInven.Instance.HeroSkillList.hero_skill_order_list != null &&
                              HeroInven.Instance.HeroSkillList.ExistSkillOrderList(_heroInfo.hero_table_id))
                            {
                                var skillOrderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(_heroInfo.hero_table_id);
                                if (skillOrderList != null && 0 < skillOrderList.skill_order_info_list.Length)
                                {
                                    // Rebuilt so that index idx matches slot idx; a null is added
                                    // first and replaced once the skill is known, which keeps
                                    // positions aligned even for skipped slots.
                                    _skillInfos.Clear();
                                    for (; idx < skillOrderList.skill_order_info_list.Length; idx++)
                                    {
                                        // Order entries are looked up by 1-based position, so slot
                                        // 0 uses entry 1.
                                        var orderInfo = skillOrderList.GetSkillInfoFromIdx(idx + 1);
                                        _skillInfos.Add(null);
                                        if (orderInfo != null && idx < _imgSkill.Length && _imgSkill[idx] != null && _lblSkill[idx] != null && _lblSkillLv[idx] != null)
                                        {
                                            // Starts from the order's base skill and swaps in the
                                            // first skill from the hero's enchant list with the
                                            // same SkillGroup; if none matches, the base skill
                                            // stays.
                                            var originSkillInfo = Table<SkillInfoTableData>.GetProperty(orderInfo.skill_id);
                                            if (originSkillInfo != null)
                                            {
                                                foreach (var skillDictIter in _heroInfo.skill_enchant_list)
                                                {
                                                    var skillData = Table<SkillInfoTableData>.GetProperty(skillDictIter.Key);
                                                    if (skillData != null && skillData.SkillGroup.Equals(originSkillInfo.SkillGroup))
                                                    {
                                                        originSkillInfo = skillData;
                                                        break;
                                                    }
                                                }
                                            }

                                            _skillInfos[idx] = originSkillInfo;
                                            if (originSkillInfo != null)
                                            {
                                                // The pre-enchant version is the first skill in
                                                // oldSkillList with the same SkillGroup; without
                                                // one, the slot is hidden.
                                                SkillInfoTableData prevSkillInfo = null;
                                                foreach (KeyValuePair<int, int> iter in oldSkillList)
                                                {
                                                    var skillData = Table<SkillInfoTableData>.GetProperty(iter.Key);
                                                    if (skillData != null && skillData.SkillGroup.Equals(originSkillInfo.SkillGroup))
                                                    {
                                                        prevSkillInfo = skillData;
                                                        break;
                                                    }
                                                }

                                                if (originSkillInfo != null && prevSkillInfo != null)
                                                {
                                                    _imgSkill[idx].spriteName = originSkillInfo.SkillIcon;
                                                    _lblSkill[idx].text = originSkillInfo.Name;
                                                    // A level higher than before shows "prev → now" (for
                                                    // example 2 → 3) and marks a change; otherwise level
                                                    // 1 and levels below max show the level with the
                                                    // localized level-up message, and max level shows
                                                    // (MAX).
                                                    if (prevSkillInfo.SkillLevel < originSkillInfo.SkillLevel)
                                                    {
                                                        _lblSkillLv[idx].text = $"{prevSkillInfo.SkillLevel} → {originSkillInfo.SkillLevel}";
                                                        if (!isChanged)
                                                        {
                                                            isChanged = true;
                                                        }
                                                    }
                                                    else if (originSkillInfo.SkillLevel == 1)
                                                    {
                                                        _lblSkillLv[idx].text = $"{originSkillInfo.SkillLevel}({InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp")})";
                                                    }
                                                    else if (originSkillInfo.SkillLevel == originSkillInfo.SkillMaxLevel)
                                                    {
                                                        _lblSkillLv[idx].text = $"{originSkillInfo.SkillLevel} (MAX)";
                                                    }
                                                    else
                                                    {
                                                        _lblSkillLv[idx].text = $"{originSkillInfo.SkillLevel}({InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp")})";
                                                    }

                                                    _imgSkill[idx].gameObject.SetActive(true);
                                                }
                                                else
                                                {
                                                    _imgSkill[idx].gameObject.SetActive(false);
                                                }
                                            }
                                            else
                                            {
                                                _imgSkill[idx].gameObject.SetActive(false);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Fallback: slots take the enchant list entries in enumeration
                                // order, and idx advances for every entry, including skipped ones,
                                // so entry n lands in slot n.
                                foreach (KeyValuePair<int, int> dictIter in _heroInfo.skill_enchant_list)
                                {
                                    if (idx < _imgSkill.Length && _imgSkill[idx] != null && _lblSkill[idx] != null && _lblSkillLv[idx] != null)
                                    {
                                        // Keys of zero or less hide their slot.
                                        if (0 < dictIter.Key)
                                        {
                                            var skillInfo = Table<SkillInfoTableData>.GetProperty(dictIter.Key);
                                            if (skillInfo != null)
                                            {
                                                _imgSkill[idx].spriteName = skillInfo.SkillIcon;
                                                _lblSkill[idx].text = skillInfo.Name;

                                                SkillInfoTableData prevSkillInfo = null;
                                                foreach (KeyValuePair<int, int> iter in oldSkillList)
                                                {
                                                    var skillInfo2nd = Table<SkillInfoTableData>.GetProperty(iter.Key);
                                                    if (skillInfo2nd != null && skillInfo2nd.SkillGroup.Equals(skillInfo.SkillGroup))
                                                    {
                                                        prevSkillInfo = skillInfo2nd;
                                                        break;
                                                    }
                                                }

                                                // Unlike the ordered branch, a skill with no
                                                // pre-enchant match is still shown and falls through
                                                // to the level-1, max or message label.
                                                if (prevSkillInfo != null && skillInfo.SkillLevel > prevSkillInfo.SkillLevel)
                                                {
                                                    _lblSkillLv[idx].text = $"{prevSkillInfo.SkillLevel} → {skillInfo.SkillLevel}";
                                                    if (!isChanged)
                                                    {
                                                        isChanged = true;
                                                    }
                                                }
                                                else if (skillInfo.SkillLevel == 1)
                                                {
                                                    _lblSkillLv[idx].text = $"{skillInfo.SkillLevel} ({InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp")})";
                                                }
                                                else if (skillInfo.SkillLevel == skillInfo.SkillMaxLevel)
                                                {
                                                    _lblSkillLv[idx].text = $"{skillInfo.SkillLevel} (MAX)";
                                                }
                                                else
                                                {
                                                    _lblSkillLv[idx].text = $"{skillInfo.SkillLevel} ({InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp")})";
                                                }

                                                _imgSkill[idx].gameObject.SetActive(true);
                                            }
                                            else
                                            {
                                                _imgSkill[idx].gameObject.SetActive(false);
                                            }
                                        }
                                        else
                                        {
                                            _imgSkill[idx].gameObject.SetActive(false);
                                        }
                                    }

                                    ++idx;
                                }
                            }


                            // Slots past the last filled index are hidden; for example, with 4
                            // slots and 3 order entries, slot 3 is hidden. If entries outnumber
                            // the slots, nothing is hidden here.
                            if (idx < _imgSkill.Length)
                            {
                                for (; idx < _imgSkill.Length; ++idx)
                                {
                                    _imgSkill[idx].gameObject.SetActive(false);
                                }
                            }

                            // The skill-up caption shows only if at least one slot's level rose.
                            if (_txtSkillUP != null)
                            {
                                _txtSkillUP.gameObject.SetActive(isChanged);
                            }
                        }
                        else // HERO_INFO.SKILL_ENCHANT_LIST가 ZERO인경우
                        {
                            // With no current enchant list, the skills from before the enchant are
                            // shown as they were, and the skill-up caption stays hidden.
                            if (oldSkillList != null && 0 < oldSkillList.Count)
                            {
                                int idx = 0;
                                foreach (KeyValuePair<int, int> dictIter in oldSkillList)
                                {
                                    if (idx < _imgSkill.Length && _imgSkill[idx] != null && _lblSkill[idx] != null && _lblSkillLv[idx] != null)
                                    {
                                        if (0 < dictIter.Key)
                                        {
                                            var skillInfo = Table<SkillInfoTableData>.GetProperty(dictIter.Key);
                                            if (skillInfo != null)
                                            {
                                                _imgSkill[idx].spriteName = skillInfo.SkillIcon;
                                                _lblSkill[idx].text = skillInfo.Name;


                                                // Level 1 shows only the level-up message and max
                                                // level shows (MAX); other levels get the plain
                                                // level only when the entry's value is 2, otherwise
                                                // the label keeps the text it had.
                                                if (skillInfo.SkillLevel == 1)
                                                {
                                                    _lblSkillLv[idx].text = $"{InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp")}";
                                                }
                                                else if (skillInfo.SkillLevel == skillInfo.SkillMaxLevel)
                                                {
                                                    _lblSkillLv[idx].text = $"{skillInfo.SkillLevel} (MAX)";
                                                }
                                                else
                                                {
                                                    if (dictIter.Value == 2)
                                                    {
                                                        _lblSkillLv[idx].text = $"{skillInfo.SkillLevel}";
                                                    }
                                                }



                                                _imgSkill[idx].gameObject.SetActive(true);
                                            }
                                            else
                                            {
                                                _imgSkill[idx].gameObject.SetActive(false);
                                            }
                                        }
                                        else
                                        {
                                            _imgSkill[idx].gameObject.SetActive(false);
                                        }
                                    }

                                    ++idx;
                                }

                                if (idx < _imgSkill.Length)
                                {
                                    for (; idx < _imgSkill.Length; ++idx)
                                    {
                                        _imgSkill[idx].gameObject.SetActive(false);
                                    }
                                }

                                if (_txtSkillUP != null)
                                {
                                    _txtSkillUP.gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                // Neither list has skills, so every assigned slot is hidden.
                                for (int i = 0; i < _imgSkill.Length; ++i)
                                {
                                    if (_imgSkill[i] != null)
                                    {
                                        _imgSkill[i].gameObject.SetActive(false);
                                    }
                                }

                                if (_txtSkillUP != null)
                                {
                                    _txtSkillUP.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    #region SKILL TOOLTIP
    /// <summary>
    /// The four handlers pass 1-based slot numbers to ShowToolTip.
    /// </summary>
    public void OnClickSkillToolTip1()
    {
        ShowToolTip(1);
    }

    public void OnClickSkillToolTip2()
    {
        ShowToolTip(2);
    }

    public void OnClickSkillToolTip3()
    {
        ShowToolTip(3);
    }

    public void OnClickSkillToolTip4()
    {
        ShowToolTip(4);
    }

    /// <summary>
    /// Shows a tooltip with the slot's skill name, description and reuse time, anchored at the slot
    /// icon's screen position. It needs a hero from UpdateInfo, the camera named UI Camera2, a
    /// non-null _skillInfos entry and an assigned icon for that slot; if any of these is missing,
    /// nothing appears.
    /// </summary>
    private void ShowToolTip(int skill)
    {
        string reuseStr = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime");
        string reuseTimeStr = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");
        if (_mainCamera == null)
        {
            _mainCamera = Array.Find(Camera.allCameras, (Camera cam) => cam.name == "UI Camera2");
        }

        if (_heroInfo != null && _mainCamera != null)
        {
            // Converts the 1-based slot number to an index into _skillInfos and _imgSkill.
            --skill;
            if (skill < _skillInfos.Count)
            {
                if (_skillInfos[skill] != null)
                {
                    if (skill < _imgSkill.Length && _imgSkill[skill] != null)
                    {
                        if (CommonUI.Instance != null)
                        {
                            // CoolTime is scaled by 0.01 before it is formatted into the reuse
                            // string; for example, a CoolTime of 1500 becomes 15.
                            CommonUI.Instance.ToolTip(_skillInfos[skill].Name, _skillInfos[skill].SkillDescription + "\n\n" + reuseTimeStr + "  " + string.Format(reuseStr, _skillInfos[skill].CoolTime * 0.01), _mainCamera.name,
                                _mainCamera.WorldToScreenPoint(_imgSkill[skill].transform.position));
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Replaces _skillInfos with the table data for each key of skill_enchant_list; when that list
    /// is empty, the earlier entries are left in place.
    /// </summary>
    void SetSkillList()
    {
        if (0 < _heroInfo.skill_enchant_list.Count)
        {
            _skillInfos.Clear();
            foreach (var skillIter in _heroInfo.skill_enchant_list)
            {
                _skillInfos.Add(Table<SkillInfoTableData>.GetProperty(skillIter.Key));
            }
        }
    }
    #endregion

    /// <summary>
    /// Animates the gauge one step at a time from the before step and experience to the current
    /// ones. A temporary HeroInfo's enchant step is advanced along the way so the stat labels show
    /// the stats at each step. Each step fills toward that step's EnchantNeedEXP or, on the final
    /// step, toward nowEnchantExp. Example: from step 3 with 40 exp to step 4 with 20 exp, with a
    /// need of 100 at both steps, the bar runs from 40% to 100% at +3, resets, then runs from 0% to
    /// 20% at +4.
    /// </summary>
    private IEnumerator EnchantLevelEffect(int heroTID, int heroLevel, int beforeEnchantStep, int beforeEnchantExp, int nowEnchantStep, int nowEnchantExp)
    {
        if (_lblEnchantPercent != null && _imgEnchantPointGuage != null)
        {
            float deltaTime = 0.0f;

            float realViewPercent = 0.0f;
            float realViewExp = 0.0f;

            int startViewExp = beforeEnchantExp;
            int endViewExp = 0;

            // Temporary HeroInfo carrying only table id, level and enchant, used to read Attack,
            // Defense, HP and the grade for each step.
            HeroInfo tmpHero = new HeroInfo();
            tmpHero.hero_table_id = heroTID;
            tmpHero.level = heroLevel;
            tmpHero.enchant = beforeEnchantStep;

            while (beforeEnchantStep <= nowEnchantStep)
            {
                _lblEnchantStep2.text = string.Format("+{0}", beforeEnchantStep);

                // Labels are refreshed at the top of each step, so the stats shown are those of
                // the step being filled; the percent is truncated, so 0.657 shows as 65%.
                _lblEnchantPercent.text = string.Format("{0}%", (int)(realViewPercent * 100f));
                _imgEnchantPointGuage.fillAmount = realViewPercent;


                _lblEnchantStep.text = string.Format("+{0}", tmpHero.enchant);
                _lblAttack.text = tmpHero.Attack.ToString("N0");
                _lblDefense.text = tmpHero.Defense.ToString("N0");
                _lblHP.text = tmpHero.HP.ToString("N0");

                // The need for the step comes from the table row whose grade matches the hero's
                // grade and whose step equals the step being animated.
                var currentEnchantStepInfo = Table<HeroEnchantLevelInfoTableData>.TableList.Find((data) => (data.HeroGrade == tmpHero.tableData.Grade && data.EnchantStep == beforeEnchantStep));

                if (currentEnchantStepInfo != null)
                {
                    if(beforeEnchantStep == nowEnchantStep)
                        endViewExp = nowEnchantExp;
                    else
                        endViewExp = currentEnchantStepInfo.EnchantNeedEXP;

                    // Mathf.Lerp clamps its factor at 1, and the factor grows by twice the frame
                    // time, so a step reaches its end value in about half a second. An end value
                    // of 0 skips the step without animation.
                    while (realViewExp < endViewExp)
                    {
                        realViewExp = Mathf.Lerp(startViewExp, endViewExp, deltaTime);
                        // The percent is measured against the step's full need, so a final step
                        // with 20 of 100 exp ends at 20%.
                        realViewPercent = realViewExp / currentEnchantStepInfo.EnchantNeedEXP;
                        _lblEnchantPercent.text = string.Format("{0}%", (int)(realViewPercent * 100f));
                        _imgEnchantPointGuage.fillAmount = realViewPercent;

                        deltaTime += Time.deltaTime * 2.0f;
                        yield return new WaitForEndOfFrame();
                    }

                    // Advancing the step also raises the temporary hero's enchant for the next
                    // pass's stat labels; the outer loop ends once the step passes nowEnchantStep.
                    tmpHero.enchant = ++beforeEnchantStep;

                    // Reaching step 10 with the previous step's bar filled switches to the MAX
                    // view: full gauge, (MAX) text and step-10 stats, after which the loop stops.
                    if (beforeEnchantStep == 10 && endViewExp >= currentEnchantStepInfo.EnchantNeedEXP)
                    {
                        _lblEnchantStep2.text = string.Format("+{0}", nowEnchantStep);

                        _lblEnchantPercent.text = "(MAX)";
                        _imgEnchantPointGuage.fillAmount = 1.0f;


                        _lblEnchantStep.text = string.Format("+{0}", tmpHero.enchant);
                        _lblAttack.text = tmpHero.Attack.ToString("N0");
                        _lblDefense.text = tmpHero.Defense.ToString("N0");
                        _lblHP.text = tmpHero.HP.ToString("N0");
                        break;
                    }
                    else
                    {
                        // Otherwise the next step starts from an empty bar at zero experience.
                        deltaTime = 0.0f;
                        realViewExp = 0.0f;
                        realViewPercent = 0.0f;
                        startViewExp = 0;
                        endViewExp = 0;
                    }
                }
            }

            tmpHero = null;
        }
    }
}
