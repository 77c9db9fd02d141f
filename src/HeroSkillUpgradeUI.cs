/*
 * Implements the hero skill upgrade window and its per-skill slots. HeroSkillUpgradeUI.Show stores
 * the hero and fills one slot per skill the hero has. Each slot shows its grade, upgrade tooltips
 * and button state. The slot's button sends an upgrade request through the window. The window's
 * packet handler writes the new grade into the hero data and redraws every slot.
 */
using UnityEngine;
using System;

/// <summary>
/// One skill row. SetSkillData must run before SendSkillUpgrade, because it stores the base skill
/// ID sent to the server.
/// </summary>
public class HeroSkillUpgradeSlotUI : MonoBehaviour
{
    public UILabel _staticLabel_Upgrade1;
    public UILabel _staticLabel_Upgrade2;
    public UILabel _staticLabel_Upgrade;

    public UILabel _label_SkillName;
    public UILabel _label_SkillTooltip;
    public UISprite _sprite_SkillIcon;

    public UILabel _label_Up1Text;
    public UILabel _label_Up1NeedHeart;
    public UISprite _sprite_Up1check;

    public UILabel _label_Up2Text;
    public UILabel _label_Up2NeedHeart;
    public UISprite _sprite_Up2check;
    public UIButton _button_Upgrade;

    public UISprite _sprite_MaxGrade;
    public UILabel _staticLable_MaxGrade;
    public GameObject[] _fx_Grade;

    /// <summary>
    /// ID from the hero's SkillID list, not the grade-specific row in _data.
    /// </summary>
    int _baseSkillID;
    SkillInfoTableData _data;

    // Use this for initialization
    void Start ()
    {
        _staticLabel_Upgrade1.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade1");
        _staticLabel_Upgrade2.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade2");
        _staticLabel_Upgrade.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade");
        _staticLable_MaxGrade.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_MaxGrade");
    }

    /// <summary>
    /// data is the table row for the hero's current grade of this skill. baseSkillID identifies the
    /// skill across all grades.
    /// </summary>
    public void SetSkillData(int baseSkillID, SkillInfoTableData data)
    {
        _baseSkillID = baseSkillID;
        _data = data;

        // 스킬강화 정보 초기화.
        _sprite_SkillIcon.spriteName = _data.SkillIcon;
        _label_SkillName.text = _data.Name;
        _label_SkillTooltip.text = _data.SkillDescription;

        // 강화 상황 갱신
        _sprite_Up1check.gameObject.SetActive(_data.SkillLevel >= 1);
        _sprite_Up2check.gameObject.SetActive(_data.SkillLevel >= 2);

        // Every effect is turned off first, then at most one is turned on. Level 2 enables
        // _fx_Grade[1], and level 0 or above the array length enables none.
        for (int i = 0; i < _fx_Grade.Length; ++i)
            _fx_Grade[i].SetActive(false);

        if (data.SkillLevel > 0 && data.SkillLevel <= _fx_Grade.Length)
            _fx_Grade[_data.SkillLevel - 1].SetActive(true);

        if (data.SkillMaxLevel == data.SkillLevel)
            _staticLabel_Upgrade.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade_Max");
        else
            _staticLabel_Upgrade.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade");

        // The button is disabled exactly when the current level equals the table's max level.
        _button_Upgrade.isEnabled = !(data.SkillMaxLevel == data.SkillLevel);

        // Collects every grade row of this skill's group, in table order. Entries 1 and 2 give the
        // upgrade 1 and 2 tooltips, and shorter groups leave those labels empty.
        SkillInfoTableData[] findSkillInfo = Array.FindAll(Table<SkillInfoTableData>.DataList, val => val.SkillGroup.Equals(data.SkillGroup));
        _label_Up1Text.text = findSkillInfo.Length > 1 ? findSkillInfo[1].SkillEnchatToolTip : string.Empty;
        _label_Up2Text.text = findSkillInfo.Length > 2 ? findSkillInfo[2].SkillEnchatToolTip : string.Empty;
    }

    public void OnUpgradeButtonClick()
    {
    }

    public void SendSkillUpgrade()
    {
        HeroSkillUpgradeUI.Instance.Send_C2S_Hero_Skill_Upgrade(_baseSkillID);
    }
}

/// <summary>
/// Singleton window for upgrading one hero's skills. It is opened by Show and answered by the
/// Hero_Skill_Upgrade packet.
/// </summary>
public class HeroSkillUpgradeUI : MonoBehaviour
{
    public static HeroSkillUpgradeUI Instance;

    public GameObject _uiObj;

    public UILabel _label_NameTitle;
    public UILabel _label_Name;

    public UILabel _staticLabel_Tip1;
    public UILabel _staticLabel_Tip2;

    HeroInfo _heroInfo;

    public UILabel _label_HeartCount;
    public HeroSkillUpgradeSlotUI[] _skillSlotUI;

