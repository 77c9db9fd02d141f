/*
 * Draws one hero or monster card for the hero screens and sends clicks on it to whichever screen
 * owns the card. The card's role is set by _heroCardType. Four update methods fill the same
 * optional labels and sprites from different sources: an owned inventory hero, a hero table id, a
 * supplied HeroInfo, or a monster table row. Each also stores the uid, tid, hero kind and enchant
 * exp. OnClickCard branches on the card type. Formation list clicks go through the static
 * TempSelectUID, shared by every card, and then through CheckTeamValue. CheckTeamValue puts the
 * selected hero in the first empty slot of the current formation mode and sends the change through
 * HeroInven.
 */
using UnityEngine;

/// <summary>
/// 영웅 카드!
/// 
/// 사실.. 스크립트 하나로... 마구잡이로 때려박고 쓰고 있습죠...
/// - 편성
/// - 영웅 강화
/// - 영웅 융합
/// - 영웅 진화
/// - 영웅 판매
/// - 약탈 공격/방어
/// - 수비 팀 배치
/// - 팀배틀 팀편성    
/// </summary>
public class ManageHeroCard : MonoBehaviour
{
    // 이때는.. 설마 이렇게 까지 사용가지수가 늘어날 것이라 생각 못했겠지... ㅠㅠ
    public enum HeroCardType : int
    {
        /// <summary>
        /// The numbers have gaps (24 to 29, 53 to 69), and several methods test ranges with &gt;=
        /// and &lt;=: kFormationList to kTeamBattleMember6, the ten plunder support values, and the
        /// defence values 40 to 52. A new member must sit inside or outside those ranges on
        /// purpose. The number is also written into the object name by UpdateCard.
        /// </summary>
        kUnknown = 0,
        kFormationList = 1,
        kFormationAdvTeamMember1 = 2,
        kFormationAdvTeamMember2 = 3,
        kFormationAdvTeamMember3 = 4,
        kHeroEnchantList = 5,
        kHeroEnchantMaterial1 = 6,
        kHeroEnchantMaterial2 = 7,
        kHeroEnchantMaterial3 = 8,
        kHeroEnchantMaterial4 = 9,
        kHeroEnchantMaterial5 = 10,
        kHeroMixList = 11,
        kHeroMixMaterial = 12,
        kHeroEvolutionList = 13,
        kHeroEvolutionMaterial1 = 14,
        kHeroEvolutionMaterial2 = 15,
        kHeroEvolutionMaterial3 = 16,
        kHeroEvolutionMaterial4 = 17,
        kHeroEvolutionMaterial5 = 18,
        kHeroSellList = 19,
        kHeroSellMaterial = 20,
        kPlunderMainTeamMember1 = 21,
        kPlunderMainTeamMember2 = 22,
        kPlunderMainTeamMember3 = 23,
        /// <summary>
        /// The values 30 to 39 form one contiguous block, and OnClickCard tests them as a range.
        /// </summary>
        kPlunderSupportTeam1 = 30,
        kPlunderSupportTeam2 = 31,
        kPlunderSupportTeam3 = 32,
        kPlunderSupportTeam4 = 33,
        kPlunderSupportTeam5 = 34,
        kPlunderSupportTeam6 = 35,
        kPlunderSupportTeam7 = 36,
        kPlunderSupportTeam8 = 37,
        kPlunderSupportTeam9 = 38,
        kPlunderSupportTeam10 = 39,
        /// <summary>
        /// OnClickCard treats every value from kDefenceCastleTeam1 to kDefenceAttributeTeam2 as one
        /// range, so the defence values must stay contiguous.
        /// </summary>
        kDefenceCastleTeam1 = 40,
        kDefenceCastleTeam2 = 41,
        kDefenceCastleTeam3 = 42,
        kDefenceSmithTeam1 = 43,
        kDefenceSmithTeam2 = 44,
        kDefenceElixirTeam1 = 45,
        kDefenceElixirTeam2 = 46,
        kDefenceLeatherTeam1 = 47,
        kDefenceLeatherTeam2 = 48,
        kDefenceMineTeam1 = 49,
        kDefenceMineTeam2 = 50,
        kDefenceAttributeTeam1 = 51,
        kDefenceAttributeTeam2 = 52,
        /// <summary>
        /// kTeamBattleMember6 (75) is the upper bound of UpdateCard's drag-and-drop range, so
        /// kNoneClick and kHeroInvenList fall outside it and are never renamed or given drag.
        /// </summary>
        kTeamBattleMember1 = 70,
        kTeamBattleMember2 = 71,
        kTeamBattleMember3 = 72,
        kTeamBattleMember4 = 73,
        kTeamBattleMember5 = 74,
        kTeamBattleMember6 = 75,        
        /// <summary>
        /// For this type, OnClickCard returns before doing anything.
        /// </summary>
        kNoneClick = 76,
        kHeroInvenList = 77,
    }

    /// <summary>
    /// OnClickCard calls this for the evolution and sell list and material types, passing the
    /// card's current uid and type.
    /// </summary>
    public delegate void AfterClickCard(int uid, HeroCardType cardType);
    
