/*
 * Defines the row columns shared by PopStoreAOSTableData and PopStoreIOSTableData, which each add
 * one string ID attribute. Most columns are plain XML attributes. The thirty LevelN,
 * LevelN_RewardItem_ID and LevelN_RewardItem_Count properties hold no state of their own: each
 * reads and writes one field of an EventPopupLevelOption in _EventPopupLevelOption. Code that
 * walks the levels can therefore loop over that ten-slot array instead of naming each property.
 * During deserialization XmlSerializer calls the setters, which fill the preallocated slots in
 * place.
 */
using System.Xml.Serialization;

//@ 이벤트 팝업상점 테이블 엑셀에서 Export하여 데이터를 저장할 때 쓰는 구조체
public class PopStoreBaseTableData : BaseProperty
{
    /// <summary>
    /// XmlSerializer parses integer attributes with culture-independent rules; an attribute missing
    /// from a row leaves its field at 0.
    /// </summary>
    [XmlAttribute("Item_ID")]
    public int Item_ID;
    [XmlAttribute("Item_Count")]
    public int Item_Count;
    /// <summary>
    /// Set1 to Set5 are five separate ID and count pairs held in plain fields, with no array behind
    /// them, unlike the level columns below.
    /// </summary>
    [XmlAttribute("Set1_ID")]
    public int Set1_ID;
    [XmlAttribute("Set1_Count")]
    public int Set1_Count;
    [XmlAttribute("Set2_ID")]
    public int Set2_ID;
    [XmlAttribute("Set2_Count")]
    public int Set2_Count;
    [XmlAttribute("Set3_ID")]
    public int Set3_ID;
    [XmlAttribute("Set3_Count")]
    public int Set3_Count;
    [XmlAttribute("Set4_ID")]
    public int Set4_ID;
    [XmlAttribute("Set4_Count")]
    public int Set4_Count;
    [XmlAttribute("Set5_ID")]
    public int Set5_ID;
    [XmlAttribute("Set5_Count")]
    public int Set5_Count;
    [XmlAttribute("Sell_Item_ID")]
    public int Sell_Item_ID;
    [XmlAttribute("Sell_Item_Count")]
    public int Sell_Item_Count;
    /// <summary>
    /// Stored as float, so fractional values in the data load. XmlSerializer parses them with '.'
    /// as the decimal point regardless of device locale.
    /// </summary>
    [XmlAttribute("Cost")]
    public float Cost;

    /// <summary>
    /// Level1 and its two reward properties map to slot index 0. In general LevelN maps to index N
    /// - 1, so Level10 lands in slot 9.
    /// </summary>
    [XmlAttribute("Level1")]
    public int Level1
    {
        get
        {
            // The getter reads straight from the slot, so changes made through
            // _EventPopupLevelOption show up here, and changes made here show up there.
            return _EventPopupLevelOption[0].level;
        }
        set
        {
            _EventPopupLevelOption[0].level = value;
        }
    }