    /// <summary>
    /// Instance is overwritten on every Awake. The window starts inactive, so Start runs on the
    /// first Show.
    /// </summary>
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    bool _isFirstShow = true;
    // Use this for initialization
    void Start ()
    {
        _uiObj.SetActive(true);
        // The reply handler is registered in Start, so it exists only after the window has been
        // shown once.
        PacketManager.Instance.AddPacket(PacketType.Hero_Skill_Upgrade, new EventHandler(Recv_S2C_Hero_Skill_Upgrade));
    }

    void Localization()
    {
        _staticLabel_Tip1.text = InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeUI.Tip1");
        _staticLabel_Tip2.text = InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeUI.Tip2");
    }

    public void Show(HeroInfo heroInfo)
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        TopInfoUI.Instance.Show();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kSkillUpgrade);
        // Hide reverses these three steps: it hides TopInfoUI and shows HeroUIStateInfo again.
        HeroUIStateInfo.Instance.Hide();
        
        _heroInfo = heroInfo;

        gameObject.SetActive(true);
        _label_NameTitle.text = heroInfo.tableData.Title;
        _label_Name.text = heroInfo.tableData.Name;

        UpdateUI();
    }

    /// <summary>
    /// Needs _heroInfo from Show. Slots with index below SkillCount get that skill's current-grade
    /// data, and the rest are hidden, e.g. 2 skills with 3 slots hides slot 2.
    /// </summary>
    public void UpdateUI()
    {
        for (int i = 0; i < _skillSlotUI.Length; ++i)
        {
            if (i < _heroInfo.tableData.SkillCount)
            {
                SkillInfoTableData skillInfoData = _heroInfo.GetSkillDataFromGrade(_heroInfo.tableData.SkillID[i], _heroInfo.GetSkillGrade(_heroInfo.tableData.SkillID[i]));
                _skillSlotUI[i].gameObject.SetActive(true);
                _skillSlotUI[i].SetSkillData(_heroInfo.tableData.SkillID[i], skillInfoData);
            }
            else
            {
                _skillSlotUI[i].gameObject.SetActive(false);
            }
        }

        // Formats the point count with digit grouping, e.g. 12345 becomes "12,345" under an
        // English culture.
        _label_HeartCount.text = UserInfo.Instance.UserInfoData.friendship_point.ToString("#,##0");
    }

    public void Hide()
    {
        TopInfoUI.Instance.Hide();
        
        gameObject.SetActive(false);
        HeroUIStateInfo.Instance.Show();
    }

    public void OnClockButtonClick()
    {
        Hide();
    }

    /// <summary>
    /// The request carries the hero's uid and the base skill ID from the slot.
    /// SendPacketWaitRequest sends it, and the reply arrives in Recv_S2C_Hero_Skill_Upgrade.
    /// </summary>
    public void Send_C2S_Hero_Skill_Upgrade(int baseSkillID)
    {
        CPacket sendPacket = new CPacket();
        C2S_Hero_Skill_Upgrade bssonPacket = new C2S_Hero_Skill_Upgrade();
        bssonPacket.hero_uid = _heroInfo.uid;
        bssonPacket.skill_table_id = baseSkillID;
        sendPacket.AddBsonPacket<C2S_Hero_Skill_Upgrade>(bssonPacket, PacketType.Hero_Skill_Upgrade);
        ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
    }

    /// <summary>
    /// On success, the new grade is stored under the skill ID in this window's hero and in the
    /// inventory entry with the same uid. Then the slots and user info are refreshed and a success
    /// message is shown.
    /// </summary>
    void Recv_S2C_Hero_Skill_Upgrade(CPacket packet)
    {
        S2C_Hero_Skill_Upgrade bsonPacket = packet.GetBsonPacket<S2C_Hero_Skill_Upgrade>();
        switch ((HeroSkillUpgradeResult)bsonPacket.result)
        {
        case HeroSkillUpgradeResult.kSuccess:
            _heroInfo.skill_enchant_list[bsonPacket.skill_table_id] = bsonPacket.skill_grade;
            HeroInfo findHero = HeroInven.Instance.GetHeroInfo(_heroInfo.uid);
            if (findHero != null)
            {
                findHero.skill_enchant_list[bsonPacket.skill_table_id] = bsonPacket.skill_grade;
            }
            UpdateUI();
            UserInfo.Instance.SendUserInfo();
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kSuccess"));
            break;
        case HeroSkillUpgradeResult.kNotEnoughHeart:
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kNotEnoughHeart"));
            break;
        case HeroSkillUpgradeResult.kMaxGrade:
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kMaxGrade"));
            break;
        default:
            // Unlisted result codes show the raw number, e.g. 7 gives "Error. Code7".
            MessageBoxUI.Instance.PushMessageBox(string.Format("Error. Code{0}", bsonPacket.result));
            break;
        }
    }
}