    // 기타.. UI
    public UILabel _lblLevel;
    public UILabel _lblEnchant;
    public UILabel _txtSkillUp;
    public UISprite _imgPortrait;
    public UISprite _imgAttribute;
    public UISprite _imgAttributeGrade;
    public UISprite _sprTrans;
    public UISprite _sprMaster;
    public UISprite _sprLock;
    public UISprite _sprNewSign;
    public UISprite _sprSelect;
    /// <summary>
    /// Sprite i is shown when the grade is greater than i. For example, grade 3 with five sprites
    /// shows indices 0, 1 and 2 and hides 3 and 4.
    /// </summary>
    public UISprite[] _sprGrade;
    /// <summary>
    /// Shown for inventory cards when the hero is assigned somewhere. SelectCardTeam reuses it for
    /// a team number.
    /// </summary>
    public UILabel _lblTeam;


    // 종류별 구분...
    public HeroCardType _heroCardType = HeroCardType.kUnknown;    
            
    // 충돌처리 용도
    private BoxCollider _collider = null;
    /// <summary>
    /// Looks up the BoxCollider lazily and caches it. If the object has none, the result is null
    /// and the lookup runs again on the next access.
    /// </summary>
    public BoxCollider GetCollider
    {
        get
        {
            if (_collider == null)
            {
                _collider = gameObject.GetComponent<BoxCollider>();
            }
            return _collider;
        }
    }    

    /// <summary>
    /// Fetched only in UpdateCard, and only for types in the formation-to-team-battle range.
    /// SelectCard and SelectCardTeam change its enabled state only once it has been fetched.
    /// </summary>
    private UIDragDropItem _dragdDropItem;

    // 스크롤은 UICamera의 하위에 올라가 있으므로... 
    // 해당 스크롤을 할 수 있도록 카메라 참조가 필요합니다..
    public UIDragCamera _dragCamera;

    // 해당 카드와 연결된 데이터    
    private int _uid = 0;
    /// <summary>
    /// Zero means the card is not bound to an owned hero. UpdateCardFromTid,
    /// UpdateCardMonsterFromTid and ClearUID all leave it at zero.
    /// </summary>
    public int Uid
    {
        get { return _uid; }
    }
    private int _tid = 0;
    public int Tid
    {
        get { return _tid; }
    }
    /// <summary>
    /// Resets only the ids and leaves the visuals as they are. After this, RefreshCard does
    /// nothing, because it needs _uid &gt; 0.
    /// </summary>
    public void ClearUID()
    {
        _uid = 0;
        _tid = 0;
    }

    /// <summary>
    /// Filled from the table's HeroKind by the three hero update methods.
    /// </summary>
    private int _heroGroup = 0;
    public int HeroKind
    {
        get { return _heroGroup; }
    }
    /// <summary>
    /// The source differs by path: info.EnchantNeedExp in UpdateCard, info.enchant_exp in
    /// UpdateCardFromHeroInfo, and 0 for the tid and monster paths.
    /// </summary>
    private int _heroEnchantExp = 0;
	public int HeroEnchantExp
	{
		get {return _heroEnchantExp ;}
	}

    /// <summary>
    /// Scratch state for CheckTeamValue: the empty adventure slot it found and the member array it
    /// fills before sending.
    /// </summary>
    private int nullPartyPosition;
    private int[] advTeamMembers;
    private int[] teamBattleMembers;
    private int[][] plunderAttackTeam;
    private int[] plunderDefenceTeam;

    /// <summary>
    /// Shared by all cards: the uid of the hero currently picked in the formation list, or 0 for
    /// none.
    /// </summary>
    private static int _tempSelectUID = 0;
    public static int TempSelectUID {
        get { return _tempSelectUID; }
        // The old value is used to find the previously picked list card and clear its highlight
        // before the new value is stored. Setting 0 therefore just deselects, and setting the same
        // uid again turns that card's highlight off.
        set
        {
            if (_tempSelectUID > 0)
            {
                if (FormationManageUI.Instance != null)
                {
                    ManageHeroCard tempCard = FormationManageUI.Instance.GetListHeroCard(_tempSelectUID);
                    if (tempCard != null)
                    {
                        tempCard.SelectCardTemp(false);
                    }
                }
            }
            _tempSelectUID = value;
        }
    }    

    /// <summary>
    /// One static callback for all cards. The screen that assigns it receives evolution and sell
    /// clicks, and while it is null those clicks do nothing.
    /// </summary>
    protected static AfterClickCard _afterClickCard = null;
    public static AfterClickCard AfterClickCardDel {
        get { return _afterClickCard; }
        set { _afterClickCard = value; }
    }


