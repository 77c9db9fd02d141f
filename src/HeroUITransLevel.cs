/*
 * Drives a four-stage screen that uses a material hero to raise the active hero's maximum level.
 * SetupStage maps stage 0 to material selection, 1 to confirmation with two 3D models, 2 to the
 * merge animation and 3 to the result. Stage changes started here go through
 * HeroUIStateTransLevel.SwitchStage. OnClickSlot picks the material, computes the level gain from
 * HeroTranscendenceTableData by material grade, caps it at TransLevelMax and reads the gold price.
 * These values are kept in _transLevelBefore, _transLevelAfter and _transPrice, which the gold
 * check, the result labels and the success handler read later. _materialCard is set in OnClickSlot
 * and cleared in ShowStage1, so stage 1 and the begin and doing handlers need a slot to have been
 * picked first.
 */
using UnityEngine;

public class HeroUITransLevel : MonoBehaviour 
{
    /// <summary>
    /// Indexes into _heroCardObjs, _heroObjModels and _heroSlotTitles: 0 is the hero being raised
    /// and 1 is the material.
    /// </summary>
    const int BASE_CARD = 0;
    const int MATERIAL_CARD = 1;
    /// <summary>
    /// Size of the lazily built slot title array, one per position.
    /// </summary>
    const int MaxHeroSlot = 2;

    public static HeroUITransLevel Instance;

    /// <summary>
    /// Read from HeroUIManager on each access. It caps _transLevelAfter and decides where
    /// OnClickHeroTransSuccess goes.
    /// </summary>
    int TransLevelMax
    {
        get
        {
            return HeroUIManager.Instance.MaxTransLevel;
        }
    }

    /// <summary>
    /// List card currently chosen as the material. It is null until OnClickSlot runs and is cleared
    /// again in ShowStage1.
    /// </summary>
    HeroUISlotHero _materialCard;

    public HeroUISlotHero[] _heroCardObjs;

    public UIButton _buttonHeroUP;
    public UILabel _lblTransUpLevel;
    public UILabel _lblTransMaxLevel;
    public UILabel _lblTransPrice;
    public UILabel _lblTransPrice2;

    public GameObject _heroSlotTitlePrefab;
    public GameObject[] _heroSlotTitlePositions;
    /// <summary>
    /// Built on the first UpdateHeroSlotTitle call that has a positive id and level.
    /// </summary>
    HeroBG_Slot[] _heroSlotTitles;

    public UIButton _buttonHeroUP2;

    //Hero Models.
    //0 : Base
    //1 : Material
    GameObject[] _heroObjModels = new GameObject[2];


    UITweener _eventDelegate;


    public UILabel _lblLevelBefore;
    public UILabel _lblLevelAfter;

    public UILabel _txtBaseHero;
    public UILabel _txtMaterialHero;
    public UILabel _txtExplain;
    public UILabel _txtTransRate;
    public UILabel _txtTransUpLevel;
    public UILabel _txtTransMaximumLevel;
    public UILabel _txtBtnTransLevel;
    public UILabel _txtTransExplain;
    public UILabel _txtBaseHero2;
    public UILabel _txtMaterialHero2;
    public UILabel _txtBtnCancle;
    public UILabel _txtBtnTransLevel2;
    public UILabel _txtTransSuccess;
    public UILabel _txtIncreaseMaxLevel;
    public UILabel _txtOK;

    /// <summary>
    /// Filled by OnClickSlot and shown on the stage 4 labels.
    /// </summary>
    int _transLevelBefore;
    int _transLevelAfter;
    /// <summary>
    /// Gold cost compared with the user's gold in OnClickHeroTransLevelBegin.
    /// </summary>
    int _transPrice;

