/*
 * Shows one guild member's support slot: the member's own hero, up to two dispatched heroes with a
 * count label, an icon for the building they were dispatched to, and a selection highlight. Setup
 * must run first, because it stores the member record that the properties, click handlers and
 * SetupDispatchBuilding all read. Selection is kept by GuildSupportUI by member uid; this slot
 * reports clicks to it and asks it during Setup whether to show the highlight. OnDiscardConfirm
 * builds the dispatch request from the stored heroes and hands it to GuildSupportUI to send.
 */
using UnityEngine;

public class GuildSupportSlotUI : MonoBehaviour
{
    /// <summary>
    /// Passed to each portrait's Setup to say its role here: kMain for the slot owner's hero,
    /// kDispatch for a dispatched hero.
    /// </summary>
    public enum SlotTypeEnum { kUnknown=0, kMain, kDispatch, kSupportConfirm }
    /// <summary>
    /// Member record from the server, stored by Setup; it stays null until Setup gets a non-null
    /// record with all three portraits assigned.
    /// </summary>
    S2C_Guild_Support_Info.Support_Member _slotInfo;
    public GuildSupportSlotPortraitUI _mainHero;
    public UILabel _lblDispatchHeroNum;

    public GuildSupportSlotPortraitUI _dispatchHero1;
    public GuildSupportSlotPortraitUI _dispatchHero2;

