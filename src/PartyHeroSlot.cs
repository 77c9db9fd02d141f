/*
 * Shows one party hero's battle status in an NGUI slot and runs its swap cooldown. SetHero binds a
 * HeroCharacter and fills in the icon, enchant, attribute, grade stars, experience and HP once.
 * Update then polls that hero every frame. It rewrites only values that changed, marks the slot
 * dead, and counts the cooldown down. ScaleUp, ScaleDown and SetCoolTime share the _isSelected and
 * _curCoolTime state with Update. The countdown is frozen while the slot is selected, and a
 * deselected or matching slot restarts it at _changeCoolTime. Clicks are routed by battle type to
 * the active battle UI.
 */
using UnityEngine;

public class PartyHeroSlot : MonoBehaviour
{
    /// <summary>
    /// 영웅 아이콘
    /// </summary>
    public UISprite _iconSprite;
    /// <summary>
    /// 쿨타임 게이지
    /// </summary>
    public UISprite _coolTimeSprite;
    /// <summary>
    /// 쿨타임 텍스트
    /// </summary>
    public UILabel _coolTimeLabel;
    /// <summary>
    /// 체력 게이지
    /// </summary>
    public UISprite _spriteHp;
    /// <summary>
    /// 경험치 게이지
    /// </summary>
    public UISprite _spriteExp;
    /// <summary>
    /// 레벨
    /// </summary>
    public UILabel _label_Level;
    /// <summary>
    /// 경험치
    /// </summary>
    public UILabel _label_Exp;
    /// <summary>
    /// 이름
    /// </summary>
    public UILabel _label_Name;
    /// <summary>
    /// 하이라이트효과
    /// </summary>
    public GameObject _highlightEffect;
    /// <summary>
    /// 강화값 텍스트
    /// </summary>
    public UILabel _lblEnchant;
    /// <summary>
    /// 속성 아이콘
    /// </summary>
    public UISprite _imgAttribute;
    /// <summary>
    /// 속성 아이콘 뒤 배경
    /// </summary>
    public UISprite _imgAttributeBack;
    /// <summary>
    /// 영웅 등급 테이블
    /// </summary>
    public UITable _heroGradeTable;
    /// <summary>
    /// 영웅 등급
    /// </summary>
    public UISprite[] _imgHeroGrade;
    /// <summary>
    /// 환생레벨에 따른 수치 방어권.
    /// </summary>
    public UISprite _spriteTransLevelGuard;
    /// <summary>
    /// 버프 슬롯
    /// </summary>
    public GameObject _buff_Slot;

    /// <summary>
    /// 영웅
    /// </summary>
    HeroCharacter _hero;
    /// <summary>
    /// 영웅 인덱스
    /// </summary>
    int _heroIdx = -1;

    /// <summary>
    /// 사망여부
    /// </summary>
    bool _isDead = false;
    /// <summary>
    /// 선택여부
    /// </summary>
    bool _isSelected = false;

    /// <summary>
    /// 영웅 교체 쿨타임
    /// </summary>
    float _changeCoolTime = 0.0f;
    /// <summary>
    /// 현재 쿨타임
    /// </summary>
    float _curCoolTime = 0.0f;

    /// <summary>
    /// Last experience value written to the labels; Update recomputes the percentage only when the
    /// hero's exp differs from it.
    /// </summary>
    int _showExp = 0;
    /// <summary>
    /// Last level written to the level label; SetHero resets it to 0 so the next Update rewrites
    /// the label whenever the hero's level is not 0.
    /// </summary>
    int _showLevel = 0;
    float _exp_f = 0.0f;

    /// <summary>
    /// Tracks whether the HP bar is currently red, so Update assigns the color only when the ratio
    /// crosses 20%, not every frame.
    /// </summary>
    bool _ishpColorRed = false;