    /// <summary>
    /// Checks activeSelf first so SetActive runs only when the state actually changes. Hide does
    /// the same.
    /// </summary>
    public void Show()
    {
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
    /// Does nothing unless the card has a UIDragCamera and a camera is passed in. Otherwise the
    /// card keeps whatever scroll target it had.
    /// </summary>
    public void SetScrollCamera(UIDraggableCamera cam)
    {
        if (_dragCamera != null && cam != null)
        {
            _dragCamera.draggableCamera = cam;
        }
    }

    /// <summary>
    /// Reloads the card from the inventory using the stored uid. A card built from a tid or a
    /// monster (uid 0) is left as it is.
    /// </summary>
    public void RefreshCard()
    {
        if (_uid > 0)
        {
            UpdateCard(_uid);
        }
    }

    /// <summary>
    /// Binds the card to an owned hero looked up by uid in HeroInven.Instance.InfoLists. If the uid
    /// is not positive, the inventory is missing, the key is absent or the entry is null, the card
    /// is hidden and its previous uid, tid and visuals are left unchanged.
    /// </summary>
    public void UpdateCard(int uid)
    {
        if (uid > 0)
        {
            // Writes the type number and uid into the object name. For example, type
            // kTeamBattleMember2 (71) with uid 5012 gives "71@5012".
            if(_heroCardType >= HeroCardType.kFormationList && _heroCardType <= HeroCardType.kTeamBattleMember6)
            {
                gameObject.name = string.Format("{0}@{1}", (int)_heroCardType, uid);
                // The drag component is enabled only on the first fetch. Once it is cached, later
                // updates keep whatever enabled state SelectCard or SelectCardTeam last set.
                if (_dragdDropItem == null)
                {
                    _dragdDropItem = gameObject.GetComponent<UIDragDropItem>();
                    if (_dragdDropItem != null)
                    {
                        _dragdDropItem.enabled = true;
                    }
                }
            }             
			if(HeroInven.Instance != null)
			{
                if (HeroInven.Instance.InfoLists.ContainsKey(uid)){
                    HeroInfo info = (HeroInven.Instance.InfoLists[uid]);
                    if(info != null)
				    {
					    _uid = info.uid;
					    _tid = info.hero_table_id;

					    // 영웅 강도...						    
					    if(_sprGrade != null && _sprGrade.Length > 0)
					    {
						    for(int i = 0 ; i < _sprGrade.Length; i ++)
						    {
							    // The grade comes from the hero's table row, not from the owned
							    // instance.
							    _sprGrade[i].gameObject.SetActive(info.tableData.Grade>i);
						    }
					    }

						// 레벨정보
						if(_lblLevel != null)
						{
							_lblLevel.text = string.Format("Lv.{0}",info.level);
						}
						// +값
						if(_lblEnchant != null)
						{
							// Enchant 3 shows "+3", and enchant 0 or less clears the label.
							if(info.enchant > 0)
							{
								_lblEnchant.text = string.Format("+{0}",info.enchant);
							}
							else
							{
								_lblEnchant.text = string.Empty;
							}							
						}

                        // Only inventory cards show the team label. Because this branch already
                        // requires kHeroInvenList, the repeated type test inside is always true.
                        // The label therefore shows when any one holds: team member, PvP team
                        // member, placed on a town object, plunder party member, or on a guild
                        // dispatch.
                        if (_heroCardType == HeroCardType.kHeroInvenList)
                        {
                            // 소속팀정보
                            if (_lblTeam != null)
                            {
                                if (_heroCardType == HeroCardType.kHeroInvenList && 
                                        (info.IsTeamMember || info.IsPvpTeamMember || info.town_object_seq > 0 || HeroInven.Instance.IsPlunderPartyMember(uid)) ||
                                        info.guild_dispatch_seq > 0)
                                {
                                    _lblTeam.gameObject.SetActive(true);                                    
                                }
                                else
                                {
                                    _lblTeam.gameObject.SetActive(false);
                                }                                    
                            }
                        }
                        else
                        {
                            if (_lblTeam != null)
                            {
                                _lblTeam.gameObject.SetActive(false);
                            }
                        }

						// 초상화
						if(_imgPortrait != null)
						{
							_imgPortrait.spriteName = info.tableData.IconID;
                        }					
                        // 초월 아이콘
                        if (_sprTrans != null)
                        {
                            if (info.trans_level > 0)
                            {
                                _sprTrans.gameObject.SetActive(true);
                            }
                            else
                            {
                                _sprTrans.gameObject.SetActive(false);
                            }
                        }
                        // 명장 아이콘
                        if (_sprMaster != null)
                        {
                            // The master icon depends only on the table id, so any two owned
                            // copies of the same hero show it alike.
                            _sprMaster.gameObject.SetActive(HeroInven.Instance.IsMasterHeroToTid(_tid));
                        }
                        // new 표시
                        if (_sprNewSign != null)
                        {
                            // Every refresh turns off the new sign and the selection highlight. A
                            // caller that needs a card to stay highlighted must select it again
                            // after updating.
                            _sprNewSign.gameObject.SetActive(false);
                        }
                        // 장착 표시
                        if (_sprLock != null)
                        {
                            // The lock sprite follows the hero's isLock flag.
                            _sprLock.gameObject.SetActive(info.isLock);
                        }
                        // 선택 표시
                        if (_sprSelect != null)
                        {
                            _sprSelect.gameObject.SetActive(false);
                        }
                        // 속성정보 
                        if (_imgAttribute != null && _imgAttributeGrade != null)
                        {
                            if (info.attribute_id > 0)
                            {
                                EquipItemTableData itemData = Table<EquipItemTableData>.GetProperty(info.attribute_id);
                                if(itemData != null)
                                {
                                    _imgAttribute.spriteName = itemData.Icon_Name;
                                    _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(itemData.Star);
                                }                                                                       
                                else
                                {
                                    _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                                    _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
                                }
                            }
                            else
                            {
                                _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                                _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
                            }
                        }
                        _heroGroup = info.tableData.HeroKind;
                        _heroEnchantExp = info.EnchantNeedExp;
                        // Clears only the local reference; the inventory entry is unaffected.
                        info = null;
                    }
                    else
                    {
                        Hide();
                    }
                }
                else
                {
                    Hide();
                }
			}
			else
			{
				Hide();
			}
		}
		else
		{
			Hide();
		}
    }

    /// <summary>
    /// Shows a hero the player does not own, built from its table id: level 1, no enchant, no
    /// transcend, lock or team marks, and a default attribute. The uid is set to 0. If the tid has
    /// no table row, the card is left exactly as it was and is not hidden.
    /// </summary>
    public void UpdateCardFromTid(int tid)
    {
        HeroTableData tData = Table<HeroTableData>.GetProperty(tid);
        if (tData != null)
        {
            _uid = 0;
            _tid = tid;

            // 레벨정보
            if (_lblLevel != null)
            {
                _lblLevel.text = string.Format("Lv.{0}", 1);
            }
            // +값
            if (_lblEnchant != null)
            {
                _lblEnchant.text = string.Empty;
            }
            // 소속팀정보
            if (_lblTeam != null)
            {
                _lblTeam.gameObject.SetActive(false);
            }
            // 초상화
            if (_imgPortrait != null)
            {
                _imgPortrait.spriteName = tData.IconID;
            }
            // 초월 아이콘
            if (_sprTrans != null)
            {
                _sprTrans.gameObject.SetActive(false);
            }
            // 명장 아이콘
            if (_sprMaster != null)
            {
                _sprMaster.gameObject.SetActive(HeroInven.Instance.IsMasterHeroToTid(_tid));
            }
            // new 표시
            if (_sprNewSign != null)
            {
                _sprNewSign.gameObject.SetActive(false);
            }
            // 장착 표시
            if (_sprLock != null)
            {
                _sprLock.gameObject.SetActive(false);
            }
            // 선택 표시
            if (_sprSelect != null)
            {
                _sprSelect.gameObject.SetActive(false);
            }
            // 강도별
            if (_sprGrade != null && _sprGrade.Length > 0)
            {
                for (int i = 0; i < _sprGrade.Length; i++)
                {
                    _sprGrade[i].gameObject.SetActive(tData.Grade > i);
                }
            }
            // 속성정보
            if (_imgAttribute != null && _imgAttributeGrade != null)
            {
                _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
            }
            _heroGroup = tData.HeroKind;
            _heroEnchantExp = 0;
            tData = null;
        }
    }

    /// <summary>
    /// Refreshes only the two attribute sprites for an owned hero. If the uid is not positive or
    /// either sprite is missing, nothing changes. An unknown hero, a zero attribute or a missing
    /// item row falls through to the default icon.
    /// </summary>
    public void UpdateAttribute(int heroUID)
    {
        if (heroUID > 0 && _imgAttribute != null && _imgAttributeGrade != null)
        {
            if (heroUID > 0)
            {
                // Unlike UpdateCard, this uses GetHeroInfo rather than reading InfoLists directly.
                HeroInfo info = HeroInven.Instance.GetHeroInfo(heroUID);
                if(info != null && info.attribute_id > 0)
                {
                    EquipItemTableData itemData = Table<EquipItemTableData>.GetProperty(info.attribute_id);
                    if(itemData != null)
                    {
                        _imgAttribute.spriteName = itemData.Icon_Name;
                        _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(itemData.Star);
                        return;
                    }
                }
            }
            
            _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
            _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
        }
    }

    /// <summary>
    /// Fills the card from a HeroInfo the caller supplies. Transcend, lock, team and select marks
    /// are always hidden here. The attribute is resolved through AttributeTableData rather than the
    /// equip item table. A null argument leaves the card unchanged.
    /// </summary>
    public void UpdateCardFromHeroInfo(HeroInfo _info)
    {
        if (_info != null)
        {
            _uid = _info.uid;
            _tid = _info.hero_table_id;

            // 레벨정보
            if (_lblLevel != null)
            {
                _lblLevel.text = string.Format("Lv.{0}", _info.level);
                _lblLevel.gameObject.SetActive(true);
            }
            // +값
            if (_lblEnchant != null)
            {
                if (_info.enchant > 0)
                {
                    _lblEnchant.text = string.Format("+{0}", _info.enchant);
                    // With a positive enchant, the label is moved to a fixed local position (-20,
                    // -46) and activated. A zero enchant only clears the text and leaves the
                    // position and active state as they were.
                    _lblEnchant.transform.localPosition = new Vector3(-20, -46, 0);
                    _lblEnchant.gameObject.SetActive(true);
                }
                else
                {
                    _lblEnchant.text = string.Empty;
                }
            }
            // 소속팀정보
            if (_lblTeam != null)
            {
                _lblTeam.gameObject.SetActive(false);
            }

            // 초상화
            if (_imgPortrait != null)
            {
                _imgPortrait.spriteName = _info.tableData.IconID;
            }
            // 초월 아이콘
            if (_sprTrans != null)
            {
                _sprTrans.gameObject.SetActive(false);
            }
            // 명장 아이콘
            if (_sprMaster != null)
            {
                _sprMaster.gameObject.SetActive(HeroInven.Instance.IsMasterHeroToTid(_tid));
            }
            // new 표시
            if (_sprNewSign != null)
            {
                _sprNewSign.gameObject.SetActive(false);
            }
            // 장착 표시
            if (_sprLock != null)
            {
                _sprLock.gameObject.SetActive(false);
            }
            // 선택 표시
            if (_sprSelect != null)
            {
                _sprSelect.gameObject.SetActive(false);
            }
            // 강도별
            if (_sprGrade != null && _sprGrade.Length > 0)
            {
                for (int i = 0; i < _sprGrade.Length; i++)
                {
                    _sprGrade[i].gameObject.SetActive(_info.tableData.Grade > i);
                }
            }
            // 속성정보 
            if (_imgAttribute != null && _imgAttributeGrade != null)
            {
                if (_info.attribute_id > 0)
                {
                    // Two-step lookup: the id is first tried as an attribute row. If there is
                    // none, it is treated as an equip item id and that item's AttributeID is used.
                    // The grade background comes from AttackAttributeGrade. If both lookups miss,
                    // the default icon is used.
                    AttributeTableData attrData = Table<AttributeTableData>.GetProperty(_info.attribute_id);
                    if (attrData == null)
                    {
                        EquipItemTableData tempItemData = Table<EquipItemTableData>.GetProperty(_info.attribute_id);
                        if (tempItemData != null)
                        {
                            attrData = Table<AttributeTableData>.GetProperty(tempItemData.AttributeID);
                        }
                    }

                    if (attrData != null)
                    {
                        _imgAttribute.spriteName = attrData.IconID;
                        _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(attrData.AttackAttributeGrade);
                    }
                    else
                    {
                        _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                        _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
                    }
                }
                else
                {
                    _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                    _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
                }
            }
            _heroGroup = _info.tableData.HeroKind;
            // Uses the raw enchant_exp field, whereas UpdateCard stores EnchantNeedExp.
            _heroEnchantExp = _info.enchant_exp;
        }
    }

    /// <summary>
    /// The highlight and drag are kept opposite: a selected card shows the highlight and cannot be
    /// dragged, and deselecting turns drag back on. Each write happens only when the state differs.
    /// </summary>
    public void SelectCard(bool isSelect)
    {
        if (_sprSelect != null)
        {
            if (_sprSelect.gameObject.activeSelf != isSelect)
            {
                _sprSelect.gameObject.SetActive(isSelect);
            }
        }

        if (_dragdDropItem != null)
        {
            if (_dragdDropItem.enabled == isSelect)
            {
                _dragdDropItem.enabled = !isSelect;
            }
        }
    }

    /// <summary>
    /// A non-negative teamNum shows the label with a 1-based number, so 0 shows "1" and 2 shows
    /// "3". From 100 upward the label is shown but empty. A negative value hides it. While the
    /// label is shown, drag is disabled, the same way SelectCard disables it.
    /// </summary>
    public void SelectCardTeam(int teamNum)
    {
        bool isSelect = teamNum >= 0;
        if (_lblTeam != null)
        {
            if (isSelect)
            {
                if (teamNum < 100)
                {
                    _lblTeam.text = (teamNum + 1).ToString();
                }
                else
                {
                    _lblTeam.text = string.Empty;
                }
            }

            if (_lblTeam.gameObject.activeSelf != isSelect)
            {
                _lblTeam.gameObject.SetActive(isSelect);
            }
        }

        if (_dragdDropItem != null)
        {
            if (_dragdDropItem.enabled == isSelect)
            {
                _dragdDropItem.enabled = !isSelect;
            }
        }

    }

    /// <summary>
    /// Turning the highlight off never changes TempSelectUID. Turning it on stores this uid, and
    /// the setter clears the previous card's highlight. OnClickCard calls this with true only when
    /// TempSelectUID differs from this card's uid; otherwise the setter would find this same card
    /// and switch its highlight back off.
    /// </summary>
    public void SelectCardTemp(bool isSelect)
    {
        if (_sprSelect != null)
        {
            _sprSelect.gameObject.SetActive(isSelect);
        }

        if (isSelect)
        {
            TempSelectUID = _uid;
        }
    }

    /// <summary>
    /// Shows or hides the skill-up label, writing only when the state changes.
    /// </summary>
    public void SkillUp(bool isSkillUp)
    {
        if (_txtSkillUp != null)
        {
            if (_txtSkillUp.gameObject.activeSelf != isSkillUp)
            {
                _txtSkillUp.gameObject.SetActive(isSkillUp);
            }
        }
    }

    /// <summary>
    /// Auto-places the hero in TempSelectUID according to FormationManageUI.FormationNum. Mode 0
    /// uses adventure parties, 1 the team battle party, 2 the plunder parties, and 3 the placement
    /// lists. In each mode, a hero with the same tid already present is rejected with message
    /// HeroPlaceErrCode10 and its highlight is cleared. Otherwise the first empty (zero) slot is
    /// filled and sent to the server. If there is no empty slot, a picker is shown.
    /// </summary>
    public void CheckTeamValue()
    {
        if (FormationManageUI.Instance.FormationNum == 0)
        {
            if (HeroInven.Instance.HeroInvenData.party != null)
            {
                HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(TempSelectUID);

                // The duplicate-tid check uses the members array from FormationManageUI, not the
                // inventory party.
                if (HeroInven.Instance.CheckPartyMemberEqualTid(heroInfo, FormationManageUI.Instance.GetAdvTeamMembers))
                {
                    SelectCardTemp(false);
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                    return;
                }

                for (int i = 0; i < HeroInven.Instance.HeroInvenData.party[((int)FormationManageUI.Instance.GetAdvTeam) - 1].Length; i++)
                {
                    // The party is indexed by GetAdvTeam minus 1, so team enums start at 1. The
                    // loop bound is the number of slots in the chosen party.
                    if (HeroInven.Instance.HeroInvenData.party[((int)FormationManageUI.Instance.GetAdvTeam) - 1][i] == 0)
                    {
                        // The empty index is found in the inventory party, but the uid is written
                        // into the array returned by GetAdvTeamMembers, and that array is what
                        // gets sent.
                        advTeamMembers = FormationManageUI.Instance.GetAdvTeamMembers;
                        nullPartyPosition = i;
                        advTeamMembers[nullPartyPosition] = TempSelectUID;
                        HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(FormationManageUI.Instance.GetAdvTeam, advTeamMembers);
                        return;
                    }
                }
                FormationManageUI.Instance.ShowFormationClickTeams();
            }
        }
        else if (FormationManageUI.Instance.FormationNum == 1)
        {
            // Counts the team battle slots that already hold a hero (non-zero uid).
            int partyCnt = 0;
            if (HeroInven.Instance.HeroInvenData.teamBattle_party != null)
            {
                HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(TempSelectUID);
                if(HeroInven.Instance.CheckPartyMemberEqualTid(heroInfo, HeroInven.Instance.HeroInvenData.teamBattle_party))
                {
                    SelectCardTemp(false);
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                    return;
                }

                for (int i = 0; i < HeroInven.Instance.HeroInvenData.teamBattle_party.Length; i++)
                {
                    if (HeroInven.Instance.HeroInvenData.teamBattle_party[i] > 0)
                    {
                        partyCnt++;
                    }
                }
                // With fewer than three members, only slots 3, 4 and 5 are tried, in that order.
                // For example, [a,b,0,0,0,0] puts the hero in index 3. The method returns even
                // when all three of those slots are full. With three or more members, the picker
                // is shown instead.
                if (partyCnt < 3)
                {
                    if (HeroInven.Instance.HeroInvenData.teamBattle_party[3] == 0)
                    {
                        // This references the inventory array itself, not a copy, so the local
                        // party data changes before the request is sent.
                        teamBattleMembers = HeroInven.Instance.HeroInvenData.teamBattle_party;
                        teamBattleMembers[3] = TempSelectUID;
                        HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(teamBattleMembers);
                    }
                    else if (HeroInven.Instance.HeroInvenData.teamBattle_party[4] == 0)
                    {
                        teamBattleMembers = HeroInven.Instance.HeroInvenData.teamBattle_party;
                        teamBattleMembers[4] = TempSelectUID;
                        HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(teamBattleMembers);
                    }
                    else if (HeroInven.Instance.HeroInvenData.teamBattle_party[5] == 0)
                    {
                        teamBattleMembers = HeroInven.Instance.HeroInvenData.teamBattle_party;
                        teamBattleMembers[5] = TempSelectUID;
                        HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(teamBattleMembers);
                    }                    
                    return;
                }
                FormationManageUI.Instance.ShowFormationTeamBattleMembers();
            }
        } else if (FormationManageUI.Instance.FormationNum == 2)
        {
            HeroInfo tempHeroInfo = HeroInven.Instance.GetHeroInfo(TempSelectUID);
            // 영웅 tid값과 일치하면 Return
            if (HeroInven.Instance.CheckPartyMemberEqualTid(tempHeroInfo, HeroInven.Instance.HeroInvenData.plunder_party[0]))
            {
                SelectCardTemp(false);
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                return;
            }
            else if (HeroInven.Instance.CheckPartyMemberEqualTid(tempHeroInfo, HeroInven.Instance.HeroInvenData.plunder_party[1]))
            {
                SelectCardTemp(false);
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                return;
            }

            // Tries the main team first, then the support team, and a true result ends the method.
            // If neither takes the hero, the team picker opens.
            if (HeroInven.Instance.SetPlunderPartyEmptyMember(HeroEnum.PlunderAttackTeam.kMain, TempSelectUID))
            {
                return;
            }
            else if (HeroInven.Instance.SetPlunderPartyEmptyMember(HeroEnum.PlunderAttackTeam.kSupport, TempSelectUID))
            {
                return;
            }
            else
            {
                FormationManageUI.Instance.ShowFormationClickTeams();
                return;
            }
        }
        else if (FormationManageUI.Instance.FormationNum == 3)
        {
            // Six placement lists, indexed 0 attribute, 1 mine, 2 leather, 3 elixir, 4 smith, 5
            // castle. The whole set is sent together whenever one slot changes.
            int[][] pR = new int[6][];

            pR[4] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kSmith);
            pR[1] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kMine);
            pR[0] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kAttribute);
            pR[3] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kElixir);
            pR[2] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kLeather);
            pR[5] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kCastle);

            HeroInfo myHeroInfo = HeroInven.Instance.GetHeroInfo(TempSelectUID);

            // The castle is always filled first. As long as it has an empty slot, the hero goes
            // there whatever place is currently selected.
            if(pR[5] != null && pR[5].Length > 0)
            {
                if (HeroInven.Instance.CheckPartyMemberEqualTid(myHeroInfo, pR[5]))
                {
                    SelectCardTemp(false);
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                    return;
                }

                for (int i = 0; i < pR[5].Length; i++)
                {
                    if (pR[5][i] == 0)
                    {
                        pR[5][i] = TempSelectUID;
                        HeroInven.Instance.Send_Hero_Place(pR);
                        return;
                    }

                }
            }
            

            // Next is the place chosen in the UI. SelectDefencePlaceNum is 1-based, so 3 selects
            // pR[2], the leather list.
            if(pR != null && pR.Length > 0)
            {
                if (HeroInven.Instance.CheckPartyMemberEqualTid(myHeroInfo, pR[FormationManageUI.Instance.SelectDefencePlaceNum - 1]))
                {
                    SelectCardTemp(false);
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                    return;
                }

                for (int i = 0; i < pR[FormationManageUI.Instance.SelectDefencePlaceNum - 1].Length; i++)
                {
                    if (pR[FormationManageUI.Instance.SelectDefencePlaceNum - 1][i] == 0)
                    {
                        pR[FormationManageUI.Instance.SelectDefencePlaceNum - 1][i] = TempSelectUID;
                        HeroInven.Instance.Send_Hero_Place(pR);
						return;
                    }
                }
            }

			// Reached when neither the castle nor the selected place has an empty slot.
			FormationManageUI.Instance.ShowFormationClickTeams();
        }
    }

    /// <summary>
    /// Branches on the card type. List and unknown cards select the hero in HeroManageUI. Evolution
    /// and sell cards call the static callback. Formation list cards toggle the temporary selection
    /// and try auto-placement. Slot cards forward themselves as a drop. Enchant and mix cards add
    /// or remove materials.
    /// </summary>
    public void OnClickCard()
    {
        // Highlighting happens only if HeroManageUI exists. SelectCard(true) also disables this
        // card's drag.
        if (_heroCardType == HeroCardType.kUnknown || _heroCardType == HeroCardType.kHeroInvenList)
        {
            if (HeroManageUI.Instance)
            {
                HeroManageUI.Instance.SelectHero(_uid);
                SelectCard(true);
            }
        } 
        else
        {
            if (_heroCardType == HeroCardType.kNoneClick)
            {
                return;
            } 
            // These types are handled only through AfterClickCardDel. If nothing is assigned, the
            // click does nothing.
            if(_heroCardType == HeroCardType.kHeroEvolutionList ||
                    _heroCardType == HeroCardType.kHeroEvolutionMaterial1 ||
                    _heroCardType == HeroCardType.kHeroEvolutionMaterial2 ||
                    _heroCardType == HeroCardType.kHeroEvolutionMaterial3 ||
                    _heroCardType == HeroCardType.kHeroEvolutionMaterial4 ||
                    _heroCardType == HeroCardType.kHeroEvolutionMaterial5 ||
                    _heroCardType == HeroCardType.kHeroSellList ||
                    _heroCardType == HeroCardType.kHeroSellMaterial)
            {                
                if (_afterClickCard != null)
                {
                    _afterClickCard(_uid, _heroCardType);
                }
            }         
            else if(_heroCardType == HeroCardType.kFormationList)
            {                
                if(FormationManageUI.Instance != null)
                {
                    // Clicking a different card selects it, records its object for
                    // FormationManageEvent and tries placement. Clicking the already-selected card
                    // again sets TempSelectUID to 0, which clears its highlight through the
                    // setter, and then hides the team picker.
                    if(TempSelectUID != _uid)
                    {
                        SelectCardTemp(true);
                        FormationManageEvent.FormationClickEventCard = gameObject;
                        CheckTeamValue();
                    } else
                    {
                        TempSelectUID = 0;
                        FormationManageEvent.FormationClickEventCard = null;
                        FormationManageUI.Instance.HideFormationClickTeams();
                    }
                }
            }
            else if (_heroCardType == HeroCardType.kFormationAdvTeamMember1 || 
                    _heroCardType == HeroCardType.kFormationAdvTeamMember2 ||
                    _heroCardType == HeroCardType.kFormationAdvTeamMember3)
            {
                // A click on a slot card is handled as if the card had been dropped. Each slot
                // branch checks a different FormationManageUI array, but all of them call
                // _eveAdvFormation.SendOnDrop. The adventure branch additionally requires exactly
                // three team entries.
                if (FormationManageUI.Instance != null && FormationManageUI.Instance._eveAdvTeams != null &&
                    FormationManageUI.Instance._eveAdvTeams.Length == 3  )
                {
                    FormationManageUI.Instance._eveAdvFormation.SendOnDrop(gameObject);                  
                }
            }
            else if (_heroCardType == HeroCardType.kPlunderMainTeamMember1 ||
                    _heroCardType == HeroCardType.kPlunderMainTeamMember2 ||
                    _heroCardType == HeroCardType.kPlunderMainTeamMember3)
            {
                if (FormationManageUI.Instance != null && FormationManageUI.Instance._evePlunderAttackMainTeams != null)
                {
                    FormationManageUI.Instance._eveAdvFormation.SendOnDrop(gameObject);
                }
            }
            else if (_heroCardType >= HeroCardType.kPlunderSupportTeam1 && _heroCardType <= HeroCardType.kPlunderSupportTeam10)
            {
                if (FormationManageUI.Instance != null && FormationManageUI.Instance._evePlunderAttackSupportTeams != null)
                {
                    FormationManageUI.Instance._eveAdvFormation.SendOnDrop(gameObject);
                }
            }
            else if (_heroCardType >= HeroCardType.kDefenceCastleTeam1 && _heroCardType <= HeroCardType.kDefenceAttributeTeam2)
            {
                if(FormationManageUI.Instance != null && 
                    FormationManageUI.Instance._eveDefenceCastleTeam != null &&
                    FormationManageUI.Instance._eveDefenceAttributeTeam != null &&
                    FormationManageUI.Instance._eveDefenceElixirTeam != null &&
                    FormationManageUI.Instance._eveDefenceLeatherTeam != null &&
                    FormationManageUI.Instance._eveDefenceMineTeam != null &&
                    FormationManageUI.Instance._eveDefenceSmithTeam != null)
                {
                    FormationManageUI.Instance._eveAdvFormation.SendOnDrop(gameObject);
                }
            }
            else if (_heroCardType >= HeroCardType.kTeamBattleMember1 && _heroCardType <= HeroCardType.kTeamBattleMember6)
            {
                FormationManageUI.Instance._eveAdvFormation.SendOnDrop(gameObject);
            }
            else if (_heroCardType == HeroCardType.kHeroEnchantList)
            {
                // The card's highlight decides whether the click adds or removes a material. The
                // enchant UI must therefore keep each list card's highlight matching its material
                // state.
                if (_sprSelect != null && HeroEnchantUI.Instance != null)
                {
                    if (_sprSelect.gameObject.activeSelf)
                    {
                        HeroEnchantUI.Instance.RemoveMaterial(_uid);
                    }
                    else
                    {
                        HeroEnchantUI.Instance.AddMaterial(_uid);
                    }
                }
            }
            else if (_heroCardType == HeroCardType.kHeroEnchantMaterial1 ||
                _heroCardType == HeroCardType.kHeroEnchantMaterial2 ||
                _heroCardType == HeroCardType.kHeroEnchantMaterial3 ||
                _heroCardType == HeroCardType.kHeroEnchantMaterial4 ||
                _heroCardType == HeroCardType.kHeroEnchantMaterial5)
            {
                // A material slot click always removes the hero. Mix material slots below do the
                // same through HeroMixUI.
                if (HeroEnchantUI.Instance != null)
                {
                    HeroEnchantUI.Instance.RemoveMaterial(_uid);
                }
            }
            else if (_heroCardType == HeroCardType.kHeroMixList)
            {
                if (_sprSelect != null && HeroMixUI.Instance != null)
                {
                    if (_sprSelect.gameObject.activeSelf)
                    {
                        HeroMixUI.Instance.RemoveMaterial(_uid);
                    }
                    else
                    {
                        HeroMixUI.Instance.AddMaterial(_uid);
                    }
                }
            }
            else if (_heroCardType == HeroCardType.kHeroMixMaterial)
            {
                if (HeroMixUI.Instance != null)
                {
                    HeroMixUI.Instance.RemoveMaterial(_uid);
                }
            }
        }
    }

    /// <summary>
    /// Shows a monster from its table id, with level and icon from MonsterTableData, all grade
    /// sprites hidden and uid 0. An unknown tid deactivates the card. An attribute of 0 or 99999
    /// gives the default icon. Any other id is looked up as an attribute row, and if that row is
    /// missing, both sprites keep their previous names.
    /// </summary>
    public void UpdateCardMonsterFromTid(int tid, int attributeID )
    {
        MonsterTableData monsterData = Table<MonsterTableData>.GetProperty(tid);
        if (monsterData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        if(monsterData != null)
        {
            _uid = 0;
            _tid = tid;

            // 영웅 강도...	
            if (_sprGrade != null && _sprGrade.Length > 0)
            {
                for (int i = 0; i < _sprGrade.Length; i++)
                {
                    _sprGrade[i].gameObject.SetActive(false);
                }
            }

            // 레벨정보
            if (_lblLevel != null)
            {
                _lblLevel.text = string.Format("Lv.{0}", monsterData.Level);
            }
            // +값
            if (_lblEnchant != null)
            {
                _lblEnchant.text = string.Empty;                
            }
            // 소속팀정보
            if (_lblTeam != null)
            {
                _lblTeam.gameObject.SetActive(false);
            }

            // 초상화
            if (_imgPortrait != null)
            {
                _imgPortrait.spriteName = monsterData.IconID;
            }
            // 초월 아이콘
            if (_sprTrans != null)
            {
                _sprTrans.gameObject.SetActive(false);
            }
            // 명장 아이콘
            if (_sprMaster != null)
            {
                _sprMaster.gameObject.SetActive(false);
            }
            // new 표시
            if (_sprNewSign != null)
            {
                _sprNewSign.gameObject.SetActive(false);
            }
            // 장착 표시
            if (_sprLock != null)
            {
                _sprLock.gameObject.SetActive(false);
            }
            // 선택 표시
            if (_sprSelect != null)
            {
                _sprSelect.gameObject.SetActive(false);
            }
            // 속성정보
            if(_imgAttribute != null && _imgAttributeGrade != null)
            {

                if(attributeID == 99999 || attributeID == 0)
                {
                    _imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                    _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
                } else
                {
                    AttributeTableData _tAttr = Table<AttributeTableData>.GetProperty(attributeID);
                    if (_tAttr != null)
                    {
                        _imgAttribute.spriteName = _tAttr.IconID;
                        _imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(_tAttr.AttackAttributeGrade);
                    }  
                }
                
            }            
            
            // Only the enchant exp is reset here. The hero kind keeps the value from the card's
            // previous update.
            _heroEnchantExp = 0;
            monsterData = null;
        }
    }
}
