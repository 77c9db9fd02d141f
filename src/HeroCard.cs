/*
 * Drives one hero card widget, filling its labels and sprites in three ways: from an owned hero's
 * HeroInfo (UpdateCard), from static HeroTableData as a level 1 shop preview (SetShopUiData), or
 * as an evolution slot (SetEvolution). UpdateCard ends by calling SetTeamMember, CheckNewSign and
 * SetGradeStar, so the party, building, guild, new and star markers are rebuilt on every refresh.
 * Many branches read global singletons such as HeroTeamUI, HeroUIStateEvolution, HeroListUI_OLD,
 * ShopUI and HeroInven to learn which screen is open. The card keeps _heroInfo, _isSelected and
 * _isPlaced between calls. IsTeamMember writes _isPlaced and SetTeamMember reads it straight
 * after, so those two must run in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroCard : MonoBehaviour
{
    /// <summary>
    /// Type codes passed as the first argument of SetEvolution; each value selects one branch
    /// there, and any other value fills no slot fields.
    /// </summary>
    public const int EVOLUTION_BASE = 1;
    public const int EVOLUTION_MATERIAL_BASE = 2;
    public const int EVOLUTION_MATERIAL_SPECIFIC = 3;
    public const int EVOLUTION_MATERIAL_COMMON = 4;

    public enum StateEnum
    {
        kUnknown = 0,
        kHeroTeamUI = 1,
        kHeroTeamUI_Party = 2,
    }

    /// <summary>
    /// Hero shown by the last UpdateCard call with a non-null argument; SetEvolution clears it to
    /// null before filling a slot, and RefreshCard replays it.
    /// </summary>
    private HeroInfo _heroInfo = null;
    public HeroInfo Info
    { get { return _heroInfo; } }

    public UIDragCamera _dragCamera = null;

    public UILabel _nameLabel = null;

    public UISprite _charImage = null;

    public UILabel _levelLabel = null;
    public UISprite _levelSprite = null;

    public UILabel _enchantLabel = null;
    public UISprite _enchantSprite = null;

    public UISprite _spriteBackMaster = null;
    public UISprite _spriteMaster = null;

    public UISprite _spriteBackAttribute = null;
    public UISprite _spriteAttribute = null;
    /// <summary>
    /// Cached back sprite name for heroes without an attribute; it starts empty and is filled on
    /// the first UpdateCard that has both attribute sprites assigned.
    /// </summary>
    private string _strAttributeDefaultBackImg = string.Empty;

    public UITable _gradeTable = null;
    /// <summary>
    /// Star sprites in display order; SetGradeStar turns on the first grade entries and
    /// SetGradeStarPos lays them out horizontally.
    /// </summary>
    public UISprite[] _spr_starGrade;
    [SerializeField] public UILabel _lblGrade;

    public UISprite _backgroundImg = null;
    public UISprite _backPartyImg = null;
    public UISprite _spriteBackEvolution = null;
    public UISprite _spriteBackEvolution2 = null;
    public UISprite _spriteTeamLeader = null;
    public UISprite _spritePlaceBuilding = null;
    /// <summary>
    /// Set only by SelectedCard and UnSelectedCard; UpdateCard reads it to keep the evolution
    /// highlight while the evolution UI is open.
    /// </summary>
    private bool _isSelected = false;
    /// <summary>
    /// Placement code written by IsTeamMember: -1 for not placed, the party index for a party
    /// member, and 3 for a hero assigned to a non-castle building; SetTeamMember treats 0 to 2 as
    /// party slots.
    /// </summary>
    private int _isPlaced = -1;
    public UISprite _spriteNewSign = null;
    public UnityEngine.GameObject _highLvParticle = null;
    public UISprite _spriteTransLevelGaurd = null;

    /// <summary>
    /// Sprite names for guild dispatch icons; dispatch 2 uses the make icon and dispatch 1 the
    /// support icon, and an empty or null name hides the placement sprite instead.
    /// </summary>
    public string _strGuildMakeIcon = null;
    public string _strGuildSupportIcon = null;

    public UISprite _sprSaftyLock = null;

	/// <summary>
	/// Gives the drag handle a camera to scroll when the prefab left it unset.
	/// </summary>
	void Start ()
    {
        // While the shop is open the card is a preview, and no drag camera is assigned.
        if(ShopUI.Instance.gameObject.activeSelf)
        {
            return;
        }
	    if (_dragCamera != null)
        {
            if (_dragCamera.draggableCamera == null)
            {
                if (HeroTeamUI.Instance != null)
                {
                    _dragCamera.draggableCamera = HeroListUI_OLD.Instance._heroCardCamera;
                }    
            }
        }
	}

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Redraws from the stored hero; if _heroInfo is null, for example after SetEvolution, nothing
    /// changes.
    /// </summary>
    public void RefreshCard()
    {
        UpdateCard(_heroInfo);
    }

    /// <summary>
    /// A null info changes nothing and the card keeps whatever it showed before. Otherwise it
    /// stores info, shows the card and sets each assigned widget, skipping any that are null.
    /// </summary>
    public void UpdateCard(HeroInfo info)
    {
        if (info != null)
        {
            _heroInfo = info;

            // The card is made visible before filling, so a hidden pooled card reappears on
            // update.
            if (this.gameObject.activeSelf == false)
                this.Show();

            if (_charImage != null)
            {
                _charImage.spriteName = info.tableData.IconID;
            }
            
            if (_levelLabel != null)
            {
                _levelLabel.text = string.Format("LV {0}", info.level);
            }

            // The enchant badge appears only for a positive enchant, e.g. enchant 3 shows "+3",
            // while 0 hides the badge and clears the text.
            if (_enchantLabel != null && _enchantSprite != null)
            {
                if (0 < info.enchant)
                {
                    _enchantSprite.gameObject.SetActive(true);
                    _enchantLabel.text = string.Format("+{0}", info.enchant);
                }
                else
                {
                    _enchantSprite.gameObject.SetActive(false);
                    _enchantLabel.text = string.Empty;
                }
            }

            if (_nameLabel != null)
            {
                _nameLabel.text = info.tableData.Name;
            }

            if (_spriteBackMaster != null)
            {
                _spriteBackMaster.gameObject.SetActive(true);
                // The master back sprite is always shown here, while the master mark follows
                // whether HeroInven flags this hero's table id as master.
                if (HeroInven.Instance.IsMasterHeroToTid(info.hero_table_id))
                {
                    _spriteMaster.gameObject.SetActive(true);
                }
                else
                {
                    _spriteMaster.gameObject.SetActive(false);
                }
            }

            if (_spriteBackAttribute != null && _spriteAttribute != null)
            {
                // When the cached name is empty it is set to the fixed default; once non-empty,
                // each later call looks up the global entry named AttributeDefaultBackImg and uses
                // its StringNote if that entry exists.
                if (string.IsNullOrEmpty(_strAttributeDefaultBackImg) == false && Table<GlobalTableData>.TableList != null)
                {
                    GlobalTableData defaultGlobalTableData = Table<GlobalTableData>.TableList.Find(
                        data => { return data.Name == "AttributeDefaultBackImg"; });
                    if (defaultGlobalTableData != null)
                    {
                        _strAttributeDefaultBackImg = defaultGlobalTableData.StringNote;
                    }
                }
                else
                {
                    _strAttributeDefaultBackImg = "attribute_grade01";
                }
                
                // The attribute id is tried first as an attribute table key, then as an equipment
                // key whose AttributeID points into the attribute table; if both fail, or the id
                // is zero or negative, the icon is hidden and the default back is used.
                if (0 < info.attribute_id)
                {
                    AttributeTableData attribute = Table<AttributeTableData>.GetProperty(info.attribute_id);
                    if (attribute == null)
                    {
                        EquipItemTableData equipTable = Table<EquipItemTableData>.GetProperty(info.attribute_id);
                        if (equipTable != null)
                            attribute = Table<AttributeTableData>.GetProperty(equipTable.AttributeID); 
                    }

                    if (attribute != null)
                    {
                        _spriteAttribute.gameObject.SetActive(true);
                        _spriteBackAttribute.spriteName = EquipItemTableData.AttrIconBackName(attribute.AttackAttributeGrade);
                        _spriteAttribute.spriteName = attribute.IconID;
                    }
                    else
                    {
                        _spriteAttribute.gameObject.SetActive(false);
                        _spriteBackAttribute.spriteName = _strAttributeDefaultBackImg;                        
                    }
                }
                else
                {
                    _spriteAttribute.gameObject.SetActive(false);
                    _spriteBackAttribute.spriteName = _strAttributeDefaultBackImg;
                }
            }

            // In the team UI the evolution highlight is always hidden; in the evolution UI it
            // follows _isSelected; on any other screen it is left as it was.
            if (_spriteBackEvolution != null)
            {
                if (HeroTeamUI.Instance != null && HeroTeamUI.Instance.gameObject.activeSelf == true)
                {
                    _spriteBackEvolution.gameObject.SetActive(false);
                }
                else if (HeroUIStateEvolution.Instance != null && HeroUIStateEvolution.Instance._ui.activeSelf == true)
                {
                    if (_isSelected == true)
                    {
                        _spriteBackEvolution.gameObject.SetActive(true);
                    }
                    else
                    {
                        _spriteBackEvolution.gameObject.SetActive(false);
                    }
                }
            }

            if (_spriteBackEvolution2 != null)
            {
                _spriteBackEvolution2.gameObject.SetActive(false);
            }

            if (_spriteTransLevelGaurd != null)
            {
                if (0 < _heroInfo.trans_level)
                {
                    _spriteTransLevelGaurd.gameObject.SetActive(true);
                }
                else
                {
                    _spriteTransLevelGaurd.gameObject.SetActive(false);
                }
            }

            if (_sprSaftyLock != null)
            {
                // SetActive is called only when the lock state differs from what is shown.
                if( _heroInfo.isLock != _sprSaftyLock.gameObject.activeSelf )
                    _sprSaftyLock.gameObject.SetActive(_heroInfo.isLock);                
            }

            // These must follow the assignment of _heroInfo above, since all three read the stored
            // hero or its grade.
            SetTeamMember();
            CheckNewSign();
            SetGradeStar(info.tableData.Grade);

            return;
        }        
    }

    /// <summary>
    /// Fills a preview from table data alone, with no owned hero behind it; the level always reads
    /// "LV 1" and the enchant badge and master mark are cleared. _heroInfo is not touched.
    /// </summary>
    public void SetShopUiData(HeroTableData heroData, int attribute = 0)
    {
        if (heroData != null)
        {
            if (this.gameObject.activeSelf == false)
                this.Show();

            if (_charImage != null)
            {
                _charImage.spriteName = heroData.IconID;
            }

            if (_levelLabel != null)
            {
                _levelLabel.text = string.Format("LV {0}", 1);
            }

            if (_enchantLabel != null && _enchantSprite != null)
            {
                _enchantSprite.gameObject.SetActive(false);
                _enchantLabel.text = string.Empty;
            }

            if (_nameLabel != null)
            {
                _nameLabel.text = heroData.Name;
            }

            if (_spriteBackMaster != null)
            {
                _spriteBackMaster.gameObject.SetActive(true);
                _spriteMaster.gameObject.SetActive(false);
            }

            if (_spriteAttribute != null)
            {
                // The same two-step lookup as in UpdateCard: attribute table first, then the
                // equipment table's AttributeID.
                AttributeTableData attributeData = Table<AttributeTableData>.GetProperty(attribute);
                if (attributeData == null)
                {
                    EquipItemTableData equipTable = Table<EquipItemTableData>.GetProperty(attribute);
                    if (equipTable != null)
                    {
                        attributeData = Table<AttributeTableData>.GetProperty(equipTable.AttributeID);
                    }
                }

                // An attribute of zero or less hides the icon even if a row was found for it; the
                // back sprite is changed only when an icon is shown.
                if (attribute > 0 && attributeData != null)
                {
                    _spriteAttribute.gameObject.SetActive(true);
                    _spriteAttribute.spriteName = attributeData.IconID;
                    _spriteBackAttribute.spriteName = EquipItemTableData.AttrIconBackName(attributeData.AttackAttributeGrade);
                }
                else
                {
                    _spriteAttribute.gameObject.SetActive(false);
                }
            }

            SetGradeStar(heroData.Grade);

            // Grades above 4 turn the particle on and grades 1 to 4 turn it off; e.g. grade 5 is
            // on and grade 3 is off. A grade of 0 or less leaves the particle as it was.
            if (_highLvParticle != null)
            {
                if (0 < heroData.Grade)
                {
                    if (4 < heroData.Grade)
                    {
                        _highLvParticle.SetActive(true);
                    }
                    else
                    {
                        _highLvParticle.SetActive(false);
                    }
                }
            }

            // Shop previews never show the transcendence guard.
            if (_spriteTransLevelGaurd != null && _spriteTransLevelGaurd.gameObject.activeSelf == true)
            {
                _spriteTransLevelGaurd.gameObject.SetActive(false);
            }

            return;
        }
    }

    /// <summary>
    /// Shows the grade as text and turns on one star per grade point, e.g. grade 3 with five star
    /// sprites turns on stars 0 to 2 and hides stars 3 and 4.
    /// </summary>
    public void SetGradeStar(int grade)
    {
        if (_lblGrade != null)
        {
            // Zero and negative grades both display as "0", and every star is hidden for them.
            if (0 < grade)
            {
                _lblGrade.text = grade.ToString();
            }
            else
            {
                _lblGrade.text = "0";
            }
        }

        if (_spr_starGrade != null)
        {
            for (int i = 0; i < _spr_starGrade.Length; i++)
            {
                _spr_starGrade[i].gameObject.SetActive(grade > i);
            }
        }


        // The table is repositioned after the star visibility changes so the visible stars are
        // laid out again.
        if(_gradeTable)
        {
            _gradeTable.Reposition();
        }
    }

    /// <summary>
    /// Centers grade stars of the given width around x = 0; it does nothing when there are fewer
    /// star sprites than grade.
    /// </summary>
    public void SetGradeStarPos(int grade, float width)
    {
        if (_spr_starGrade != null && _spr_starGrade.Length >= grade)
        {
            float startPos = 0;
            // grade / 2 is integer division. For grade 3 and width 20, start is -(1 * 20) = -20,
            // giving stars at -20, 0 and 20.
            if (grade % 2 == 1)
            {
                startPos = -(grade / 2 * width);
            }
            else
            {
                // For even grades the row is shifted by half a width, e.g. grade 4 and width 20
                // give -(2 * 20 - 10) = -30, so stars sit at -30, -10, 10 and 30.
                startPos = -(grade / 2 * width - width / 2);
            }

            // Every star sprite is positioned, not only the first grade, so sprites beyond grade
            // continue the row to the right.
            for (int i = 0; i < _spr_starGrade.Length; i++)
            {
                _spr_starGrade[i].transform.localPosition = Vector3.right * startPos;
                startPos += width;
            }
        }
    }

    /// <summary>
    /// Coroutine that waits until the end of the current frame and then ends.
    /// </summary>
    private IEnumerator WaitForReposition()
    {
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Acts only when all listed singletons exist and the shop is closed; what happens next depends
    /// on whether the team UI or the evolution UI is open.
    /// </summary>
    public void OnClickCard()
    {
        if (HeroInven.Instance != null
            && HeroUIManager.Instance != null
            && HeroBG.Instance != null
            && HeroListUI_OLD.Instance != null
            && ShopUI.Instance != null
            && ShopUI.Instance.gameObject.activeSelf == false)
        {
            if (HeroTeamUI.Instance != null && HeroTeamUI.Instance.gameObject.activeSelf == true)
            {
                // ActiveHero is set before SwitchState runs, so the info state is entered with
                // this card's hero as the active one.
                HeroInven.Instance.ActiveHero = _heroInfo;

                HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateInfo);
                HeroListUI_OLD.Instance.Hide();
                HeroBG.Instance.Hide();

                // ani play ListHide -> InfoShow
                HeroListUI_OLD.Instance._isRecovery = true;
                HeroListUI_OLD.Instance.HideBefore();
            }
            else if (HeroUIStateEvolution.Instance != null && HeroUIStateEvolution.Instance._ui.activeSelf == true)
            {
                HeroUIStateEvolution.Instance.OnClickCard(this);
            }
        }
    }

    /// <summary>
    /// Returns whether the hero belongs to the placement the team UI is showing, and as a side
    /// effect records the hero's placement in _isPlaced for SetTeamMember.
    /// </summary>
    public bool IsTeamMember()
    {
        bool isMember = false;
        _isPlaced = -1;
        
        int teamNumber = 0;
        
        if (HeroUIManager.Instance != null 
            && HeroTeamUI.Instance != null
            && HeroInven.Instance != null
            && _heroInfo != null)
        {
            // For castle placement membership means the selected party, otherwise the hero's town
            // object must equal the building uid of that placement type.
            HeroInven.PlacementEnum type = HeroTeamUI.Instance.PlacementStatus;

            if (type == HeroInven.PlacementEnum.kCastle)
            {
                int heroUid = _heroInfo.uid;

                if (HeroTeamUI.Instance.gameObject.activeSelf == true)
                {
                    // One is subtracted from the team UI's selection, so selection 1 maps to party
                    // index 0.
                    teamNumber = HeroTeamUI.Instance.GetSelectTeam() - 1;
                }
                else
                {
                    teamNumber = HeroInven.Instance.HeroInvenData.selectPartyNumber;
                }

                if (_heroInfo.IsPartyMember(teamNumber) == true)
                {
                    isMember = true;
                }
            }
            else
            {
                if (_heroInfo.town_object_seq > 0 && _heroInfo.town_object_seq == HeroInven.Instance.GetBuildingUidFromType(type))
                {
                    isMember = true;
                }
            }
        }

        // teamNumber stays 0 when the singletons are missing or the placement is not the castle,
        // so a party member is then recorded as party 0.
        if(_heroInfo.IsPartyMember() == true)
        {
            _isPlaced = teamNumber;
        }
        else
        {
            if(_heroInfo.town_object_seq > 0 && HeroInven.Instance != null)
            {
                if(HeroInven.Instance.GetTypeFromBuildingUid(_heroInfo.town_object_seq) != HeroInven.PlacementEnum.kCastle)
                {
                    // 3 lies outside the 0 to 2 party range that SetTeamMember checks, so building
                    // heroes never get the leader mark.
                    _isPlaced = 3;
                }
            }
        }

        return isMember;
    }
    
    /// <summary>
    /// Sets the party back, leader mark and placement icon. In the list-all view a party or
    /// building hero shows its building icon and then reaches the party back code below, while
    /// guild dispatch and unplaced heroes return early.
    /// </summary>
    public void SetTeamMember()
    {        
        if (_backPartyImg != null && _spriteTeamLeader != null && _heroInfo != null)
        {
            // for bulid manage.
            if (HeroListUI_OLD.Instance != null 
                && HeroListUI_OLD.Instance.IsViewListAll == true 
                && _spritePlaceBuilding != null)
            {
                string strName = string.Empty;

                // Party members show the castle's building image; nothing changes if that image
                // name is empty.
                if (_heroInfo.IsPartyMember() == true)
                {
                    strName = HeroTeamUI.Instance.GetBuidlingImgStrFromType(HeroInven.PlacementEnum.kCastle);

                    if (string.IsNullOrEmpty(strName) == false)
                    {
                        if (_spritePlaceBuilding.gameObject.activeSelf == false)
                        {
                            _spritePlaceBuilding.gameObject.SetActive(true);
                        }
                        _spritePlaceBuilding.spriteName = strName;
                    }
                }   // 건물. 
                else if (_heroInfo.town_object_seq > 0)
                {
                    HeroInven.PlacementEnum type = HeroInven.Instance.GetTypeFromBuildingUid(_heroInfo.town_object_seq);
                    strName = HeroTeamUI.Instance.GetBuidlingImgStrFromType(type);

                    if (string.IsNullOrEmpty(strName) == false)
                    {
                        if (_spritePlaceBuilding.gameObject.activeSelf == false)
                        {
                            _spritePlaceBuilding.gameObject.SetActive(true);
                        }
                        _spritePlaceBuilding.spriteName = strName;
                    }
                }   // 길드. 
                else if(_heroInfo.guild_dispatch_seq > 0)
                {
                    if(_backPartyImg.gameObject.activeSelf)
                    {
                        _backPartyImg.gameObject.SetActive(false);
                    }

                    if(_spriteTeamLeader.gameObject.activeSelf)
                    {
                        _spriteTeamLeader.gameObject.SetActive(false);
                    }

                    // Dispatch value 1 uses the support icon and 2 the make icon; any other value,
                    // or an empty icon name, hides the placement sprite.
                    if(_heroInfo.guild_dispatch_seq == 1 && string.IsNullOrEmpty(_strGuildSupportIcon) == false)
                    {
                        _spritePlaceBuilding.spriteName = _strGuildSupportIcon;
               
                        if (_spritePlaceBuilding.gameObject.activeSelf == false)
                        {
                            _spritePlaceBuilding.gameObject.SetActive(true);
                        }
                    }
                    else if(_heroInfo.guild_dispatch_seq == 2 && string.IsNullOrEmpty(_strGuildMakeIcon) == false)
                    {
                        _spritePlaceBuilding.spriteName = _strGuildMakeIcon;
                        
                        if (_spritePlaceBuilding.gameObject.activeSelf == false)
                        {
                            _spritePlaceBuilding.gameObject.SetActive(true);
                        }
                    }
                    else if(_spritePlaceBuilding.gameObject.activeSelf)
                    {
                        _spritePlaceBuilding.gameObject.SetActive(false); 
                    }

                    // The guild and unplaced branches return here so the party back is not turned
                    // on below.
                    return;
                }
                else
                {
                    if (_backPartyImg.gameObject.activeSelf == true)
                    {
                        _backPartyImg.gameObject.SetActive(false);
                    }

                    if (_spriteTeamLeader.gameObject.activeSelf == true)
                    {
                        _spriteTeamLeader.gameObject.SetActive(false);
                    }

                    if (_spritePlaceBuilding.gameObject.activeSelf == true)
                    {
                        _spritePlaceBuilding.gameObject.SetActive(false);
                    }
                    return;
                }

                // Only party and building heroes reach this point; they get the party back with no
                // leader mark in the list-all view.
                if (_backPartyImg.gameObject.activeSelf == false)
                {
                    _backPartyImg.gameObject.SetActive(true);
                }

                if (_spriteTeamLeader.gameObject.activeSelf == true)
                {
                    _spriteTeamLeader.gameObject.SetActive(false);
                }
            }
            else if (IsTeamMember() == true)
            {
                // Inside the range branch the leader sprite follows whether this hero leads the
                // party.
                _backPartyImg.gameObject.SetActive(true);

                // 리더는.
                if(0 <= _isPlaced && _isPlaced < 3)
                {
                    _spriteTeamLeader.gameObject.SetActive(_heroInfo.IsPartyLeader(_isPlaced) == true);
                }                
                else if (_spriteTeamLeader.gameObject.activeSelf == true)
                {
                    // Outside the party range, e.g. _isPlaced of 3 for a building hero, any leader
                    // mark is hidden.
                    _spriteTeamLeader.gameObject.SetActive(false);
                }

                if (_spritePlaceBuilding.gameObject.activeSelf == true)
                {
                    _spritePlaceBuilding.gameObject.SetActive(false);
                }
            }
            else if(_heroInfo.guild_dispatch_seq > 0)
            {
                // A guild-dispatched hero that is not in the current team gets no party back and
                // no leader mark, only a guild icon.
                if (_backPartyImg.gameObject.activeSelf == true)
                {
                    _backPartyImg.gameObject.SetActive(false);
                }

                if (_spriteTeamLeader.gameObject.activeSelf == true)
                {
                    _spriteTeamLeader.gameObject.SetActive(false);
                }

                if(_heroInfo.guild_dispatch_seq == 1 && string.IsNullOrEmpty(_strGuildSupportIcon) == false)
                {
                    _spritePlaceBuilding.spriteName = _strGuildSupportIcon;
               
                    if (_spritePlaceBuilding.gameObject.activeSelf == false)
                    {
                        _spritePlaceBuilding.gameObject.SetActive(true);
                    }
                }
                else if(_heroInfo.guild_dispatch_seq == 2 && string.IsNullOrEmpty(_strGuildMakeIcon) == false)
                {
                    _spritePlaceBuilding.spriteName = _strGuildMakeIcon;
                        
                    if (_spritePlaceBuilding.gameObject.activeSelf == false)
                    {
                        _spritePlaceBuilding.gameObject.SetActive(true);
                    }
                }    
                else if(_spritePlaceBuilding.gameObject.activeSelf)
                {
                    _spritePlaceBuilding.gameObject.SetActive(false);    
                }
            }
            else
            {
                // A hero with no party, building or guild placement shows none of the three
                // markers.
                if (_backPartyImg.gameObject.activeSelf == true)
                {
                    _backPartyImg.gameObject.SetActive(false);
                }

                if (_spriteTeamLeader.gameObject.activeSelf == true)
                {
                    _spriteTeamLeader.gameObject.SetActive(false);
                }

                if (_spritePlaceBuilding.gameObject.activeSelf == true)
                {
                    _spritePlaceBuilding.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Fills an evolution slot from a hero table id; ids of zero or less, or ids with no table row,
    /// leave the card untouched.
    /// </summary>
    public void SetEvolution(int type, int tableID)
    {
        if (0 < tableID)
        {
            HeroTableData heroData = Table<HeroTableData>.GetProperty(tableID);
            if (heroData != null)
            {
                if (this.gameObject.activeSelf == false)
                {
                    this.Show();
                }

                // The stored hero is cleared first, so a later RefreshCard does nothing for
                // material slots.
                _heroInfo = null;
                if (type == HeroCard.EVOLUTION_BASE)
                {
                    // The base slot shows the full card of the active hero and returns before
                    // SelectedCard, so its highlight is not forced on.
                    UpdateCard(HeroInven.Instance.ActiveHero);
                    return;
                }
                else if (type == HeroCard.EVOLUTION_MATERIAL_BASE)
                {
                    _charImage.spriteName = heroData.IconID;
                    _enchantSprite.gameObject.SetActive(false);
                    _levelSprite.gameObject.SetActive(false);
                    _spriteAttribute.gameObject.SetActive(false);

                    SetGradeStar(heroData.Grade);

                    _nameLabel.text = heroData.Name;
                    _spriteBackEvolution2.gameObject.SetActive(false);
                }
                else if (type == HeroCard.EVOLUTION_MATERIAL_SPECIFIC)
                {
                    _charImage.spriteName = heroData.IconID;
                    _enchantSprite.gameObject.SetActive(false);
                    _levelSprite.gameObject.SetActive(false);
                    _spriteAttribute.gameObject.SetActive(false);

                    SetGradeStar(heroData.Grade);

                    _nameLabel.text = heroData.Name;
                    _spriteBackEvolution2.gameObject.SetActive(false);     
                }
                else if (type == HeroCard.EVOLUTION_MATERIAL_COMMON)
                {
                    // The common material slot has no portrait; its name is a localized format
                    // string filled with the required grade.
                    _charImage.spriteName = string.Empty;
                    _enchantSprite.gameObject.SetActive(false);
                    _levelSprite.gameObject.SetActive(false);
                    _spriteAttribute.gameObject.SetActive(false);

                    SetGradeStar(heroData.Grade);
                    
                    _nameLabel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueEvolutionEtcHero"), heroData.Grade);
                    _spriteBackEvolution2.gameObject.SetActive(true);
                }

                // All material slots hide the master and attribute backs, unlike UpdateCard which
                // always shows the master back.
                _spriteBackMaster.gameObject.SetActive(false);
                _spriteBackAttribute.gameObject.SetActive(false);

                // Material slots are marked selected, which sets _isSelected so a later UpdateCard
                // in the evolution UI keeps the highlight.
                SelectedCard();
            }
        }
    }

    /// <summary>
    /// Does nothing, not even setting _isSelected, when no highlight sprite is assigned.
    /// </summary>
    public void SelectedCard()
    {
        if (_spriteBackEvolution != null)
        {
            _isSelected = true;
            _spriteBackEvolution.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Like SelectedCard, the flag is cleared only when the highlight sprite exists.
    /// </summary>
    public void UnSelectedCard()
    {
        if (_spriteBackEvolution != null)
        {
            _isSelected = false;
            _spriteBackEvolution.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The new sign is shown only when there is a hero, the list exists, its new-sign mode is on
    /// and the list reports this hero as new; in every other case it is hidden.
    /// </summary>
    private void CheckNewSign()
    {
        if (_spriteNewSign != null)
        {
            if (_heroInfo != null && HeroListUI_OLD.Instance != null)
            {
                if (HeroListUI_OLD.Instance.IsNewSign == true)
                {
                    if (HeroListUI_OLD.Instance.CheckNewSign(_heroInfo) == true)
                    {
                        if (_spriteNewSign.gameObject.activeSelf == false)
                        {
                            _spriteNewSign.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (_spriteNewSign.gameObject.activeSelf == true)
                        {
                            _spriteNewSign.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (_spriteNewSign.gameObject.activeSelf == true)
                    {
                        _spriteNewSign.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (_spriteNewSign.gameObject.activeSelf == true)
                {
                    _spriteNewSign.gameObject.SetActive(false);
                }
            }
        } 
    }
}