    /// <summary>
    /// Writes the reward item ID of slot 0, the same object that Level1 fills.
    /// </summary>
    [XmlAttribute("Level1_RewardItem_ID")]
    public int Level1_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[0].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[0].level_rewardItem_ID = value;
        }
    }

    /// <summary>
    /// Slot 0's reward count. Together the three Level1 properties fully describe one
    /// EventPopupLevelOption.
    /// </summary>
    [XmlAttribute("Level1_RewardItem_Count")]
    public int Level1_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[0].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[0].level_rewardItem_Count = value;
        }
    }

    /// <summary>
    /// Second slot, index 1. The pattern of three properties per slot repeats through Level10.
    /// </summary>
    [XmlAttribute("Level2")]
    public int Level2
    {
        get
        {
            return _EventPopupLevelOption[1].level;
        }
        set
        {
            _EventPopupLevelOption[1].level = value;
        }
    }

    [XmlAttribute("Level2_RewardItem_ID")]
    public int Level2_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[1].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[1].level_rewardItem_ID = value;
        }
    }

    [XmlAttribute("Level2_RewardItem_Count")]
    public int Level2_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[1].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[1].level_rewardItem_Count = value;
        }
    }

    /// <summary>
    /// Third slot, index 2.
    /// </summary>
    [XmlAttribute("Level3")]
    public int Level3
    {
        get
        {
            return _EventPopupLevelOption[2].level;
        }
        set
        {
            _EventPopupLevelOption[2].level = value;
        }
    }

    [XmlAttribute("Level3_RewardItem_ID")]
    public int Level3_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[2].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[2].level_rewardItem_ID = value;
        }
    }

    [XmlAttribute("Level3_RewardItem_Count")]
    public int Level3_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[2].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[2].level_rewardItem_Count = value;
        }
    }

    /// <summary>
    /// Fourth slot, index 3.
    /// </summary>
    [XmlAttribute("Level4")]
    public int Level4
    {
        get
        {
            return _EventPopupLevelOption[3].level;
        }
        set
        {
            _EventPopupLevelOption[3].level = value;
        }
    }

    [XmlAttribute("Level4_RewardItem_ID")]
    public int Level4_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[3].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[3].level_rewardItem_ID = value;
        }
    }

    [XmlAttribute("Level4_RewardItem_Count")]
    public int Level4_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[3].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[3].level_rewardItem_Count = value;
        }
    }

    /// <summary>
    /// Fifth slot, index 4.
    /// </summary>
    [XmlAttribute("Level5")]
    public int Level5
    {
        get
        {
            return _EventPopupLevelOption[4].level;
        }
        set
        {
            _EventPopupLevelOption[4].level = value;
        }
    }

    [XmlAttribute("Level5_RewardItem_ID")]
    public int Level5_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[4].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[4].level_rewardItem_ID = value;
        }
    }

    [XmlAttribute("Level5_RewardItem_Count")]
    public int Level5_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[4].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[4].level_rewardItem_Count = value;
        }
    }

    /// <summary>
    /// Sixth slot, index 5.
    /// </summary>
    [XmlAttribute("Level6")]
    public int Level6
    {
        get
        {
            return _EventPopupLevelOption[5].level;
        }
        set
        {
            _EventPopupLevelOption[5].level = value;
        }
    }

    [XmlAttribute("Level6_RewardItem_ID")]
    public int Level6_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[5].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[5].level_rewardItem_ID = value;
        }
    }

    [XmlAttribute("Level6_RewardItem_Count")]
    public int Level6_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[5].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[5].level_rewardItem_Count = value;
        }
    }

    /// <summary>
    /// Seventh slot, index 6.
    /// </summary>
    [XmlAttribute("Level7")]
    public int Level7
    {
        get
        {
            return _EventPopupLevelOption[6].level;
        }
        set
        {
            _EventPopupLevelOption[6].level = value;
        }
    }

    [XmlAttribute("Level7_RewardItem_ID")]
    public int Level7_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[6].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[6].level_rewardItem_ID = value;
        }
    }

    [XmlAttribute("Level7_RewardItem_Count")]
    public int Level7_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[6].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[6].level_rewardItem_Count = value;
        }
    }

    /// <summary>
    /// Eighth slot, index 7.
    /// </summary>
    [XmlAttribute("Level8")]
    public int Level8
    {
        get
        {
            return _EventPopupLevelOption[7].level;
        }
        set
        {
            _EventPopupLevelOption[7].level = value;
        }
    }

    [XmlAttribute("Level8_RewardItem_ID")]
    public int Level8_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[7].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[7].level_rewardItem_ID = value;
        }
    }

    [XmlAttribute("Level8_RewardItem_Count")]
    public int Level8_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[7].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[7].level_rewardItem_Count = value;
        }
    }

    /// <summary>
    /// Ninth slot, index 8. The last slot, index 9, is reached through Level10.
    /// </summary>
    [XmlAttribute("Level9")]
    public int Level9
    {
        get
        {
            return _EventPopupLevelOption[8].level;
        }
        set
        {
            _EventPopupLevelOption[8].level = value;
        }
    }

    [XmlAttribute("Level9_RewardItem_ID")]
    public int Level9_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[8].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[8].level_rewardItem_ID = value;
        }
    }

    [XmlAttribute("Level9_RewardItem_Count")]
    public int Level9_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[8].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[8].level_rewardItem_Count = value;
        }
    }

    //@ Level 10- >  _EventPopupLevelOption[9].level 로 하지 않은 이유는 기존이 Level0이여서.
    [XmlAttribute("Level10")]
    public int Level10
    {
        get
        {
            return _EventPopupLevelOption[9].level;
        }
        set
        {
            _EventPopupLevelOption[9].level = value;
        }
    }

    /// <summary>
    /// Bound to the attribute name Level0_RewardItem_ID, not Level10_RewardItem_ID, so data rows
    /// must use that name for slot 9's reward ID to load.
    /// </summary>
    [XmlAttribute("Level0_RewardItem_ID")]
    public int Level10_RewardItem_ID
    {
        get
        {
            return _EventPopupLevelOption[9].level_rewardItem_ID;
        }
        set
        {
            _EventPopupLevelOption[9].level_rewardItem_ID = value;
        }
    }

    /// <summary>
    /// Uses the Level10 attribute name, unlike the reward ID just above, and writes slot 9's count.
    /// </summary>
    [XmlAttribute("Level10_RewardItem_Count")]
    public int Level10_RewardItem_Count
    {
        get
        {
            return _EventPopupLevelOption[9].level_rewardItem_Count;
        }
        set
        {
            _EventPopupLevelOption[9].level_rewardItem_Count = value;
        }
    }

    /// <summary>
    /// The remaining columns are plain fields with no link to the level slots.
    /// </summary>
    [XmlAttribute("User_Type")]
    public int User_Type;
    [XmlAttribute("Open_Type")]
    public int Open_Type;
    [XmlAttribute("Open_Value")]
    public int Open_Value;
    [XmlAttribute("Pop_Position")]
    public int Pop_Position;
    [XmlAttribute("Pop_Position_No")]
    public int Pop_Position_No;
    /// <summary>
    /// Declared long rather than int, so values beyond int's range in the data load without
    /// overflow; the same holds for the other ResetTime fields.
    /// </summary>
    [XmlAttribute("Open_PopReset_Time")]
    public long Open_PopReset_Time;
    [XmlAttribute("Group_ID")]
    public int Group_ID;
    /// <summary>
    /// Group_ID, Group_NextId, Group_DownID and Group_ResetID are raw integers; this type does not
    /// resolve them to other rows.
    /// </summary>
    [XmlAttribute("Group_NextId")]
    public int Group_NextId;
    [XmlAttribute("Group_DownID")]
    public int Group_DownID;
    [XmlAttribute("Group_Down_ResetTime")]
    public long Group_Down_ResetTime;
    [XmlAttribute("Group_ResetID")]
    public int Group_ResetID;
    [XmlAttribute("Buy_Type")]
    public int Buy_Type;
    [XmlAttribute("Buy_Count")]
    public int Buy_Count;
    [XmlAttribute("Buy_ResetTime")]
    public long Buy_ResetTime;
    [XmlAttribute("Reset_Type")]
    public int Reset_Type;
    [XmlAttribute("Reward_Type")]
    public int Reward_Type;
    [XmlAttribute("Reward_LimitCount")]
    public int Reward_LimitCount;
    [XmlAttribute("Reward_ResetTime")]
    public long Reward_ResetTime;
    /// <summary>
    /// Kept as the raw attribute string, and null when the attribute is absent.
    /// </summary>
    [XmlAttribute("ImageUrl")]
    public string ImageUrl;

    [XmlAttribute("Store_ID")]
    public int Store_ID;
    [XmlAttribute("Pop_Type")]
    public int Pop_Type;
    [XmlAttribute("Cost_Type")]
    public int Cost_Type;
    [XmlAttribute("Pop_Compulsion")]
    public int Pop_Compulsion;






    /// <summary>
    /// The field initializer runs in the constructor and fills the array with ten objects.
    /// XmlSerializer's calls to the LevelN setters therefore find a slot already in place rather
    /// than null. XmlIgnore keeps the array itself out of the XML, and each row gets its own ten
    /// objects.
    /// </summary>
    [XmlIgnore]
    public EventPopupLevelOption[] _EventPopupLevelOption =
    {
        new EventPopupLevelOption(), new EventPopupLevelOption(), new EventPopupLevelOption(),
        new EventPopupLevelOption(), new EventPopupLevelOption(), new EventPopupLevelOption(),
        new EventPopupLevelOption(), new EventPopupLevelOption(), new EventPopupLevelOption(),
        new EventPopupLevelOption()
    };

}

/// <summary>
/// Holds one slot's level, reward item ID and reward count; the fields stay 0 until the matching
/// attributes are read.
/// </summary>
public class EventPopupLevelOption
{
    public int level;
    public int level_rewardItem_ID;
    public int level_rewardItem_Count;
}