    /// <summary>
    /// Hero Idx
    /// </summary>
    public int HeroIdx
    {
        // Stays -1 until SetHero is called; SetCoolTime compares its argument against this value.
        get { return _heroIdx; }
    }
    /// <summary>
    /// Show Level
    /// </summary>
    public int ShowLevel
    {
        get { return _showLevel; }
    }
    /// <summary>
    /// 영웅 데이터 설정
    /// </summary>
    /// <param name="hero"></param>
    /// <param name="idx"></param>
    public void SetHero(HeroCharacter hero, int idx)
    {
        _hero = hero;
        _heroIdx = idx;

        // Initial HP fill is the plain ratio, e.g. 450 of 600 gives 0.75; Update clamps it at 0
        // afterwards.
        _spriteHp.fillAmount = (float)_hero._hp / (float)_hero._maxHp;

        _iconSprite.spriteName = _hero.Data.IconID;

        _isDead = false;
        _isSelected = false;

        SetButtonDisableColor(Color.white);
        SetButtonEnable(true);

        // Swap cooldown in seconds, since Update subtracts Time.deltaTime from it. Both table
        // values are divided by 100 and the VIP reduction is subtracted, e.g. 3000 and 500 give 30
        // - 5 = 25 seconds.
        _changeCoolTime = _hero.Data.ChangeCoolTime / 100f - (UserInfo.Instance.GetVipTableData().HeroChangeTime / 100f);
        _curCoolTime = 0.0f;

        SetCoolTimeEnable(false);

        // Level 0 forces Update to refresh the level label. The shown exp is taken from the hero,
        // so Update does not redo the percentage computed further down until exp changes.
        _showLevel = 0;
        _showExp = _hero._heroInfo.exp;

        // 강화 표시
        if (_lblEnchant != null)
        {
            // The enchant label's parent object is shown or hidden as a whole, so the badge
            // disappears when there is no enchant.
            if (hero._enchant > 0)
            {
                _lblEnchant.transform.parent.gameObject.SetActive(true);
                _lblEnchant.text = string.Format("+{0}", hero._enchant.Get());
            }
            else
            {
                _lblEnchant.transform.parent.gameObject.SetActive(false);
            }
        }

        // 속성 표시
        if (_imgAttribute != null && _imgAttributeBack != null)
        {
            // Falls back to the default icon and the grade-0 background both when the hero has no
            // attribute and when the attribute id has no table row.
            if (hero._attributeID > 0)
            {
                AttributeTableData attrData = AttributeTableData.GetProperty(hero._attributeID);
                if (attrData != null)
                {
                    _imgAttribute.spriteName = attrData.IconID;
                    _imgAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(attrData.AttackAttributeGrade);
                }
                else
                {
                    _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                    _imgAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
                }
            }
            else
            {
                _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                _imgAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
            }
        }

        // 영웅 성급
        if (_imgHeroGrade != null)
        {
            // Star i is shown when the grade exceeds i, so grade 3 with five sprites shows the
            // first three and hides the rest.
            for (int i = 0; i < _imgHeroGrade.Length; ++i)
            {
                _imgHeroGrade[i].gameObject.SetActive(hero.Data.Grade > i);
            }
        }
        // Asks the table to lay its children out again, because star visibility may have changed.
        _heroGradeTable.repositionNow = true;

        if (_spriteExp != null)
        {
            // Below max level the bar shows progress toward the next level, using the requirement
            // for this grade at index Grade - 1. For example, 150 of 600 gives 0.25 and "25%". At
            // max level it shows MAX and a full bar.
            if (_hero._level < _hero.MaxLevel)
            {
                _exp_f = (float)_showExp / (float)_hero._heroInfo._nextLevelData.LevelUpExp[_hero.Data.Grade - 1];
                _label_Exp.text = string.Format("{0}%", (int)(_exp_f * 100));
                _spriteExp.fillAmount = _exp_f;
            }
            else
            {
                _label_Exp.text = "MAX";
                _spriteExp.fillAmount = 1f;
            }
        }

        if (_spriteTransLevelGuard != null)
        {
            if (0 < hero._transLevel)
            {
                _spriteTransLevelGuard.gameObject.SetActive(true);
            }
            else
            {
                _spriteTransLevelGuard.gameObject.SetActive(false);
            }
        }

        // Resets the HP color state, so a bar left red by a previous hero starts white.
        _ishpColorRed = false;
        _spriteHp.color = Color.white;
    }