    /// <summary>
    /// Returns the stored hero array, or null when no record is stored or it has no heroes.
    /// </summary>
    public S2C_Guild_Support_Info.Dispatch_Hero[] GetDispatchHeros
    {
        get
        {
            if (_slotInfo != null)
            {
                if (_slotInfo.heroes != null)
                {
                    return _slotInfo.heroes;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Reads -1 when no record is stored.
    /// </summary>
    public int DispatchBuildingUID
    {
        get
        {
            if (_slotInfo != null)
            {
                return _slotInfo.dispatch_building;
            }

            return -1;
        }
        // Only acts for a value of zero or more, with a stored record, an icon sprite and a
        // changed value. The icon is refreshed before the value is stored. A value of 0 passes
        // this guard, but SetupDispatchBuilding hides the icon because it needs a uid above zero.
        set
        {
            if (0 <= value)
            {
                if (_slotInfo != null)
                {
                    if (null != _imgDispatchBuilding)
                    {
                        if (_slotInfo.dispatch_building != value)
                        {
                            SetupDispatchBuilding(value);

                            _slotInfo.dispatch_building = value;
                        }
                    }
                }
            }
        }
    }

    public UISprite _imgDispatchBuilding;

    public UIDragCamera _dragCamera;

    public UISprite _backgroundImg;
	// Use this for initialization
	
	void Start () {
	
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
    /// A null record, or any of the three portraits unassigned, hides the whole slot and leaves the
    /// stored record unchanged.
    /// </summary>
    public void Setup(S2C_Guild_Support_Info.Support_Member slotInfo, UIDraggableCamera cam)
    {
        if (slotInfo != null)
        {
            if (null != _mainHero && null != _dispatchHero1 && null != _dispatchHero2)
            {
                _slotInfo = slotInfo;
                Show();

                // A null camera leaves the previously set drag camera in place.
                if (cam != null)
                {
                    _dragCamera.draggableCamera = cam;
                }

                // Check Main Hero
                if (_mainHero != null && 0 < slotInfo.member_hero_tid && 0 <= slotInfo.member_hero_trans && !string.IsNullOrEmpty(slotInfo.member_name))
                {
                    S2C_Guild_Support_Info.Dispatch_Hero mainHero = new S2C_Guild_Support_Info.Dispatch_Hero();

                    mainHero.hero_tid = slotInfo.member_hero_tid;
                    mainHero.trans = slotInfo.member_hero_trans;
                    mainHero.dispatch_member_name = slotInfo.member_name;

                    _mainHero.Setup(mainHero, SlotTypeEnum.kMain);
                }

                // dispatch_cnt decides how many portraits show. For example, with a count of 1,
                // the first portrait gets heroes[0] and the second is hidden. If the count covers
                // an index but that array entry is missing or null, the portrait is neither set up
                // nor hidden.
                if (null != slotInfo.heroes)
                {
                    int idx = 0;
                    if (null != _dispatchHero1)
                    {
                        if (slotInfo.dispatch_cnt > idx)
                        {
                            if (slotInfo.heroes.Length > idx && null != slotInfo.heroes[idx])
                            {
                                _dispatchHero1.Setup(slotInfo.heroes[idx], SlotTypeEnum.kDispatch);
                            }
                        }
                        else
                        {
                            _dispatchHero1.Hide();
                        }
                    }
                    idx = 1;
                    if (null != _dispatchHero2)
                    {
                        if (slotInfo.dispatch_cnt > idx)
                        {
                            if (slotInfo.heroes.Length > idx && null != slotInfo.heroes[idx])
                            {
                                _dispatchHero2.Setup(slotInfo.heroes[idx], SlotTypeEnum.kDispatch);
                            }
                        }
                        else
                        {
                            _dispatchHero2.Hide();
                        }
                    }
                }
                else
                {
                    if (null != _dispatchHero1)
                    {
                        _dispatchHero1.Hide();
                    }
                    if (null != _dispatchHero2)
                    {
                        _dispatchHero2.Hide();
                    }
                }

                if (null != _lblDispatchHeroNum)
                {
                    // With a count of 1 this reads "(1 / 2)".
                    _lblDispatchHeroNum.text = string.Format("({0} / 2)", slotInfo.dispatch_cnt);
                }

                // Needs _slotInfo already assigned above, since SetupDispatchBuilding reads its
                // member uid and heroes.
                SetupDispatchBuilding(_slotInfo.dispatch_building);
                if (null != _sprSelect && null != GuildSupportUI.Instance)
                {
                    if (GuildSupportUI.Instance.IsSelectSlot(slotInfo.member_uid))
                    {
                        ShowSelectImg();
                    }
                    else
                    {
                        HideSelectImg();
                    }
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
    /// Maps the building uid to a placement type through HeroInven, then to a sprite name through
    /// HeroTeamUI. A uid of zero or less, or an empty sprite name, hides the icon.
    /// </summary>
    void SetupDispatchBuilding(int buildingUID)
    {
        if (0 < buildingUID)
        {

            HeroInven.PlacementEnum type = HeroInven.Instance.GetTypeFromBuildingUid(buildingUID);
            string imgStr = HeroTeamUI.Instance.GetBuidlingImgStrFromType(type);

            if (!string.IsNullOrEmpty(imgStr))
            {
                if (!_imgDispatchBuilding.gameObject.activeSelf)
                {
                    _imgDispatchBuilding.gameObject.SetActive(true);
                }
                // The button sprite and enabled state are only updated once a login result exists.
                if (null != ClientSocket.Instance && null != ClientSocket.Instance._loginResult)
                {
                    UIButton btn = _imgDispatchBuilding.GetComponent<UIButton>();
                    if (null != btn)
                    {
                        btn.normalSprite = imgStr;

                        string userID = ClientSocket.Instance._loginResult.userID;

                        // The button is clickable only when the logged-in user owns this slot and
                        // the slot holds at least one hero entry.
                        if (userID.Equals(_slotInfo.member_uid) && 
                            null != _slotInfo.heroes && 0 < _slotInfo.heroes.Length)
                        {
                            btn.isEnabled = true;
                        }
                        else
                        {
                            btn.isEnabled = false;
                        }
                    }
                }
            }
            else
            {
                if (null != _imgDispatchBuilding && _imgDispatchBuilding.gameObject.activeSelf)
                {
                    _imgDispatchBuilding.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (null != _imgDispatchBuilding && _imgDispatchBuilding.gameObject.activeSelf)
            {
                _imgDispatchBuilding.gameObject.SetActive(false);
            }
        }
    }


    public UISprite _sprSelect;
    /// <summary>
    /// The activeSelf checks avoid calling SetActive when the state would not change.
    /// </summary>
    public void ShowSelectImg()
    {
        if (null != _sprSelect)
        {
            if (!_sprSelect.gameObject.activeSelf)
            {
                _sprSelect.gameObject.SetActive(true);
            }
        }
    }

    public void HideSelectImg()
    {
        if (null != _sprSelect)
        {
            if (_sprSelect.gameObject.activeSelf)
            {
                _sprSelect.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the shared building panel. Nothing from this slot is passed to it.
    /// </summary>
    public void OnClickBuilding()
    {
        if (null != GuildSupportBuildingUI.Instance)
        {
            GuildSupportBuildingUI.Instance.Setup();
        }
    }

    /// <summary>
    /// Shows the first dispatched hero in the shared info panel, together with the remaining time
    /// kept by its portrait.
    /// </summary>
    public void OnClickDispatchHeroFirst()
    {
        // Show Hero Info
        int idx = 0;

        if (null != _slotInfo.heroes && idx < _slotInfo.heroes.Length && null != _slotInfo.heroes[idx]
            && null != GuildSupportHeroInfoUI.Instance && null != _dispatchHero1)
        {
            GuildSupportHeroInfoUI.Instance.Setup(_slotInfo.heroes[idx], _dispatchHero1.RemainTime);
        }
    }

    /// <summary>
    /// Same as the first handler, but for heroes[1] and the second portrait.
    /// </summary>
    public void OnClickDispatchHeroSecond()
    {
        // Show Hero Info
        int idx = 1;

        if (null != _slotInfo.heroes && idx < _slotInfo.heroes.Length && null != _slotInfo.heroes[idx]
            && null != GuildSupportHeroInfoUI.Instance && null != _dispatchHero2)
        {
            GuildSupportHeroInfoUI.Instance.Setup(_slotInfo.heroes[idx], _dispatchHero2.RemainTime);
        }
    }

    public string GetSlotUID()
    {
        if (null != _slotInfo)
        {
            return _slotInfo.member_uid;
        }

        // Returns an empty string when no record is stored, so callers comparing uids get no match
        // instead of a null.
        return string.Empty;
    }

    /// <summary>
    /// Reads _slotInfo without a null check, so it depends on Setup having stored a record.
    /// </summary>
    public void OnClickSlot()
    {
        if (null != GuildSupportUI.Instance)
        {
            GuildSupportUI.Instance.SelectSlot(_slotInfo.member_uid);
        }
    }

    /// <summary>
    /// Builds a two-entry request from the stored heroes. Entry 0 is filled from heroes[0] and
    /// entry 1 from heroes[1], except for the hero whose portrait equals discardHero, which is left
    /// out. The request is then sent with this member's uid.
    /// </summary>
    public void OnDiscardConfirm(GuildSupportSlotPortraitUI discardHero)
    {
        if (null != discardHero && null != _slotInfo)
        {
            C2S_Guild_Support_Dispatch.DispatchData[] datas = new C2S_Guild_Support_Dispatch.DispatchData[2];

            if (null != _dispatchHero1 && null != _slotInfo.heroes && 0 < _slotInfo.heroes.Length
                && null != _slotInfo.heroes[0] && false == _dispatchHero1.Equals(discardHero))
            {
                datas[0].target_userid = _slotInfo.heroes[0].dispatch_member_uid;
                datas[0].dispatch_hero_uid = _slotInfo.heroes[0].hero_uid;
            }
            if (null != _dispatchHero2 && null != _slotInfo.heroes && 1 < _slotInfo.heroes.Length
                && null != _slotInfo.heroes[1] && false == _dispatchHero2.Equals(discardHero))
            {
                datas[1].target_userid = _slotInfo.heroes[1].dispatch_member_uid;
                datas[1].dispatch_hero_uid = _slotInfo.heroes[1].hero_uid;
            }

            if (null != GuildSupportUI.Instance)
            {
                GuildSupportUI.Instance.Send_C2S_Guild_Support_Dispatch(datas, _slotInfo.member_uid);
            }
        }
    }
}