    void Awake()
    {
        // A second copy destroys its own GameObject, and Instance keeps the first one.
        if (Instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    void Start()
    {
        Localization();
    }


    /// <summary>
    /// Some ids fill two labels at once. Text is assigned only when every label in the pair exists
    /// and the lookup is not empty.
    /// </summary>
    void Localization()
    {
        string str = string.Empty;

        str = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtBaseHero");
        if (_txtBaseHero != null && _txtBaseHero2 != null && !string.IsNullOrEmpty(str)) {
            _txtBaseHero.text = _txtBaseHero2.text = str;
        }
        str = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtMaterialHero");
        if (_txtMaterialHero != null && _txtMaterialHero2 != null && !string.IsNullOrEmpty(str)) {
            _txtMaterialHero.text = _txtMaterialHero2.text = str;
        }
        str = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtExplain");
        if (_txtExplain != null && !string.IsNullOrEmpty(str)) {
            _txtExplain.text = str;
        }
        str = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtTransRate");
        if (_txtTransRate != null && !string.IsNullOrEmpty(str)) {
            _txtTransRate.text = str;
        }
        str = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtTransUpLevel");
        if (_txtTransUpLevel != null && !string.IsNullOrEmpty(str)) {
            _txtTransUpLevel.text = str;
        }
        str = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtTransMaximumLevel");
        if (_txtTransMaximumLevel != null && !string.IsNullOrEmpty(str)) {
            _txtTransMaximumLevel.text = str;
        }
        str = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtBtnTransLevel");
        if (_txtBtnTransLevel != null && _txtBtnTransLevel2 != null && !string.IsNullOrEmpty(str)) {
            _txtBtnTransLevel.text = _txtBtnTransLevel2.text = str;
        }
        str = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtBtnCancle");
        if (_txtBtnCancle != null && !string.IsNullOrEmpty(str)) {
            _txtBtnCancle.text = str;
        }
        str = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtTransExplain");
        if (_txtTransExplain != null && !string.IsNullOrEmpty(str)) {
            _txtTransExplain.text = str;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Values outside 0-3 are ignored.
    /// </summary>
    public void SetupStage(short stageNum)
    {
        if (stageNum == 0)
        {//재료 영웅 선택 화면
            // The share list is shown and its UI rebuilt before ShowStage1 clears the material
            // selection.
            HeroUIShareList.Instance.Show();
            HeroUIShareList.Instance._ui.Setup();
            if (TopInfoUI.Instance != null)
            {
                // When the top bar is already in this stage's state it is just shown. Otherwise
                // ChangeState switches it.
                if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUITransLevel)
                {
                    TopInfoUI.Instance.Show();
                }
                else
                {
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITransLevel);
                }
            }

            ShowStage1();
        }
        else if (stageNum == 1)
        {//초월 확인
            if (HeroUIShareList.Instance != null)
            {
                // The hero list is hidden while the two models are shown.
                HeroUIShareList.Instance.Hide();
            }
            if (TopInfoUI.Instance != null)
            {
                if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUITransLevel1)
                {
                    TopInfoUI.Instance.Show();
                }
                else
                {
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITransLevel1);
                }
            }
            ShowStage2();
        }
        else if (stageNum == 2)
        {//강화 애니메이션
            // The top bar is hidden for the animation and is not restored in stage 3.
            TopInfoUI.Instance.Hide();
            ShowStage3();
        }
        else if (stageNum == 3)
        {//강화 결과
            // Stage 4 shows the before and after levels stored by OnClickSlot.
            ShowStage4();
        }
        else { }
    }

    void ShowStage1()
    {
        // Nothing changes without ActiveHero. With one, the base card shows it, the material card
        // and selection are cleared, and the begin button stays disabled until OnClickSlot runs.
        if (_heroCardObjs != null)
        {
            if( HeroInven.Instance.ActiveHero != null)
            {
                HeroUIModelManager.Instance.SwitchBackEffect(false);

                //Set CashCard.
                _heroCardObjs[BASE_CARD].Setup(HeroInven.Instance.ActiveHero);
                _heroCardObjs[BASE_CARD].ChangeState(HeroUIConst.StateTypeCard.kActive);
                _heroCardObjs[MATERIAL_CARD].ChangeState(HeroUIConst.StateTypeCard.kNoTeamCard);
                _materialCard = null;
                _buttonHeroUP.isEnabled = false;

                if (_lblTransUpLevel != null && _lblTransMaxLevel != null && _lblTransPrice != null)
                {
                    // Labels reset to a gain of 0, the current max level and a price of 0.
                    _lblTransUpLevel.text = "0";
                    _lblTransMaxLevel.text = HeroInven.Instance.ActiveHero.MaxLevel.ToString();
                    _lblTransPrice.text = "0";
                }
            }
        }
    }

