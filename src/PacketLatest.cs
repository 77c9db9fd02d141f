/*
 * Defines the data shapes exchanged with the game server; members are public fields with almost no
 * logic. Classes named C2S_ are filled in and serialized with AddBsonPacket before sending, as
 * StoveGameListener does with C2S_StoveUnRegister. Classes named S2C_ are read back from a
 * received packet with GetBsonPacket. Empty classes produce a request whose packet type alone
 * carries its meaning. AchieveInfo is the one type with behaviour: its Data property ignores null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class C2S_GameUnRegister
{
}

/// <summary>
/// Most replies report their outcome as an int result; the code values are not defined in this
/// file.
/// </summary>
public class S2C_GameUnRegister
{
    public int result;
}


public class C2S_StoveUnRegister
{
}

/// <summary>
/// StoveGameListener shows a restart message for result 0 and for 10143, and does nothing for any
/// other value.
/// </summary>
public class S2C_StoveUnRegister
{
    public int result;
}

public class C2S_CheckTeamBattleJoin
{
}

/// <summary>
/// Same shape as the arena and town checks: a result code plus limitLevel.
/// </summary>
public class S2C_CheckTeamBattleJoin
{
    public int result;
    public int limitLevel;
}

public class C2S_CheckArenaJoin
{
}

public class S2C_CheckArenaJoin
{
    public int result;
    public int limitLevel;
}

public class C2S_CheckTownBattleJoin
{
}

public class S2C_CheckTownBattleJoin
{
    public int result;
    public int limitLevel;
}

/// <summary>
/// Carries three strings; none of them are checked or formatted here.
/// </summary>
public class C2S_Coupon
{
    public string coupon;
    public string hsp_member_number;
    public string server_member_id;
}

public class S2C_Coupon
{
    public int result;
}


public class C2S_Achieve_List
{
    public long update_time;
}

/// <summary>
/// Returns an update_time alongside the infos, and each AchieveInfo carries its own update_time as
/// well.
/// </summary>
public class S2C_Achieve_List
{
    public AchieveInfo[] infos;
    public long update_time;
}

public class C2S_Achieve_List_Extend
{
    public int[] ids;
}

/// <summary>
/// Returns AchievementTableData entries, the same type that AchieveInfo.Data holds.
/// </summary>
public class S2C_Achieve_List_Extend
{
    public AchievementTableData[] datas;
}

public class AchieveInfo    // 테이블이 아님 클라에서
{
    public int id;
    public int count;
    public int status; // 0. close, 1. active, 2.complete
    public bool reward;
    public long update_time;

    /// <summary>
    /// Starts null and is filled only through Data.
    /// </summary>
    AchievementTableData _data = null;

    /// <summary>
    /// The setter ignores null, so once data is set it cannot be cleared, and assigning null to a
    /// fresh instance leaves Data null.
    /// </summary>
    public AchievementTableData Data
    {
        get
        {
            return _data;
        }
        set
        {
            if (value != null)
            {
                _data = value;
            }
        }
    }
}

public class C2S_Achieve_Reward
{
    public int id;
}

public class S2C_Achieve_Reward
{
    public int result;
}

public class S2C_Achieve_Notice
{
    public int finish_uid;
}

public class C2S_AdvCancel
{
}

/// <summary>
/// BsonDictionary appears on int, string and dictionary fields alike and is absent from others such
/// as clean_up and auth_key, so it is not tied to field type.
/// </summary>
public class C2S_AdvClear
{
    public bool is_clear;
    [BsonDictionary]
    public int getExp;
    [BsonDictionary]
    public int getGold;
    [BsonDictionary]
    public int killMonster;
    [BsonDictionary]
    public int killBoss;
    [BsonDictionary]
    public int shardDropCount;
    [BsonDictionary]
    public int tutorial_step;
    [BsonDictionary] // key IngameActionRecordKillMonster, value : killCount
    public Dictionary<int, int> killMonsterDic;
    [BsonDictionary]
    public string guild_id;
    [BsonDictionary]
    public int clear_star;
    public int clean_up;
    public int[] portion_uids;
    public string auth_key;
}

public class C2S_AdvEnd
{

}

public class C2S_AdvSecondGetItem
{
}

/// <summary>
/// portion_uids appears here and in C2S_AdvClear, and S2C_AdvCleanUp reports use_portion as an
/// int-to-int map.
/// </summary>
public class C2S_AdvStart
{
    public int advIdx;
    [BsonDictionary]
    public int[] portion_uids;
    public bool is_auto_skill;
    public string use_frined_uid;
    public int clean_up;
}

public class C2S_Adv_Star_Reward
{
    public int reward_id;
}

/// <summary>
/// Every equipment slot is a separate EquipInfo field, and skill_list is a plain int-to-int map.
/// </summary>
public class AdvFriendInfo
{
    public string uid;
    public string nickname;
    public int hero_table_id;
    public int hero_level;
    public int hero_trans_level;
    public int hero_enchant;
    public EquipInfo weaponData;
    public EquipInfo helmatData;
    public EquipInfo armorData;
    public EquipInfo shoseData;
    public EquipInfo necklaceData;
    public EquipInfo ringData;
    public Dictionary<int, int> skill_list;
    public bool is_recommand;
    public int last_use_seconds;
    [BsonDictionary]
    public GuildBuff[] guildBuff;
    public int costume_table_id;
    public int hero_attribute_id;
    public int constellation_id;
}

public class C2S_AdvFriendList
{
}

public class S2C_AdvFriendList
{
    public AdvFriendInfo[] friends;
}

public class C2S_Adv_Repeat_Info
{
    public int stage_id;
}

public class S2C_Adv_Repeat_Info
{
    public bool is_first_clear;
    public int repeat_clear_count;
    public int repeat_reward_item_index;
}

public class C2S_Adv_Repeat_Reward
{
    public int stage_id;
}

public class S2C_Adv_Repeat_Reward
{
    public int result;
}


/// <summary>
/// Marked Serializable and also reused as the value type of S2C_AdvCleanUp.adv_cleanup, which holds
/// one clear result per int key.
/// </summary>
[Serializable]
public class S2C_AdvClear
{
    [BsonDictionary]
    public int advClearResult;
    [BsonDictionary]
    public int getExp;
    [BsonDictionary]
    public int getGold;
    [BsonDictionary]
    public int clearAdvIndex;
    [BsonDictionary]
    public RewardItem[] reward_item;
    public int vip_bonus_gold;
    public int vip_bonus_exp;
    public int event_bonus_gold;        // 던전완료시 지급 받은 골드 + [이벤트 보너스 추가지급 골드]
    public bool first_clear;
    public int eventGartherItemCount;
    public int getAccountExp;
}

[Serializable]
public class RewardItem
{
    public int getItemId;
    public int getItemCount;
    public string getItemType;
}

public class C2S_Adv_UseFriend
{
    public string uid;
}

public class S2C_AdvCleanUp
{
    /// <summary>
    /// Each entry holds a full S2C_AdvClear.
    /// </summary>
    public Dictionary<int, S2C_AdvClear> adv_cleanup;
    public Dictionary<int, int> use_portion;
}

public class S2C_AdvSecondGetItem
{
    public int result;
}


/// <summary>
/// S2C_AdvStart, S2C_BossRaidStart and S2C_ChallengeStart each return an auth_key string, and
/// C2S_AdvClear, C2S_BossRaidEnd and C2S_ChallengeClear each have an auth_key field.
/// </summary>
public class S2C_AdvStart
{
    public int advStartResult;
    public int advIdx;
    public string auth_key;
}

public class S2C_Adv_Star_Reward
{
    public int result;
}

public class C2S_WorldBossRaidInfo
{
}
/// <summary>
/// All season and reward times are int fields; their unit is not fixed by this class.
/// </summary>
public class S2C_WorldBossRaidInfo
{
    public int result;
    public int joinCnt;
    public int cashJoin;
    public int bossID;
    public int rank;
    public int rank_per;
    public int my_bestDamage;
    public int weekly_joincount;
    public int daily_bestDamage;

    public int season_endTime;
    public int season_maxEndTime;
    public int season_startTime;
    public int season_maxStartTime;
    public int reward_time;
    public int reward_maxTime;
}

public class C2S_BossRaidStart
{
    public int bossID;
    public int cashjoin;
}
public class S2C_BossRaidStart
{
    public int result;
    public string auth_key;
}

/// <summary>
/// isWin is an int here, while the other clear requests use a bool is_clear.
/// </summary>
public class C2S_BossRaidEnd
{
    public int Idx;
    public int isWin;
    public string auth_key;
    public int damage;
    public int clearTime;
}

public class S2C_BossRaidEnd
{
    public int result;
    public int rank;
    public int bestDamage;
    public RewardItem[] reward_item;
}

public class C2S_ChallengeInfo
{
}

public class C2S_ChallengeStart
{
    public int challengeIdx;
    public bool reTry;
}

public class C2S_ChallengeClear
{
    public bool is_clear;
    public int challengeIdx;
    public string auth_key;
    public int clear_time;
    public int[] teamID;
}

public class C2S_ChallegeTimeStart
{
    public int challengeIdx;
}

public class S2C_ChallengeInfo
{
    public int result;
    public int myfloor;
    public BestPlayerInfo[] bestInfo;
}

public class BestPlayerInfo
{
    public int floor;
    public string nickName;
    public int bestTime;
    public int leaderId;
    public int[] teamId;
}

public class S2C_ChallengeStart
{
    public int result;
    public int challengeIdx;
    public string auth_key;
}

/// <summary>
/// Result is capitalized here, unlike the result field of the other replies.
/// </summary>
public class S2C_ChallengeClear
{
    public int Result;
    public int clear_time;
    public bool isFirst;
    public bool isBest;
}

public class C2S_Chat_Channel
{
    public string channel;
}

public class S2C_Chat_Channel
{
    /// <summary>
    /// result is typed as ChattingUI.ResultType rather than the int code the other replies use.
    /// </summary>
    public ChattingUI.ResultType result;
    public string channel;
}

public class C2S_Chat_Send
{
    public int type;
    public string sendMsg;
}

public class S2C_Chat_Recv
{
    public int type;
    public string userID;
    public string userName;
    public string recvChatMsg;
    public int tableID;
}


public class S2C_InGameNotice
{
    public int sequence;
    public int interval;                // interval이 0인 경우는 모든 방식이 브로드캐스팅(전체 공지)
    public string msg;
}


public class C2S_Chat_Notice
{ }

public class S2C_Chat_Notice
{
    public string notice;
}

public class C2S_Chat_Guild_Notice
{
    public string guild_id;
}

public class S2C_Chat_Guild_Notice
{
    public string notice;
}