    // Use this for initialization
    void Start()
    {
        Localization();
    }
	void Localization()
	{
		
		// The cooldown label starts with the localized healing text when the key resolves; Update
		// later overwrites it with the countdown number.
		string string_Healing = InGameMessageTable.GetPropertyFromLanguage("txtPvpArenaPartyHealing");
		if(_coolTimeLabel != null && !string.IsNullOrEmpty(string_Healing))
			_coolTimeLabel.text = string_Healing;

		// The name label is filled with the user's nickname from UserInfo.
		if(_label_Name != null)
			_label_Name.text = UserInfo.Instance.UserInfoData.nickname;

	}

    /// <summary>
    /// 영웅 데이터 갱신
    /// </summary>
    void Update()
    {
        // Nothing updates until SetHero binds a hero, and nothing updates after the slot is marked
        // dead; only SetHero clears the dead flag again.
        if (_hero && !_isDead)
        {
            // The ratio is clamped at 0 below, so overkill damage cannot drive the fill negative.
            float f = (float)_hero._hp / (float)_hero._maxHp;
            if (f < 0.0f)
            {
                f = 0.0f;
            }

            // 체력 설정
            _spriteHp.fillAmount = f;

            // 체력 20% 이하면 빨강
            if (f < 0.2f)
            {
                if (!_ishpColorRed)
                {
                    _ishpColorRed = true;
                    _spriteHp.color = Color.red;
                }
            }
            else // 체력 20% 이상이면 색하얀색
            {
                if (_ishpColorRed)
                {
                    _ishpColorRed = false;
                    _spriteHp.color = Color.white;
                }
            }
            
            // 레벨 설정
            if (_hero._heroInfo.level != _showLevel)
            {
                // The label is only rewritten when the level differs from the last shown value.
                _showLevel = _hero._heroInfo.level;
                _label_Level.text = string.Format("{0}", _showLevel);
            }

            // 경혐치 설정
            if (_hero._level < _hero.MaxLevel)
            {
                // The percentage is recomputed only when exp changes. At max level the same change
                // check just keeps MAX and a full bar.
                if(_hero._heroInfo.exp != _showExp)
                {
                    _showExp = _hero._heroInfo.exp;
                    _exp_f = (float)_showExp / (float)_hero._heroInfo._nextLevelData.LevelUpExp[_hero.Data.Grade - 1];
                    _label_Exp.text = string.Format("{0}%", (int)(_exp_f * 100));
                    _spriteExp.fillAmount = _exp_f;
                }
            }
            else
            {
                if(_hero._heroInfo.exp != _showExp)
                {
                    _showExp = _hero._heroInfo.exp;
                    _label_Exp.text = "MAX";
                    _spriteExp.fillAmount = 1f;
                }
            }
                
            // 죽음 처리
            if (_hero.IsDead && f <= 0)
            {
                // Death needs both the hero's flag and an empty bar. Once set, this whole block
                // stops running, so the button stays disabled in gray and the pending cooldown is
                // dropped.
                _isDead = true;

                SetButtonDisableColor(Color.gray);
                SetButtonEnable(false);

                _curCoolTime = 0f;
            }

            // 쿨타임 갱신
            if (_curCoolTime > 0.0f && !_isSelected)
            {
                // The countdown only advances while a BattleManager exists and is not paused, and
                // never while this slot is selected.
                if (BattleManager.Instance && !BattleManager.Instance.IsPause())
                {
                    _curCoolTime -= Time.deltaTime;
                }

                // Clamping to exactly 0 lets the equality check below fire, which hides the
                // overlay and re-enables the button.
                if (_curCoolTime < 0.0f)
                {
                    _curCoolTime = 0.0f;
                }

                if (_curCoolTime == 0)
                {
                    SetCoolTimeEnable(false);
                    SetButtonEnable(true);
                }
                else
                {
                    // Fill shows the remaining fraction, e.g. 12.5 of 25 seconds gives 0.5.
                    _coolTimeSprite.fillAmount = _curCoolTime / _changeCoolTime;
                }
                // The label truncates and adds 1, so 2.3 seconds shows 3 and 0.1 shows 1.
                _coolTimeLabel.text = ((int)_curCoolTime + 1).ToString();
            }
        }
    }

    /// <summary>
    /// 쿨타임 처리 상태 설정
    /// </summary>
    /// <param name="flag"></param>
    private void SetCoolTimeEnable(bool flag)
    {
        _coolTimeSprite.gameObject.SetActive(flag);
        _coolTimeLabel.gameObject.SetActive(flag);
    }

