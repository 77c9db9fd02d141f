/*
 * Runs the hero management screen. It shows a horizontally scrolling list of heroes, the selected
 * hero's model, equipment, stats and skills, and a vertically scrolling equipment inventory. Two
 * criteria objects hold the filter, the sort order, the selected hero, the open panel and any
 * popups to reopen. Toggles and buttons change those criteria and then call the rebuild methods
 * UpdateHeroList, UpdateHeroEquip, RefreshHeroDisplay and UpdateItemList. Show starts DisplayUI,
 * which restores the saved toggles, waits until UpdateHeroList sets _isUpdateUI, then opens the
 * saved panel. From then on Update recycles a fixed pool of card objects as the scroll cameras
 * move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HeroManageUI : ManagementBase
{
    /// <summary>
    /// Codes that ClientError turns into messages. Low values come from client-side checks and
    /// reply result codes; 98 and above are general outcomes. Server result numbers are sometimes
    /// cast straight to this enum, so a number picks whichever member shares it.
    /// </summary>
    public enum ClientErrorEnum
    {
        kUnknown = 0,
        kHeroLockNoUID = 1,
        kHeroLockUnique = 2,
        kSend_C2S_Hero_Lock_Value = 3,
        kRecv_S2C_Hero_Lock_Packet = 4,
        kRecv_S2C_Hero_Lock_PacketDecode = 5,
        kEquipSellAllNoUID = 6,
        kEquipSellAllLock = 7,
        kEquipSellAllNoType = 8,
        kEquipSellAllNoRare = 9,
        kOnAfterSellAllNoPacket = 10,
        kOnAfterSellAllNoPacketDecode = 11,
        kEquipBuyInvenPopupInitFail = 12,
        kMsgNoMoreEnchant = 13,
        kMsgNotTeamMemberOrLock = 14,
        kMsgNeedMaxLevelAndEnchant = 15,
        kMsgNotMaxGrade = 16,
        kMsgEvolNoTeamOrLock = 17,
        kMsgEvolMaxGrade = 18,
        kMsgDisplaceNoLeader = 19,
        kMsgDisplaceNeedMember = 20,
        kEquipHeroAutoEquip_NoUID = 21,
        kEquipHeroAutoEquip_AlreadyEquip = 22,
        kEquipHeroAutoEquip_SameType = 23,
        kHeroSkillChange_NotMatchSkillCount = 24,
        kHeroSkillChange_NotMatchSkillId = 25,

        /// <summary>
        /// ClientError returns without showing anything for this code.
        /// </summary>
        kServerPass = 98,
        kServerError = 99,
        kServerDataError = 101,
        kClientDataError = 102,
    }

    /// <summary>
    /// Number of equipment anchors CreateEquipCard requires; with any other count no equipment
    /// cards are built.
    /// </summary>
    private const int MAX_EQUIP_CARD = 6;
    /// <summary>
    /// Index of the caption label in each two-label full-info pair.
    /// </summary>
    private const int FULLINFO_NAME = 0;
    /// <summary>
    /// Index of the value label in each two-label full-info pair.
    /// </summary>
    private const int FULLINFO_VALUE = 1;
    /// <summary>
    /// Row of _heroSkillChangeIds holding the current skill order.
    /// </summary>
    private const int HERO_SKILL_CHANGE_A = 0;
    /// <summary>
    /// Row of _heroSkillChangeIds holding the new order being built.
    /// </summary>
    private const int HERO_SKILL_CHANGE_B = 1;
    /// <summary>
    /// Columns in the item grid; one recycled row is this many cards.
    /// </summary>
    private const int MAX_ITEM_SLOT_X = 5;
    /// <summary>
    /// Rows in the item grid; with five columns this gives a pool of 20 item cards.
    /// </summary>
    private const int MAX_ITEM_SLOT_Y = 4;
    /// <summary>
    /// Item count above which vertical dragging is allowed. The same value 10 is also compared with
    /// hero enchant levels as the point shown as (MAX).
    /// </summary>
    private const int ITEM_SLOT_FIX_SIZE = 10;
    /// <summary>
    /// Number of pooled hero cards created by CreateBasicHeroCard.
    /// </summary>
    private const int MAX_SLOT = 12;

    /// <summary>
    /// Static handle set by the first instance to run AwakeUI; any later instance destroys its own
    /// GameObject.
    /// </summary>
    public static HeroManageUI Instance;

    /// <summary>
    /// Hero filter (SortType), order, formation, selected hero UID, open panel (DisplayType) and
    /// popup UIDs to reopen. It persists across Show calls because SetCreteria only fills it when
    /// it is null.
    /// </summary>
    private HeroManageCriteria _heroCriteria;
    public HeroManageCriteria HeroCriteria
    {
        get { return _heroCriteria; }
    }

    /// <summary>
    /// Filter and sort order for the equipment grid; GetEquipItemList on it yields the ordered
    /// equipment UIDs.
    /// </summary>
    private ItemManageCriteria _itemCriteria;

    /// <summary>
    /// Five inventory filter toggles. OnClickItemToggle maps index 0 to 4 to All, Weapon, Armor,
    /// Accessory and Etc.
    /// </summary>
    public UIToggle[] _tglSortBtns;
    public UILabel _txtGoTeamMenu;

    #region HeroEquipment

    //히어로 모델
    [Header("HeroEquipment")]
    public GameObject _objHeroModelPosition;
    /// <summary>
    /// Model of the selected hero. CreateHeroModel keeps it when the same prefab is asked for again
    /// and destroys it otherwise.
    /// </summary>
    private GameObject _objHeroModel;
    public GameObject _btnAllReleaseEquip;

    //이름,레벨,진화등급
    public UILabel _lblHeroInfoName;

    //히어로 장착장구
    public GameObject[] _objEquipPositions;
    /// <summary>
    /// Equipment cards keyed by slot place. It is null until the first UpdateHeroEquip calls
    /// CreateEquipCard.
    /// </summary>
    private Dictionary<EquipEnum.Place, ManageHeroEquipCard> _equipCardDic;
    public GameObject _prefabEquipCard;

    //히어로 팀멤버
    public UISprite[] _imgTeamMembers;

    //히어로 속성석
    public UISprite _imgAttribute;
    public UIButton _btnAttributeGrade;
    public UISprite _sprLock;
    public UIButton _btnBuyEquipInven;
    public UISprite _sprAttributeMaterialHave;
    public UISprite[] sprite_attribute_star;
    public UITable _starTable;
    public UISprite[] _heroStarBG;
    public UISprite[] _heroStar;
    public Animation _aniAttributeEnchant;
    public GameObject _objAttributePreventClick;

    #endregion HeroEquipMent

    #region HeroSimpleInfo

    [Header("HeroSimpleInfo")]
    public UILabel _txtBtnHeroInfo;
    public UILabel _txtBtnHeroInfoOff;
    public UILabel _txtBtnInventory;
    public UILabel _txtBtnInventoryOff;
    public UILabel _txtTitleSkill;
    public UILabel _txtBtnEnchant;
    public UILabel _txtBtnMix;
    public UILabel _txtBtnEvolution;
    public UILabel _txtBtnLevelUp;

    public UILabel _txtBtnDisplaceTeam;
    public UILabel _txtBtnSell;
    public UILabel _txtBtnFullInfo;
    public UILabel _txtBtnSkillInfo;
    public UILabel _txtBtnLeaderSet;
    public UILabel _txtLeader;
    public UILabel _txtLeaderBuff;

    public UISprite _imgHeroType;
    public UISprite _sprLeaderSelect;
    public UILabel _lblHeroLevel;
    public UILabel _lblHeroMaxLevel;
    public UILabel _lblHeroLevelPercent;
    public UISprite _imgHeroLevelGuage;

    public UILabel _txtHeroEnchant;
    public UILabel _lblHeroEnchant;
    public UILabel _lblHeroEnchantPercent;

    public UILabel _txtHeroAttack;
    public UILabel _lblHeroAttack;
    public UILabel _txtHeroDefense;
    public UILabel _lblHeroDefense;
    public UILabel _txtHeroHP;
    public UILabel _lblHeroHP;

    public GameObject _objSimpleInfo;
    public GameObject _objManageMenu;
    public GameObject _objFullInfo;
    public GameObject _objSkillInfo;
    public GameObject _objInventory;
    public GameObject _objHeroLevel;
    public GameObject _objBottomBtn;

    public UIToggle _tglHeroInfo;
    public UIToggle _tglInventory;

    public UISprite[] _imgSkills;
    public SkillInfoSlot[] _skillSlots;
    public SkillInfoSlot leader_skill_slot;
    public GameObject _skillTooltipObj;
    public UILabel _label_SkillTip;
    public UILabel _txtTooltipSkiilReuseTime;
    public UILabel _lblTooltipSkillName;
    public UILabel _lblTolltipSkillReuseTime;

    public UIButton _btnHeroEnchant;
    public UIButton _btnHeroMix;
    public UIButton _btnHeroEvolution;
    public UIButton _btnHeroLevelUp;
    public UIButton _btnHeroTeamRelease;
    public UIButton _btnHeroSell;

    public UISprite _imgTeamEffect;
    public UILabel _txt_JoinTeamInfo;
    public GameObject _obj_enchant_event;

    #endregion

    #region HeroFullInfo

    [Header("HeroFullInfo")]
    public UILabel[] _lblHeroFullAttack;
    public UILabel[] _lblHeroFullDefense;
    public UILabel[] _lblHeroFullHPs;
    public UILabel[] _lblHeroFullAttackSpeeds;
    public UILabel[] _lblHeroFullMoveSpeeds;
    public UILabel[] _lblHeroFullCriticalDamages;
    public UILabel[] _lblHeroFullCriticalRates;
    public UILabel[] _lblHeroFullAccuracys;
    public UILabel[] _lblHeroFullEvasions;

    #endregion

    #region HeroSkillInfo

    [Header("HeroSkillInfo")]
    public GameObject _objHeroSkillSimpleInfo;
    public GameObject _objHeroSkillChangeOrder;

    public UIToggle[] _tglHeroSkillIcons;
    public UISprite[] _imgHeroSkillIcons;
    public UISprite[] _sprHeroSkillIconBacks;
    public UISprite sprite_leader_skill_icon;

    public UILabel _txtHeroSkillReuseTime;
    public UILabel _txtHeroSkillBtnChangeOrder;
    public UILabel _txtHeroSkillInfoClose;
    public UILabel _txtHeroSkillEnchatEffect;
    public UILabel _lblHeroSkillTitle;
    public UILabel _lblHeroSkillNameLevel;
    public UILabel _lblHeroSkillReuseTime;
    public UILabel _lblHeroSkillInfo;
    public UILabel _lblHeroSkillEnchantInfo;

    public UIButton _btnHeroSkillChange;
    public UIDraggableCamera _draggableCamera_skillInfo;

    public UILabel _txtHeroSkillChangeExplain;
    public UILabel _txtHeroSkillBtnChangeClose;
    public UILabel _txtHeroSkillBtnChangeCancel;
    public UILabel _txtHeroSkillBtnChangeSave;

    public UIButton[] _btnHeroSkillChangeIconAs;
    public UIButton[] _btnHeroSkillChangeIconBs;

    public UISprite[] _sprHeroSkillChangeSelectAs;
    public UISprite[] _sprHeroSkillChangeSelectBs;

    public UIButton _btnHeroSkillChangeSave;
    public UIButton _btnHeroSkillChangeCancel;

    /// <summary>
    /// Sprite name for an empty reorder slot. LocalizationHeroSkillInfo fills a default when it is
    /// blank.
    /// </summary>
    public string _strEmptySkill;
    /// <summary>
    /// Localized format string for the skill cooldown, loaded once on first Show.
    /// </summary>
    private string _strSkillInfoSec;
    /// <summary>
    /// Two rows of four skill IDs for the reorder panel. Row A holds the current order and row B
    /// the new one, with 0 marking an empty B slot.
    /// </summary>
    private int[][] _heroSkillChangeIds;
    /// <summary>
    /// Skill ID picked from row A and waiting to be placed in row B; 0 when nothing is picked.
    /// </summary>
    private int _heroSkillChangeSelectId;
    /// <summary>
    /// Skills of the selected hero in display order, each paired with its ID. Filled by
    /// UpdateHeroSkillInfoFull or the save reply, it is indexed by the skill toggles and the
    /// reorder rows.
    /// </summary>
    private List<KeyValuePair<SkillInfoTableData, int>> _heroSkillInfoList = new List<KeyValuePair<SkillInfoTableData, int>>();

    #endregion

    #region ItemInvenList

    [Header("ItemInvenList")]
    public UILabel _txtBtnEquipAll;
    public UILabel _txtBtnEquipWeapon;
    public UILabel _txtBtnEquipArmor;
    public UILabel _txtBtnEquipAccessory;
    public UILabel _txtBtnEquipEtc;

    public UILabel _txtBtnEquipSellAll;
    public UILabel _txtBtnEquipAutoEquip;

    public UILabel _txtBtnEquipAllOff;
    public UILabel _txtBtnEquipWeaponOff;
    public UILabel _txtBtnEquipArmorOff;
    public UILabel _txtBtnEquipAccessoryOff;
    public UILabel _txtBtnEquipEtcOff;

    public GameObject _slotItemRoot;
    public GameObject _prefabItemCard;
    public GameObject _objItemSlotFirstPos;
    public GameObject _objItemSlotSecondPos;
    public GameObject _objItemSlotThirdPos;

    /// <summary>
    /// Pixel spacing between item cards, measured in CreateBasicItemCard from the anchor objects.
    /// </summary>
    private int _itemCardGapX;
    private int _itemCardGapY;

    public UIDraggableCamera _scrollItemCamera;
    /// <summary>
    /// Equipment UIDs in the current filter and order. The card pool shows a 20-entry window of
    /// this list.
    /// </summary>
    private List<int> _equipItemList;
    /// <summary>
    /// Pool of 20 recycled item cards, kept in on-screen order: five per row, top row first.
    /// </summary>
    private List<ManageItemCard> _slotItemList = new List<ManageItemCard>();
    /// <summary>
    /// False while UpdateItemList rebuilds, so Update does not recycle cards against a list that is
    /// being replaced.
    /// </summary>
    private bool _isUpdateItemList;

    public UILabel _lblItemInvenCnt;

    /// <summary>
    /// Index in _equipItemList shown by the first card.
    /// </summary>
    private int _curStartItemSlot;
    /// <summary>
    /// Index in _equipItemList shown by the last filled card. It equals the start index minus one
    /// when nothing is shown.
    /// </summary>
    private int _curLastItemSlot;

    public UILabel _lblItemOrderGroup;
    public UILabel _lblItemOrderDescend;

    #endregion

    #region HeroInvenList

    //슬롯 카드들
    private List<ManageHeroCard> _slotList = new List<ManageHeroCard>();
    /// <summary>
    /// Hero UIDs in the current filter and order from _heroCriteria.GetList.
    /// </summary>
    private List<int> _heroList;
    [Header("HeroInvenList")]
    public Camera _camHeroInvenList;
    public UIDraggableCamera _scrollCamera;
    public UIViewport _scrollViewport;
    public GameObject _objBottomRightFull;
    public UIButton _btnBuyHeroInven;

    /// <summary>
    /// List length above which horizontal dragging is allowed. It becomes HERO_SLOT_FIX_SIZE_MAX
    /// once the hero viewport is widened.
    /// </summary>
    private int _heroScrollFixSize = 8;
    /// <summary>
    /// Value given to _heroScrollFixSize when hero inventory expansion is maxed out and the
    /// viewport is widened.
    /// </summary>
    private int HERO_SLOT_FIX_SIZE_MAX = 9;

    /// <summary>
    /// Index in _heroList shown by the first hero card.
    /// </summary>
    private int _curStartSlot;
    /// <summary>
    /// Index in _heroList shown by the last filled hero card.
    /// </summary>
    private int _curLastSlot;

    /// <summary>
    /// Hero filter toggles. Toggle i stands for HeroSortTypeEnum value i + 1, in both
    /// OnClickToggleHeroList and DisplayUI.
    /// </summary>
    public UIToggle[] _tglHeroLists;

    public UILabel _lblFormation;
    public UILabel _lblTypeAttack;
    public UILabel _lblTypeDefense;
    public UILabel _lblTypeSupport;
    public UILabel _lblTypeAllAround;
    public UILabel _lblTypeAll;
    public UILabel _lblTypeMaterial;

    /// <summary>
    /// Set by UpdateHeroList. Update only recycles cards once it is true, and DisplayUI waits for
    /// it before drawing the hero.
    /// </summary>
    private bool _isUpdateUI;

    public UILabel _lblHeroInvenCnt;
    public UILabel _lblHeroMaxInvenCnt;
    public UILabel _lblIncreaseInvenPrice;
    public GameObject _slotRoot;
    public GameObject _slotpPrefab;
    public GameObject _objSlotFirstPos;
    public GameObject _objSlotSecondPos;

    /// <summary>
    /// Horizontal distance between hero cards, measured from the first two anchors.
    /// </summary>
    private int _cardGap;
    /// <summary>
    /// Hero list length at the previous UpdateHeroList; a different length resets the scroll to the
    /// start.
    /// </summary>
    private int _checkRefreshCount;
    public UILabel _lblOrderGroup;
    public UILabel _lblOrderDescend;

    #endregion

    /// <summary>
    /// Localization runs on the first Show only.
    /// </summary>
    private bool _isFirstShow = true;

    /// <summary>
    /// Maps each place to an equipment UID for the selected hero and is rebuilt by UpdateHeroEquip.
    /// The kAttribute entry holds the hero's attribute_id, a table ID, not an inventory UID.
    /// </summary>
    private Dictionary<EquipEnum.Place, int> _equipItemDic = new Dictionary<EquipEnum.Place, int>();
    /// <summary>
    /// Owned attribute items counted as materials for the current attribute, refilled in
    /// UpdateHeroEquip.
    /// </summary>
    private List<EquipInfo> _listMaterialEquipInfo = new List<EquipInfo>();

    /// <summary>
    /// Sets the manage type, NGUI layer and top bar state for the ManagementBase machinery.
    /// </summary>
    private HeroManageUI()
    {
        _manageType = ManagementUI.ManageType.kHeroManageUI;
        _layerType = ManagementUI.LayerType.kNGUI;
        _topInfoData = TopInfoUI.TopInfoUIState.kHeroManageUI;
    }

    /// <summary>
    /// Keeps a single instance and fills the default criteria. It then applies the inventory-cap
    /// checks so the buy buttons and the hero viewport width are right before the first Show.
    /// </summary>
    public override void AwakeUI()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        SetCreteria();
        CheckMaxEquipInven();
        CheckMaxHeroInven();
    }

    /// <summary>
    /// Points the three scroll viewports at the camera named "UI Camera1". If no camera has that
    /// name, null is assigned to all three.
    /// </summary>
    private void Start()
    {
        Camera subCam = null;

        for (int i = 0; i < Camera.allCamerasCount; i++)
        {
            if (Camera.allCameras[i].name == "UI Camera1")
            {
                subCam = Camera.allCameras[i];
                break;
            }
        }

        _scrollCamera.gameObject.GetComponent<UIViewport>().sourceCamera = subCam;
        _scrollItemCamera.gameObject.GetComponent<UIViewport>().sourceCamera = subCam;

        _draggableCamera_skillInfo.gameObject.GetComponent<UIViewport>().sourceCamera = subCam;
    }

    /// <summary>
    /// Fills the static label texts; Show calls it only once.
    /// </summary>
    private void Localization()
    {
        if (_txtGoTeamMenu)
        {
            _txtGoTeamMenu.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
        }
        LocalizationHeroInfo();
        LocalizationInventory();
        LocalizationHeroSkillInfo();
    }

    /// <summary>
    /// Creates default criteria only when absent. Heroes: all types, by grade, descending, simple
    /// info panel. The formation comes from the saved party number plus one, or kTeam1 when the
    /// hero inventory is not loaded. Items: all types by grade, descending.
    /// </summary>
    private void SetCreteria()
    {
        if (_heroCriteria == null)
        {
            _heroCriteria = new HeroManageCriteria();
            _heroCriteria.SortType = HeroSortTypeEnum.kAll;
            _heroCriteria.OrderType = HeroOrderTypeEnum.kGrade;

            if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null)
            {
                // The saved party number is zero-based, so party 0 becomes Position value 1.
                _heroCriteria.FormationType = (HeroEnum.Position)(HeroInven.Instance.HeroInvenData.selectPartyNumber + 1);
            }
            else
            {
                _heroCriteria.FormationType = HeroEnum.Position.kTeam1;
            }

            _heroCriteria.IsDescend = true;
            _heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroSimpleInfo;
        }

        if (_itemCriteria == null)
        {
            _itemCriteria = new ItemManageCriteria();
            _itemCriteria.ItemSortType = ItemSortTypeEnum.kAll;
            _itemCriteria.ItemOrderType = ItemOrderTypeEnum.kGrade;
            _itemCriteria.IsItemDescend = true;
        }
    }

    /// <summary>
    /// Lets callers preset which panel DisplayUI opens next; it does not redraw anything.
    /// </summary>
    public void SetDisplayType(HeroDisplayTypeEnum displayType)
    {
        if (_heroCriteria != null)
        {
            _heroCriteria.DisplayType = displayType;
        }
    }

    /// <summary>
    /// Per-frame card recycling for both scroll lists, active only after the first hero list build.
    /// </summary>
    private void Update()
    {
        if (_isUpdateUI)
        {
            UpdateHeroInvenList();
            UpdateItemInvenList();
        }
    }

    /// <summary>
    /// Makes the screen visible and starts restoring toggles and panels. Localization happens on
    /// the first call only.
    /// </summary>
    public override void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        gameObject.SetActive(true);
        // DisplayUI spans several frames because switching a toggle on fires callbacks that
        // rebuild lists.
        StopCoroutine(DisplayUI());
        StartCoroutine(DisplayUI());

        // A positive popup UID left in the criteria reopens the equipment or item info popup
        // together with the screen.
        if (_heroCriteria.EquipPopupUID > 0)
            ManagementPopupUI.Instance.ShowEquipInfo(_heroCriteria.EquipPopupUID);

        if (_heroCriteria.ItemPopupUID > 0)
            ManagementPopupUI.Instance.ShowItemInfo(_heroCriteria.ItemPopupUID);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides an open management popup while the shop is shown.
    /// </summary>
    public override void BeforeShop()
    {
        if (ManagementPopupUI.Instance && ManagementPopupUI.Instance.gameObject.activeSelf)
        {
            ManagementPopupUI.Instance.ShopToHide();
        }
    }

    /// <summary>
    /// Brings popups back and rebuilds the hero list and the current panel after the shop closes.
    /// </summary>
    public override void AfterShop()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.ShopToShow();
        }

        UpdateHeroList();
        RefreshHeroDisplay();
    }

    /// <summary>
    /// Restores the saved filter toggle and panel; nothing happens when SortType is kUnknown. A
    /// toggle that is off is switched on after one fixed update, and its callback does the rebuild.
    /// A toggle already on gets a direct rebuild instead.
    /// </summary>
    IEnumerator DisplayUI()
    {
        if (_heroCriteria.SortType != HeroSortTypeEnum.kUnknown)
        {
            _isUpdateUI = false;

            if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
            {
                // Keeps the formation in line with the party number stored in the hero inventory.
                if (_heroCriteria.FormationType != (HeroEnum.Position)HeroInven.Instance.HeroInvenData.selectPartyNumber + 1)
                {
                    _heroCriteria.FormationType = (HeroEnum.Position)HeroInven.Instance.HeroInvenData.selectPartyNumber + 1;
                }
            }

            // SortType is used as a 1-based index into _tglHeroLists, so kAll must be 1 and kUnknown
            // must not reach here. Setting an off toggle on raises OnClickToggleHeroList, which
            // calls UpdateHeroList.
            if (!_tglHeroLists[(int)_heroCriteria.SortType - 1].value)
            {
                yield return new WaitForFixedUpdate();
                _tglHeroLists[(int)_heroCriteria.SortType - 1].value = true;
            }
            else
            {
                UpdateHeroList();
            }

            // Waits until UpdateHeroList has run, whether it was called directly or through the
            // toggle callback.
            while (!_isUpdateUI)
            {
                yield return new WaitForEndOfFrame();
            }

            // Equipment for the selected hero is drawn before the panel.
            UpdateHeroEquip();

            // All three hero-info panels go through the hero-info toggle. Either branch ends on
            // the simple panel, because the toggle callback also sets kHeroSimpleInfo.
            if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroSimpleInfo || _heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroFullInfo || _heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroSkillInfo)
            {
                if (!_tglHeroInfo.value)
                {
                    yield return new WaitForFixedUpdate();
                    _tglHeroInfo.value = true;
                }
                else
                {
                    _heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroSimpleInfo;
                    UpdateHeroDisplay();
                }
            }
            else if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroInventory)
            {
                // Inventory: a toggle that is off is switched on and its callback rebuilds. A
                // toggle already on resets the item scroll and rebuilds directly.
                if (!_tglInventory.value)
                {
                    yield return new WaitForFixedUpdate();
                    _tglInventory.value = true;
                }
                else
                {
                    ResetItemScroll();
                    UpdateHeroDisplay();
                }
            }
        }
    }

    /// <summary>
    /// Activates one set of panel roots for the current DisplayType and refreshes it; nothing
    /// happens unless all seven roots are assigned. Simple info keeps the level bar and bottom
    /// buttons, full info keeps the level bar, and skill info hides both. The inventory view hides
    /// everything except itself.
    /// </summary>
    private void UpdateHeroDisplay()
    {
        if (_objSimpleInfo != null && _objManageMenu != null && _objFullInfo != null && _objSkillInfo != null && _objInventory != null && _objHeroLevel != null && _objBottomBtn != null)
        {
            if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroSimpleInfo)
            {
                //표시
                _objSimpleInfo.SetActive(true);
                _objManageMenu.SetActive(true);
                _objHeroLevel.SetActive(true);
                _objBottomBtn.SetActive(true);

                //미표시
                _objFullInfo.SetActive(false);
                _objSkillInfo.SetActive(false);
                _objInventory.SetActive(false);

                //갱신
                UpdateSimpleDescription();
            }
            else if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroFullInfo)
            {
                //표시
                _objFullInfo.SetActive(true);
                _objManageMenu.SetActive(true);
                _objHeroLevel.SetActive(true);

                //미표시
                _objSimpleInfo.SetActive(false);
                _objSkillInfo.SetActive(false);
                _objInventory.SetActive(false);

                //갱신
                UpdateHeroInfoFull();
            }
            else if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroSkillInfo)
            {
                //표시
                _objSkillInfo.SetActive(true);
                _objManageMenu.SetActive(true);

                //미표시
                _objHeroLevel.SetActive(false);
                _objSimpleInfo.SetActive(false);
                _objFullInfo.SetActive(false);
                _objInventory.SetActive(false);
                _objBottomBtn.SetActive(false);

                //갱신
                UpdateHeroSkillInfoFull();
            }
            else if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroInventory)
            {
                // Stops item recycling until the rebuild started through ToggleItemInven sets it
                // back.
                _isUpdateItemList = false;

                //표시
                _objInventory.SetActive(true);

                //미표시
                _objHeroLevel.SetActive(false);
                _objSimpleInfo.SetActive(false);
                _objManageMenu.SetActive(false);
                _objFullInfo.SetActive(false);
                _objSkillInfo.SetActive(false);
                _objBottomBtn.SetActive(false);

                //갱신
                StopCoroutine("ToggleItemInven");
                StartCoroutine("ToggleItemInven");
            }
        }
    }

    /// <summary>
    /// Redraws the contents of the current panel without changing which roots are active. Used
    /// after the selected hero or its data changes.
    /// </summary>
    public void RefreshHeroDisplay()
    {
        if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroSimpleInfo)
        {
            UpdateSimpleDescription();
        }
        else if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroFullInfo)
        {
            UpdateHeroInfoFull();
        }
        else if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroSkillInfo)
        {
            UpdateHeroSkillInfoFull();
        }
        else if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroInventory)
        {
            UpdateItemList();
        }
    }

    /// <summary>
    /// NGUI calls this when a toggle turns on and when it turns off; only a toggle turning on acts.
    /// Either choice resets the item window to its first row.
    /// </summary>
    public void OnClickToggle(UIToggle toggle)
    {
        if (ManagementPopupUI.Instance != null && ManagementPopupUI.Instance._equipPopupUI != null && ManagementPopupUI.Instance._itemPopupUI._objAttributeMix.activeSelf)
        {
            ManagementPopupUI.Instance._itemPopupUI._objAttributeMix.SetActive(false);
        }

        if (_tglHeroInfo == toggle)
        {
            if (toggle.value)
            {
                _heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroSimpleInfo;
                _curStartItemSlot = 0;
                UpdateHeroDisplay();
            }

        }
        else if (_tglInventory == toggle)
        {
            if (toggle.value)
            {
                _heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroInventory;
                _curStartItemSlot = 0;
                UpdateHeroDisplay();
            }
        }
    }

    IEnumerator ToggleItemInven()
    {
        // Needs exactly five sort toggles; otherwise it does nothing.
        if (_tglSortBtns != null && _tglSortBtns.Length == 5)
        {
            // ItemSortType is a 1-based index into the five sort toggles, and kUnknown is excluded.
            // An off toggle is set on so its callback rebuilds the list. An on toggle gets a
            // direct rebuild.
            if (_tglSortBtns.Length >= (int)_itemCriteria.ItemSortType - 1 && _itemCriteria.ItemSortType != ItemSortTypeEnum.kUnknown)
            {
                if (!_tglSortBtns[(int)_itemCriteria.ItemSortType - 1].value)
                {
                    yield return new WaitForFixedUpdate();

                    _tglSortBtns[(int)_itemCriteria.ItemSortType - 1].value = true;
                }
                else
                {
                    UpdateItemList();
                }
            }
        }
    }

    /// <summary>
    /// UID of the hero currently selected in the list; 0 or less means none.
    /// </summary>
    public int GetSelectHeroUID()
    {
        return _heroCriteria.SelectCardUID;
    }

    /// <summary>
    /// Back button: closes the management popups, then the management screen.
    /// </summary>
    public override void TopInfoBack()
    {
        ManagementPopupUI.Instance.Close();
        ManagementUI.Instance.CloseManageUI();
    }

    #region ClientError
    /// <summary>
    /// Maps a code to a localized message. The eight kMsg codes show a plain box and keep the
    /// screen open, and kServerPass shows nothing. Every other code shows a box whose close
    /// callback, ErrorToClose, leaves the screen. Codes without their own text use the ClientError
    /// text with the number filled in; kServerDataError, for example, shows 101.
    /// </summary>
    public void ClientError(ClientErrorEnum errorType)
    {
        string strMsg = string.Empty;
        switch (errorType)
        {
            case ClientErrorEnum.kHeroLockNoUID: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kHeroLockNoUID"); break;
            case ClientErrorEnum.kHeroLockUnique: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kHeroLockUnique"); break;

            case ClientErrorEnum.kEquipSellAllNoUID: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipSellAllNoUID"); break;
            case ClientErrorEnum.kEquipSellAllLock: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipSellAllLock"); break;
            case ClientErrorEnum.kEquipSellAllNoType: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipSellAllNoType"); break;
            case ClientErrorEnum.kEquipSellAllNoRare: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipSellAllNoRare"); break;

            case ClientErrorEnum.kEquipHeroAutoEquip_NoUID: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipHeroAutoEquip_NoUID"); break;
            case ClientErrorEnum.kEquipHeroAutoEquip_AlreadyEquip: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipHeroAutoEquip_AlreadyEquip"); break;
            case ClientErrorEnum.kEquipHeroAutoEquip_SameType: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipHeroAutoEquip_SameType"); break;

            case ClientErrorEnum.kMsgNoMoreEnchant:
                strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgNoMoreEnchant");
                MessageBoxUI.Instance.PushMessageBox(strMsg);
                return;
            case ClientErrorEnum.kMsgNotTeamMemberOrLock:
                strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgNotTeamMemberOrLock");
                MessageBoxUI.Instance.PushMessageBox(strMsg);
                return;
            case ClientErrorEnum.kMsgNeedMaxLevelAndEnchant:
                strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgNeedMaxLevelAndEnchant");
                MessageBoxUI.Instance.PushMessageBox(strMsg);
                return;
            case ClientErrorEnum.kMsgNotMaxGrade:
                strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgNotMaxGrade");
                MessageBoxUI.Instance.PushMessageBox(strMsg);
                return;
            case ClientErrorEnum.kMsgEvolNoTeamOrLock:
                strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgEvolNoTeamOrLock");
                MessageBoxUI.Instance.PushMessageBox(strMsg);
                return;
            case ClientErrorEnum.kMsgEvolMaxGrade:
                strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgEvolMaxGrade");
                MessageBoxUI.Instance.PushMessageBox(strMsg);
                return;
            case ClientErrorEnum.kMsgDisplaceNoLeader:
                strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgDisplaceNoLeader");
                MessageBoxUI.Instance.PushMessageBox(strMsg);
                return;
            case ClientErrorEnum.kMsgDisplaceNeedMember:
                strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgDisplaceNeedMember");
                MessageBoxUI.Instance.PushMessageBox(strMsg);
                return;

            case ClientErrorEnum.kHeroSkillChange_NotMatchSkillCount: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kHeroSkillChange_NotMatchSkillCount"); break;
            case ClientErrorEnum.kHeroSkillChange_NotMatchSkillId: strMsg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kHeroSkillChange_NotMatchSkillId"); break;

            case ClientErrorEnum.kServerPass: return;
            case ClientErrorEnum.kServerError: strMsg = InGameMessageTable.GetPropertyFromLanguage("ServerError"); break;
            default:
                strMsg = InGameMessageTable.GetPropertyFromLanguage("ClientError");
                strMsg = string.Format(strMsg, (int)errorType);
                break;
        }

        // Codes that reach this point close the whole screen when the box is dismissed.
        MessageBoxUI.Instance.PushMessageBox(strMsg, gameObject, "ErrorToClose");
    }

    /// <summary>
    /// Callback named in ClientError's message box; closes the whole screen.
    /// </summary>
    public void ErrorToClose()
    {
        TopInfoBack();
    }
#endregion

    /// <summary>
    /// Draws the selected hero's name, grade stars, model, equipment cards, attribute slot, lock
    /// mark and team icons. It does nothing when no hero is selected.
    /// </summary>
    public void UpdateHeroEquip()
    {
        HeroInfo heroInfo = _heroCriteria.GetSelectHeroInfo();
        if (heroInfo != null)
        {
            if (_lblHeroInfoName != null) _lblHeroInfoName.text = heroInfo.tableData.Title + "  " + heroInfo.tableData.Name;

            // .. 전직에 따른 별
            for (int i = 0; i < _heroStarBG.Length; ++i)
            {
                // Background stars show up to MaxGrade and filled stars up to Grade; MaxGrade 5
                // with Grade 3 shows five backgrounds and three fills.
                _heroStarBG[i].gameObject.SetActive(heroInfo.tableData.MaxGrade > i);
                _heroStar[i].gameObject.SetActive(heroInfo.tableData.Grade > i);
            }

            // Re-lays out the star row after their visibility changed.
            _starTable.Reposition();

            // An equipped costume replaces the hero's default prefab.
            CostumeTableData costumeTableData = UserInfo.Instance.GetEquipCostume(heroInfo.hero_table_id);
            if (costumeTableData != null)
            {
                CreateHeroModel(costumeTableData.CostumePrefab, heroInfo.tableData.UIScale);
            }
            else
            {
                CreateHeroModel(heroInfo.tableData.DataCode, heroInfo.tableData.UIScale);
            }

            // Equipment cards are created on first use.
            if (_equipCardDic == null) CreateEquipCard();

            // Rebuilt from the whole equipment inventory. Every item whose equip_hero_uid is this
            // hero is keyed by its table SlotNumber, and a later item for the same slot overwrites
            // an earlier one.
            _equipItemDic.Clear();
            foreach (EquipInfo equipInfo in EquipInven.Instance.InfoLists.Values)
            {
                if (equipInfo != null && equipInfo.tableData != null)
                {
                    if (heroInfo.uid == equipInfo.equip_hero_uid)
                    {
                        if (!_equipItemDic.ContainsKey((EquipEnum.Place)equipInfo.tableData.SlotNumber))
                        {
                            _equipItemDic.Add((EquipEnum.Place)equipInfo.tableData.SlotNumber, equipInfo.uid);
                        }
                        else
                        {
                            _equipItemDic[(EquipEnum.Place)equipInfo.tableData.SlotNumber] = equipInfo.uid;
                        }
                    }
                }
            }

            // For each place from kWeapon through kAttribute, a card shows when an item sits in
            // that place. It is marked as a set item when this hero's set group for its SetId
            // lists the item's UID.
            Dictionary<int, int[]> heroSetItems = EquipInven.Instance.GetHeroSetItems(heroInfo.uid);
            EquipEnum.Place aPlace = EquipEnum.Place.kNone;
            for (int i = (int)EquipEnum.Place.kWeapon; i <= (int)EquipEnum.Place.kAttribute; ++i)
            {
                aPlace = (EquipEnum.Place)i;

                if (_equipCardDic.ContainsKey(aPlace))
                {
                    if (_equipItemDic.Count > 0 && _equipItemDic.ContainsKey(aPlace))
                    {
                        _equipCardDic[aPlace].UpdateCard(_equipItemDic[aPlace]);
                        _equipCardDic[aPlace].gameObject.SetActive(true);

                        if (_equipCardDic[aPlace].SetId > 0 && heroSetItems != null && heroSetItems.ContainsKey(_equipCardDic[aPlace].SetId))
                        {
                            for (int setId = _equipCardDic[aPlace].SetId, k = 0; k < heroSetItems[setId].Length; ++k)
                            {
                                if (heroSetItems[setId][k] == _equipItemDic[aPlace])
                                {
                                    _equipCardDic[aPlace].IsSetItem = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        _equipCardDic[aPlace].gameObject.SetActive(false);
                    }
                }
            }

            // The release-all button needs at least two equipped items. The attribute entry is
            // added below this check, so it never counts here.
            if (_equipItemDic.Count < 2)
            {
                if (_btnAllReleaseEquip != null)
                {
                    _btnAllReleaseEquip.SetActive(false);
                }
            }
            else
            {
                if (_btnAllReleaseEquip != null)
                {
                    _btnAllReleaseEquip.SetActive(true);
                }
            }

            //Attribute
            if (_imgAttribute != null && _btnAttributeGrade != null && sprite_attribute_star != null)
            {
                // attribute_id is a table ID. A value of 0, or a missing row, shows the default
                // attribute icon and background.
                if (heroInfo.attribute_id > 0)
                {
                    EquipItemTableData attribute = Table<EquipItemTableData>.GetProperty(heroInfo.attribute_id);
                    if (attribute != null)
                    {
                        _imgAttribute.spriteName = attribute.Icon_Name;
                        // Background and number of lit stars follow the attribute's Star value.
                        _btnAttributeGrade.normalSprite = EquipItemTableData.AttrIconBackName(attribute.Star);

                        for (int i = 0; i < sprite_attribute_star.Length; i++)
                        {
                            sprite_attribute_star[i].gameObject.SetActive(attribute.Star > i);
                        }

                        // Stores the attribute ID under kAttribute so OnClickAttribute can open
                        // it.
                        if (_equipItemDic.ContainsKey(EquipEnum.Place.kAttribute) == false)
                        {
                            _equipItemDic.Add(EquipEnum.Place.kAttribute, heroInfo.attribute_id);
                        }
                        else
                        {
                            _equipItemDic[EquipEnum.Place.kAttribute] = heroInfo.attribute_id;
                        }

                        // Materials are owned attribute-slot items of the same ItemType with one
                        // more star; a 2-star attribute counts 3-star items. A summed count above
                        // zero lights the material marker.
                        _listMaterialEquipInfo.Clear();
                        foreach (EquipInfo equipInfo in EquipInven.Instance.InfoLists.Values)
                        {
                            if (equipInfo.tableData.SlotNumber == (int)EquipEnum.Place.kAttribute && attribute.Star + 1 == equipInfo.tableData.Star && attribute.ItemType == equipInfo.tableData.ItemType)
                            {
                                _listMaterialEquipInfo.Add(equipInfo);
                            }
                        }
                        int enchantCount = 0;
                        for (int j = 0; j < _listMaterialEquipInfo.Count; j++)
                        {
                            enchantCount += _listMaterialEquipInfo[j].count;
                        }
                        if (enchantCount > 0)
                        {
                            _sprAttributeMaterialHave.gameObject.SetActive(true);
                        }
                        else
                        {
                            _sprAttributeMaterialHave.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                        _btnAttributeGrade.normalSprite = EquipItemTableData.AttrIconBackName(0);
                    }
                }
                else
                {
                    _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                    _btnAttributeGrade.normalSprite = EquipItemTableData.AttrIconBackName(0);
                }
            }

            //Lock
            if (_sprLock != null)
            {
                _sprLock.gameObject.SetActive(heroInfo.isLock);
            }

            if (_imgTeamMembers != null)
            {
                if (_imgTeamMembers.Length > 0)
                {
                    // GetPositionsToBit returns a bit mask of the teams holding this hero.
                    int teamBit = HeroInven.Instance.GetPositionsToBit(heroInfo.uid);
                    bool isContains = false;

                    for (int j = 0; j < _imgTeamMembers.Length; j++)
                    {
                        _imgTeamMembers[j].gameObject.SetActive(false);
                        if (teamBit > 0)
                        {
                            // Addition binds before the shift, so icon j tests bit j + kTeam1 of
                            // the mask. The icon is then shown only when j + 1 matches one of the
                            // six listed positions.
                            isContains = (teamBit >> j + (int)HeroEnum.Position.kTeam1 & 1) == 1;

                            if (isContains)
                            {
                                if (j + 1 == (int)HeroEnum.Position.kTeam1 || j + 1 == (int)HeroEnum.Position.kTeam2
                                    || j + 1 == (int)HeroEnum.Position.kTeam3 || j + 1 == (int)HeroEnum.Position.kPvpTeam
                                    || j + 1 == (int)HeroEnum.Position.kRush || j + 1 == (int)HeroEnum.Position.kCastle)
                                {
                                    _imgTeamMembers[j].gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Searches the equipped map by value. It returns false when the UID is not equipped by the
    /// selected hero.
    /// </summary>
    public bool GetHeroEquipIsSetItem(int equipUid)
    {
        if (_equipItemDic.Count > 0)
        {
            foreach (var item in _equipItemDic)
            {
                if (item.Value == equipUid)
                {
                    return _equipCardDic[item.Key].IsSetItem;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns 0 when that place is empty.
    /// </summary>
    public int GetHeroEquipPlaceItem(EquipEnum.Place place)
    {
        int equipUid = 0;
        if (_equipItemDic.Count > 0 && _equipItemDic.ContainsKey(place))
        {
            equipUid = _equipItemDic[place];
        }
        return equipUid;
    }

    /// <summary>
    /// Loads DataCode from the character resource path and places it under the model anchor, turned
    /// 180 degrees about Y. scale is a percentage: 100 gives localScale 1 and particle scale 225,
    /// and 80 gives 0.8 and 180. A failed load leaves the current model in place.
    /// </summary>
    private void CreateHeroModel(string DataCode, float scale = 100.0f)
    {
        string path = ResourceManager.CharacterPath()+DataCode;

        GameObject go = ResourceManager.Instance.RetrieveObject<GameObject>(path);

        if (go != null)
        {
            if (_objHeroModel != null)
            {
                // Instantiated copies carry a "(Clone)" suffix. Stripping it tells whether the
                // same prefab is already shown, in which case the reload is skipped.
                if (_objHeroModel.name.Replace("(Clone)", string.Empty) == DataCode)
                {
                    return;
                }

                Destroy(_objHeroModel);
            }

            _objHeroModel = NGUITools.AddChild(_objHeroModelPosition, go);
            _objHeroModel.transform.localPosition = Vector3.zero;
            _objHeroModel.transform.localScale = Vector3.one * (scale * 0.01f);
            _objHeroModel.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));

            // Unity defers Awake of a component added to an inactive object until activation. The
            // shadow and navmesh flags are therefore set before UICharacter starts up.
            _objHeroModel.SetActive(false);
            UICharacter character = _objHeroModel.AddComponent<UICharacter>();
            character._showShadow = false;
            character._enableNavmesh = false;
            _objHeroModel.SetActive(true);
            character.SetLayerName("NGUI");
            character.SetParticleScale(225 * (scale * 0.01f));
        }
    }

    /// <summary>
    /// Builds one card per anchor, keyed as Place value i + 1, and hides it. It needs exactly
    /// MAX_EQUIP_CARD anchors and a prefab; otherwise the map stays empty and no equipment cards
    /// appear.
    /// </summary>
    private void CreateEquipCard()
    {
        _equipCardDic = new Dictionary<EquipEnum.Place, ManageHeroEquipCard>();

        if (_objEquipPositions != null && _objEquipPositions.Length == MAX_EQUIP_CARD && _prefabEquipCard != null)
        {
            for (int i = 0; i < _objEquipPositions.Length; i++)
            {
                if (_objEquipPositions[i] != null)
                {
                    GameObject go = NGUITools.AddChild(_objEquipPositions[i], _prefabEquipCard);
                    go.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    ManageHeroEquipCard card = go.GetComponent<ManageHeroEquipCard>();
                    if (card != null)
                    {
                        _equipCardDic.Add((EquipEnum.Place)(i + 1), card);
                        card.Hide();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Lock button; sends a lock toggle for the selected hero.
    /// </summary>
    public void OnClickLock()
    {
        Send_C2S_Hero_Lock();
    }

    /// <summary>
    /// Requests a lock toggle for the selected hero. Any earlier Hero_Lock handler is removed
    /// first, so only one handler is registered.
    /// </summary>
    public void Send_C2S_Hero_Lock()
    {
        if (_heroCriteria != null && _heroCriteria.SelectCardUID > 0)
        {
            if (PacketManager.Instance._packetEvent.ContainsKey(PacketType.Hero_Lock))
            {
                PacketManager.Instance._packetEvent.Remove(PacketType.Hero_Lock);
            }

            PacketManager.Instance._packetEvent.Add(PacketType.Hero_Lock, new EventHandler(Recv_S2C_Hero_Lock));
            CPacket packet = new CPacket();
            C2S_Hero_Lock data = new C2S_Hero_Lock();
            data.hero_uid = _heroCriteria.SelectCardUID;
            // Sends the inverse of the current flag: a locked hero sends 0, an unlocked one sends
            // 1.
            data.is_lock = _heroCriteria.GetSelectHeroInfo().isLock ? 0 : 1;

            packet.AddBsonPacket(data, PacketType.Hero_Lock);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
        else
        {
            ClientError(ClientErrorEnum.kSend_C2S_Hero_Lock_Value);
        }
    }

    /// <summary>
    /// Result 0 applies the server's is_lock to the lock mark, the cached HeroInfo and the matching
    /// list card, but only when the lock sprite is assigned. Results 1 and 2 map to lock errors, 98
    /// is silent, and any other value shows the server error.
    /// </summary>
    public void Recv_S2C_Hero_Lock(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Lock data = packet.GetBsonPacket<S2C_Hero_Lock>();
            if (data != null)
            {
                switch (data.result)
                {
                    case 0:
                        if (_sprLock != null)
                        {
                            if (data.is_lock > 0)
                            {
                                _sprLock.gameObject.SetActive(true);
                                _heroCriteria.GetSelectHeroInfo().isLock = true;
                                UpdateHeroCardLock(_heroCriteria.SelectCardUID);
                            }
                            else
                            {
                                _sprLock.gameObject.SetActive(false);
                                _heroCriteria.GetSelectHeroInfo().isLock = false;
                                UpdateHeroCardLock(_heroCriteria.SelectCardUID);
                            }
                        }
                        break;

                    case 1: ClientError(ClientErrorEnum.kHeroLockNoUID); break;
                    case 2: ClientError(ClientErrorEnum.kHeroLockUnique); break;

                    case 98: ClientError(ClientErrorEnum.kServerPass); break;
                    default: ClientError(ClientErrorEnum.kServerError); break;
                }
            }
            else ClientError(ClientErrorEnum.kRecv_S2C_Hero_Lock_PacketDecode);
        }
        else ClientError(ClientErrorEnum.kRecv_S2C_Hero_Lock_Packet);
    }

    /// <summary>
    /// Redraws the visible card for uid and keeps it highlighted. A hero outside the card window is
    /// redrawn when it scrolls into view.
    /// </summary>
    private void UpdateHeroCardLock(int uid)
    {
        if (uid > 0)
        {
            for (int i = 0; i < _slotList.Count; i++)
            {
                if (_slotList[i] != null && _slotList[i].Uid == uid)
                {
                    _slotList[i].UpdateCard(uid);
                    _slotList[i].SelectCard(true);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Opens the attribute popup with the stored attribute table ID; nothing happens when the hero
    /// has none.
    /// </summary>
    public void OnClickAttribute()
    {
        if (_equipItemDic.ContainsKey(EquipEnum.Place.kAttribute))
        {
            ManagementPopupUI.Instance.ShowAttributeInfo(_equipItemDic[EquipEnum.Place.kAttribute]);
        }
    }

    /// <summary>
    /// Asks for confirmation; the message box calls AllReleaseEquip by name.
    /// </summary>
    public void OnClickAllReleaseEquip()
    {
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_ReleaseAllEquipMessage")
            , gameObject, "AllReleaseEquip", InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_ReleaseAllEquipReleaseBtn"));
    }

    /// <summary>
    /// Collects every equipped UID except the attribute entry, walking places from 0 through
    /// kAttribute. Weapon, armor and an attribute give a two-element array. The request goes
    /// through EquipInven with AfterUnEquip as its callback.
    /// </summary>
    private void AllReleaseEquip()
    {
        if (EquipInven.Instance != null)
        {
            int attributeCount = _equipItemDic.ContainsKey(EquipEnum.Place.kAttribute) ? 1 : 0;
            int[] equips = new int[_equipItemDic.Count - attributeCount];
            int idx = 0;
            for (int i = 0; i <= (int)EquipEnum.Place.kAttribute; i++)
            {
                if (i != (int)EquipEnum.Place.kAttribute && _equipItemDic.ContainsKey((EquipEnum.Place)i))
                {
                    equips[idx] = _equipItemDic[(EquipEnum.Place)i];
                    ++idx;
                }
            }

            EquipInven.Instance.UnEquipItem(AfterUnEquip, _heroCriteria.SelectCardUID, equips);
        }

    }

    public void AfterUnEquip(object result)
    {
        
    }

    #region HeroInfo
    /// <summary>
    /// 히어로 다국어 .. 기본 텍스트 제외한 텍스트 다국어 처리
    /// </summary>
    private void LocalizationHeroInfo()
    {
        if (_txtBtnHeroInfo != null) _txtBtnHeroInfo.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnHeroInfo");
        if (_txtBtnHeroInfoOff != null) _txtBtnHeroInfoOff.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnHeroInfo");
        if (_txtBtnInventory != null) _txtBtnInventory.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnInventory");
        if (_txtBtnInventoryOff != null) _txtBtnInventoryOff.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnInventory");
        if (_txtTitleSkill != null) _txtTitleSkill.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_activeSkill");
        if (_txtBtnEnchant != null) _txtBtnEnchant.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEnchant");
        if (_txtBtnMix != null) _txtBtnMix.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnMix");
        if (_txtBtnEvolution != null) _txtBtnEvolution.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEvolution");
        if (_txtBtnLevelUp != null) _txtBtnLevelUp.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnLevelUp");
        if (_txtBtnDisplaceTeam != null) _txtBtnDisplaceTeam.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnDisplaceTeam");
        if (_txtBtnSell != null) _txtBtnSell.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnSell");
        if (_txtHeroEnchant != null) _txtHeroEnchant.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroEnchant");
        if (_txtHeroAttack != null) _txtHeroAttack.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroAttack");
        if (_txtHeroDefense != null) _txtHeroDefense.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroDefense");
        if (_txtHeroHP != null) _txtHeroHP.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroHP");
        if (_txtBtnLeaderSet != null) _txtBtnLeaderSet.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSet");
        if (_txtBtnFullInfo != null) _txtBtnFullInfo.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_FullInfo");
        if (_txtBtnSkillInfo != null) _txtBtnSkillInfo.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_SkillInfo");
        if (_txtLeader != null) _txtLeader.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_Leader");
        if (_txtLeaderBuff != null) _txtLeaderBuff.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderBuff");

        // Only the caption label of each pair is set here; the value label is filled in
        // UpdateHeroInfoFull.
        if (_lblHeroFullAttack != null && _lblHeroFullAttack.Length > 0 && _lblHeroFullAttack[FULLINFO_NAME] != null)
            _lblHeroFullAttack[FULLINFO_NAME].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullAttack");
        if (_lblHeroFullDefense != null && _lblHeroFullDefense.Length > 0 && _lblHeroFullDefense[FULLINFO_NAME] != null)
            _lblHeroFullDefense[FULLINFO_NAME].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullDefense");
        if (_lblHeroFullHPs != null && _lblHeroFullHPs.Length > 0 && _lblHeroFullHPs[FULLINFO_NAME] != null)
            _lblHeroFullHPs[FULLINFO_NAME].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullHPs");
        if (_lblHeroFullAttackSpeeds != null && _lblHeroFullAttackSpeeds.Length > 0 && _lblHeroFullAttackSpeeds[FULLINFO_NAME] != null)
            _lblHeroFullAttackSpeeds[FULLINFO_NAME].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullAttackSpeeds");
        if (_lblHeroFullMoveSpeeds != null && _lblHeroFullMoveSpeeds.Length > 0 && _lblHeroFullMoveSpeeds[FULLINFO_NAME] != null)
            _lblHeroFullMoveSpeeds[FULLINFO_NAME].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullMoveSpeeds");
        if (_lblHeroFullCriticalDamages != null && _lblHeroFullCriticalDamages.Length > 0 && _lblHeroFullCriticalDamages[FULLINFO_NAME] != null)
            _lblHeroFullCriticalDamages[FULLINFO_NAME].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullCriticalDamages");
        if (_lblHeroFullCriticalRates != null && _lblHeroFullCriticalRates.Length > 0 && _lblHeroFullCriticalRates[FULLINFO_NAME] != null)
            _lblHeroFullCriticalRates[FULLINFO_NAME].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullCriticalRates");
        if (_lblHeroFullAccuracys != null && _lblHeroFullAccuracys.Length > 0 && _lblHeroFullAccuracys[FULLINFO_NAME] != null)
            _lblHeroFullAccuracys[FULLINFO_NAME].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullAccuracys");
        if (_lblHeroFullEvasions != null && _lblHeroFullEvasions.Length > 0 && _lblHeroFullEvasions[FULLINFO_NAME] != null)
            _lblHeroFullEvasions[FULLINFO_NAME].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullEvasions");
    }

    /// <summary>
    /// Fills the simple panel: level bar, type icon, enchant, stats, skill slots, leader skill and
    /// button states. A selected hero must exist, because its tableData is read at once.
    /// </summary>
    private void UpdateSimpleDescription()
    {
        HeroInfo heroInfo = _heroCriteria.GetSelectHeroInfo();
        HeroTableData heroTableData = heroInfo.tableData;

        if (heroTableData != null)
        {
            if (_imgHeroLevelGuage != null && _lblHeroLevelPercent != null)
            {
                // Level 30 shows a full bar and (MAX). Otherwise ExpPercent, in the range 0 to 1,
                // drives the bar; 0.456 shows (45%).
                if (heroInfo.level == 30)
                {
                    _imgHeroLevelGuage.fillAmount = 1;
                    _lblHeroLevelPercent.text = "(MAX)";
                }
                else
                {
                    _imgHeroLevelGuage.fillAmount = heroInfo.ExpPercent;
                    _lblHeroLevelPercent.text = string.Format("({0}%)", (int)(heroInfo.ExpPercent * 100.0f));
                }
            }

            if (_imgHeroType != null)
            {
                _imgHeroType.spriteName = heroTableData.HeroTypeToIconID;
            }

            if (_lblHeroEnchant != null && _lblHeroEnchantPercent != null)
            {
                if (heroInfo.enchant == 0)
                {
                    _lblHeroEnchant.text = string.Empty;
                }
                else
                {
                    _lblHeroEnchant.text = string.Format("+{0}", heroInfo.enchant);
                }

                // Enchant 10 shows (MAX) and switches the enchant button to the skill-enchant
                // caption. This matches the branch OnClickHeroEnchant takes at that level.
                if (heroInfo.enchant == ITEM_SLOT_FIX_SIZE)
                {
                    _lblHeroEnchantPercent.text = "(MAX)";
                    _txtBtnEnchant.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_SkillEnchant");
                }
                else
                {
                    _lblHeroEnchantPercent.text = string.Format("({0}%)", (int)(heroInfo.EnchantPercnet * 100.0f));
                    _txtBtnEnchant.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEnchant");
                }
            }

            // The event badge shows only while the enchant-up event is active and the hero's
            // enchant is below 10.
            if (UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp) && heroInfo.enchant < ITEM_SLOT_FIX_SIZE)
            {
                _obj_enchant_event.SetActive(true);
            }
            else
            {
                _obj_enchant_event.SetActive(false);
            }

            if (_lblHeroLevel != null && _lblHeroAttack != null && _lblHeroDefense != null && _lblHeroHP != null)
            {
                // Recomputes the equipment bonuses before Attack, Defense and HP are read.
                heroInfo.UpdateEquipItemInfos();

                _lblHeroLevel.text = heroInfo.level.ToString();
                if (_lblHeroMaxLevel != null) _lblHeroMaxLevel.text = "/" + heroInfo.MaxLevel.ToString();
                // N0 inserts group separators and drops decimals; in an en-US culture 12345
                // becomes 12,345.
                _lblHeroAttack.text = heroInfo.Attack.ToString("N0");
                _lblHeroDefense.text = heroInfo.Defense.ToString("N0");
                _lblHeroHP.text = heroInfo.HP.ToString("N0");
            }

            if (_skillSlots != null && _skillSlots.Length > 0)
            {
                int idx = 0;

                // A skill order saved on the server takes priority over the table's default
                // SkillID list.
                if (HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null && HeroInven.Instance.HeroSkillList.hero_skill_order_list != null && HeroInven.Instance.HeroSkillList.ExistSkillOrderList(heroInfo.hero_table_id))
                {
                    SkillOrderList skillOrderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(heroInfo.hero_table_id);
                    if (skillOrderList != null)
                    {
                        if (skillOrderList.skill_order_info_list.Length > 0)
                        {
                            SkillOrderInfo skillOrderInfo = null;

                            for (; idx < skillOrderList.skill_order_info_list.Length; idx++)
                            {
                                if (idx < _imgSkills.Length && _imgSkills[idx] != null)
                                {
                                    // Order entries are 1-based, so slot idx reads entry idx + 1.
                                    skillOrderInfo = skillOrderList.GetSkillInfoFromIdx(idx + 1);
                                    if (skillOrderInfo != null)
                                    {
                                        SkillInfoTableData skillInfo = Table<SkillInfoTableData>.GetProperty(skillOrderInfo.skill_id);
                                        if (skillInfo != null && heroInfo.skill_enchant_list != null)
                                        {
                                            // An entry in skill_enchant_list with the same
                                            // SkillGroup replaces the base skill with its
                                            // enchanted level.
                                            foreach (var item in heroInfo.skill_enchant_list)
                                            {
                                                SkillInfoTableData enchantSkillInfo = Table<SkillInfoTableData>.GetProperty(item.Key);
                                                if (enchantSkillInfo != null && enchantSkillInfo.SkillGroup.Equals(skillInfo.SkillGroup))
                                                {
                                                    skillInfo = enchantSkillInfo;
                                                    break;
                                                }
                                            }
                                        }

                                        if (skillInfo != null)
                                        {
                                            _skillSlots[idx].SetSkillInfo(skillInfo);
                                        }
                                        else
                                        {
                                            _skillSlots[idx].SetEmpty();
                                        }
                                    }
                                    else
                                    {
                                        _skillSlots[idx].SetEmpty();
                                    }
                                }
                                else
                                {
                                    _skillSlots[idx].SetEmpty();
                                }
                            }
                        }
                    }
                }
                else
                {

                    // Without a saved order, table skills fill the slots in SkillID order. idx
                    // advances only for skills that are found, so a missing ID leaves no gap.
                    SkillInfoTableData skillInfo = null;
                    for (int i = 0; i < _imgSkills.Length; ++i)
                    {
                        if (i < heroInfo.tableData.SkillCount)
                        {
                            skillInfo = Table<SkillInfoTableData>.GetProperty(heroInfo.tableData.SkillID[i]);
                            if (skillInfo != null)
                            {
                                foreach (var item in heroInfo.skill_enchant_list)
                                {
                                    SkillInfoTableData enchantSkillInfo = Table<SkillInfoTableData>.GetProperty(item.Key);
                                    if (enchantSkillInfo != null && enchantSkillInfo.SkillGroup.Equals(skillInfo.SkillGroup))
                                    {
                                        skillInfo = enchantSkillInfo;
                                        break;
                                    }
                                }

                                if (skillInfo != null)
                                {
                                    _skillSlots[idx].SetSkillInfo(skillInfo);
                                    idx++;
                                }
                            }
                        }
                    }
                }

                // The leader skill has its own slot, cleared when the table has no row for
                // LeaderSkillID.
                if (leader_skill_slot != null && heroInfo.tableData != null)
                {
                    SkillInfoTableData leader_skill_info = Table<SkillInfoTableData>.GetProperty(heroInfo.tableData.LeaderSkillID);
                    if (leader_skill_info != null)
                        leader_skill_slot.SetSkillInfo(leader_skill_info);
                    else
                        leader_skill_slot.SetEmpty();
                }

                // Clears every slot after the last filled one.
                if (idx < _skillSlots.Length)
                {
                    for (; idx < _skillSlots.Length; idx++)
                    {
                        _skillSlots[idx].SetEmpty();
                    }
                }
            }

            if (_btnHeroTeamRelease != null)
            {
                if (!_btnHeroTeamRelease.isEnabled)
                {
                    _btnHeroTeamRelease.isEnabled = true;
                }
            }

            if (_btnHeroSell != null)
            {
                // Selling is blocked for a locked hero, any team or PvP member, a plunder party
                // member, or a hero placed in a town object.
                _btnHeroSell.isEnabled = !(heroInfo.isLock || heroInfo.IsTeamMember || heroInfo.IsPvpTeamMember || HeroInven.Instance.IsPlunderPartyMember(heroInfo.uid) || heroInfo.town_object_seq > 0);
            }
        }
    }
    #endregion HeroInfo

    #region HeroSkillInfo
    public void UpdateSkillInfo()
    {
    }
    #endregion HeroSkillInfo

    #region HeroFullInfo
    /// <summary>
    /// Switches between the full and the simple info panel.
    /// </summary>
    public void OnClickHeroInfoFull()
    {
        if (_objFullInfo.activeSelf)
        {
            _heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroSimpleInfo;
            UpdateHeroDisplay();
        }
        else
        {
            _heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroFullInfo;
            UpdateHeroDisplay();
        }
    }

    /// <summary>
    /// Fills the full stat panel. Each option arrives from GetEquipOptionValue as a pair: element 0
    /// is the divisor and element 1 the value. A divisor of 1 shows the raw number; otherwise value
    /// divided by divisor shows with up to two decimals and a percent sign. [1, 30] shows +30 and
    /// [100, 250] shows +2.5%; a null pair shows -.
    /// </summary>
    public void UpdateHeroInfoFull()
    {
        HeroInfo heroInfo = _heroCriteria.GetSelectHeroInfo();

        if (heroInfo != null && heroInfo.tableData != null)
        {
            if (_lblHeroLevel != null && _imgHeroLevelGuage != null && _lblHeroLevelPercent != null)
            {
                if (heroInfo.level == 30)
                {
                    _imgHeroLevelGuage.fillAmount = 1f;
                    _lblHeroLevelPercent.text = "(MAX)";
                }
                else
                {
                    _imgHeroLevelGuage.fillAmount = heroInfo.ExpPercent;
                    _lblHeroLevelPercent.text = string.Format("({0}%)", (int)(heroInfo.ExpPercent * 100.0f));
                }
                _lblHeroLevel.text = heroInfo.level.ToString();

                if (_lblHeroEnchant != null && _lblHeroEnchantPercent != null)
                {
                    if (heroInfo.enchant == 0)
                    {
                        _lblHeroEnchant.text = string.Empty;
                    }
                    else
                    {
                        _lblHeroEnchant.text = string.Format("+{0}", heroInfo.enchant);
                    }

                    if (heroInfo.enchant == ITEM_SLOT_FIX_SIZE)
                    {
                        _lblHeroEnchantPercent.text = "(MAX)";
                    }
                    else
                    {
                        _lblHeroEnchantPercent.text = string.Format("({0}%)", (int)(heroInfo.EnchantPercnet * 100.0f));
                    }
                }
            }

            if (_imgHeroType != null)
            {
                _imgHeroType.spriteName = heroInfo.tableData.HeroTypeToIconID;
            }

            int[] optionValues = null;

            heroInfo.UpdateEquipItemInfos();
            _lblHeroFullAttack[FULLINFO_VALUE].text = heroInfo.Attack.ToString("N0");
            _lblHeroFullDefense[FULLINFO_VALUE].text = heroInfo.Defense.ToString("N0");
            _lblHeroFullHPs[FULLINFO_VALUE].text = heroInfo.HP.ToString("N0");

            optionValues = heroInfo.GetEquipOptionValue(OptionTypeEnum.kACCURACY_PLUS);
            if (optionValues != null)
            {
                _lblHeroFullAccuracys[FULLINFO_VALUE].text = (optionValues[0] == 1) ? "+" + (optionValues[1]).ToString("N0") : "+" + ((float)(optionValues[1]) / (float)optionValues[0]).ToString("0.##") + "%";
            }
            else
            {
                _lblHeroFullAccuracys[FULLINFO_VALUE].text = "-";
            }

            optionValues = heroInfo.GetEquipOptionValue(OptionTypeEnum.kEVASION_PLUS);
            if (optionValues != null)
            {
                _lblHeroFullEvasions[FULLINFO_VALUE].text = (optionValues[0] == 1) ? "+" + (optionValues[1]).ToString("N0") : "+" + ((float)(optionValues[1]) / (float)optionValues[0]).ToString("0.##") + "%";
            }
            else
            {
                _lblHeroFullEvasions[FULLINFO_VALUE].text = "-";
            }


            // Critical rate, critical damage and move speed add the equipment bonus to the hero's
            // base value. Without a bonus, the option table's Divide_1 is used with a zero bonus,
            // so the base alone is shown; base 500 with divisor 100 shows 5%.
            optionValues = heroInfo.GetEquipOptionValue(OptionTypeEnum.kCRITICAL_PLUS);
            if (optionValues == null)
            {
                OptionTableData optionData = OptionTable.GetPropertyFromOptionType(OptionTypeEnum.kCRITICAL_PLUS);
                if (optionData != null)
                {
                    optionValues = new int[2];
                    optionValues[0] = optionData.Divide_1;
                }
            }

            if (optionValues != null)
            {
                _lblHeroFullCriticalRates[FULLINFO_VALUE].text = (optionValues[0] == 1) ? (heroInfo.tableData.CriticalRate + optionValues[1]).ToString("N0") : ((float)(heroInfo.tableData.CriticalRate + optionValues[1]) / (float)optionValues[0]).ToString("0.##") + "%";
            }
            else
            {
                _lblHeroFullCriticalRates[FULLINFO_VALUE].text = "-";
            }

            optionValues = heroInfo.GetEquipOptionValue(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS);
            if (optionValues == null)
            {
                OptionTableData optionData = OptionTable.GetPropertyFromOptionType(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS);
                if (optionData != null)
                {
                    optionValues = new int[2];
                    optionValues[0] = optionData.Divide_1;
                }
            }

            if (optionValues != null)
            {
                _lblHeroFullCriticalDamages[FULLINFO_VALUE].text = (optionValues[0] == 1) ? (heroInfo.tableData.CriticalDamage + optionValues[1]).ToString("N0") : ((float)(heroInfo.tableData.CriticalDamage + optionValues[1]) / (float)optionValues[0]).ToString("0.##") + "%";
            }
            else
            {
                _lblHeroFullCriticalDamages[FULLINFO_VALUE].text = "-";
            }

            optionValues = heroInfo.GetEquipOptionValue(OptionTypeEnum.kATTACK_SPEED_RATE);
            if (optionValues != null)
            {
                _lblHeroFullAttackSpeeds[FULLINFO_VALUE].text = (optionValues[0] == 1) ? "+" + (optionValues[1]).ToString("N0") : "+" + ((float)(optionValues[1]) / (float)optionValues[0]).ToString("0.##") + "%";
            }
            else
            {
                _lblHeroFullAttackSpeeds[FULLINFO_VALUE].text = "-";
            }

            optionValues = heroInfo.GetEquipOptionValue(OptionTypeEnum.kRUN_SPEED_RATE);
            if (optionValues == null)
            {
                OptionTableData optionData = OptionTable.GetPropertyFromOptionType(OptionTypeEnum.kRUN_SPEED_RATE);
                if (optionData != null)
                {
                    optionValues = new int[2];
                    optionValues[0] = optionData.Divide_1;
                }
            }

            if (optionValues != null)
            {
                // Move speed follows the same rule but without a percent sign.
                _lblHeroFullMoveSpeeds[FULLINFO_VALUE].text = (optionValues[0] == 1) ? (heroInfo.tableData.RunSpeed + optionValues[1]).ToString("N0") : ((heroInfo.tableData.RunSpeed + optionValues[1]) / optionValues[0]).ToString("0.##");
            }
            else
            {
                _lblHeroFullMoveSpeeds[FULLINFO_VALUE].text = "-";
            }

            optionValues = null;

            if (_btnHeroTeamRelease != null)
            {
                if (!_btnHeroTeamRelease.isEnabled)
                {
                    _btnHeroTeamRelease.isEnabled = true;
                }
            }

            if (_btnHeroSell != null)
            {
                _btnHeroSell.isEnabled = !(heroInfo.isLock || heroInfo.IsTeamMember || heroInfo.IsPvpTeamMember || HeroInven.Instance.IsPlunderPartyMember(heroInfo.uid) || heroInfo.town_object_seq > 0);
            }
        }
    }

    /// <summary>
    /// Closes the full panel back to simple info.
    /// </summary>
    public void OnClickCloseFull()
    {
        _heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroSimpleInfo;
        UpdateHeroDisplay();
    }
    #endregion HeroFullInfo

    /// <summary>
    /// Opens hero enchanting, or at enchant 10 the skill-enchant path; EnchantCheck 1 blocks it
    /// with a message.
    /// </summary>
    public void OnClickHeroEnchant()
    {
        HeroInfo selectHero = HeroInven.Instance.GetHeroInfo(_heroCriteria.SelectCardUID);

        if (selectHero != null)
        {
            if (selectHero.tableData.EnchantCheck == 1)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_EnchantPet_EnchantMessage"));
                return;
            }

            if (selectHero.enchant == ITEM_SLOT_FIX_SIZE)
            {
                // Counts skills that are at their max level, stopping at the first that can still
                // grow. When every entry was counted, no skill is left to enchant.
                if (selectHero.skill_enchant_list != null)
                {
                    int cnt = 0;
                    foreach (var item in selectHero.skill_enchant_list)
                    {
                        if (item.Key > 0)
                        {
                            SkillInfoTableData skillData = Table<SkillInfoTableData>.GetProperty(item.Key);
                            if (skillData != null)
                            {
                                if (skillData.SkillMaxLevel > skillData.SkillLevel)
                                {
                                    break;
                                }
                                cnt++;
                            }
                        }
                    }

                    if (cnt == selectHero.skill_enchant_list.Count)
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kMsgNoMoreEnchant"));
                        return;
                    }
                }

                // Skill enchanting needs another owned hero of the same HeroKind; the confirm box
                // then calls EnchantListOpen. The selected hero itself is excluded by UID.
                HeroInfo[] heroes = HeroInven.Instance.HeroInvenData.hero;
                for (int i = 0; i < heroes.Length; i++)
                {
                    if (selectHero.tableData.HeroKind == heroes[i].tableData.HeroKind && selectHero.uid != heroes[i].uid)
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_SkillEnchant_PossibleMessage"), gameObject, "EnchantListOpen", InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_SkillEnchant"));
                        return;
                    }
                }

                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_SkillEnchant_ImpossibleMessage"));
            }
            else
            {
                EnchantListOpen();
            }
        }
    }

    /// <summary>
    /// Pushes the enchant screen and reports the click to the event popup. Setup runs only when the
    /// push made the enchant screen current.
    /// </summary>
    public void EnchantListOpen()
    {
        if (ManagementUI.Instance != null && HeroEnchantUI.Instance != null)
        {
            ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroEnchantUI);

            if (BigSizeEventPopupUI.Instance != null)
                BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kHeroEnchantClick);

            if (ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEnchantUI)
            {
                HeroEnchantUI.Instance.Setup(_heroCriteria.SelectCardUID, false);
            }
        }

        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.CloseEquipPopup();
        }
    }

    /// <summary>
    /// Checks run in order. The hero must be free (not locked, in a team or PvP team, in a town
    /// object, in a plunder party or on guild dispatch), mixable (ComposeCheck not 1) and not grade
    /// 6. Its level and enchant must exactly match the HeroMixTableData row for its grade, and it
    /// must not be the leader.
    /// </summary>
    public void OnClickHeroMix()
    {
        if (ManagementUI.Instance != null && HeroMixUI.Instance != null)
        {
            HeroInfo aHero = HeroInven.Instance.GetHeroInfo(_heroCriteria.SelectCardUID);
            if (aHero != null)
            {
                if (aHero.isLock || aHero.IsTeamMember || aHero.IsPvpTeamMember || aHero.town_object_seq > 0 || HeroInven.Instance.IsPlunderPartyMember(aHero.uid) || aHero.guild_dispatch_seq > 0)
                {
                    ClientError(HeroManageUI.ClientErrorEnum.kMsgNotTeamMemberOrLock); return;
                }

                if (aHero.tableData.ComposeCheck == 1)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_EnchantPet_MixMessage"));
                    return;
                }

                if (aHero.tableData.Grade == 6)
                {
                    ClientError(HeroManageUI.ClientErrorEnum.kMsgNotMaxGrade); return;
                }

                // Takes the first mix row whose HeroStep equals the hero's grade. A missing row
                // reports kMsgNotTeamMemberOrLock.
                HeroMixTableData data = Table<HeroMixTableData>.TableList.Find(delegate (HeroMixTableData find)
                {
                    return find.HeroStep == aHero.tableData.Grade;
                });

                if (data != null)
                {
                    if (aHero.level != data.HeroLevel || aHero.enchant != data.HeroUpgrade)
                    {
                        ClientError(HeroManageUI.ClientErrorEnum.kMsgNeedMaxLevelAndEnchant); return;
                    }

                    // GetLeaderHero is read directly, so a leader hero must exist.
                    if (aHero.uid == HeroInven.Instance.GetLeaderHero().uid)
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderHeroDoNotActive")); return;
                    }

                    ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroMixUI);
                    HeroMixUI.Instance.Setup(_heroCriteria.SelectCardUID, data);
                }
                else
                {
                    ClientError(HeroManageUI.ClientErrorEnum.kMsgNotTeamMemberOrLock); return;
                }
            }

            if (ManagementPopupUI.Instance)
            {
                ManagementPopupUI.Instance.CloseEquipPopup();
            }
        }
    }

    /// <summary>
    /// GrowCheck 1 returns silently. Below level 30 this opens the random level popup; at 30 it
    /// shows the max-level message.
    /// </summary>
    public void OnClickHeroLevelUp()
    {
        if (ManagementPopupUI.Instance != null && _heroCriteria.SelectCardUID > 0)
        {
            if (ManagementPopupUI.Instance)
            {
                ManagementPopupUI.Instance.CloseEquipPopup();
            }

            HeroInfo heroInfo = _heroCriteria.GetSelectHeroInfo();
            if (heroInfo != null && heroInfo.tableData != null)
            {
                if (heroInfo.tableData.GrowCheck == 1)
                {
                    return;
                }

                if (heroInfo.level < 30)
                {
                    ManagementPopupUI.Instance.ShowHeroRandomLv(heroInfo.uid, heroInfo.level);
                }
                else
                {
                    string msg = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgMaxHeroLevelUp");
                    MessageBoxUI.Instance.PushMessageBox(msg);
                }
            }
        }
    }

    /// <summary>
    /// Evolution requires a free hero (same blockers as mixing), EvolutionCheck not 1, a non-zero
    /// EvolutionID, the condition row for its grade, and not being the leader.
    /// </summary>
    public void OnClickHeroEvol()
    {
        if (ManagementUI.Instance != null && HeroEvolutionUI.Instance != null)
        {
            HeroInfo selectHero = _heroCriteria.GetSelectHeroInfo();
            if (selectHero != null && selectHero.tableData != null)
            {
                if (selectHero.isLock || selectHero.IsTeamMember || selectHero.IsPvpTeamMember || selectHero.town_object_seq > 0 || HeroInven.Instance.IsPlunderPartyMember(selectHero.uid)|| selectHero.guild_dispatch_seq > 0)
                {
                    ClientError(HeroManageUI.ClientErrorEnum.kMsgEvolNoTeamOrLock); return;
                }

                if (selectHero.tableData.EvolutionCheck == 1)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_EnchantPet_EvolutionMessage"));
                    return;
                }

                if (selectHero.tableData.EvolutionID == 0)
                {
                    ClientError(HeroManageUI.ClientErrorEnum.kMsgEvolMaxGrade); return;
                }

                HeroEvolutionConditionTableData evolCondition = Table<HeroEvolutionConditionTableData>.GetProperty(selectHero.tableData.Grade);
                if (evolCondition != null)
                {
                    // Level and enchant must both equal the condition row exactly. The message
                    // fills {0} with the level and {1} with the enchant step.
                    if (selectHero.enchant != evolCondition.ConditionEnchantStep || selectHero.level != evolCondition.ConditionLevel)
                    {
                        string message = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgEvolRestrict");
                        message = string.Format(message, evolCondition.ConditionLevel, evolCondition.ConditionEnchantStep);
                        MessageBoxUI.Instance.PushMessageBox(message); return;
                    }

                    if (selectHero.uid == HeroInven.Instance.GetLeaderHero().uid)
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderHeroDoNotActive")); return;
                    }

                    ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroEvolutionUI);
                    HeroEvolutionUI.Instance.Setup(selectHero.uid);
                }
            }

            if (ManagementPopupUI.Instance)
            {
                ManagementPopupUI.Instance.CloseEquipPopup();
            }
        }
    }

    public void OnClickHeroTrans()
    {
        MessageBoxUI.Instance.PushMessageBox("준비중");
    }

    /// <summary>
    /// Confirm box calls OnHeroDisplce by name.
    /// </summary>
    public void OnClickHeroDisPlace()
    {
        if (_heroCriteria.SelectCardUID > 0 && MessageBoxUI.Instance)
        {
            string message = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgDisplaceCheck");
            string btnMessage = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgDisplaceCheckBtn");

            MessageBoxUI.Instance.PushMessageBox(message, gameObject, "OnHeroDisplce", btnMessage);
        }
    }

    /// <summary>
    /// Removes the hero from the party, rush and plunder-defense teams, then from all team
    /// positions with kMax. The last call's reply triggers OnAfterHeroDisplace. The requests go out
    /// back to back, and waitRefreshHeroDisplay waits on their pending flags.
    /// </summary>
    public void OnHeroDisplce()
    {
        if (HeroInven.Instance)
        {
            HeroInven.Instance.DisPlaceTeamParty(_heroCriteria.SelectCardUID);
            HeroInven.Instance.DisPlaceTeamRush(_heroCriteria.SelectCardUID);
            HeroInven.Instance.DisPlaceTeamPlunderDefence(_heroCriteria.SelectCardUID);
            HeroInven.Instance.DisplaceTeamMember(OnAfterHeroDisplace, HeroEnum.Position.kMax, _heroCriteria.SelectCardUID);
        }
    }
    private IEnumerator waitDisPlacePacket()
    {
        HeroInven.Instance.DisPlaceTeamParty(_heroCriteria.SelectCardUID);
        while (HeroInven.Instance.isWaitTeamBattleMember)
        {
            yield return new WaitForSeconds(1.0f);
        }

        HeroInven.Instance.DisPlaceTeamRush(_heroCriteria.SelectCardUID);
        while (HeroInven.Instance.isWaitPlunderTeam)
        {
            yield return new WaitForSeconds(1.0f);
        }
        HeroInven.Instance.DisPlaceTeamPlunderDefence(_heroCriteria.SelectCardUID);
        while (HeroInven.Instance.isWaitPlunderDefence)
        {
            yield return new WaitForSeconds(1.0f);
        }
        HeroInven.Instance.DisplaceTeamMember(OnAfterHeroDisplace, HeroEnum.Position.kMax, _heroCriteria.SelectCardUID);
    }

    /// <summary>
    /// A null reply is ignored; otherwise the refresh waits until the pending team requests finish.
    /// </summary>
    private void OnAfterHeroDisplace(object recvPacket)
    {
        if (recvPacket != null)
        {
            StartCoroutine("waitRefreshHeroDisplay");
        }
    }

    /// <summary>
    /// Polls every 0.1 s until every team request flag is clear and the inventory reports IsUpdate.
    /// It then shows the result and rebuilds the list, equipment and panel.
    /// </summary>
    private IEnumerator waitRefreshHeroDisplay()
    {
        while (HeroInven.Instance.isWaitTeamMember || HeroInven.Instance.isWaitTeamBattleMember || HeroInven.Instance.isWaitPlunderTeam || HeroInven.Instance.isWaitPlunderDefence || !HeroInven.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }

        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOnAfterHeroDisplace"));

        UpdateHeroList();
        UpdateHeroEquip();
        RefreshHeroDisplay();
    }

    /// <summary>
    /// The leader cannot be sold. Otherwise the equip popup is closed and the sell popup opens for
    /// the selected hero.
    /// </summary>
    public void OnClickHeroSell()
    {
        if (_heroCriteria.SelectCardUID == HeroInven.Instance.GetLeaderHero().uid)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderHeroDoNotActive"));
            return;
        }

        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.CloseEquipPopup();
        }

        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.ShowHeroSell(_heroCriteria.SelectCardUID);
        }
    }

    /// <summary>
    /// Confirm box calls LeaderSet by name.
    /// </summary>
    public void OnClickLeaderSet()
    {
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSetMessage"), gameObject, "LeaderSet", InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSetChangeBtn") );
    }

    private void LeaderSet()
    {
        HeroInven.Instance.LeaderSet(AfterLeaderSet,_heroCriteria.SelectCardUID);
    }

    /// <summary>
    /// On result 0, asks for the hero inventory again and waits for it before selecting the new
    /// leader.
    /// </summary>
    public void AfterLeaderSet(object packet)
    {
        if (packet != null)
        {
            S2C_Hero_Leader data = (S2C_Hero_Leader)packet;
            if (data != null && data.result == 0)
            {
                HeroInven.Instance.Send_C2S_Hero_Inven();
                StopCoroutine("WaitHeroInven");
                StartCoroutine("WaitHeroInven");
            }
            else
            {
                // ... 통신불량 등의 이유로 잘못된 데이터가 들어왔을 시
            }
        }
    }

    /// <summary>
    /// Polls once per second until the inventory is updated. It then returns the list to its start
    /// and selects the leader, which also sets the leader markers.
    /// </summary>
    private IEnumerator WaitHeroInven()
    {
        while (!HeroInven.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(1.0f);
        }

        ResetHeroScroll();
        UpdateHeroList();
        SelectHero(HeroInven.Instance.GetLeaderHero().uid);
    }

    #region HeroSkillInfo
    /// <summary>
    /// CoolTime is in hundredths of a second and integer-divided, so 1550 shows 15. Skills with
    /// SkillType 3 show no cooldown lines.
    /// </summary>
    public void ShowSkillTooltip(SkillInfoTableData skilldata)
    {
        _skillTooltipObj.SetActive(true);
        _label_SkillTip.text = skilldata.SkillDescription;
        _lblTooltipSkillName.text = skilldata.Name;

        if (skilldata.SkillType != 3)
        {
            
            if (_txtTooltipSkiilReuseTime != null) _txtTooltipSkiilReuseTime.text = InGameMessageTable.GetPropertyFromLanguage("shard_cool_time");
            int reuseTime = skilldata.CoolTime / 100;
            _lblTolltipSkillReuseTime.text = reuseTime.ToString() + "초";
        }
        else
        {
            _lblTolltipSkillReuseTime.text = string.Empty;
            _txtTooltipSkiilReuseTime.text = string.Empty;
        }
    }

    public void HideSkillTooltip()
    {
        _skillTooltipObj.SetActive(false);
    }

    /// <summary>
    /// Fills the defaults for the empty-slot sprite and the cooldown format, plus the reorder panel
    /// captions.
    /// </summary>
    private void LocalizationHeroSkillInfo()
    {
        if (string.IsNullOrEmpty(_strEmptySkill))
        {
            _strEmptySkill = "skill_normal";
        }

        if (string.IsNullOrEmpty(_strSkillInfoSec))
        {
            _strSkillInfoSec = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime");
        }

        if (_txtHeroSkillBtnChangeOrder != null) _txtHeroSkillBtnChangeOrder.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_ChangeSkillOrder");
        if (_txtHeroSkillChangeExplain != null) _txtHeroSkillChangeExplain.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillChangeExplain");
        if (_txtHeroSkillBtnChangeClose != null) _txtHeroSkillBtnChangeClose.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillBtnChangeClose");
        if (_txtHeroSkillBtnChangeCancel != null) _txtHeroSkillBtnChangeCancel.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillBtnChangeCancel");
        if (_txtHeroSkillBtnChangeSave != null) _txtHeroSkillBtnChangeSave.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillBtnChangeSave");
        if (_txtHeroSkillInfoClose != null) _txtHeroSkillInfoClose.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillBtnChangeClose");

        if (_txtHeroSkillEnchatEffect != null)
            _txtHeroSkillEnchatEffect.text = string.Format("[{0}]", InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillTitle_Info"));
    }


    /// <summary>
    /// Opens the skill detail panel for the selected hero.
    /// </summary>
    public void OnClickHeroSkillFull()
    {
        _heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroSkillInfo;
        UpdateHeroDisplay();
    }

    /// <summary>
    /// Builds the skill detail panel and _heroSkillInfoList, which the toggles and the reorder
    /// panel index into. It needs five skill toggles (four skills, plus the leader skill at index
    /// 4), four icons, four backgrounds and a selected hero. Otherwise it returns to the simple
    /// panel.
    /// </summary>
    public void UpdateHeroSkillInfoFull()
    {
        if (_tglHeroSkillIcons != null && _imgHeroSkillIcons != null && _sprHeroSkillIconBacks != null
            && _tglHeroSkillIcons.Length == 5 && _imgHeroSkillIcons.Length == 4 && _sprHeroSkillIconBacks.Length == 4
            && _heroCriteria.SelectCardUID > 0)
        {
            _heroSkillInfoList.Clear();

            if (_objHeroSkillChangeOrder != null && _objHeroSkillSimpleInfo != null)
            {
                _objHeroSkillSimpleInfo.SetActive(true);
                _objHeroSkillChangeOrder.SetActive(false);
            }

            if (_lblHeroSkillTitle != null)
            {
                _lblHeroSkillTitle.gameObject.SetActive(false);
            }

            HeroInfo heroInfo = _heroCriteria.GetSelectHeroInfo();
            if (heroInfo != null)
            {
                int idx = 0;
                // All filling happens only when the first toggle, icon and background exist; the
                // leader icon is also set inside this block.
                if (_tglHeroSkillIcons[idx] != null && _imgHeroSkillIcons[idx] != null && _sprHeroSkillIconBacks[idx] != null)
                {
                    if (HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null && HeroInven.Instance.HeroSkillList.hero_skill_order_list != null && HeroInven.Instance.HeroSkillList.ExistSkillOrderList(heroInfo.hero_table_id))
                    {
                        SkillOrderList skillOrderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(heroInfo.hero_table_id);
                        if (skillOrderList != null)
                        {
                            if (skillOrderList.skill_order_info_list.Length > 0)
                            {
                                SkillOrderInfo skillOrderInfo = null;

                                for (; idx < skillOrderList.skill_order_info_list.Length; idx++)
                                {
                                    if (idx < _imgSkills.Length && _imgSkills[idx] != null)
                                    {
                                        skillOrderInfo = skillOrderList.GetSkillInfoFromIdx(idx + 1);
                                        if (skillOrderInfo != null)
                                        {
                                            SkillInfoTableData skillInfo = Table<SkillInfoTableData>.GetProperty(skillOrderInfo.skill_id);
                                            if (heroInfo.skill_enchant_list != null)
                                            {
                                                foreach (var item in heroInfo.skill_enchant_list)
                                                {
                                                    SkillInfoTableData enchantSkillInfo = Table<SkillInfoTableData>.GetProperty(item.Key);
                                                    if (enchantSkillInfo != null && enchantSkillInfo.SkillGroup.Equals(skillInfo.SkillGroup))
                                                    {
                                                        skillInfo = enchantSkillInfo;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (skillInfo != null)
                                            {
                                                // A filled icon hides its empty background.
                                                _sprHeroSkillIconBacks[idx].gameObject.SetActive(false);
                                                _imgHeroSkillIcons[idx].spriteName = skillInfo.SkillIcon;
                                                _heroSkillInfoList.Add(new KeyValuePair<SkillInfoTableData, int>(skillInfo, skillInfo.ID));

                                                _skillSlots[idx].SetSkillInfo(skillInfo);
                                            }
                                            else
                                            {
                                                _skillSlots[idx].SetEmpty();
                                            }
                                        }
                                        else
                                        {
                                            _skillSlots[idx].SetEmpty();
                                        }
                                    }
                                    else
                                    {
                                        _skillSlots[idx].SetEmpty();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        SkillInfoTableData skillInfo = null;
                        for (int i = 0; i < _imgSkills.Length; ++i)
                        {
                            if (i < heroInfo.tableData.SkillCount)
                            {
                                skillInfo = Table<SkillInfoTableData>.GetProperty(heroInfo.tableData.SkillID[i]);
                                if (skillInfo != null)
                                {
                                    foreach (var item in heroInfo.skill_enchant_list)
                                    {
                                        SkillInfoTableData enchantSkillInfo = Table<SkillInfoTableData>.GetProperty(item.Key);
                                        if (enchantSkillInfo != null && enchantSkillInfo.SkillGroup.Equals(skillInfo.SkillGroup))
                                        {
                                            skillInfo = enchantSkillInfo;
                                            break;
                                        }
                                    }

                                    if (skillInfo != null)
                                    {
                                        _sprHeroSkillIconBacks[idx].gameObject.SetActive(false);
                                        _imgHeroSkillIcons[idx].spriteName = skillInfo.SkillIcon;
                                        _heroSkillInfoList.Add(new KeyValuePair<SkillInfoTableData, int>(skillInfo, skillInfo.ID));
                                        idx++;
                                    }
                                }
                            }
                        }
                    }

                    // Empty backgrounds show for unused skill positions up to index 3, the toggle
                    // count minus the leader toggle.
                    if (idx <= _tglHeroSkillIcons.Length - 2)
                    {
                        for (; idx < _tglHeroSkillIcons.Length - 1; idx++)
                        {
                            _sprHeroSkillIconBacks[idx].gameObject.SetActive(true);
                        }
                    }

                    if (heroInfo.tableData != null)
                    {
                        SkillInfoTableData leader_skill_info = Table<SkillInfoTableData>.GetProperty(heroInfo.tableData.LeaderSkillID);
                        if (leader_skill_info != null)
                        {
                            sprite_leader_skill_icon.spriteName = leader_skill_info.SkillIcon;
                            sprite_leader_skill_icon.gameObject.SetActive(true);
                        }
                        else
                            sprite_leader_skill_icon.gameObject.SetActive(false);
                    }
                    else
                        sprite_leader_skill_icon.gameObject.SetActive(false);

                }

                // Switches the first toggle on and calls the handler directly, so the first
                // skill's details show even when the toggle was already on.
                if (_tglHeroSkillIcons[0] != null)
                {
                    _tglHeroSkillIcons[0].value = true;
                    OnClickTogglHeroSkillInfo(_tglHeroSkillIcons[0]);
                }
                else
                {
                    OnClickHeroSkillClose();
                }

                if (_btnHeroSkillChange != null)
                {
                    if (heroInfo.skill_enchant_list.ContainsKey(0)) // ... 0 = 기본공격
                    {
                        heroInfo.skill_enchant_list.Remove(0);  //기본공격 재가공 가능 목록에서 삭제
                    }

                    // Reordering needs at least two entries left after the basic attack is
                    // removed.
                    if (heroInfo.skill_enchant_list.Count > 1)
                    {
                        if (!_btnHeroSkillChange.isEnabled)
                            _btnHeroSkillChange.isEnabled = true;
                    }
                    else
                    {
                        _btnHeroSkillChange.isEnabled = false;
                    }
                }
            }
        }
        else
        {
            OnClickHeroSkillClose();
        }
    }

    /// <summary>
    /// Shows details for skill toggleIdx, from 0 to 3. The scroll camera goes back to y -40 with
    /// its spring disabled so the text starts at the top. An index beyond the list closes the
    /// panel.
    /// </summary>
    private void UpdateHeroSkillInfo(int toggleIdx)
    {
        if (_draggableCamera_skillInfo != null)
        {
            _draggableCamera_skillInfo.GetComponent<SpringPosition>().enabled = false;
            _draggableCamera_skillInfo.transform.localPosition = new Vector3(_draggableCamera_skillInfo.transform.localPosition.x, -40f, _draggableCamera_skillInfo.transform.localPosition.z); 
        }


        if (toggleIdx >= 0 && toggleIdx < 4 && toggleIdx < _heroSkillInfoList.Count)
        {
            var skillpair = _heroSkillInfoList[toggleIdx];

            if (skillpair.Key != null)
            {
                SkillInfoTableData skillData = _heroSkillInfoList[toggleIdx].Key;
                int tableId = skillData.ID * ITEM_SLOT_FIX_SIZE;

                if (_lblHeroSkillEnchantInfo != null)
                {
                    _lblHeroSkillEnchantInfo.text = string.Empty;
                }

                if (_lblHeroSkillEnchantInfo != null)
                {
                    // Every table row in the same SkillGroup is listed from level 2 up: levels at
                    // or below the current one in the highlight colour, higher ones in grey. A
                    // level 3 skill in a five-level group lists Lv.2 and Lv.3 highlighted and Lv.4
                    // and Lv.5 grey.
                    SkillInfoTableData[] skillDatas = Array.FindAll<SkillInfoTableData>(Table<SkillInfoTableData>.DataList,
                        delegate(SkillInfoTableData val)
                        {
                            return val.SkillGroup.Equals(skillData.SkillGroup);
                        });

                    _lblHeroSkillEnchantInfo.text += "\n";

                    for (int i = 0; i < skillDatas.Length; ++i)
                    {
                        if (skillDatas[i].SkillLevel > 1)
                        {
                            if (skillDatas[i].SkillLevel <= skillData.SkillLevel)
                            {
                                _lblHeroSkillEnchantInfo.text += string.Format("[CCFF99] Lv.{0} {1}[-]", skillDatas[i].SkillLevel, skillDatas[i].SkillEnchatToolTip);
                            }
                            else
                            {
                                _lblHeroSkillEnchantInfo.text += string.Format("[7C7C7C] Lv.{0} {1}[-]", skillDatas[i].SkillLevel, skillDatas[i].SkillEnchatToolTip);
                            }

                            if (!skillDatas.Length.Equals(i - 1))
                            {
                                _lblHeroSkillEnchantInfo.text += "\n";
                            }
                        }
                    }

                    if (_lblHeroSkillNameLevel != null)
                    {
                        _lblHeroSkillNameLevel.text = string.Format("{0} Lv.{1}", skillData.Name, skillData.SkillLevel);
                    }

                    if (_lblHeroSkillReuseTime != null)
                    {
                        // CoolTime * 0.01 turns hundredths into seconds, so 1550 becomes 15.5.
                        _lblHeroSkillReuseTime.text = string.Format(_strSkillInfoSec, skillData.CoolTime * 0.01);
                    }

                    if (_lblHeroSkillInfo != null)
                    {
                        _lblHeroSkillInfo.text = skillData.SkillDescription;
                    }
                }

                skillData = null;
            }
            else
            {
                OnClickHeroSkillClose();
            }
        }
        else
        {
            OnClickHeroSkillClose();
        }
    }

    /// <summary>
    /// Index 4 is the leader skill: it shows name, level and description and clears the cooldown
    /// and enchant lines. Indexes 0 to 3 show the ordinary skill details.
    /// </summary>
    public void OnClickTogglHeroSkillInfo(UIToggle toggle)
    {
        if (_tglHeroSkillIcons != null && _tglHeroSkillIcons.Length > 0)
        {
            if (toggle.value)
            {
                for (int i = 0; i < _tglHeroSkillIcons.Length; i++)
                {
                    if (_tglHeroSkillIcons[i] != null && _tglHeroSkillIcons[i] == toggle)
                    {
                        if (i == 4)
                        {
                            HeroInfo aHero = _heroCriteria.GetSelectHeroInfo();
                            SkillInfoTableData heroLeaderSkill = Table<SkillInfoTableData>.GetProperty(aHero.tableData.LeaderSkillID);

                            _lblHeroSkillNameLevel.text = string.Format("{0} Lv.{1}", heroLeaderSkill.Name, heroLeaderSkill.SkillLevel);
                            _lblHeroSkillReuseTime.text = string.Empty;
                            _txtHeroSkillReuseTime.text = string.Empty;
                            _lblHeroSkillInfo.text = heroLeaderSkill.SkillDescription;
                            _lblHeroSkillEnchantInfo.text = string.Empty;
                        }
                        else
                        {
                            if (_txtHeroSkillReuseTime != null) _txtHeroSkillReuseTime.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");
                            UpdateHeroSkillInfo(i);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the reorder panel. Row A shows the current skills, row B starts empty, the IDs are
    /// reset, save is disabled and cancel hidden. It needs four buttons and four markers in each
    /// row.
    /// </summary>
    public void OnClickHeroSkillChangeOrder()
    {
        if (_objHeroSkillChangeOrder != null && _objHeroSkillSimpleInfo != null && _btnHeroSkillChangeIconAs != null && _btnHeroSkillChangeIconBs != null && _sprHeroSkillChangeSelectAs != null && _sprHeroSkillChangeSelectBs != null)
        {
            if (_btnHeroSkillChangeIconAs.Length == 4 && _btnHeroSkillChangeIconBs.Length == 4 && _sprHeroSkillChangeSelectAs.Length == 4 && _sprHeroSkillChangeSelectBs.Length == 4)
            {
                _objHeroSkillSimpleInfo.SetActive(false);
                _objHeroSkillChangeOrder.SetActive(true);

                if (_lblHeroSkillTitle != null)
                {
                    _lblHeroSkillTitle.gameObject.SetActive(true);
                    _lblHeroSkillTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillTitle_Change");
                }

                if (_heroSkillChangeIds == null)
                {
                    _heroSkillChangeIds = new int[2][];
                    _heroSkillChangeIds[HERO_SKILL_CHANGE_A] = new int[4];
                    _heroSkillChangeIds[HERO_SKILL_CHANGE_B] = new int[4];
                }

                if (_heroSkillChangeIds != null)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        _heroSkillChangeIds[HERO_SKILL_CHANGE_A][i] = 0;
                        _heroSkillChangeIds[HERO_SKILL_CHANGE_B][i] = 0;
                    }
                }

                _heroSkillChangeSelectId = 0;

                // Positions past the skill count, or with no skill data, have both their A and B
                // buttons hidden.
                for (int i = 0; i < 4; i++)
                {
                    if (_btnHeroSkillChangeIconAs[i] != null && _btnHeroSkillChangeIconBs[i] != null && _sprHeroSkillChangeSelectAs[i] != null && _sprHeroSkillChangeSelectBs[i] != null)
                    {
                        if (i < _heroSkillInfoList.Count)
                        {
                            if (_heroSkillInfoList[i].Key != null)
                            {
                                _btnHeroSkillChangeIconAs[i].gameObject.SetActive(true);
                                _btnHeroSkillChangeIconBs[i].gameObject.SetActive(true);
                                _sprHeroSkillChangeSelectAs[i].gameObject.SetActive(false);
                                _sprHeroSkillChangeSelectBs[i].gameObject.SetActive(false);

                                _btnHeroSkillChangeIconAs[i].isEnabled = true;
                                _btnHeroSkillChangeIconAs[i].normalSprite = _heroSkillInfoList[i].Key.SkillIcon;
                                _btnHeroSkillChangeIconBs[i].normalSprite = _strEmptySkill;
                                _heroSkillChangeIds[HERO_SKILL_CHANGE_A][i] = _heroSkillInfoList[i].Key.ID;
                            }
                            else
                            {
                                _btnHeroSkillChangeIconAs[i].gameObject.SetActive(false);
                                _btnHeroSkillChangeIconBs[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            _btnHeroSkillChangeIconAs[i].gameObject.SetActive(false);
                            _btnHeroSkillChangeIconBs[i].gameObject.SetActive(false);
                        }
                    }
                }

                if (_btnHeroSkillChangeSave != null) _btnHeroSkillChangeSave.isEnabled = false;
                if (_btnHeroSkillChangeCancel != null) _btnHeroSkillChangeCancel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws the reorder rows from _heroSkillChangeIds and the pending pick.
    /// </summary>
    private void UpdateHeroSkillChangeOrderInfo()
    {
        if (_heroSkillChangeSelectId > 0)
        {
            for (int i = 0; i < _heroSkillInfoList.Count; i++)
            {
                // With a pick pending, the picked A button is marked and every B slot is marked as
                // a target.
                if (_heroSkillChangeIds[HERO_SKILL_CHANGE_A][i] == _heroSkillChangeSelectId)
                {
                    _sprHeroSkillChangeSelectAs[i].gameObject.SetActive(true);
                }
                else
                {
                    _sprHeroSkillChangeSelectAs[i].gameObject.SetActive(false);
                }

                _sprHeroSkillChangeSelectBs[i].gameObject.SetActive(true);
            }
        }
        else
        {
            // With no pick, markers are cleared. An A whose ID already sits in row B is disabled
            // and its icon drawn at that B slot, and empty B slots show the empty sprite.
            int idx = 0;

            while (idx < _heroSkillInfoList.Count)
            {
                if (_sprHeroSkillChangeSelectAs[idx].gameObject.activeSelf)
                {
                    _sprHeroSkillChangeSelectAs[idx].gameObject.SetActive(false);
                }

                if (_sprHeroSkillChangeSelectBs[idx].gameObject.activeSelf)
                {
                    _sprHeroSkillChangeSelectBs[idx].gameObject.SetActive(false);
                }

                int rmIdx = Array.FindIndex<int>(_heroSkillChangeIds[HERO_SKILL_CHANGE_B], delegate (int id)
                {
                    return id == _heroSkillChangeIds[HERO_SKILL_CHANGE_A][idx];
                });

                if (rmIdx >= 0)
                {
                    _btnHeroSkillChangeIconAs[idx].isEnabled = false;
                    _btnHeroSkillChangeIconBs[rmIdx].normalSprite = _heroSkillInfoList[idx].Key.SkillIcon;
                }
                else
                {
                    _btnHeroSkillChangeIconAs[idx].isEnabled = true;
                }

                idx++;
            }

            // Save is enabled only when every B slot is filled, and cancel shows while any remain
            // empty. With A = [11, 22, 33], placing 33 into B[0] gives B = [33, 0, 0]: A[2] is
            // disabled and save stays off.
            bool isSaveBtn = true;

            for (int i = 0; i < _heroSkillInfoList.Count; i++)
            {
                if (_heroSkillChangeIds[HERO_SKILL_CHANGE_B][i] == 0)
                {
                    _btnHeroSkillChangeIconBs[i].normalSprite = _strEmptySkill;
                    isSaveBtn = false;
                }
            }

            if (isSaveBtn)
            {
                if (_btnHeroSkillChangeSave != null)
                {
                    _btnHeroSkillChangeSave.isEnabled = true;
                }

                if (_btnHeroSkillChangeCancel != null && _btnHeroSkillChangeCancel.gameObject.activeSelf)
                {
                    _btnHeroSkillChangeCancel.gameObject.SetActive(false);
                }
            }
            else
            {
                if (_btnHeroSkillChangeCancel != null && !_btnHeroSkillChangeCancel.gameObject.activeSelf)
                {
                    _btnHeroSkillChangeCancel.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Picks a skill from row A unless it is already placed in row B.
    /// </summary>
    public void OnClickHeroSkillChangeA(UIButton btn)
    {
        int idx = 0;

        while (idx < _btnHeroSkillChangeIconAs.Length)
        {
            if (_btnHeroSkillChangeIconAs[idx] == btn)
            {
                if (!Array.Exists<int>(_heroSkillChangeIds[HERO_SKILL_CHANGE_B], delegate (int id)
                {
                    return id == _heroSkillChangeIds[HERO_SKILL_CHANGE_A][idx];
                }))
                {
                    _heroSkillChangeSelectId = _heroSkillChangeIds[HERO_SKILL_CHANGE_A][idx];
                    UpdateHeroSkillChangeOrderInfo();
                }

                break;
            }

            idx++;
        }
    }

    /// <summary>
    /// With a pick, places it in this B slot, replacing any ID there. Without a pick, a filled slot
    /// is cleared so its A skill can be picked again.
    /// </summary>
    public void OnClickHeroSkillChangeB(UIButton btn)
    {
        for (int i = 0; i < _btnHeroSkillChangeIconBs.Length; i++)
        {
            if (_btnHeroSkillChangeIconBs[i] == btn)
            {
                if (_heroSkillChangeSelectId > 0)
                {
                    _heroSkillChangeIds[HERO_SKILL_CHANGE_B][i] = _heroSkillChangeSelectId;
                    _heroSkillChangeSelectId = 0;

                    UpdateHeroSkillChangeOrderInfo();
                }
                else if (_heroSkillChangeIds[HERO_SKILL_CHANGE_B][i] > 0)
                {
                    _heroSkillChangeIds[HERO_SKILL_CHANGE_B][i] = 0;

                    UpdateHeroSkillChangeOrderInfo();
                }

                break;
            }
        }
    }

    /// <summary>
    /// Pushes a fixed placeholder message.
    /// </summary>
    public void OnClickHeroSkillTeamBuff()
    {
        MessageBoxUI.Instance.PushMessageBox("준비중");
    }

    public void OnClickHeroSkillChangeTeamBuff()
    {
        MessageBoxUI.Instance.PushMessageBox("준비중");
    }

    /// <summary>
    /// Returns to the simple panel and clears the skill list.
    /// </summary>
    public void OnClickHeroSkillClose()
    {
        if (_objBottomBtn != null) _objBottomBtn.SetActive(true);

        _heroSkillInfoList.Clear();
        _heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroSimpleInfo;
        UpdateHeroDisplay();
    }

    /// <summary>
    /// Rebuilds the skill panel from current data, dropping unsaved reorder changes.
    /// </summary>
    public void OnClickHeroSkillChangeClose()
    {
        UpdateHeroSkillInfoFull();
    }

    /// <summary>
    /// Sends row B as the new order, one ID per skill; it needs at least two skills.
    /// </summary>
    public void OnClickHeroSkillChangeSave()
    {
        if (HeroInven.Instance && _heroSkillInfoList.Count > 1)
        {
            int[] skillIds = new int[_heroSkillInfoList.Count];

            for (int i = 0; i < skillIds.Length; i++)
            {
                skillIds[i] = _heroSkillChangeIds[HERO_SKILL_CHANGE_B][i];
            }

            HeroInven.Instance.HeroSkillChangeOrder(OnAfterHeroSkillChangeSave, _heroCriteria.SelectCardUID, skillIds);
        }
    }

    /// <summary>
    /// Result 0 rebuilds _heroSkillInfoList from the server's stored order, keeping only IDs
    /// present in skill_enchant_list, then reopens the reorder panel in the new order. Results 1
    /// and 2 report a mismatch and rebuild the panel. Any other result is cast straight to
    /// ClientErrorEnum, so a number matching a member shows that member's message.
    /// </summary>
    private void OnAfterHeroSkillChangeSave(object packet)
    {
        if (packet != null)
        {
            S2C_Hero_Skill_Change data = (S2C_Hero_Skill_Change)packet;

            if (data != null)
            {
                switch (data.result)
                {
                    case 0:
                        HeroInfo aHero = _heroCriteria.GetSelectHeroInfo();
                        if (HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null && HeroInven.Instance.HeroSkillList.hero_skill_order_list != null && HeroInven.Instance.HeroSkillList.ExistSkillOrderList(aHero.hero_table_id))
                        {
                            SkillOrderList skillOrderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(aHero.hero_table_id);
                            if (skillOrderList != null)
                            {
                                if (skillOrderList.skill_order_info_list.Length > 0)
                                {
                                    _heroSkillInfoList.Clear();
                                    for (int i = 0; i < skillOrderList.skill_order_info_list.Length; ++i)
                                    {
                                        SkillOrderInfo skillOrderInfo = skillOrderList.GetSkillInfoFromIdx(i + 1);
                                        if (skillOrderInfo != null)
                                        {
                                            SkillInfoTableData skillInfo = Table<SkillInfoTableData>.GetProperty(skillOrderInfo.skill_id);
                                            if (skillInfo != null && aHero.skill_enchant_list.ContainsKey(skillInfo.ID))
                                            {
                                                _heroSkillInfoList.Add(new KeyValuePair<SkillInfoTableData, int>(skillInfo, skillInfo.ID));
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        OnClickHeroSkillChangeOrder();
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgSkillChangeComplete"));
                        break;

                    case 1: ClientError(ClientErrorEnum.kHeroSkillChange_NotMatchSkillCount); UpdateHeroSkillInfoFull(); break;
                    case 2: ClientError(ClientErrorEnum.kHeroSkillChange_NotMatchSkillId); UpdateHeroSkillInfoFull(); break;

                    case 98: ClientError(ClientErrorEnum.kServerPass); break;
                    case 99: ClientError(ClientErrorEnum.kServerError); break;

                    default: ClientError((ClientErrorEnum)data.result); break;
                }
            }
            else ClientError(ClientErrorEnum.kRecv_S2C_Hero_Lock_PacketDecode);
        }
        else ClientError(ClientErrorEnum.kRecv_S2C_Hero_Lock_Packet);
    }
    #endregion

    /// <summary>
    /// Fills the inventory filter and button captions; the on and off labels share each text.
    /// </summary>
    private void LocalizationInventory()
    {
        if (_txtBtnEquipAll != null) _txtBtnEquipAll.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipAll");
        if (_txtBtnEquipAllOff != null) _txtBtnEquipAllOff.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipAll");
        if (_txtBtnEquipWeapon != null) _txtBtnEquipWeapon.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipWeapon");
        if (_txtBtnEquipWeaponOff != null) _txtBtnEquipWeaponOff.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipWeapon");
        if (_txtBtnEquipArmor != null) _txtBtnEquipArmor.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipArmor");
        if (_txtBtnEquipArmorOff != null) _txtBtnEquipArmorOff.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipArmor");
        if (_txtBtnEquipAccessory != null) _txtBtnEquipAccessory.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipAccessory");
        if (_txtBtnEquipAccessoryOff != null) _txtBtnEquipAccessoryOff.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipAccessory");
        if (_txtBtnEquipEtc != null) _txtBtnEquipEtc.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipEtc");
        if (_txtBtnEquipEtcOff != null) _txtBtnEquipEtcOff.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipEtc");
        if (_txtBtnEquipSellAll != null) _txtBtnEquipSellAll.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipSellAll");
        if (_txtBtnEquipAutoEquip != null) _txtBtnEquipAutoEquip.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtBtnEquipAutoEquip");
    }

    /// <summary>
    /// Recycles the 20 item cards one row of five at a time as the inventory camera moves. It runs
    /// only on the inventory panel and only after a rebuild has finished.
    /// </summary>
    private void UpdateItemInvenList()
    {
        if (_heroCriteria.DisplayType == HeroDisplayTypeEnum.kHeroInventory)
        {
            if (_isUpdateItemList)
            {
                // Row counts: last shown index 19 gives 4 rows shown, and 23 items give 5 rows in
                // total.
                int linesForCurrent = (int)Math.Ceiling((_curLastItemSlot + 1) / (double)MAX_ITEM_SLOT_X);
                int countLines = (int)Math.Ceiling((double)_equipItemList.Count / (double)MAX_ITEM_SLOT_X);

                // Scrolling down: once the camera is two rows down and more rows exist, the top
                // row's cards move to the bottom with the next items, hidden past the end. The
                // camera steps up one row at the same time so the view does not jump.
                if (linesForCurrent < countLines)
                {
                    if (_scrollItemCamera.transform.localPosition.y <= -_itemCardGapY * 2)
                    {
                        _scrollItemCamera.transform.localPosition = new Vector3(0f, _scrollItemCamera.transform.localPosition.y + _itemCardGapY, 0f);

                        for (int i = 0; i < MAX_ITEM_SLOT_X; i++)
                        {
                            ManageItemCard card = _slotItemList[0];
                            _slotItemList.RemoveAt(0);
                            _curStartItemSlot++;

                            if (_curLastItemSlot + 1 < _equipItemList.Count)
                            {
                                _curLastItemSlot++;
                                card.UpdateCard(_equipItemList[_curLastItemSlot]);
                                _slotItemList.Add(card);
                                card.Show();
                            }
                            else
                            {
                                _slotItemList.Add(card);
                                card.Hide();
                            }
                        }

                        // Cards are placed again in list order from the first anchor: column j %
                        // 5, row j / 5.
                        for (int j = 0; j < _slotItemList.Count; j++)
                        {
                            if (_slotItemList[j] != null)
                            {
                                _slotItemList[j].transform.localPosition = new Vector3(_objItemSlotFirstPos.transform.localPosition.x + ((j % MAX_ITEM_SLOT_X) * _itemCardGapX), _objItemSlotFirstPos.transform.localPosition.y - ((int)(j / MAX_ITEM_SLOT_X) * _itemCardGapY), _objItemSlotFirstPos.transform.localPosition.z);
                            }
                        }

                        // Vertical drag stays on only for more than ten items.
                        if (_equipItemList.Count > ITEM_SLOT_FIX_SIZE)
                        {
                            _scrollItemCamera.scale.y = 1;

                        }
                        else
                        {
                            _scrollItemCamera.scale.y = 0;
                        }
                    }
                }

                // Scrolling up: when the camera is within one row of the top and rows exist above
                // the window, the bottom row's cards move to the top with the previous five items.
                // The camera then steps down one row.
                int currRow = (int)Math.Ceiling((double)_curStartItemSlot / MAX_ITEM_SLOT_X);
                if (currRow > 0)
                {
                    if (_scrollItemCamera.transform.localPosition.y >= -_itemCardGapY)
                    {
                        _scrollItemCamera.transform.localPosition = new Vector3(0f, _scrollItemCamera.transform.localPosition.y - _itemCardGapY, 0f);
                        // When the bottom row is the partial last row, only mod of its cards held
                        // items. _curLastItemSlot then steps back mod times while
                        // _curStartItemSlot steps back five; 23 items give mod 3.
                        int mod = _equipItemList.Count % MAX_ITEM_SLOT_X;

                        for (int i = 0; i < MAX_ITEM_SLOT_X; i++)
                        {
                            if (linesForCurrent == countLines && mod > 0)
                            {
                                if (i < mod)
                                {
                                    ManageItemCard card = _slotItemList[_slotItemList.Count - 1];
                                    _slotItemList.RemoveAt(_slotItemList.Count - 1);
                                    _curStartItemSlot--;
                                    _curLastItemSlot--;
                                    card.UpdateCard(_equipItemList[_curStartItemSlot]);
                                    _slotItemList.Insert(0, card);
                                    card.Show();
                                }
                                else
                                {
                                    ManageItemCard card = _slotItemList[_slotItemList.Count - 1];
                                    _slotItemList.RemoveAt(_slotItemList.Count - 1);
                                    _curStartItemSlot--;
                                    card.UpdateCard(_equipItemList[_curStartItemSlot]);
                                    _slotItemList.Insert(0, card);
                                    card.Show();
                                }
                            }
                            else
                            {
                                ManageItemCard card = _slotItemList[_slotItemList.Count - 1];
                                _slotItemList.RemoveAt(_slotItemList.Count - 1);
                                _curStartItemSlot--;
                                _curLastItemSlot--;
                                card.UpdateCard(_equipItemList[_curStartItemSlot]);
                                _slotItemList.Insert(0, card);
                                card.Show();
                            }
                        }

                        for (int j = 0; j < _slotItemList.Count; j++)
                        {
                            if (_slotItemList[j] != null)
                            {
                                _slotItemList[j].transform.localPosition = new Vector3(_objItemSlotFirstPos.transform.localPosition.x + ((j % MAX_ITEM_SLOT_X) * _itemCardGapX), _objItemSlotFirstPos.transform.localPosition.y - ((int)(j / MAX_ITEM_SLOT_X) * _itemCardGapY), _objItemSlotFirstPos.transform.localPosition.z);
                            }
                        }

                        if (_equipItemList.Count > ITEM_SLOT_FIX_SIZE)
                        {
                            _scrollItemCamera.scale.y = 1;

                        }
                        else
                        {
                            _scrollItemCamera.scale.y = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates the 20 pooled cards in rows of five, all hidden. Spacing comes from the first
    /// anchor's distance to the second (X) and third (Y) anchors.
    /// </summary>
    private void CreateBasicItemCard()
    {
        if (_objItemSlotFirstPos != null && _objItemSlotSecondPos != null && _objItemSlotThirdPos != null && _scrollItemCamera != null)
        {
            _itemCardGapX = (int)Math.Abs(_objItemSlotFirstPos.transform.localPosition.x - _objItemSlotSecondPos.transform.localPosition.x);
            _itemCardGapY = (int)Math.Abs(_objItemSlotFirstPos.transform.localPosition.y - _objItemSlotThirdPos.transform.localPosition.y);
        }

        int idx = 0;

        for (int col = 0; col < MAX_ITEM_SLOT_Y; col++)
        {
            for (int row = 0; row < MAX_ITEM_SLOT_X; row++)
            {
                GameObject go = NGUITools.AddChild(_slotItemRoot, _prefabItemCard);
                go.name = string.Format("{0}ManageItemCard", idx++);
                ManageItemCard card = go.GetComponent<ManageItemCard>();
                card.SetScrollCamera(_scrollItemCamera);
                card.transform.localPosition = new Vector3(_objItemSlotFirstPos.transform.localPosition.x + (_itemCardGapX * row), _objItemSlotFirstPos.transform.localPosition.y - (_itemCardGapY * col), _objItemSlotFirstPos.transform.localPosition.z);
                _slotItemList.Add(card);
                card.Hide();
            }
        }
    }

    /// <summary>
    /// A sort toggle turning on sets its item type, returns the scroll to the top and rebuilds.
    /// </summary>
    public void OnClickItemToggle(UIToggle toggle)
    {
        if (_tglSortBtns[0] == toggle)
        {
            if (toggle.value)
            {
                _itemCriteria.ItemSortType = ItemSortTypeEnum.kAll;
                ResetItemScroll();
                UpdateItemList();
            }
        }
        else if (_tglSortBtns[1] == toggle)
        {
            if (toggle.value)
            {
                _itemCriteria.ItemSortType = ItemSortTypeEnum.kWeapon;
                ResetItemScroll();
                UpdateItemList();
            }
        }
        else if (_tglSortBtns[2] == toggle)
        {
            if (toggle.value)
            {
                _itemCriteria.ItemSortType = ItemSortTypeEnum.kArmor;
                ResetItemScroll();
                UpdateItemList();
            }
        }
        else if (_tglSortBtns[3] == toggle)
        {
            if (toggle.value)
            {
                _itemCriteria.ItemSortType = ItemSortTypeEnum.kAccessory;
                ResetItemScroll();
                UpdateItemList();
            }
        }
        else if (_tglSortBtns[4] == toggle)
        {
            if (toggle.value)
            {
                _itemCriteria.ItemSortType = ItemSortTypeEnum.kETC;
                ResetItemScroll();
                UpdateItemList();
            }
        }
    }

    /// <summary>
    /// Public entry for other screens to rebuild the item grid.
    /// </summary>
    public void RefreshItemList()
    {
        UpdateItemList();
    }

    /// <summary>
    /// Rebuilds the item grid from _itemCriteria, keeping the current window where possible; the
    /// cards are created on the first call.
    /// </summary>
    private void UpdateItemList()
    {
        _isUpdateItemList = false;

        if (_slotItemList.Count == 0)
            CreateBasicItemCard();

        _equipItemList = _itemCriteria.GetEquipItemList();


        int startIdx = _curStartItemSlot;
        int endIdx = startIdx + (MAX_ITEM_SLOT_Y * MAX_ITEM_SLOT_X);


        // When the window runs past the end, the start moves back one row at a time. With 23 items
        // and start 15: 10 (end 30), then 5 (end 25), then 0 ends the loop with start 5, so rows
        // from item 5 onward show.
        if (startIdx >= MAX_ITEM_SLOT_X && endIdx > _equipItemList.Count)
        {
            do
            {
                startIdx = Math.Max(0, startIdx - MAX_ITEM_SLOT_X);
                endIdx = startIdx + (MAX_ITEM_SLOT_Y * MAX_ITEM_SLOT_X);

                if (endIdx == _equipItemList.Count)
                {
                    if (startIdx < 0)
                    {
                        startIdx = 0;
                    }

                    _curStartItemSlot = startIdx;
                }
                else if (endIdx > _equipItemList.Count)
                {
                    _curStartItemSlot = startIdx;
                }
            }
            while (startIdx > 0 && endIdx > _equipItemList.Count);
        }

        // Fills cards from the window start and hides cards past the end of the list.
        _curLastItemSlot = _curStartItemSlot - 1;

        if (_equipItemList != null)
        {
            for (int idx = 0; idx < _slotItemList.Count; idx++)
            {
                if (idx < _equipItemList.Count && (_curLastItemSlot + 1) < _equipItemList.Count)
                {
                    _curLastItemSlot++;
                    _slotItemList[idx].UpdateCard(_equipItemList[_curLastItemSlot]);
                    _slotItemList[idx].Show();
                }
                else
                {
                    _slotItemList[idx].Hide();
                }
            }
        }

        if (_equipItemList.Count > ITEM_SLOT_FIX_SIZE)
        {
            _scrollItemCamera.scale.y = 1;

            // With 11 to 15 items there are at most three rows, so the camera is held no more than
            // one row down.
            if (_equipItemList.Count <= 15)
            {
                float line = Math.Abs(_scrollItemCamera.transform.localPosition.y);
                if (line > _itemCardGapY)
                {
                    if (_scrollItemCamera != null)
                    {
                        // The spring is disabled first so it does not pull the camera back after
                        // the jump.
                        SpringPosition sp = _scrollItemCamera.GetComponent<SpringPosition>();
                        if (sp != null)
                        {
                            sp.enabled = false;
                        }
                    }
                    _scrollItemCamera.transform.localPosition = new Vector3(0, -_itemCardGapY, 0);
                }
            }
                
            
        }
        else
        {
            // With ten or fewer items, dragging is turned off and the camera goes back to the top.
            _scrollItemCamera.scale.y = 0;

            float line = Math.Abs(_scrollItemCamera.transform.localPosition.y);
            if (line != 0)
            {
                if (_scrollItemCamera != null)
                {
                    SpringPosition sp = _scrollItemCamera.GetComponent<SpringPosition>();
                    if (sp != null)
                    {
                        sp.enabled = false;
                    }
                }
                _scrollItemCamera.transform.localPosition = Vector3.zero;
            }
        }

        if (_lblItemInvenCnt != null)
        {
            // Shows owned against maximum equipment slots.
            string result = string.Format("{0}/{1}", UserInfo.Instance.UserInfoData.accountInfo.nowEquipInvenCount, UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount);
            _lblItemInvenCnt.text = result;
        }

        // Turns recycling in Update back on.
        _isUpdateItemList = true;
    }

    /// <summary>
    /// Returns the item window and camera to the top and stops any spring motion.
    /// </summary>
    private void ResetItemScroll()
    {
        if (_scrollItemCamera != null)
        {
            SpringPosition sp = _scrollItemCamera.GetComponent<SpringPosition>();
            if (sp != null)
            {
                sp.enabled = false;
            }

            _curStartItemSlot = 0;
            _scrollItemCamera.transform.localPosition = Vector3.zero;
        }

    }

    public void OnClickBuyItemInven()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.CloseEquipPopup();
        }

        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.ShowEquipBuyInven();
        }
    }

    /// <summary>
    /// Hides all popups when the equip popup is open, then opens the sell-all popup.
    /// </summary>
    public void OnClickItemSellAll()
    {
        if (ManagementPopupUI.Instance && ManagementPopupUI.Instance._equipPopupUI.gameObject.activeSelf)
        {
            ManagementPopupUI.Instance.HideAll();
        }

        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.ShowEquipSellAll();
        }
    }

    public void OnClickItemAutoEquip()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.CloseEquipPopup();
        }

        AutoEquip();
    }

    /// <summary>
    /// For the selected hero, takes the first item per place in grade-descending order, skipping
    /// kNone and kAttribute. It equips that item where the place is empty or where its
    /// main_option_value beats the current item. It sends the request only when something changed,
    /// and returns when the inventory list is empty.
    /// </summary>
    private void AutoEquip()
    {
        if (_heroCriteria != null && _heroCriteria.SelectCardUID > 0)
        {
            bool isChange = false;

            Dictionary<EquipEnum.Place, int> heroEquips = EquipInven.Instance.GetHeroEquips(_heroCriteria.SelectCardUID);
            Dictionary<EquipEnum.Place, int> equipMaxDic = new Dictionary<EquipEnum.Place, int>();

            if (heroEquips == null)
            {
                heroEquips = new Dictionary<EquipEnum.Place, int>();
            }

            ItemManageCriteria itemCriteria = new ItemManageCriteria()
            {
                ItemSortType = ItemSortTypeEnum.kAll,
                ItemOrderType = ItemOrderTypeEnum.kGrade,
                IsItemDescend = true
            };

            List<int> itemList = itemCriteria.GetEquipItemList();

            if (itemList != null && itemList.Count > 0)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i] > 0)
                    {
                        EquipInfo equipInfo = EquipInven.Instance.GetEquipInfo(itemList[i]);
                        if (equipInfo != null && equipInfo.tableData != null)
                        {
                            EquipEnum.Place place = (EquipEnum.Place)equipInfo.tableData.SlotNumber;

                            if (place != EquipEnum.Place.kNone && place != EquipEnum.Place.kAttribute && !equipMaxDic.ContainsKey(place))
                            {
                                equipMaxDic.Add(place, equipInfo.uid);
                            }
                        }
                    }
                }

                // Places run from kWeapon up to, but not including, kAttribute.
                for (int i = (int)EquipEnum.Place.kWeapon; i < (int)EquipEnum.Place.kAttribute; ++i)
                {
                    EquipEnum.Place place = (EquipEnum.Place)i;

                    if (heroEquips.ContainsKey(place))
                    {
                        if (equipMaxDic.ContainsKey(place) && heroEquips[place] > 0 && equipMaxDic[place] > 0 && heroEquips[place] != equipMaxDic[place])
                        {
                            EquipInfo nowInfo = EquipInven.Instance.GetEquipInfo(heroEquips[place]);
                            EquipInfo maxInfo = EquipInven.Instance.GetEquipInfo(equipMaxDic[place]);

                            if (nowInfo.main_option_value < maxInfo.main_option_value)
                            {
                                heroEquips[place] = equipMaxDic[place];
                                isChange = true;
                            }
                        }
                    }
                    else
                    {
                        if (equipMaxDic.ContainsKey(place))
                        {
                            heroEquips.Add(place, equipMaxDic[place]);
                            isChange = true;
                        }
                    }
                }
            }
            else
            {
                return;
            }

            if (heroEquips.Count > 0 && isChange)
            {
                int[] getItems = new int[heroEquips.Count];
                // Sends every entry, changed or not, as the hero's full equipment set.
                heroEquips.Values.CopyTo(getItems, 0);

                EquipInven.Instance.AutoEquip(null, _heroCriteria.SelectCardUID, ref getItems);
            }

            heroEquips.Clear();
            equipMaxDic.Clear();
            heroEquips = null;
            equipMaxDic = null;
            itemCriteria = null;
        }
    }

    /// <summary>
    /// Advances to the next order value, wrapping kTid back to kGrade. Only kGrade and kEnchant are
    /// stored, so any other next value leaves the order unchanged, but the grid is still rebuilt.
    /// </summary>
    public void OnClickItemOrderGroup()
    {
        if (_itemCriteria.ItemOrderType != ItemOrderTypeEnum.kUnknown)
        {
            ItemOrderTypeEnum itemOrder = _itemCriteria.ItemOrderType + 1;

            if (itemOrder == ItemOrderTypeEnum.kTid) itemOrder = ItemOrderTypeEnum.kGrade;
            if (itemOrder == ItemOrderTypeEnum.kGrade)
            {
                _itemCriteria.ItemOrderType = itemOrder;
                if (_lblItemOrderGroup != null) _lblItemOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
            }
            else if (itemOrder == ItemOrderTypeEnum.kEnchant)
            {
                _itemCriteria.ItemOrderType = itemOrder;
                if (_lblItemOrderGroup != null) _lblItemOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderEnchant");
            }

            UpdateItemList();
        }
    }

    /// <summary>
    /// Flips ascending and descending, updates the arrow label and rebuilds the grid.
    /// </summary>
    public void OnClickItemOrderDescend()
    {
        if (_itemCriteria.IsItemDescend)
        {
            _itemCriteria.IsItemDescend = false;
            if (_lblItemOrderDescend != null) _lblItemOrderDescend.text = "▼";
        }
        else
        {
            _itemCriteria.IsItemDescend = true;
            if (_lblItemOrderDescend != null) _lblItemOrderDescend.text = "▲";
        }

        UpdateItemList();
    }

    /// <summary>
    /// Disables the equipment expansion button once the buy count equals the Note of the
    /// EquipInvenExtendMax row.
    /// </summary>
    public void CheckMaxEquipInven()
    {
        if (UserInfo.Instance && UserInfo.Instance.UserInfoData != null && UserInfo.Instance.UserInfoData.accountInfo != null && _btnBuyEquipInven != null)
        {
            GlobalTableData globalData = Table<GlobalTableData>.GetProperty("EquipInvenExtendMax");
            if (globalData != null)
            {
                if (globalData.Note == UserInfo.Instance.UserInfoData.accountInfo.EquipInvenBuyCount)
                {
                    _btnBuyEquipInven.isEnabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Recycles the 12 hero cards horizontally. At two card widths right with more heroes to
    /// follow, the first card moves to the end with the next hero and the camera steps back one
    /// width. At one width or less with heroes before the window, the last card moves to the front
    /// with the previous hero. Highlights follow the selected UID.
    /// </summary>
    private void UpdateHeroInvenList()
    {
        if (_curLastSlot < _heroList.Count - 1)
        {
            if (_scrollCamera.transform.localPosition.x >= _cardGap * 2)
            {
                _scrollCamera.transform.localPosition = new Vector3(_scrollCamera.transform.localPosition.x - _cardGap, 0, 0);
                ManageHeroCard card = _slotList[0];
                _slotList.RemoveAt(0);
                _curStartSlot++;
                _curLastSlot++;
                card.UpdateCard(_heroList[_curLastSlot]);
                card.SelectCard(_heroList[_curLastSlot] == _heroCriteria.SelectCardUID);
                _slotList.Add(card);

                for (int i = 0; i < _slotList.Count; i++)
                {
                    _slotList[i].transform.localPosition = new Vector3(_objSlotFirstPos.transform.localPosition.x + (_cardGap * i), _objSlotFirstPos.transform.localPosition.y, _objSlotFirstPos.transform.localPosition.z);
                }

                // Horizontal drag is allowed only when the list is longer than _heroScrollFixSize
                // (8, or 9 with the wide viewport).
                if (_heroList.Count > _heroScrollFixSize)
                {
                    _scrollCamera.scale.x = 1;
                }
                else
                {
                    _scrollCamera.scale.x = 0;
                }
            }
        }

        if (_curStartSlot > 0)
        {
            if (_scrollCamera.transform.localPosition.x <= _cardGap)
            {
                _scrollCamera.transform.localPosition = new Vector3(_scrollCamera.transform.localPosition.x + _cardGap, 0, 0);
                ManageHeroCard card = _slotList[_slotList.Count - 1];
                _slotList.RemoveAt(_slotList.Count - 1);
                _curStartSlot--;
                _curLastSlot--;
                card.UpdateCard(_heroList[_curStartSlot]);
                card.SelectCard(_heroList[_curStartSlot] == _heroCriteria.SelectCardUID);
                _slotList.Insert(0, card);

                for (int i = 0; i < _slotList.Count; i++)
                {
                    _slotList[i].transform.localPosition = new Vector3(_objSlotFirstPos.transform.localPosition.x + (_cardGap * i), _objSlotFirstPos.transform.localPosition.y, _objSlotFirstPos.transform.localPosition.z);
                }

                if (_heroList.Count > _heroScrollFixSize)
                {
                    _scrollCamera.scale.x = 1;
                }
                else
                {
                    _scrollCamera.scale.x = 0;
                }
            }
        }
    }

    /// <summary>
    /// For a new UID in the current list, it unhighlights the old card, stores the UID, sets the
    /// leader markers, redraws equipment and panel and hides the equip info popup. The already
    /// selected UID only refreshes markers and views. Any other UID is ignored.
    /// </summary>
    public void SelectHero(int uid)
    {
        if (uid > 0 && _heroList.Contains(uid) && _heroCriteria.SelectCardUID != uid)
        {
            if (_slotList != null && _slotList.Count > 0)
            {
                for (int i = 0; i < _slotList.Count; i++)
                {
                    if (_slotList[i].Uid == _heroCriteria.SelectCardUID)
                    {
                        _slotList[i].SelectCard(false);
                    }
                }
            }

            _heroCriteria.SelectCardUID = uid;

            if (HeroInven.Instance.GetLeaderHero().uid == uid)
            {
                _txtLeader.gameObject.SetActive(true);
                _sprLeaderSelect.gameObject.SetActive(true);
            }
            else
            {
                _txtLeader.gameObject.SetActive(false);
                _sprLeaderSelect.gameObject.SetActive(false);
            }

            UpdateHeroEquip();
            RefreshHeroDisplay();
            ManagementPopupUI.Instance.HideEquipInfo();
        }
        else if (_heroCriteria.SelectCardUID == uid)
        {
            if (HeroInven.Instance.GetLeaderHero().uid == uid)
            {
                _txtLeader.gameObject.SetActive(true);
                _sprLeaderSelect.gameObject.SetActive(true);
            }
            else
            {
                _txtLeader.gameObject.SetActive(false);
                _sprLeaderSelect.gameObject.SetActive(false);
            }

            UpdateHeroEquip();
            RefreshHeroDisplay();
        }
    }

    /// <summary>
    /// Toggle i turning on sets SortType i + 1, returns to the start of the list and rebuilds
    /// everything.
    /// </summary>
    public void OnClickToggleHeroList(UIToggle toggle)
    {
        for (int i = 0; i < _tglHeroLists.Length; i++)
        {
            if (_tglHeroLists[i] == toggle)
            {
                if (toggle.value)
                {
                    _heroCriteria.SortType = (HeroSortTypeEnum)(i + 1);
                    ResetHeroScroll();
                    UpdateHeroList();
                    UpdateHeroEquip();
                    RefreshHeroDisplay();
                }
            }
        }
    }

    /// <summary>
    /// Creates the twelve pooled hero cards in a row at 0.8 scale, all hidden, spaced by the
    /// distance between the first two anchors.
    /// </summary>
    private void CreateBasicHeroCard()
    {
        if (_objSlotFirstPos != null && _objSlotSecondPos != null)
        {
            _cardGap = (int)Math.Abs(_objSlotFirstPos.transform.localPosition.x - _objSlotSecondPos.transform.localPosition.x);
        }

        for (int i = 0; i < MAX_SLOT; i++)
        {
            GameObject go = NGUITools.AddChild(_slotRoot, _slotpPrefab);
            go.name = string.Format("{0}ManageHeroCard", i);
            ManageHeroCard card = go.GetComponent<ManageHeroCard>();
            card.SetScrollCamera(_scrollCamera);
            card.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            card.transform.localPosition = new Vector3(_objSlotFirstPos.transform.localPosition.x + _cardGap * i, _objSlotFirstPos.transform.localPosition.y, _objSlotFirstPos.transform.localPosition.z);

            card._heroCardType = ManageHeroCard.HeroCardType.kHeroInvenList;

            _slotList.Add(card);
            card.Hide();
        }
    }

    /// <summary>
    /// Rebuilds the hero strip from _heroCriteria. It fetches the list, refreshes the selection,
    /// resets the scroll when the count changed and fills cards from the window start. It then
    /// updates the sort, formation, type and count labels.
    /// </summary>
    public void UpdateHeroList()
    {
        if (_slotList.Count == 0)
        {
            CreateBasicHeroCard();
        }

        if (_camHeroInvenList != null && !_camHeroInvenList.enabled)
        {
            _camHeroInvenList.enabled = true;
        }

        _heroList = _heroCriteria.GetList();

        // Called with the current UID, this takes SelectHero's refresh branch, so the selected
        // hero's views follow the new list.
        SelectHero(_heroCriteria.SelectCardUID);

        if (_checkRefreshCount != _heroList.Count)
        {
            ResetHeroScroll();
            _checkRefreshCount = _heroList.Count;
        }

        _curLastSlot = _curStartSlot - 1;

        if (_heroList != null)
        {
            for (int i = 0; i < _slotList.Count; i++)
            {
                // Each card takes the next list entry until the list runs out; the remaining cards
                // are hidden.
                if (i < _heroList.Count && (_curLastSlot + 1) < _heroList.Count)
                {
                    _curLastSlot++;
                    _slotList[i].UpdateCard(_heroList[_curLastSlot]);
                    _slotList[i].SelectCard(_heroList[_curLastSlot] == _heroCriteria.SelectCardUID);
                    _slotList[i].Show();
                }
                else
                {
                    _slotList[i].Hide();
                }
            }
        }

        if (_heroCriteria.OrderType != HeroOrderTypeEnum.kUnknown)
        {
            HeroOrderTypeEnum heroOrder = _heroCriteria.OrderType;

            if (_lblOrderGroup != null)
            {
                if (heroOrder == HeroOrderTypeEnum.kGrade)
                {
                    _lblOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
                }
                else if (heroOrder == HeroOrderTypeEnum.kLevel)
                {
                    _lblOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderLevel");
                }
            }
        }
        else
        {
            if (_lblOrderGroup != null)
            {
                _lblOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
            }
        }

        if (_lblFormation != null)
        {
            string fomName = string.Empty;

            if (_heroCriteria.FormationType == HeroEnum.Position.kTeam1)
            {
                fomName = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgAdvTeam1");
            }
            else if (_heroCriteria.FormationType == HeroEnum.Position.kTeam2)
            {
                fomName = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgAdvTeam2");
            }
            else if (_heroCriteria.FormationType == HeroEnum.Position.kTeam3)
            {
                fomName = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgAdvTeam3");
            }
            else if (_heroCriteria.FormationType == HeroEnum.Position.kPvpTeam)
            {
                fomName = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgPvpTeam");
            }
            else if (_heroCriteria.FormationType == HeroEnum.Position.kRush)
            {
                fomName = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgRush");
            }

            // Positions outside the five listed, such as kCastle, leave the name empty.
            _lblFormation.text = string.Format("◀ {0} ▶", fomName);
        }

        string fomType = string.Empty;
        if (_lblTypeAttack != null)
        {
            fomType = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeAttack");
            // Counts are read at indexes 0 to 5 in the order attack, defense, support, all-round,
            // all, material.
            _lblTypeAttack.text = string.Format("{0}[{1}]", fomType, _heroCriteria.GetHeroTypeCounts[0]);
        }

        if (_lblTypeDefense != null)
        {
            fomType = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeDefense");
            _lblTypeDefense.text = string.Format("{0}[{1}]", fomType, _heroCriteria.GetHeroTypeCounts[1]);
        }

        if (_lblTypeSupport != null)
        {
            fomType = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeSupport");
            _lblTypeSupport.text = string.Format("{0}[{1}]", fomType, _heroCriteria.GetHeroTypeCounts[2]);
        }

        if (_lblTypeAllAround != null)
        {
            fomType = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeAllAround");
            _lblTypeAllAround.text = string.Format("{0}[{1}]", fomType, _heroCriteria.GetHeroTypeCounts[3]);
        }

        if (_lblTypeAll != null)
        {
            fomType = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeAll");
            _lblTypeAll.text = string.Format("{0}[{1}]", fomType, _heroCriteria.GetHeroTypeCounts[4]);
        }

        if (_lblTypeMaterial != null)
        {
            fomType = InGameMessageTable.GetPropertyFromLanguage("HeroType_Material");
            _lblTypeMaterial.text = string.Format("{0}[{1}]", fomType, _heroCriteria.GetHeroTypeCounts[5]);
        }

        if (_lblHeroInvenCnt != null)
        {
            _lblHeroInvenCnt.text = HeroInven.Instance.InfoLists.Count.ToString();
        }

        if (_lblHeroMaxInvenCnt != null)
        {
            _lblHeroMaxInvenCnt.text = UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount.ToString();
        }

        if (_heroList.Count > _heroScrollFixSize)
        {
            _scrollCamera.scale.x = 1;
        }
        else
        {
            _scrollCamera.scale.x = 0;
        }

        // Marks the list as built, which releases DisplayUI and turns on recycling in Update.
        _isUpdateUI = true;

        HeroInven.Instance.SetUpdateTimeNewSign();
    }

    /// <summary>
    /// Returns the hero strip and camera to the start and stops any spring motion.
    /// </summary>
    public void ResetHeroScroll()
    {
        if (_scrollCamera != null)
        {
            SpringPosition sp = _scrollCamera.GetComponent<SpringPosition>();
            if (sp != null)
            {
                sp.enabled = false;
            }

            _curStartSlot = 0;
            _scrollCamera.transform.localPosition = Vector3.zero;
        }

    }

    /// <summary>
    /// When the hero buy count equals the Note of HeroInvenExtendMax, the buy button is hidden and
    /// the viewport widened to the full anchor. Its parent shifts by half the width gained, so 100
    /// extra pixels move it 50, and dragging then starts above nine heroes.
    /// </summary>
    public void CheckMaxHeroInven()
    {
        if (UserInfo.Instance && UserInfo.Instance.UserInfoData != null && UserInfo.Instance.UserInfoData.accountInfo != null && _scrollViewport != null && _objBottomRightFull != null && _btnBuyHeroInven != null)
        {
            GlobalTableData globalData = Table<GlobalTableData>.GetProperty("HeroInvenExtendMax");
            if (globalData != null)
            {
                if (globalData.Note == UserInfo.Instance.UserInfoData.accountInfo.HeroInvenBuyCount)
                {
                    int posDiff = (int)(_objBottomRightFull.transform.localPosition.x - _scrollViewport.bottomRight.localPosition.x);

                    Vector3 pos = _scrollViewport.transform.parent.transform.localPosition;
                    _scrollViewport.transform.parent.transform.localPosition = new Vector3(pos.x + posDiff / 2, pos.y, pos.z);
                    _scrollViewport.bottomRight = _objBottomRightFull.transform;

                    _heroScrollFixSize = HERO_SLOT_FIX_SIZE_MAX;

                    _btnBuyHeroInven.gameObject.SetActive(false);
                    ResetHeroScroll();
                }
            }
        }

        if (_lblIncreaseInvenPrice != null && UserInfo.Instance && UserInfo.Instance.UserInfoData != null && UserInfo.Instance.UserInfoData.accountInfo != null)
        {
            // The price label reads the row for the next purchase, buy count + 1; when there is no
            // row it shows MAX.
            HeroItemInvenTableData bffData = Table<HeroItemInvenTableData>.GetProperty(UserInfo.Instance.UserInfoData.accountInfo.HeroInvenBuyCount + 1);
            if (bffData != null)
            {
                _lblIncreaseInvenPrice.text = bffData.CostItemCount.ToString("N0");
            }
            else
            {
                _lblIncreaseInvenPrice.text = "MAX";
            }
        }
    }

    /// <summary>
    /// Closes the formation screen when it is already stacked, otherwise pushes it.
    /// </summary>
    public void OnClickTeamFormation()
    {
        if (ManagementUI.Instance != null)
        {
            if (ManagementUI.Instance.IsContainsManageUI(ManagementUI.ManageType.kFormationManageUI))
            {
                ManagementUI.Instance.CloseManageUI();
            }
            else
            {
                ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);

                //무조건 1번째 파티로 가도록 세팅
                FormationManageUI.Instance._tglFormationBtns[0].value = true;
            }
        }
    }

    public void OnClickBuyHeroInven()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.ShowHeroBuyInven();
        }
    }

    public void OnClickHeroTeamBuff()
    {
        MessageBoxUI.Instance.PushMessageBox("준비중");
    }

    /// <summary>
    /// Cycles Team1, Team2, Team3, PvP, Rush and back to Team1, leaving other positions as they
    /// are, then rebuilds.
    /// </summary>
    public void OnClickFormation()
    {
        if (_heroCriteria.FormationType == HeroEnum.Position.kTeam1)
        {
            _heroCriteria.FormationType = HeroEnum.Position.kTeam2;
        }
        else if (_heroCriteria.FormationType == HeroEnum.Position.kTeam2)
        {
            _heroCriteria.FormationType = HeroEnum.Position.kTeam3;
        }
        else if (_heroCriteria.FormationType == HeroEnum.Position.kTeam3)
        {
            _heroCriteria.FormationType = HeroEnum.Position.kPvpTeam;
        }
        else if (_heroCriteria.FormationType == HeroEnum.Position.kPvpTeam)
        {
            _heroCriteria.FormationType = HeroEnum.Position.kRush;
        }
        else if (_heroCriteria.FormationType == HeroEnum.Position.kRush)
        {
            _heroCriteria.FormationType = HeroEnum.Position.kTeam1;
        }
        UpdateHeroList();
        UpdateHeroEquip();
        RefreshHeroDisplay();
    }

    /// <summary>
    /// Advances to the next order value, wrapping kTid back to kGrade. Only kGrade and kLevel are
    /// stored, but the list is always rebuilt from its start.
    /// </summary>
    public void OnClickOrderGroup()
    {
        if (_heroCriteria.OrderType != HeroOrderTypeEnum.kUnknown)
        {
            HeroOrderTypeEnum heroOrder = _heroCriteria.OrderType + 1;

            if (heroOrder == HeroOrderTypeEnum.kTid) heroOrder = HeroOrderTypeEnum.kGrade;
            if (heroOrder == HeroOrderTypeEnum.kGrade)
            {
                _heroCriteria.OrderType = heroOrder;
                if (_lblOrderGroup != null) _lblOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
            }
            else if (heroOrder == HeroOrderTypeEnum.kLevel)
            {
                _heroCriteria.OrderType = heroOrder;
                if (_lblOrderGroup != null) _lblOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderLevel");
            }

            ResetHeroScroll();
            UpdateHeroList();
            UpdateHeroEquip();
            RefreshHeroDisplay();
        }
    }

    /// <summary>
    /// Flips ascending and descending, updates the arrow label and rebuilds from the start of the
    /// list.
    /// </summary>
    public void OnClickOrderDescend()
    {
        if (_heroCriteria.IsDescend)
        {
            _heroCriteria.IsDescend = false;

            if (_lblOrderDescend != null) _lblOrderDescend.text = "▼";
        }
        else
        {
            _heroCriteria.IsDescend = true;

            if (_lblOrderDescend != null) _lblOrderDescend.text = "▲";
        }

        ResetHeroScroll();
        UpdateHeroList();
        UpdateHeroEquip();
        RefreshHeroDisplay();
    }
}