    void ShowStage2()
    {
        if (HeroUIModelManager.Instance != null)
        {
            // Loads the base model as ModelType.Hero and the material as HeroAddition, placed at x
            // -370 and x 370.
            HeroUIModelManager.Instance.SwitchBackEffect(true);
            HeroUIModelManager.Instance.Show(HeroUIConst.ModelType.HeroAddition);

            if (_heroObjModels != null)
            {
                HeroInfo baseHero = HeroInven.Instance.ActiveHero;
                // Reads the hero from the card picked in OnClickSlot.
                HeroInfo materialHero = _materialCard._heroData;

                //Active Hero Model.
                _heroObjModels[BASE_CARD] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.Hero, baseHero.tableData);
                _heroObjModels[MATERIAL_CARD] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.HeroAddition, materialHero.tableData);
                UpdateHeroSlotTitle(baseHero.hero_table_id, baseHero.level, BASE_CARD);
                UpdateHeroSlotTitle(materialHero.hero_table_id, materialHero.level, MATERIAL_CARD);

                if(_heroObjModels[0] != null)
                {
                    _heroObjModels[BASE_CARD].transform.parent.localPosition = new Vector3(-370f,-170f, 0f);
                    _heroObjModels[BASE_CARD].transform.parent.localScale = new Vector3(200f, 200f, 200f);
                    _heroObjModels[BASE_CARD].transform.parent.localRotation = new Quaternion(0f, 180f, 0f, 0f);
                    // The area effect is turned on only for a model that was actually returned.
                    HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
                }
                else { }

                if (_heroObjModels[1] != null)
                {
                    _heroObjModels[MATERIAL_CARD].transform.parent.localPosition = new Vector3(370f,-170f, 0f);
                    _heroObjModels[MATERIAL_CARD].transform.parent.localScale = new Vector3(200f, 200f, 200f);
                    _heroObjModels[MATERIAL_CARD].transform.parent.localRotation = new Quaternion(0f, 180f, 0f, 0f);
                    HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.HeroAddition, true);
                }
                else { }
            }

            // Re-enables the button that OnClickHeroTransLevelDoing disabled, so a new attempt can
            // be sent.
            if(_buttonHeroUP2 != null && !_buttonHeroUP2.isEnabled)
            {
                _buttonHeroUP2.isEnabled = true;
            }
        }
    }

    void ShowStage3()
    {
        // Hides the material model and its area effect, then plays model animation 0.
        HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.HeroAddition, false);
        HeroUIModelManager.Instance.TurnOnEffect(HeroUIModelManager.EffectEnum.kRight, HeroUIModelManager.EffectEnum.kRed);

        _heroObjModels[MATERIAL_CARD].gameObject.SetActive(false);
        // NGUI's EventDelegate resolves the method by name, so renaming OnTweenFinishedHandler
        // would stop this callback from being found.
        EventDelegate eventDelegate = new EventDelegate(this, "OnTweenFinishedHandler");

        HeroUIModelManager.Instance.PlayModelAnimation(0, eventDelegate);
    }

    void ShowStage4()
    {
        if (_lblLevelBefore != null && _lblLevelAfter != null)
        {
            // Values come from the last OnClickSlot, not from the server reply.
            _lblLevelBefore.text = _transLevelBefore.ToString();
            _lblLevelAfter.text = _transLevelAfter.ToString();
        }

        HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
        // Moves the remaining base model to the centre for the result view.
        _heroObjModels[0].transform.parent.localPosition = new Vector3(0f, -180f, 0f);
        HeroUIModelManager.Instance.TurnOnEffect(HeroUIModelManager.EffectEnum.kLeft, HeroUIModelManager.EffectEnum.kYellow);

        if (_heroObjModels[0] != null)
        {
            UICharacter character = _heroObjModels[0].GetComponent<UICharacter>();

            if (character != null)
            {
                // Falls back to "touch" when PlayAnimation reports that "stand1" did not play.
                if (character.PlayAnimation("stand1") == false)
                {
                    character.PlayAnimation("touch");
                }
            }
        }
    }

    public void OnTweenFinishedHandler()
    {
        // Called when animation 0 ends. It destroys the material model, turns the effects off and
        // clears its slot, so stage 3 shows only the base model.
        if (_eventDelegate != null)
        {
            GameObject.Destroy(_eventDelegate);
        }

        HeroUIModelManager.Instance.DestroyModel(_heroObjModels[1]);
        HeroUIModelManager.Instance.TurnOffEffect();
        _heroObjModels[1] = null;
        // Moves to the result stage.
        HeroUIStateTransLevel.Instance.SwitchStage(3);
    }

    public void OnClickSlot(HeroUISlotHero selectCard)
    {
        if (_heroCardObjs != null)
        {
            // Selecting a null card changes nothing.
            if (selectCard != null)
            {
                //Set CashCard.
                _heroCardObjs[MATERIAL_CARD].Setup(selectCard._heroData);
                _heroCardObjs[MATERIAL_CARD].ChangeState(HeroUIConst.StateTypeCard.kActive);

                //Slot UI Setting.
                if (_materialCard != null)
                {
                    // Returns the previous pick to normal, so only one list card is marked as
                    // selected.
                    _materialCard.ChangeState(HeroUIConst.StateTypeCard.kNormal);
                }
                selectCard.ChangeState(HeroUIConst.StateTypeCard.kSelect);

                //Hero Trans Level UI Setting.
                HeroInfo activeHero = HeroInven.Instance.ActiveHero;
                _materialCard = selectCard;
                // The begin button is enabled here, before any price or gain is known.
                _buttonHeroUP.isEnabled = true;

                if (activeHero != null 
                    && _materialCard != null 
                    && _lblTransUpLevel != null 
                    && _lblTransMaxLevel != null 
                    && _lblTransPrice != null
                    && _lblTransPrice2 != null)
                {
                    int heroUpLevel = 0;
                    HeroTranscendenceTableData transTableData = Table<HeroTranscendenceTableData>.GetProperty(activeHero.hero_table_id);
                    int heroGrad = _materialCard._heroData.tableData.Grade;

                    // Only grade 6 and 7 materials add levels, and any other grade gives a gain of
                    // 0. A material matching the Same… id uses the table's own column, and any
                    // other hero of that grade uses Other….
                    if (transTableData != null && 0 < heroGrad)
                    {
                        if (heroGrad == 6)
                        {
                            if (transTableData.SameGrade6HeroID == _materialCard._heroData.hero_table_id)
                            {
                                heroUpLevel = transTableData.MaxLevelUp_2;
                            }
                            else
                            {
                                heroUpLevel = transTableData.OtherGrade6MaxLevelUp;
                            }
                        }
                        else if (heroGrad == 7)
                        { 
                            if (transTableData.SameGrade7HeroID == _materialCard._heroData.hero_table_id)
                            {
                                heroUpLevel = transTableData.MaxLevelUp_1;
                            }
                            else
                            {
                                heroUpLevel = transTableData.OtherGrade7MaxLevelUp;
                            }
                        }
                    }

                    _transLevelBefore = activeHero.MaxLevel;
                    // Example: a max level of 60 and a gain of 10 give 70. If TransLevelMax is 65,
                    // the result is capped at 65 and the gain shown becomes +5.
                    _transLevelAfter = _transLevelBefore + heroUpLevel;

                    if (TransLevelMax < _transLevelAfter)
                    {
                        _transLevelAfter = TransLevelMax;
                        heroUpLevel = _transLevelAfter - _transLevelBefore;
                    }

                    _lblTransUpLevel.text = string.Format("+{0}", heroUpLevel);
                    _lblTransMaxLevel.text = string.Format("{0} → {1}", _transLevelBefore, _transLevelAfter);

                    // The price row is keyed by the active hero's grade and current level. With no
                    // row, _transPrice and both price labels keep their previous values.
                    HeroTranscendencePriceTableData transPriceTableData = HeroTranscendencePriceTable.GetProperty(activeHero.tableData.Grade, activeHero.level);
                    if(transPriceTableData != null)
                    {
                        _transPrice = transPriceTableData.ItemCount;
                        // "N0" adds digit grouping, so 12500 shows as "12,500" in an English
                        // culture.
                        _lblTransPrice2.text = _lblTransPrice.text = _transPrice.ToString("N0");
                    }
                }
            }
        }
    }

    //Gold Buy.
    public void BuyGold()
    {
        // Called by name from the not-enough-gold message box. It opens the shop's gold purchase
        // when ShopUI exists.
        if (ShopUI.Instance != null)
        {
            ShopUI.Instance.OnClickTopGoldButton();
        }
    }

    //of ok.
    public void OnClickHeroTransLevelBegin()
    {
        // Requires a material whose uid differs from the active hero's. Otherwise the click does
        // nothing.
        if (HeroInven.Instance.ActiveHero != null
            &&  _materialCard._heroData != null
            && HeroInven.Instance.ActiveHero.uid != _materialCard._heroData.uid
            && HeroUIStateTransLevel.Instance != null)
        {
            // When UserInfo is missing, the gold check is skipped and the flow goes straight to
            // stage 1.
            if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < _transPrice)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevel_NeedGold"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
            }
            else
            {
                // Enough gold moves on to the confirmation stage.
                HeroUIStateTransLevel.Instance.SwitchStage(1);
            }
        }
        else { }
    }

    //of cancle stage 0.
    public void OnClickCancle()
    {
        // Hides the models before returning to material selection.
        HeroUIModelManager.Instance.Hide();
        HeroUIStateTransLevel.Instance.SwitchStage(0);
    }

    //of ok.
    public void OnClickHeroTrnasFinalAsk()
    {
        // On confirmation, the message box calls OnClickHeroTransLevelDoing by name.
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("OnClickHeroTrnasFinalAsk"), gameObject, "OnClickHeroTransLevelDoing", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
    }

    public void OnClickHeroTransLevelDoing()
    {
        if (_buttonHeroUP2 != null)
        {
            // Disabled so the request is not sent twice. ShowStage2 enables it again.
            _buttonHeroUP2.isEnabled = false;
        }

        // Sends the uids of the base card's hero and of the chosen material.
        HeroUIStateTransLevel.Instance.Send_C2S_Hero_TransLevel(_heroCardObjs[BASE_CARD]._heroData.uid, _materialCard._heroData.uid);
    }

    public void OnClickHeroTransSuccess()
    {
        // Once the cap is reached, the whole screen is closed through the state's OnClickCancle.
        // Below the cap, it returns to stage 0 so another material can be used.
        if (TransLevelMax <= _transLevelAfter)
        {
            HeroUIStateTransLevel.Instance.OnClickCancle();
        }
        else
        {
            OnClickCancle();
        }
    }

    void UpdateHeroSlotTitle(int id, int level, int member)
    {
        // A positive id and level fill the title for member 0 (base) or 1 (material). Any other
        // value empties that title.
        if (0 < id && 0 < level)
        {
            if (_heroSlotTitles == null)
            {
                if (_heroSlotTitlePrefab != null && _heroSlotTitlePositions != null)
                {
                    GameObject obj = null;
                    // Titles are created once, one per non-null position. If the prefab or the
                    // positions are missing, nothing is created and a later call tries again.
                    _heroSlotTitles = new HeroBG_Slot[MaxHeroSlot];

                    for (int i = 0; i < MaxHeroSlot; ++i)
                    {
                        if (_heroSlotTitlePositions[i] != null)
                        {
                            obj = NGUITools.AddChild(_heroSlotTitlePositions[i], _heroSlotTitlePrefab);
                            if (obj != null)
                            {
                                _heroSlotTitles[i] = obj.GetComponent<HeroBG_Slot>();
                            }
                        }
                    }
                }
                else { return; }
            }

            if (_heroSlotTitles[member] != null && 0 <= member && member < MaxHeroSlot)
            {
                // Shows the hero id and level on the title for this member.
                _heroSlotTitles[member].SetHeroSlot(id, level);
            }
        }
        else
        {
            if (_heroSlotTitles[member] != null && 0 <= member && member < MaxHeroSlot)
            {
                // Clears the title for this member.
                _heroSlotTitles[member].EmptyHeroSlot();
            }
            else { return; }
        }
    }
}