    /// <summary>
    /// 버튼 비활성화 색상 설정
    /// </summary>
    /// <param name="disableColor"></param>
    private void SetButtonDisableColor(Color disableColor)
    {
        // Does nothing when the slot has no UIButton component.
        UIButton btn = gameObject.GetComponent<UIButton>();
        if (btn != null)
        {
            btn.disabledColor = disableColor;
        }
    }

    /// <summary>
    /// 버튼 활성화 여부 설정
    /// </summary>
    /// <param name="flag"></param>
    private void SetButtonEnable(bool flag)
    {
        UIButton btn = gameObject.GetComponent<UIButton>();
        if (btn != null)
        {
            btn.isEnabled = flag;
        }
    }

    /// <summary>
    /// 영웅 클릭시 처리 ( 슬롯번호는 1부터 3까지다. ) 0 이면 없는 놈.
    /// </summary>
	public void OnHeroSlotClick()
    {
        int slotNum = 0;
        // The slot number comes from the object name with the prefix removed. PartyHeroSlot2 gives
        // 2, then 1 after the decrement. An unparsable name leaves 0 and yields -1.
        int.TryParse(gameObject.name.Replace("PartyHeroSlot", string.Empty), out slotNum);
        slotNum = slotNum - 1;

        // Quest and tower modes, and town battles, pass the zero-based slot number; the PvP arena
        // passes only the hero index. Other battle types do nothing.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest
            || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            AdvQuestUI.Instance.ChangeHeroSlot(_heroIdx, slotNum);
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
        {
            TownBattleUI.Instance.ChangeHeroSlot(_heroIdx, slotNum);
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
        {
            PvpArenaBattleUI.Instance.ChangeHeroSlot(_heroIdx);
        }
    }

    /// <summary>
    /// 선택 처리
    /// </summary>
    public void ScaleUp()
    {
        // Only highlights the slot and marks it selected. Selection freezes the countdown in
        // Update and makes ScaleDown start a new one.
        _highlightEffect.SetActive(true);

        _isSelected = true;
    }

    /// <summary>
    /// 스케일 초기화
    /// </summary>
    public void ScaleNomal()
    {
        // Restores full scale and, like ScaleUp, marks the slot selected and highlighted.
        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        _highlightEffect.SetActive(true);

        _isSelected = true;
    }

    /// <summary>
    /// 하이라이트 이펙트 끄기
    /// </summary>
    public void HideEffect()
    {
        _highlightEffect.SetActive(false);
    }

    /// <summary>
    /// 선택 해제
    /// </summary>
    public void ScaleDown()
    {
        // A slot that was selected starts a full cooldown with its button disabled and a dark
        // overlay at 0.8 scale. An unselected slot only loses its highlight and shrinks to 0.8.
        if(_isSelected)
        {
            SetButtonDisableColor(Color.white);
            _curCoolTime = _changeCoolTime;
            SetCoolTimeEnable(true);
            SetButtonEnable(false);

            _coolTimeSprite.color = new Color(0f, 0f, 0f, 0.7f);
            _coolTimeSprite.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        }

        _highlightEffect.SetActive(false);
        gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        _isSelected = false;
    }

    /// <summary>
    /// 쿨타임 처리 설정
    /// </summary>
    /// <param name="idx"></param>
    public void SetCoolTime(int idx)
    {
        // Only the slot whose hero index matches starts the cooldown. Every slot receiving the
        // call loses its highlight and selection, which also lets its countdown run.
        if(idx == _heroIdx)
        {
            SetButtonDisableColor(Color.white);
            _curCoolTime = _changeCoolTime;
            SetCoolTimeEnable(true);
            SetButtonEnable(false);

            _coolTimeSprite.color = new Color(0f, 0f, 0f, 0.7f);
        }

        _highlightEffect.SetActive(false);
        _isSelected = false;
    }

    /// <summary>
    /// 대기 쿨타임 여부 확인
    /// </summary>
    /// <returns></returns>
    public bool IsWaitCoolTime()
    {
        // True while any cooldown time remains; Update clamps the value to 0 once it runs out.
        return (_curCoolTime > 0.0f) ? true : false;
    }
}
