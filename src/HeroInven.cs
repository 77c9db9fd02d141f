using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CustomExtensions;

public class HeroInven : MonoBehaviour
{
    public delegate void AfterRecvPacket(object value);
    public enum GuildDispatchEnum
    {
        kNone = 0,
        kSupport,
        kMake,
        kMax
    }
    public enum PlacementEnum
    {
        kNone = 0,
        kAttribute,
        kMine,
        kLeather,
        kElixir,
        kSmith,
        kCastle,
        kMax
    }
    public const int MaxPartyHeroCount = 3;			// 한팀에 있을 수 있는 최대 영웅 수
    private const int MAX_PLACE_HERO = 3;			// 건물에 배치할 수 있는 최대 영웅의 수
    private const string KEY_HERO = "_HeroTabUpdateTime";

    public static HeroInven Instance = null;
    AfterRecvPacket _afterRecvPacket = null;
    object _afterRecvData = null;

    Dictionary<int, HeroInfo> _infoLists = new Dictionary<int, HeroInfo>();
    CHeroInvenData _heroInven = new CHeroInvenData();

    int _activeHeroUID = 0;
    bool _update = false;
    bool _needToUpdatePlaceHeros = true;

    /// <summary>
    /// 건물 Uid를 키로 (6종 + 성당)
    /// int[0] = 타운에 배치된 1번 째 영웅
    /// int[1] = 타운에 배치된 2번 째 영웅
    /// 성당은 영웅 3명까지 배치 가능 하기 때문에 int[2] = 타운에 배치된 3번 째 영웅 UID를 추가
    /// </summary>
    private int[,] _placementHeros;
    Dictionary<int, PlacementEnum> _placementDic = new Dictionary<int, PlacementEnum>();

    private bool _isUpdateTimeNewSign = false;
    private long _newSignUpdateTime = 0;
    public Dictionary<int, HeroInfo> InfoLists
    {
        get { return _infoLists; }
        set { _infoLists = value; }
    }

    #region Public Function
    public HeroInfo ActiveHero
    {
        get
        {
            if(0 < _activeHeroUID)
                return GetHeroInfo(_activeHeroUID);
            else
                return null;
        }
        set
        {
            if(value != null &&
               0 < value.uid )
                _activeHeroUID = value.uid;
        }
    }

    public SkillInfoTableData GetLeaderSkill()
    {
        HeroInfo tempHero = GetLeaderHero();

        if (tempHero != null)
        {
            return Table<SkillInfoTableData>.GetProperty(tempHero.tableData.LeaderSkillID);
        }
        return null;
    }

    public HeroInfo GetLeaderHero()
    {
        HeroInfo tempHero = null;

        if (_heroInven != null)
        {
            if (_heroInven.leader_uid > 0)
                tempHero = GetHeroInfo(_heroInven.leader_uid);
            else if (_heroInven.selectPartyNumber >= 0 && _heroInven.selectPartyNumber < _heroInven.party.GetLength(0))
                tempHero = GetHeroInfo(_heroInven.party[_heroInven.selectPartyNumber][0]);
        }

        return tempHero;
    }

    public HeroInfo GetHeroInfo(int heroUID)
    {
        HeroInfo result = null;

        if (InfoLists.TryGetValue(heroUID, out result))
            return result;
        else
            return result;
    }

    /// <summary>
    /// 영웅 보유 여부 판단.
    /// </summary>
    /// <param name="heroTableID"></param>
    /// <returns></returns>
    public bool ContainsHero(int heroTableID)
    {
        if (_heroInven == null)
            return false;

        for (int i = 0; i < _heroInven.hero.Length; ++i)
        {
            if (_heroInven.hero[i].hero_table_id == heroTableID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 갱신 패킷을 가져왔는지 판단
    /// </summary>
    public bool IsUpdate
    {
        get { return _update; }
    }

    public CHeroInvenData HeroInvenData
    {
        get { return _heroInven; }
    }
    #endregion

    #region Mono
    void Awake()
    {
        if (Instance != null)
        {
            GameObject.Destroy(this.gameObject);
            return; 
        }
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        StartAddPacket();
    }
    #endregion

    #region HeroInven (Data Update)
    public void Send_C2S_Hero_Inven()
    {
        OnUpdate();

        if (!PacketManager.Instance._packetEvent.ContainsKey(PacketType.Hero_Inven))
            PacketManager.Instance.AddPacket(PacketType.Hero_Inven, Recv_S2C_Hero_Inven);

        if (ClientSocket.Instance != null)
        {
            CPacket packet = new CPacket();

            C2S_HeroInven send = new C2S_HeroInven();
            //길드정보 유무
            if (UserInfo.Instance != null &&
                 UserInfo.Instance.UserInfoData != null &&
                 !string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
            {
                send.guild_id = UserInfo.Instance.UserInfoData.guild_id;
            }
            packet.AddBsonPacket(send, PacketType.Hero_Inven);

            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    public void Recv_S2C_Hero_Inven(CPacket packet)
    {
        if (InfoLists != null && 0 < InfoLists.Count)
            InfoLists.Clear();

        S2C_HeroInven result = packet.GetBsonPacket<S2C_HeroInven>();
        _heroInven.hero = result.hero;
        _heroInven.hero_inven_count = result.hero_inven_count;
        _heroInven.party = result.party;
        _heroInven.plunder_party = result.plunder_party;
        _heroInven.selectPartyNumber = result.selectPartyNumber;
        _heroInven.hero_master_ids = result.hero_master_ids;
        _heroInven.mix_status_cnt = result.mix_status_cnt;
        _heroInven.teamBattle_party = result.teamBattle_party;
        _heroInven.leader_uid = result.leader_uid;   // 리더 스킬 리더 영웅.

        UpdateInfoLists();

        UpdatePartyInfo();

        UpdatePlacementHeros();

        if(LoginMain.Instance)
        {
            LoginMain.Instance.OnRecvLoginInfo(LoginMain.LoginRecvInfoType.kHeroInven);
        }

        if (CostumeListUI.Instance != null && CostumeListUI.Instance.gameObject.activeInHierarchy)
        {
            CostumeListUI.Instance.CheckHero();
        }

        //영웅 리스트가 켜져 있을 때 패킷을 받으면 리스트 항목을 업데이트해줌.
        if(HeroManageUI.Instance != null && HeroManageUI.Instance.gameObject.activeSelf)
        { 
            HeroManageUI.Instance.UpdateHeroList();
        }

        _update = true;
    }

    private void UpdatePartyInfo()
    {
        for (int i = 0; i < _heroInven.hero.Length; i++)
            _heroInven.hero[i].PartyClear();

        for (int i = 0; i < _heroInven.party.Length; i++)
        {
            for (int j = 0; j < _heroInven.party[i].Length; j++)
            {
                if (_heroInven.party[i][j] == 0)
                    continue;

                if (!InfoLists.ContainsKey(_heroInven.party[i][j]))
                    continue;

                HeroInfo hero = InfoLists[_heroInven.party[i][j]];
                if (hero != null)
                    hero.PartySet(i + 1, j + 1);
            }
        }
    }

    private void UpdateInfoLists()
    {
        if (_heroInven != null)
        {
            if (0 < HeroCount())
            {
                int Count = HeroCount();
                HeroInfo _hero;

                for (int i = 0; i < Count; i++)
                {
                    _hero = _heroInven.hero[i];


                    if (!_infoLists.ContainsKey(_hero.uid))
                        _infoLists.Add(_hero.uid, _hero);
                }
            }
        }
    }

    public void OnUpdate()
    {
        _update = false;
    }
    #endregion

    #region Contents Method
    public bool GetHeroInfo(int uid, out HeroInfo hero)
    {
        if (0 < uid && _infoLists.ContainsKey(uid))
        {
            hero = _infoLists[uid];
            return true;
        }
        else
        {
            hero = null;
        }
        return false;
    }

    public int InvenMaxCount()
    {
        return _heroInven.hero_inven_count;
    }

    public int HeroCount()
    {
        return _heroInven.hero.Length;
    }

    public bool IsMasterHero(int uid)
    {
        if (uid == 0)
            return false;

        if (_heroInven != null && _heroInven.hero_master_ids.Length > 0)
        {
            for (int i = 0; i < _heroInven.hero_master_ids.Length; i++)
            {
                if (_heroInven.hero_master_ids[i] == GetHeroInfo(uid).hero_table_id)
                    return true;
            }

            return false;
        }
        else
            return false;
    }

    public bool IsMasterHeroToTid(int tid)
    {
        if (tid == 0)
            return false;

        if (_heroInven != null && _heroInven.hero_master_ids.Length > 0)
        {
            for (int i = 0; i < _heroInven.hero_master_ids.Length; i++)
            {
                if (_heroInven.hero_master_ids[i] == tid)
                    return true;
            }

            return false;
        }
        else
            return false;
    }

    /// <summary>
    /// 영웅 도감에 추가할 영웅 테이블 아이디 set
    /// </summary>
    /// <param name="tableIds"></param>
    public void SetMasterHero(int[] tableIds)
    {
        if (_heroInven.hero_master_ids != null && tableIds != null)
        {
            _heroInven.hero_master_ids = null;
            _heroInven.hero_master_ids = tableIds;
        }
    }
    #endregion

    #region Placement Hero
    private void UpdatePlacementHeros()
    {
        if (_needToUpdatePlaceHeros &&
            TownInfo.Instance != null &&
            TownInfo.Instance.TownInfoData != null && 
            TownInfo.Instance.TownInfoData.town_objects != null &&
            0 < TownInfo.Instance.TownInfoData.town_objects.Length)
        {
            if (_placementDic.Count == 0)
                UpdatePlacement();

            _placementHeros = null;
            _placementHeros = new int[(int)PlacementEnum.kMax - 1, MAX_PLACE_HERO];

            int placeIdx = 0; // 인트형 배열 인덱스
            int heroUID = 0;
            //영웅 상태정보 저장 및 현황 표시
            foreach (KeyValuePair<int, HeroInfo> info in _infoLists)
            {
                placeIdx = info.Value.town_object_seq;
                heroUID = info.Value.uid;
                
                if(0 < placeIdx &&
                    0 < heroUID &&
                    _placementDic.ContainsKey(placeIdx) )
                {
                    placeIdx = (int)_placementDic[placeIdx] - 1;

                    // 성당은 3명까지 배치 가능
                    if (placeIdx == (int)PlacementEnum.kCastle - 1)
                    {
                        if(_placementHeros[placeIdx,0] == 0)
                        {
                            _placementHeros[placeIdx,0] = heroUID;
                        }
                        else if(_placementHeros[placeIdx,1] == 0)
                        {
                            _placementHeros[placeIdx,1] = heroUID;
                        }
                        else if(_placementHeros[placeIdx,2] == 0)
                        {
                            _placementHeros[placeIdx,2] = heroUID;
                        }
#if UNITY_EDITOR
                        else
                        {
                            Debug.Log("HeroInven.cs :: 성당에 4명 이상 배치된 영웅이 있다.");
                        }
#endif
                    }
                    else
                    {
                        if(_placementHeros[placeIdx,0] == 0)
                        {
                            _placementHeros[placeIdx,0] = heroUID;
                        }
                        else if(_placementHeros[placeIdx,1] == 0)
                        {
                            _placementHeros[placeIdx,1] = heroUID;
                        }
#if UNITY_EDITOR
                        else
                        {
                            Debug.Log("HeroInven.cs :: 건물에 3명 이상 배치된 영웅이 있다.");
                        }
#endif
                        _placementHeros[placeIdx,2] = 0;
                    }
                }
            }

            _needToUpdatePlaceHeros = false;
        }
    }

    private void UpdatePlacement()
    {
        if(TownInfo.Instance != null &&
        _placementDic != null )
        {
            int id = 0;
            _placementDic.Clear();

            // 대장간
            id = TownInfo.Instance.GetTownObjectUidFromType(TownObjectTypeEnum.kForge);
            _placementDic.Add(id, PlacementEnum.kSmith);

			//가죽상점
            id = TownInfo.Instance.GetTownObjectUidFromType(TownObjectTypeEnum.kSkin);
            _placementDic.Add(id, PlacementEnum.kLeather);

			//석탄광산
            id = TownInfo.Instance.GetTownObjectUidFromType(TownObjectTypeEnum.kMine);
            _placementDic.Add(id, PlacementEnum.kMine);

			//지혜의 나무
            id = TownInfo.Instance.GetTownObjectUidFromType(TownObjectTypeEnum.kTree);
            _placementDic.Add(id, PlacementEnum.kAttribute);

			//마법 탑
            id = TownInfo.Instance.GetTownObjectUidFromType(TownObjectTypeEnum.kMagic);
            _placementDic.Add(id, PlacementEnum.kElixir);

			//성당
            id = TownInfo.Instance.GetTownObjectUidFromType(TownObjectTypeEnum.kCastle);
            _placementDic.Add(id, PlacementEnum.kCastle);
        }
    }
    
    public int[] GetPlaceHerosFromTownObjectType(TownObjectTypeEnum objType)
    {
        PlacementEnum placeType = PlacementEnum.kNone;
        int[] herosUid       = null;
        switch(objType)
        {
            case TownObjectTypeEnum.kForge:     placeType = PlacementEnum.kSmith;       break;
            case TownObjectTypeEnum.kSkin:      placeType = PlacementEnum.kLeather;     break;
            case TownObjectTypeEnum.kMine:      placeType = PlacementEnum.kMine;        break;
            case TownObjectTypeEnum.kTree:      placeType = PlacementEnum.kAttribute;   break;
            case TownObjectTypeEnum.kMagic:     placeType = PlacementEnum.kElixir;      break;
            case TownObjectTypeEnum.kCastle:    placeType = PlacementEnum.kCastle;      break;
            default: break;
        }
        if(placeType != HeroInven.PlacementEnum.kNone)
        {
            herosUid = GetPlaceHerosFromType(placeType);
        }
        return herosUid;
    }

    /// <summary>
    /// 배치 타입에 해당하는 건물 Uid
    /// </summary>
    public int GetBuildingUidFromType(PlacementEnum placeType)
    {
        if(placeType != PlacementEnum.kNone &&
           _placementDic.ContainsValue(placeType) )
        {
            foreach(KeyValuePair<int, PlacementEnum> kp in _placementDic)
            {
                if(kp.Value == placeType)
                    return kp.Key;
            }
        }
        return 0;
    }

    /// <summary>
    /// 건물 Uid에 해당하는 배치 타입
    /// </summary>
    /// <param name="buildingUid"></param>
    /// <returns></returns>
    public PlacementEnum GetTypeFromBuildingUid(int buildingUid)
    {
        if(_placementDic.Count <= 0)
            UpdatePlacementHeros();

        if(0 < buildingUid &&
            _placementDic.ContainsKey(buildingUid) )
        {
            return _placementDic[buildingUid];
        }
        return PlacementEnum.kNone;
    }

    public int[] GetPlaceHerosFromType(PlacementEnum placeType)
    {
        if(_placementDic.Count <= 0)
            UpdatePlacementHeros();

        int[] heros;

        if (placeType != PlacementEnum.kNone &&
            placeType != PlacementEnum.kMax)
        {
            if (placeType != PlacementEnum.kCastle)
            {
                heros    = new int[MAX_PLACE_HERO - 1];
                int idx  = (int)placeType - 1;
                heros[0] = _placementHeros[idx, 0];
                heros[1] = _placementHeros[idx, 1];
            }
            else
            {
                heros    = new int[MAX_PLACE_HERO];
                int idx  = (int)placeType - 1;
                heros[0] = _placementHeros[idx, 0];
                heros[1] = _placementHeros[idx, 1];
                heros[2] = _placementHeros[idx, 2];
            }
        }
        else
        {
            heros = new int[2];
        }
        return heros;
    }

    public void SetPlaceHero(int[][] heros)
    {
        if (heros != null && heros.Length > 0)
        {
            for (int i = 0; i < heros.Length; i++)
            {
                for (int j = 0; j < heros[i].Length; j++)
                {
                    _placementHeros[i, j] = heros[i][j];
                }
            }

            _needToUpdatePlaceHeros = true;
        }
    }
    #endregion
    
    /// <summary>
    /// 팀 편성에 사용된 영웅 테이블 아이디.
    /// </summary>
    /// <param name="hero_table_id"></param>
    /// <returns></returns>
    public bool IsTeamUseHeroTableId(int hero_table_id)
    {
        HeroInfo _heroInfo = null;

        for (int i = 0; i < _heroInven.party.Length; i++)
        {
            for (int j = 0; j < _heroInven.party[i].Length; j++)
            {
                if (_heroInven.party[i][j] > 0)
                {
                    _infoLists.TryGetValue(_heroInven.party[i][j], out _heroInfo);

                    if (_heroInfo != null && _heroInfo.hero_table_id == hero_table_id)
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 시설물에 배치된 영웅 확인.
    /// </summary>
    /// <param name="hero_table_id"></param>
    /// <returns></returns>
    public bool IsPlaceUseHeroTableId(int hero_table_id)
    {
        HeroInfo _heroInfo = null;
        
        int tmpRow = _placementHeros.GetLength(0);     //6
        int tmpCol = _placementHeros.GetLength(1);     //3
        for (int tmpI = 0; tmpI < tmpRow; tmpI++)
        {
            for (int tmpJ = 0; tmpJ < tmpCol; tmpJ++)
            {
                if (_placementHeros[tmpI, tmpJ] > 0)
                {
                    _infoLists.TryGetValue(_placementHeros[tmpI, tmpJ], out _heroInfo);
                    if (_heroInfo != null && _heroInfo.hero_table_id == hero_table_id &&
                        GetTypeFromBuildingUid(_heroInfo.town_object_seq) != PlacementEnum.kCastle)
                    {
                        return true;
                    }

                }
            }

        }
        return false;
    }

    /// <summary>
    /// 플런더에 배치된 영웅인지 확인.
    /// </summary>
    public bool IsPlunderPartyMember(int uid)
    {
        if (uid > 0 && _infoLists.ContainsKey(uid))
        {
            if (_heroInven != null && _heroInven.plunder_party != null)
            {
                for (int i = 0; i < _heroInven.plunder_party[0].Length; i++)
                {
                    if (_heroInven.plunder_party[0][i] > 0 && _heroInven.plunder_party[0][i] == uid)
                        return true;
                }

                for (int i = 0; i < _heroInven.plunder_party[1].Length; i++)
                {
                    if (_heroInven.plunder_party[1][i] > 0 && _heroInven.plunder_party[1][i] == uid)
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// pvp 팀 배틀에 배치된 영웅인지 확인.
    /// </summary>
    public bool IsPvpTeamBattleMember(int uid)
    {
        if(uid > 0 && _infoLists.ContainsKey(uid) )
        {
            if(_heroInven != null && _heroInven.teamBattle_party != null )
            {
                for(int tmp = 0; tmp < _heroInven.teamBattle_party.Length; tmp++)
                {
                    if(_heroInven.teamBattle_party[tmp] > 0 && _heroInven.teamBattle_party[tmp] == uid )
                        return true;
                }
            }
        }
        return false;
    }

    #region New Sign
    /// <summary>
    /// 영웅 미판정 획득 유무 판단
    /// </summary>
    /// <returns></returns>
    public bool CheckNewSign()
    {
        if(_heroInven != null )
        {
            if ( _isUpdateTimeNewSign ||
                1 < LoadNewSignUpdateTime() )
            {
                HeroInfo heroInfo = null;
                for ( int tmp = 0; tmp < _heroInven.hero.Length; tmp++ )
                {
                    heroInfo = _heroInven.hero[tmp];
                    if ( heroInfo != null &&
                        heroInfo.town_object_seq == 0 && // 건물에 배치돼있지 않아야 함.
                        heroInfo.IsPartyMember() == false && // 파티에 편성돼있지 않아야 함.
                        0 < heroInfo.create_time &&
                        _newSignUpdateTime < heroInfo.create_time )
                    {
                        return true;
                    }
                }
            }   
        }
        return false;
    }
    /// <summary>
    /// 영웅 미판정 갱신 시간 로드
    /// </summary>
    /// <returns> 0 == init </returns>
    private int LoadNewSignUpdateTime()
    {
        int loadState = 0; // 1 == save, 2 == load
        if(_heroInven != null && _heroInven.hero != null &&
            ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
        {
            string playerName = ClientSocket.Instance._loginResult.userID;
            long serverTime = GameUtil.GetServerTimeToSeconds();
            if(!string.IsNullOrEmpty(playerName) && 0 < serverTime )
            {
                loadState = 2;
                if(PlayerPrefs.HasKey(playerName+KEY_HERO) == false)
                {
                    _newSignUpdateTime = serverTime;
                    PlayerPrefs.SetString(playerName+KEY_HERO, serverTime.ToString() );
                    loadState = 1;
                    PlayerPrefs.Save();
                }
                else
                {
                    _newSignUpdateTime = long.Parse(PlayerPrefs.GetString(playerName+KEY_HERO) );
                }
                _isUpdateTimeNewSign = true;
            }
        }
        return loadState;
    }

    public long GetUpdateTimeNewSign()
    {
        if(_isUpdateTimeNewSign)
            return _newSignUpdateTime;

        if(0 < LoadNewSignUpdateTime() )
            return _newSignUpdateTime;
        return 0;
    }

    public void SetUpdateTimeNewSign()
    {
        if(ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
        {
            string playerName = ClientSocket.Instance._loginResult.userID;
            long serverTime = GameUtil.GetServerTimeToSeconds();
            _newSignUpdateTime = serverTime;
            PlayerPrefs.SetString(playerName+KEY_HERO, serverTime.ToString() );
            PlayerPrefs.Save();
        }
    }
    #endregion Update Time

    public void ResetHeroEquipItem(int heroUID, ItemTypeEnum itemType)
    {
        if (0 < heroUID)
        {
            if (itemType == ItemTypeEnum.kWeapon ||
                itemType == ItemTypeEnum.kArmor ||
                itemType == ItemTypeEnum.kAccessory)
            {
                HeroInfo heroInfo = null;
                if (GetHeroInfo(heroUID, out heroInfo))
                {
                    if (itemType == ItemTypeEnum.kWeapon)
                        heroInfo.weapon_id = 0;
                    else if (itemType == ItemTypeEnum.kArmor)
                        heroInfo.armor_id = 0;
                    else if (itemType == ItemTypeEnum.kAccessory)
                        heroInfo.accessory_id = 0;
                }
                heroInfo = null;
            }
        }
    }

    /// <summary>
    /// 특정 영웅의 승급 단계 변경
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="transLv"></param>
    public void SetHeroTransLevel(int uid, int transLv)
    {
        if (0 < uid &&
            0 <= transLv &&
            _infoLists != null &&
            0 < _infoLists.Count)
        {
            HeroInfo heroInfo = GetHeroInfo(uid);
            if (heroInfo != null)
            {
                heroInfo.trans_level = transLv;
            }
        }
    }

    public bool RemoveHero(int uid)
    {
        bool result = false;
        if (0 < uid && _infoLists!= null && 0 < _infoLists.Count && _infoLists.ContainsKey(uid))
        {
            _infoLists.Remove(uid);
            result = true;
        }
        return result;
    }

    public int GetPositionsToBit(int uid)
    {
        int asBit = 0;

        // 영웅 유효성 검사.
        if (uid > 0)
        {
            HeroInfo aHero = _infoLists[uid];
            if (aHero != null)
            {
                asBit = 0;

                // 원정 확인.
                int team = 0;

                team = (int)HeroEnum.Position.kTeam1.ToIndex();
                if (_heroInven.party.Length > team)
                {
                    for (int i = 0; i < _heroInven.party[team].Length; i++)
                    {
                        if (_heroInven.party[team][i] > 0 && _heroInven.party[team][i] == uid)
                            asBit += (int)System.Math.Pow(2.0f, team + 1);
                    }
                }

                // 지원 확인.
                team = (int)HeroEnum.Position.kTeam2.ToIndex();
                if (_heroInven.party.Length > team)
                {
                    for (int i = 0; i < _heroInven.party[team].Length; i++)
                    {
                        if (_heroInven.party[team][i] > 0 && _heroInven.party[team][i] == uid)
                            asBit += (int)System.Math.Pow(2.0f, team + 1);
                    }
                }

                team = (int)HeroEnum.Position.kTeam3.ToIndex();
                if (_heroInven.party.Length > team)
                {
                    for (int i = 0; i < _heroInven.party[team].Length; i++)
                    {
                        if (_heroInven.party[team][i] > 0 && _heroInven.party[team][i] == uid)
                            asBit += (int)System.Math.Pow(2.0f, team + 1);
                    }
                }

                // PVP 확인.
                team = (int)HeroEnum.Position.kPvpTeam.ToIndex();
                if (_heroInven.teamBattle_party != null && _heroInven.teamBattle_party.Length > 0 && Array.Exists(_heroInven.teamBattle_party, data => data == aHero.uid) == true )
                {
                    asBit += (int)System.Math.Pow(2.0f, team + 1);
                }

                // 플런더 확인.
                team = (int)HeroEnum.Position.kRush.ToIndex();
                if (IsPlunderPartyMember(uid))
                {
                    asBit += (int)System.Math.Pow(2.0f, team + 1);
                }

                // 타운 확인.
                team = (int)HeroEnum.Position.kCastle.ToIndex();
                if (aHero.town_object_seq > 0)
                {
                    asBit += (int)System.Math.Pow(2.0f, team + 1);
                }
            }
        }


        return asBit;
    }

    #region Send/Recv
    /// <summary>
    /// 수신 대기 패킷 초기화 함수
    /// </summary>
    void StartAddPacket()
    {
        PacketManager.Instance.AddPacket(PacketType.Hero_Team, Recv_S2C_Hero_Team);			                // 편성/교체 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Enchant, Recv_S2C_Hero_Enchant);		                // 강화 요청 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Mix, Recv_S2C_Hero_Mix);			                    // 합성 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Mix_Continue, Recv_S2C_Hero_Mix_Continue);	            // 합성 연속 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Mix_Continue_Data, Recv_S2C_Hero_Mix_Continue_Data);    // 합성 연속 데이터 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Mix_Confirm, Recv_S2C_Hero_Mix_Confirm);   	        // 합성 결과 확인 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Evolution, Recv_S2C_Hero_Evolution);			        // 영웅 진화 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Sell_Series, Recv_S2C_Hero_Sell_Series);   	        // 영웅 판매 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_RandomLv, Recv_S2C_Hero_RandomLv);   	            // 영웅 랜덤레벨업 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Inven_Extend, Recv_S2C_Hero_Inven_Extend);	            // 인벤토리 보유량 증가 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Skill_Change, Recv_S2C_Hero_Skill_Change);			    // 리더스킬 순서 변경 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Hero_Skill_Order_List, Recv_S2C_Hero_Skill_Order_List);	    // 리더스킬 순서 정보요청 응답 처리
        PacketManager.Instance.AddPacket(PacketType.Town_Object_Team, Recv_S2C_Hero_Plunder_Team);               // 플런더 파티 편성
        PacketManager.Instance.AddPacket(PacketType.Hero_Place, Recv_S2C_Hero_Place);                            // 건물 배치 조정 기능
        PacketManager.Instance.AddPacket(PacketType.Pvp_Team_team, Recv_S2C_TeamBattleMemberChange);             // pvp 팀 배틀 영웅 편성.
        PacketManager.Instance.AddPacket(PacketType.Hero_Leader, Recv_S2C_Hero_Leader);                          // 리더 스킬 리더 설정.
    }
    #endregion
    

    #region Team Members
    public bool isWaitTeamMember = false;

    /// <summary>
    /// 팀 영웅 변경.
    /// * 해당 팀에 비활성화 된 영웅이 있는 경우 자동으로 걸러줌.
    /// </summary>
    /// <param name="afterDel"></param>
    /// <param name="teamPosition"></param>
    public void ChangeTeam(AfterRecvPacket afterDel, HeroEnum.Position teamPosition)
    {
        if (afterDel != null)
        {
            if (teamPosition == HeroEnum.Position.kTeam1 || teamPosition == HeroEnum.Position.kTeam2 || teamPosition == HeroEnum.Position.kTeam3)
            {
                _afterRecvPacket = afterDel;
                Send_C2S_Hero_Team_MemberChange(teamPosition, null);
            }
        }
    }

    public void ChangeTeamMember(AfterRecvPacket afterDel, HeroEnum.Position teamPosition, int[] teamMembers)
    {
        if (afterDel != null && teamMembers != null && teamMembers.Length == MaxPartyHeroCount)
        {
            if (teamPosition == HeroEnum.Position.kTeam1 || teamPosition == HeroEnum.Position.kTeam2 || teamPosition == HeroEnum.Position.kTeam3)
            {
                _afterRecvPacket = afterDel;
                Send_C2S_Hero_Team_MemberChange(teamPosition, teamMembers);
            }
        }
    }

    /// <summary>
    /// 팀 편성에서 영웅 해제.
    /// </summary>
    /// <param name="afterDel"></param>
    /// <param name="teamPosition"></param>
    /// <param name="memberUid"></param>
    public void DisplaceTeamMember(AfterRecvPacket afterDel, HeroEnum.Position teamPosition, int memberUid)
    {
        //팀전체에서 해당영웅 제거
        if (afterDel != null && teamPosition != HeroEnum.Position.kUnknown && CheckDisplaceTeamMember(teamPosition, memberUid) == 0)
        {
            _afterRecvPacket = afterDel;
            if (teamPosition != HeroEnum.Position.kMax)
            {
                int[] tempMember = new int[MaxPartyHeroCount];

                for (int i = 0; i < MaxPartyHeroCount; i++)
                {
                    tempMember[i] = _heroInven.party[(int)teamPosition.ToIndex()][i];

                    if (tempMember[i] == memberUid)
                        tempMember[i] = 0;
                }

                Send_C2S_Hero_Team_MemberChange(teamPosition, tempMember);
            }
            else
            {
                Dictionary<HeroEnum.Position, int[]> tempTeamMap = new Dictionary<HeroEnum.Position, int[]>();

                for (int i = 0; i < MaxPartyHeroCount; i++)
                {
                    HeroEnum.Position tempTeamPosition = (HeroEnum.Position)(i + 1);
                    int[] tempMembers = new int[3];
                    for (int j = 0; j < MaxPartyHeroCount; j++)
                    {
                        tempMembers[j] = _heroInven.party[i][j];

                        if (tempMembers[j] == memberUid)
                            tempMembers[j] = 0;
                    }

                    tempTeamMap.Add(tempTeamPosition, tempMembers);
                }

                if (tempTeamMap.Count > 0)
                    Send_C2S_Hero_Team_MemberChange(ref tempTeamMap);

                tempTeamMap.Clear();
                tempTeamMap = null;
            }
        }
    }

    /// <summary>
    /// 영웅 편조 조정 및 미배치 영웅에 따른 해제.
    /// </summary>
    /// <param name="memberUid"></param>
    public void DisPlaceTeamParty(int memberUid)
    {
        if (HeroInvenData != null && HeroInvenData.teamBattle_party != null && HeroInvenData.teamBattle_party.Length > 0)
        {
            for (int i = 0; i < HeroInvenData.teamBattle_party.Length; i++)
            {
                if (HeroInvenData.teamBattle_party[i] == memberUid)
                {
                    int[] temp = HeroInvenData.teamBattle_party;
                    temp[i] = 0;
                    Send_C2S_TeamBattleMemeberChange(temp);
                }
            }
        }
    }

    /// <summary>
    /// 영웅 편조 조정 및 미배치 영웅에 따른 해제.
    /// </summary>
    /// <param name="memberUid"></param>
    public void DisPlaceTeamRush(int memberUid)
    {
        if (HeroInvenData != null)
        {
            int[][] temp;

            // 1번 팀 검사.
            if (HeroInvenData.plunder_party[0] != null && HeroInvenData.plunder_party[0].Length > 0)
            {
                for (int i = 0; i < HeroInvenData.plunder_party[0].Length; i++)
                {
                    if (HeroInvenData.plunder_party[0][i] == memberUid)
                    {
                        temp = HeroInvenData.plunder_party;
                        temp[0][i] = 0;
                        Send_C2S_Hero_Plunder_Team_MemberChange(temp);
                        return;
                    }
                }
            }

            // 2번 팀 검사.
            if (HeroInvenData.plunder_party[1] != null && HeroInvenData.plunder_party[1].Length > 0)
            {
                for (int i = 0; i < HeroInvenData.plunder_party[1].Length; i++)
                {
                    if (HeroInvenData.plunder_party[1][i] == memberUid)
                    {
                        temp = HeroInvenData.plunder_party;
                        temp[1][i] = 0;
                        Send_C2S_Hero_Plunder_Team_MemberChange(temp);
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 플런더 방어 영웅 편성 해제 
    /// </summary>
    public void DisPlaceTeamPlunderDefence(int memberUid)
    {
        int[][] tempPlunderTeam = new int[6][];
        tempPlunderTeam[5] = Instance.GetPlaceHerosFromType(PlacementEnum.kCastle);
        tempPlunderTeam[4] = Instance.GetPlaceHerosFromType(PlacementEnum.kSmith);
        tempPlunderTeam[3] = Instance.GetPlaceHerosFromType(PlacementEnum.kElixir);
        tempPlunderTeam[2] = Instance.GetPlaceHerosFromType(PlacementEnum.kLeather);
        tempPlunderTeam[1] = Instance.GetPlaceHerosFromType(PlacementEnum.kMine);
        tempPlunderTeam[0] = Instance.GetPlaceHerosFromType(PlacementEnum.kAttribute);
        if (tempPlunderTeam != null && tempPlunderTeam.Length > 0)
        {
            for (int i = 0; i < tempPlunderTeam.Length; i++)
            {
                for (int j = 0; j < tempPlunderTeam[i].Length; j++)
                {
                    if (tempPlunderTeam[i][j] == memberUid)
                    {
                        tempPlunderTeam[i][j] = 0;
                        Send_Hero_Place(tempPlunderTeam);
                    }
                }
            }
        }
    }

    public int CheckDisplaceTeamMember(HeroEnum.Position teamPosition, int memberUid)
    {
        int canDisplaceTeamMember = (int)HeroEnum.TeamModifiedError.Error;

        if (memberUid > 0 && teamPosition != HeroEnum.Position.kUnknown)
        {
            if (_infoLists.ContainsKey(memberUid))
            {
                if (teamPosition != HeroEnum.Position.kMax)
                {
                    int[] teamMembers = _heroInven.party[(int)teamPosition.ToIndex()];
                    if (_heroInven != null && _heroInven.party != null
                        && System.Array.Exists(teamMembers, data => data == memberUid))
                    {
                        if (teamPosition == HeroEnum.Position.kTeam1) // 1팀 편성원 눌렀을 때
                        {
                            canDisplaceTeamMember = (int)HeroEnum.TeamModifiedError.None;
                        }
                        else if (teamPosition == HeroEnum.Position.kTeam2 || teamPosition == HeroEnum.Position.kTeam3)
                        {
                            if (teamMembers[0] > 0)
                            {
                                if (teamMembers[0] == memberUid)
                                {
                                    if (teamMembers[1] == 0 && teamMembers[2] == 0)
                                    {
                                        canDisplaceTeamMember = (int)HeroEnum.TeamModifiedError.None;
                                    }
                                    else
                                    {
                                        canDisplaceTeamMember = (int)HeroEnum.TeamModifiedError.CanNotLeaderDisplaceTeam;
                                    }
                                }
                                else
                                {
                                    // 팀장이 아닌 팀원 눌렀을 때는 내용에 관계 없이 다 팀 해체.
                                    canDisplaceTeamMember = (int)HeroEnum.TeamModifiedError.None;
                                }
                            }
                        }
                    }

                    teamMembers = null;
                }
                else
                {
                    bool existTeamMember = false;
                    bool containTeamMember = false;

                    for (int i = 0; i < _heroInven.party.Length; i++)
                    {
                        for (int j = 0; j < _heroInven.party[i].Length; j++)
                        {
                            if (_heroInven.party[i][j] == memberUid)
                            {
                                containTeamMember = true;
                                break;
                            }
                        }
                    }

                    if (existTeamMember)
                        canDisplaceTeamMember = (int)HeroEnum.TeamModifiedError.None;
                    else if (!containTeamMember)
                        canDisplaceTeamMember = (int)HeroEnum.TeamModifiedError.None;
                    else
                        canDisplaceTeamMember = (int)HeroEnum.TeamModifiedError.None;
                }
            }
        }

        return canDisplaceTeamMember;
    }

    public void Send_C2S_Hero_Team_MemberChange(HeroEnum.Position teamPosition, int[] teamMembers)
    {
        // 영웅 인벤 유효성 검사.
        if (HeroInvenData != null && HeroInvenData.party != null)
        {
            int[][] helper = null;
            CPacket packet = new CPacket();
            C2S_Hero_Team data = new C2S_Hero_Team();

            //팀 편성 인자가 유효한지 판단
            if (teamMembers != null && teamMembers.Length == MaxPartyHeroCount)
            {
                helper = new int[HeroInvenData.party.Length][];
                // 전체 편성 중 교체할 팀을 찾아서 팀원 교체 해준다.
                for (int i = 0; i < HeroInvenData.party.Length; ++i)
                {
                    helper[i] = new int[HeroInvenData.party[i].Length];

                    if (i == (int)teamPosition - 1)
                    {
                        System.Array.Copy(teamMembers, 0, helper[i], 0, helper[i].Length);
                    }
                    else
                    {
                        System.Array.Copy(HeroInvenData.party[i], 0, helper[i], 0, helper[i].Length);
                    }
                }
            
                // 편조명에 있는 첫 번째 영웅의 UID가 0일 경우 편조 해지
                if (teamMembers[0] > 0)
                    data.team = (int)teamPosition - 1;
                else
                    data.team = 0;
            }
            else if (HeroInvenData.party[(int)teamPosition-1][0] > 0)
            {
                data.team = (int)teamPosition - 1;
            }
            else
            {
                data.team = 0;
            }

            isWaitTeamMember = true;

            data.party = helper;
            packet.AddBsonPacket(data, PacketType.Hero_Team);

            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    private void Send_C2S_Hero_Team_MemberChange(ref Dictionary<HeroEnum.Position, int[]> teamMap)
    {
        if (HeroInvenData != null && HeroInvenData.party != null &&
            teamMap != null && teamMap.Count > 0)
        {
            int[][] tempPlunderTeam = new int[3][];
            int index = 0;

            // 0번 인덱스.
            if (teamMap.ContainsKey(HeroEnum.Position.kTeam1))
                tempPlunderTeam[index] = teamMap[HeroEnum.Position.kTeam1];
            else
            {
                tempPlunderTeam[index] = new int[3];
                System.Array.Copy(HeroInvenData.party[index], 0, tempPlunderTeam[index], 0, tempPlunderTeam[index].Length);
            }

            // 1번 인덱스.
            index = 1;
            if (teamMap.ContainsKey(HeroEnum.Position.kTeam2))
                tempPlunderTeam[index] = teamMap[HeroEnum.Position.kTeam2];
            else
            {
                tempPlunderTeam[index] = new int[3];
                System.Array.Copy(HeroInvenData.party[index], 0, tempPlunderTeam[index], 0, tempPlunderTeam[index].Length);
            }

            // 2번 인덱스.
            index = 2;
            if (teamMap.ContainsKey(HeroEnum.Position.kTeam3))
                tempPlunderTeam[index] = teamMap[HeroEnum.Position.kTeam3];
            else
            {
                tempPlunderTeam[index] = new int[3];
                System.Array.Copy(HeroInvenData.party[index], 0, tempPlunderTeam[index], 0, tempPlunderTeam[index].Length);
            }

            CPacket packet = new CPacket();
            C2S_Hero_Team data = new C2S_Hero_Team();
            data.party = tempPlunderTeam;
            data.team = HeroInvenData.selectPartyNumber;
            packet.AddBsonPacket(data, PacketType.Hero_Team);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    /// <summary>
    /// 편성 변경 결과 응답
    /// </summary>
    /// <param name="packet"></param>
    private void Recv_S2C_Hero_Team(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Team result = packet.GetBsonPacket<S2C_Hero_Team>();

            if (result != null)
            {
                HeroInvenData.selectPartyNumber = result.team;

                if (result.party != null)
                {
                    HeroInvenData.party = null;
                    HeroInvenData.party = result.party;
                }

                if (_afterRecvPacket != null)
                {
                    _afterRecvPacket(result);
                }
                else
                {
                    FormationManageUI.Instance.RefreshHeroList();
                    FormationManageUI.Instance.RefreshAdvToggle();
                }
            }

            isWaitTeamMember = false;
        }

        _afterRecvPacket = null;
    }
    #endregion Team Members

    #region Plunder Team
    /// <summary>
    /// 약탈 팀 변경.
    /// </summary>
    /// <param name="afterDel"></param>
    /// <param name="teamMembers"></param>
    public void ChangePlunderTeamMember(AfterRecvPacket afterDel, int[][] teamMembers)
    {
        _afterRecvPacket = afterDel;
        Send_C2S_Hero_Plunder_Team_MemberChange(teamMembers);
    }

    int[][] partyCopy = null;
    public bool isWaitPlunderTeam = false;

    public int[][] PlunderPartyCopy
    {
        get { return partyCopy; }
        set { partyCopy = value; }
    }

    // 약탈 팀 변경 패킷 전송 메소드
    public void Send_C2S_Hero_Plunder_Team_MemberChange(int[][] teamMembers)
    {
        // 영웅 인벤 유효성 검사.
        if (HeroInvenData != null && HeroInvenData.plunder_party != null)
        {
            partyCopy = null;

            CPacket packet = new CPacket();
            C2S_Hero_Town_Object_Team data = new C2S_Hero_Town_Object_Team();

            // 인벤을 수정하고자 하는 팀과 팀원을 정보에 넣는다.
            if (teamMembers != null)
            {
                partyCopy = new int[HeroInvenData.plunder_party.Length][];

                for (int i = 0; i < HeroInvenData.plunder_party.Length; ++i)
                {
                    partyCopy[i] = new int[HeroInvenData.plunder_party[i].Length];
                    System.Array.Copy(teamMembers[i], 0, partyCopy[i], 0, partyCopy[i].Length);
                }
            }

            isWaitPlunderTeam = true;

            data.party = partyCopy;
            packet.AddBsonPacket(data, PacketType.Town_Object_Team);

            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    /// <summary>
    /// 약탈 팀 변경 응답 패킷 받는 메소드
    /// </summary>
    /// <param name="packet"></param>
    private void Recv_S2C_Hero_Plunder_Team(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Town_Object_Team result = packet.GetBsonPacket<S2C_Hero_Town_Object_Team>();

            if (result.result == 0)
            {
                if (result.party != null)
                {
                    HeroInvenData.plunder_party = null;
                    HeroInvenData.plunder_party = result.party;
                }

                if (_afterRecvPacket != null)
                {
                    _afterRecvPacket(result);
                }
                else
                {
                    FormationManageUI.Instance.RefreshHeroList();
                    FormationManageUI.Instance.RefreshPlunderToggle();
                }
            }
            else if (result.result == 1)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode12"));
            }
            else if (result.result == 2)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode11"));
            }
            isWaitPlunderTeam = false;
        }
        _afterRecvPacket = null;
    }
    #endregion Plunder Team

    #region Defence Team
    /// <summary>
    /// 플런더 방어 영웅 중 하나 바꾸는 매소드
    /// </summary> 
    /// <param name="afterDel"></param>
    /// <param name="teamMembers"></param>
    /// <param name="PlaceIdx"></param>
    public void ChangeDefenceTeamMember(AfterRecvPacket afterDel, PlacementEnum PlaceIdx, int[] teamMembers)
    {

        int[][] tempPlunderTeam = new int[6][];

        if (afterDel != null)
        {
            _afterRecvPacket = afterDel;
            tempPlunderTeam[5] = Instance.GetPlaceHerosFromType(PlacementEnum.kCastle);
            tempPlunderTeam[4] = Instance.GetPlaceHerosFromType(PlacementEnum.kSmith);
            tempPlunderTeam[3] = Instance.GetPlaceHerosFromType(PlacementEnum.kElixir);
            tempPlunderTeam[2] = Instance.GetPlaceHerosFromType(PlacementEnum.kLeather);
            tempPlunderTeam[1] = Instance.GetPlaceHerosFromType(PlacementEnum.kMine);
            tempPlunderTeam[0] = Instance.GetPlaceHerosFromType(PlacementEnum.kAttribute);
            tempPlunderTeam[((int)PlaceIdx -1) ] = teamMembers;                    // 인자로 받은 상점별 코드를 통해 tempPlunderTeam의 해당 인덱스에 인자로 받은 영웅 유아이디 배열을 넣어준다.
            Send_Hero_Place(tempPlunderTeam);
        }
    }
    #endregion Defence Team
    #region TeampBattle Team
    private int[] _tempPvPTeamMember = null;
    public bool isWaitTeamBattleMember = false;

    public void ChangeTeamBattleMember(AfterRecvPacket afterDel, int[] teamMembers)
    {
        if(afterDel != null)
        {
            _afterRecvPacket = afterDel;
            Send_C2S_TeamBattleMemeberChange(teamMembers);
        }
    }

    public void Send_C2S_TeamBattleMemeberChange(int[] teamMembers)
    {
        isWaitTeamBattleMember = true;

        CPacket packet = new CPacket();
        C2S_Pvp_Team_Member_Change data = new C2S_Pvp_Team_Member_Change();
        data.teamMember = teamMembers;
        packet.AddBsonPacket(data, PacketType.Pvp_Team_team);
        ClientSocket.Instance.SendPacketWaitRequest(packet);

        _tempPvPTeamMember = teamMembers;
    }
    /// <summary>
    /// pvp 팀배틀 편성 응답
    /// </summary>
    /// <param name="packet"></param>
    public void Recv_S2C_TeamBattleMemberChange(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Pvp_Team_Member_Change result = packet.GetBsonPacket<S2C_Pvp_Team_Member_Change>();
            if (result.result == 0)
            {
                HeroInven.Instance.HeroInvenData.teamBattle_party = _tempPvPTeamMember;
                _tempPvPTeamMember = null;

                if (_afterRecvPacket != null)
                {
                    _afterRecvPacket(result);
                }
                else
                {
                    FormationManageUI.Instance.RefreshHeroList();
                    FormationManageUI.Instance.RefreshPvpTeamBattleToggle();
                }
            }
            else if (result.result == 1)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                FormationManageUI.Instance.HideFormationClickTeams();
            }
            else if (result.result == 2)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode13"));
                FormationManageUI.Instance.HideFormationClickTeams();
            }
            else if (result.result == 3)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode14"));
                FormationManageUI.Instance.HideFormationClickTeams();
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox(string.Format("Server Err : Code{0}", result.result));
                FormationManageUI.Instance.HideFormationClickTeams();
            }
            isWaitTeamBattleMember = false;
        }
        _afterRecvPacket = null;
    }


    #endregion

    #region Hero Enchant
    public void HeroEnchant(AfterRecvPacket afterDel, int baseHero, int[] materialHero)
    {
        if (afterDel != null && baseHero > 0 && materialHero != null && materialHero.Length > 0)
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Enchant(baseHero, materialHero);
        }
    }

    private void Send_C2S_Hero_Enchant(int baseHero, int[] materialHeros)
    {
        CPacket packet = new CPacket();

        C2S_Hero_Enchant data = new C2S_Hero_Enchant();
        data.base_uid = baseHero;
        data.material_uids = materialHeros;

        packet.AddBsonPacket(data, PacketType.Hero_Enchant);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// 영웅 강화재료에 영웅이 들어갔을때 결과 받는 곳.
    /// </summary>
    /// <param name="packet"></param>
    public void Recv_S2C_Hero_Enchant(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Enchant result = packet.GetBsonPacket<S2C_Hero_Enchant>();
            if (result != null)
            {
                // 백그라운드 정보 업데이트
                if (result.result == 0 && result.base_uid > 0)
                {
                    HeroInfo heroInfo = GetHeroInfo(result.base_uid);
                    if (heroInfo != null && result.skill_enchant_list != null &&
                        result.remove_material_uids != null && result.remove_material_uids.Length > 0)
                    {
                        #region 변경사항 적용.
                        heroInfo.enchant = result.enchant;          // 강화 레벨
                        heroInfo.enchant_exp = result.enchant_exp;  // 강화 경험치

                        //삭제 예정 영웅 제거
                        for (int i = 0; i < result.remove_material_uids.Length; ++i)
                        {
                            InfoLists.Remove(result.remove_material_uids[i]);
                        }

                        Dictionary<int, int> skillEnchantList = new Dictionary<int, int>();
                        bool isSkip = false;
                        foreach (KeyValuePair<int, int> kv in result.skill_enchant_list)
                        {
                            isSkip = false;
                            if (skillEnchantList != null && skillEnchantList.Count > 0)
                            {
                                SkillInfoTableData tmpData1 = Table<SkillInfoTableData>.GetProperty(kv.Key);
                                foreach (KeyValuePair<int, int> kv2 in skillEnchantList)
                                {
                                    SkillInfoTableData tmpData2 = Table<SkillInfoTableData>.GetProperty(kv2.Key);
                                    if (tmpData1 != null && tmpData2 != null && tmpData1.SkillGroup.Equals(tmpData2.SkillGroup) && tmpData1.SkillLevel > tmpData2.SkillLevel)
                                    {
                                        skillEnchantList.Remove(kv2.Key);
                                        skillEnchantList.Add(kv.Key, kv.Value);
                                        isSkip = true;
                                        break;
                                    }
                                }
                                if (isSkip)
                                    continue;
                            }
                            skillEnchantList.Add(kv.Key, kv.Value);
                        }
                        heroInfo.skill_enchant_list = skillEnchantList;
                        #endregion
                    }
                }
                _afterRecvPacket(result);
            }
        }
        _afterRecvPacket = null;
    }
    #endregion Hero Enchant

    #region Hero Mix
    public void HeroMix(AfterRecvPacket afterDel, int baseHero, int materialHero, bool isTutorial)
    {
        if (afterDel != null && baseHero > 0 && materialHero > 0)
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Mix(baseHero, materialHero, isTutorial);
        }
    }

    private void Send_C2S_Hero_Mix(int baseHero, int materialHero, bool isTutorial)
    {
        CPacket packet = new CPacket();
        C2S_Hero_Mix data = new C2S_Hero_Mix();
        data.uidBase = baseHero;
        data.uidMaterial = materialHero;
        data.isTutorial = isTutorial;

        packet.AddBsonPacket(data, PacketType.Hero_Mix);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
        _afterRecvData = data;
    }

    public void Recv_S2C_Hero_Mix(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Mix result = packet.GetBsonPacket<S2C_Hero_Mix>();
            if (result != null)
            {
                // 백그라운드 정보 업데이트
                if (result.result == 0)
                {
                    if (result.hero != null &&
                       result.hero.uid > 0 &&
                       result.hero.tableData != null &&
                       _afterRecvData != null)
                    {
                        C2S_Hero_Mix data = (C2S_Hero_Mix)_afterRecvData;
                        if (0 < data.uidBase &&
                            0 < data.uidMaterial)
                        {
                            //기존 영웅 제거
                            if (InfoLists.Remove(data.uidBase))
                            {
                                //장착 장비 해제
								EquipInven.Instance.RemoveAllHeroEquip(data.uidBase);
                            }

                            if (InfoLists.Remove(data.uidMaterial))
                            {
                                //장착 장비 해제
                                EquipInven.Instance.RemoveAllHeroEquip(data.uidMaterial);
                            }

                            //신규 영웅 추가
                            InfoLists.Add(result.hero.uid, result.hero);

                            //힘, 체력, 민첩 합산 갱신 요청
                            if (UserInfo.Instance)
                            {
                                UserInfo.Instance.SendUserInfo();
                            }
                        }
                        else
                            result.result = 101;
                    }
                    else
                        result.result = 99;
                }
                StopCoroutine("HeroAttributeUpdate");
                StartCoroutine("HeroAttributeUpdate");
                _afterRecvPacket(result);
            }
        }
        _afterRecvData = null;
        _afterRecvPacket = null;
    }

    public void HeroMixOk(int confirmHero)
    {
        if (confirmHero > 0)
            Send_C2S_Hero_Mix_Ok(confirmHero);
    }

    private void Send_C2S_Hero_Mix_Ok(int confirmHero)
    {
        CPacket packet = new CPacket();

        C2S_Hero_Mix_Ok data = new C2S_Hero_Mix_Ok();
        data.uid = confirmHero;

        packet.AddBsonPacket(data, PacketType.Hero_Mix_Ok);
        ClientSocket.Instance.SendPacket(packet);
    }

    public void HeroMixContinue(AfterRecvPacket afterDel, int remixHero)
    {
        if (afterDel != null && remixHero > 0)
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Mix_Continue(remixHero);
        }
    }

    private void Send_C2S_Hero_Mix_Continue(int remixHero)
    {
        CPacket packet = new CPacket();

        C2S_Hero_Mix_Continue data = new C2S_Hero_Mix_Continue();
        data.uid_first = remixHero;

        packet.AddBsonPacket(data, PacketType.Hero_Mix_Continue);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
        _afterRecvData = data;
    }

    public void Recv_S2C_Hero_Mix_Continue(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Mix_Continue result = packet.GetBsonPacket<S2C_Hero_Mix_Continue>();
            if (result != null)
            {
                if (result.result == 0)
                {
                    // 결과 영웅 정보 확인
                    if (result.hero != null &&
                        _afterRecvData != null)
                    {
                        C2S_Hero_Mix_Continue data = (C2S_Hero_Mix_Continue)_afterRecvData;
                        if (0 < data.uid_first)
                        {
                            result.firstHero = GetHeroInfo(data.uid_first);
                            if (result.firstHero != null)
                            {
                                InfoLists.Remove(data.uid_first);
                            }
                        }

                        //힘, 체력, 민첩 합산 갱신 요청
                        if (UserInfo.Instance)
                        {
                            UserInfo.Instance.SendUserInfo();
                        }
                    }
                }
                else if (999 <= result.result)
                {
                    MessageBoxUI.Instance.PushMessageBox(
                        string.Format(
                        InGameMessageTable.GetPropertyFromLanguage("StoveError"),
                        result.result
                        )
                        );
                }
                _afterRecvPacket(result);
            }
        }
        _afterRecvData = null;
        _afterRecvPacket = null;
    }

    public void HeroMixContinueData(AfterRecvPacket afterDel)
    {
        if (afterDel != null)
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Mix_Continue_Data();
        }
    }

    private void Send_C2S_Hero_Mix_Continue_Data()
    {
        CPacket packet = new CPacket();

        C2S_Hero_Mix_Continue_Data data = new C2S_Hero_Mix_Continue_Data();

        packet.AddBsonPacket(data, PacketType.Hero_Mix_Continue_Data);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Hero_Mix_Continue_Data(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Mix_Continue_Data result = packet.GetBsonPacket<S2C_Hero_Mix_Continue_Data>();
            if (result != null)
            {
                _afterRecvPacket(result);
            }
        }
        _afterRecvData = null;
        _afterRecvPacket = null;
    }

    public void HeroMixConfirm(AfterRecvPacket afterDel, int[] confirmHero, int[] removeHero)
    {
        if (afterDel != null)
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Mix_Confirm(confirmHero, removeHero);
        }
    }

    private void Send_C2S_Hero_Mix_Confirm(int[] confirmHero, int[] removeHero)
    {
        CPacket packet = new CPacket();

        C2S_Hero_Mix_Confirm data = new C2S_Hero_Mix_Confirm();
        data.uid_confirm = confirmHero[0];
        data.uid_remove = removeHero[0];

        packet.AddBsonPacket(data, PacketType.Hero_Mix_Confirm);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
        _afterRecvData = confirmHero;
    }

    public void Recv_S2C_Hero_Mix_Confirm(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Mix_Confirm result = packet.GetBsonPacket<S2C_Hero_Mix_Confirm>();
            if (result != null)
            {
                // 백그라운드 정보 업데이트
                if (result.result == 0)
                {
                    int[] data = (int[])_afterRecvData;

                    HeroInfo heroInfo = new HeroInfo();
                    heroInfo.uid = data[0];
                    heroInfo.hero_table_id = data[1];
                    heroInfo.level = 1;
                    heroInfo.isLock = false;
                    heroInfo.skill_enchant_list = result.skill_enchant_list;

                    InfoLists.Add(heroInfo.uid, heroInfo);
                }
                StopCoroutine("HeroAttributeUpdate");
                StartCoroutine("HeroAttributeUpdate");
                _afterRecvPacket(result);
            }
        }
        _afterRecvData = null;
        _afterRecvPacket = null;
    }

    IEnumerator HeroAttributeUpdate()
    {
        UserInfo.Instance.SendUserInfo();

        while (!UserInfo.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }

        Instance.Send_C2S_Hero_Inven();

        while (!Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }

        HeroManageUI.Instance.UpdateHeroList();
        HeroManageUI.Instance.UpdateHeroEquip();
        HeroManageUI.Instance.RefreshHeroDisplay();
    }
    #endregion Hero Mix

    #region  HeroInven Extend
    public void HeroInvenExtend(AfterRecvPacket afterDel, int buyInvenId)
    {
        if (afterDel != null && buyInvenId > 0)
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Inven_Extend(buyInvenId);
        }
    }

    private void Send_C2S_Hero_Inven_Extend(int buyInvenId)
    {
        CPacket packet = new CPacket();

        C2S_Hero_Inven_Extend data = new C2S_Hero_Inven_Extend();
        data.inven_id = buyInvenId;
        packet.AddBsonPacket(data, PacketType.Hero_Inven_Extend);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
        _afterRecvData = data;
    }

    private void Recv_S2C_Hero_Inven_Extend(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Inven_Extend result = packet.GetBsonPacket<S2C_Hero_Inven_Extend>();
            if (result != null && result.result == 0)
            {
                // 인벤 증가 수량만큼 증가.
                C2S_Hero_Inven_Extend recvData = (C2S_Hero_Inven_Extend)_afterRecvData;
                if (recvData != null)
                {
                    HeroItemInvenTableData tableData = Table<HeroItemInvenTableData>.GetProperty(recvData.inven_id);
                    if (tableData != null)
                    {
                        ItemTableData costData = Table<ItemTableData>.GetProperty(tableData.CostItemID);
                        if (costData != null)
                        {
                            UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount += tableData.Add_Inven;
                            UserInfo.Instance.UserInfoData.accountInfo.HeroInvenBuyCount = tableData.ID;

                            //결제 자원 체크
                            if (costData.ItemType == ItemTypeEnum.kJewel)
                            {
                                UserInfo.Instance.UserInfoData.gem -= tableData.CostItemCount;
                                TopInfoUI.Instance.UpdateGemLabel();
                            }
                            else if (costData.ItemType == ItemTypeEnum.kGold)
                            {
                                UserInfo.Instance.UserInfoData.gold -= tableData.CostItemCount;
                                TopInfoUI.Instance.UpdateGoldLabel();
                            }

#if UNITY_EDITOR
                            Debug.Log("Recv_S2C_Hero_Inven_Extend Result Success :: " + UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount);
#endif
                        }
#if UNITY_EDITOR
                        else
                        {
                            Debug.LogError("HeroItemInvenTableData :: " + tableData.CostItemID + " 정보가 없습니다.");
                        }
#endif
                    }
#if UNITY_EDITOR
                    else
                    {
                        Debug.LogError("HeroItemInvenTableData :: " + recvData.inven_id + " 정보가 없습니다.");
                    }
#endif
                }
            }
            _afterRecvPacket(result);
        }
        _afterRecvData = null;
        _afterRecvPacket = null;
    }
    #endregion HeroInven Extend

    #region  Hero Evolution
    public void HeroEvolution(AfterRecvPacket afterDel, int[] evolutionUids, ItemTypeEnum itemType, int price)
    {
        if (afterDel != null  && evolutionUids != null && 
            evolutionUids.Length > 0 && price > 0 )
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Evolution(evolutionUids, itemType, price);
        }
    }

    private void Send_C2S_Hero_Evolution(int[] evolutionUids, ItemTypeEnum itemType, int price)
    {
        if (evolutionUids != null && evolutionUids.Length > 0)
        {
            CPacket packet = new CPacket();
            C2S_Hero_Evolution data = new C2S_Hero_Evolution();

            data.evolution_uids = evolutionUids;

            packet.AddBsonPacket(data, PacketType.Hero_Evolution);
            ClientSocket.Instance.SendPacketWaitRequest(packet);

            data.priceType = itemType;
            data.price = price;

            _afterRecvData = data;
        }
    }

    private void Recv_S2C_Hero_Evolution(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Evolution result = packet.GetBsonPacket<S2C_Hero_Evolution>();
            if (result != null && result.result == 0)
            {
                if( 0 < result.uid &&
                    0 < result.table_id )
                {
                    C2S_Hero_Evolution tempData = (C2S_Hero_Evolution)_afterRecvData;
                    if( tempData != null )
                    {
                        if(UserInfo.Instance && 
                            UserInfo.Instance.UserInfoData != null &&
                            UserInfo.Instance.UserInfoData.accountInfo != null )
                        {
                            //변화된 재정 상태 처리
                            if( tempData.priceType == ItemTypeEnum.kGold )
                            {
                                UserInfo.Instance.UserInfoData.gold -= tempData.price;
                            }

                            //재화 스테이터스 정보 갱신 강제
                            if(TopInfoUI.Instance)
                            {
                                TopInfoUI.Instance.UpdateGoldLabel();
                            }
                        }

                        HeroInfo tempHeroInfo = _infoLists[tempData.evolution_uids[0]];
                        result.tid_before = tempHeroInfo.hero_table_id;
                        
                        //변경 영웅 정보 생성 
                        HeroInfo newHero = new HeroInfo();
                        newHero.uid = result.uid;
                        newHero.hero_table_id = result.table_id;
                        newHero.level = 1;                       //최초 레벨 1
                        newHero.is_lock = 0;                     //new
                        newHero.skill_enchant_list = result.skill_enchant_list;   //스킬 강화 목록

                        if(tempHeroInfo.uid == newHero.uid) // 진화 대상과 결과 영웅의 UID가 같은 경우
                        {
                            _infoLists[newHero.uid] = null;
                            _infoLists[newHero.uid] = newHero;
                        }
                        else
                        {
                            _infoLists.Remove(tempHeroInfo.uid);
                            _infoLists.Add(newHero.uid, newHero);

                            //장비 장착시 장비 인벤 갱신
                            if (EquipInven.Instance && EquipInven.Instance.InfoLists != null && EquipInven.Instance.InfoLists.Count > 0)
                            {
                                //장비 Uid
                                foreach (int value in EquipInven.Instance.InfoLists.Keys)
                                {
                                    if (value > 0 && EquipInven.Instance.InfoLists[value].equip_hero_uid > 0 &&
											EquipInven.Instance.InfoLists[value].equip_hero_uid == tempHeroInfo.uid)
                                    {
										EquipInven.Instance.InfoLists[value].equip_hero_uid = newHero.uid;
                                    }
                                }
                            }
                        }

                        //진화에 있어 소비되는 영웅 정보 처리.
                        for ( int count = 1; count < tempData.evolution_uids.Length; ++count)
                        {
                            if (_infoLists.ContainsKey(tempData.evolution_uids[count]))
                            {
								_infoLists.Remove( tempData.evolution_uids[count] );
                            }
                        }
                        tempHeroInfo = null;
                        newHero = null;
                    }
                    tempData = null;
                }
                else
                {
                    result.result = 101;
                }
            }
            _afterRecvPacket(result);
        }
        _afterRecvData = null;
        _afterRecvPacket = null;
    }
    #endregion Hero Evolution

    #region Hero Sell
    public void HeroSellSeries(AfterRecvPacket afterDel, int[] sellHeroUids, int price)
    {
        if (afterDel != null && sellHeroUids != null && sellHeroUids.Length > 0)
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Sell_Series(ref sellHeroUids, price);
        }
    }

    private void Send_C2S_Hero_Sell_Series(ref int[] sellHeroUids, int price)
    {
        CPacket packet = new CPacket();
        C2S_Hero_Sell_Series data = new C2S_Hero_Sell_Series();
        data.hero_uids = sellHeroUids;
        data.sell_price = price;
        
        packet.AddBsonPacket(data, PacketType.Hero_Sell_Series);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
        _afterRecvData = data;
    }

    private void Recv_S2C_Hero_Sell_Series(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Sell_Series result = packet.GetBsonPacket<S2C_Hero_Sell_Series>();
            if (result != null)
            {
                if (result.result == 0)
                {
                    C2S_Hero_Sell_Series tempData = (C2S_Hero_Sell_Series)_afterRecvData;
                    if (tempData != null)
                    {
                        for (int count = 0; count < tempData.hero_uids.Length; ++count)
                        {
                            if (_infoLists.ContainsKey(tempData.hero_uids[count]))
                            {
								_infoLists.Remove(tempData.hero_uids[count]);
                            }
                        }
                        if( UserInfo.Instance && TopInfoUI.Instance && UserInfo.Instance.UserInfoData != null )
                        {
							UserInfo.Instance.SendUserInfo();
                        }
                    }
#if UNITY_EDITOR
                    else
                    {
                        Debug.LogError("Recv_S2C_Hero_Sell_Series 받은 물품정보가 없다..");
                    }
#endif
                }else if(result.result == 7)
                {

                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Sell_Hero_Err_7"));
                    return;
                }
            }
            _afterRecvPacket(result);
        }

        _afterRecvData = null;
        _afterRecvPacket = null;
    }
#endregion Hero Sell

#region RandomLv
    public void HeroRandomLevel(AfterRecvPacket afterDel, int uid, int gemPrice)
    {
        if (afterDel != null && uid > 0)
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_RandomLv(uid, gemPrice);
        }
    }

    private void Send_C2S_Hero_RandomLv(int uid, int gemPrice)
    {
        CPacket packet = new CPacket();
        C2S_Hero_RandomLv data = new C2S_Hero_RandomLv();
        data.uid = uid;

        packet.AddBsonPacket(data, PacketType.Hero_RandomLv);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
        data.gemPrice = gemPrice;
        _afterRecvData = data;
    }

    private void Recv_S2C_Hero_RandomLv(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_RandomLv result = packet.GetBsonPacket<S2C_Hero_RandomLv>();
            if (result != null)
            {
                if (result.result == 0)
                {
                    C2S_Hero_RandomLv tempData = (C2S_Hero_RandomLv)_afterRecvData;
                    if (tempData != null)
                    {
                        if (tempData.uid == result.uid)
                        {
                            HeroInfo hero;
                            GetHeroInfo(result.uid, out hero);

                            if (hero != null)
                            {
                                if (UserInfo.Instance && TopInfoUI.Instance && UserInfo.Instance.UserInfoData != null)
                                {
                                    UserInfo.Instance.UserInfoData.gem -= tempData.gemPrice;
                                    TopInfoUI.Instance.UpdateGemLabel();
                                }
                                result.BeforeData = new S2C_Hero_RandomLv.BeforeHeroData();
                                result.BeforeData.grade = hero.tableData.Grade;
                                result.BeforeData.level = hero.level;
                                result.BeforeData.exp = hero.exp;
                                
                                // 장착 장비 수치를 제외한 값으로 이전 수치를 기록한다.
                                hero.ClearEquipItemInfos();
                                
                                result.BeforeData.Attack    = hero.Attack;
                                result.BeforeData.Defense   = hero.Defense;
                                result.BeforeData.HP        = hero.HP;  
                                
                                hero.level = result.level;
                                hero.exp = result.exp;

                                hero = null;
                            }
                            else
                            {
                                result.result = 101;
                            }
                        }
                        else
                        {
                            result.result = 101;
                        }
                    }
                }else if ( 999 <= result.result )
                {
                    MessageBoxUI.Instance.PushMessageBox(
                            string.Format(
                            InGameMessageTable.GetPropertyFromLanguage("StoveError"),
                            result.result
                            )
                            );
                }
            }
            _afterRecvPacket(result);
        }

        _afterRecvData = null;
        _afterRecvPacket = null;
    }
    #endregion RandomLv

    private PlacementEnum _requestPlaceType = PlacementEnum.kNone;
    private int[][] _currentPlaceHerosCopy = null;
    public bool isWaitPlunderDefence = false;

    /// <summary>
    /// 건물에 배치할 영웅 변경
    /// </summary>
    /// <param name="heroUids"></param>
    public void Send_Hero_Place(int[][] heroUids)
    {
        _currentPlaceHerosCopy = heroUids;  // 서버에 보낸 플런더 방어 팀 정보를 보존.
        isWaitPlunderDefence = true;        // 인벤 클릭 시 행동을 다르게 하기 위한 bool 값.

        CPacket packet = new CPacket();
        C2S_Hero_Place data = new C2S_Hero_Place();
        data.hero_uids = heroUids;
        packet.AddBsonPacket(data, PacketType.Hero_Place);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// 플런더 방어 팀 변경 응답 해결.
    /// </summary>
    /// <param name="packet"></param>
    public void Recv_S2C_Hero_Place(CPacket packet)
    {

        S2C_Hero_Place result = packet.GetBsonPacket<S2C_Hero_Place>();

        if (result != null)
        {
            //UI에 배치된 영웅 변경 갱신 요청.
            if (result.result == 0)
            {
                //방어 영웅 보존.
                HeroInven.Instance.SetPlaceHero(_currentPlaceHerosCopy);
                
                //정보갱신 요청.
                Send_C2S_Hero_Inven();
                
                StopCoroutine("CoWaitHeroInvenPacket");
                StartCoroutine("CoWaitHeroInvenPacket", result);
            }
            else if (result.result == 10)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                _afterRecvPacket = null;
            }
            else if (result.result == 99)
            {
                MessageBoxUI.Instance.PushMessageBox("Server Err Code : 99");
                _afterRecvPacket = null;
            }
            else
            {
                // 인원수 문제 대응.
                string placeStr = string.Empty;
                switch ((PlacementEnum)result.result)
                {
                    case PlacementEnum.kAttribute:
                        placeStr = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamAttribute");
                        break;
                    case PlacementEnum.kCastle:
                        placeStr = InGameMessageTable.GetPropertyFromLanguage("TownObjectKnights");
                        break;
                    case PlacementEnum.kElixir:
                        placeStr = InGameMessageTable.GetPropertyFromLanguage("PetUITeam_4MagicTab_Label");
                        break;
                    case PlacementEnum.kLeather:
                        placeStr = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamLeather");
                        break;
                    case PlacementEnum.kMine:
                        placeStr = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamMine");
                        break;
                    case PlacementEnum.kSmith:
                        placeStr = InGameMessageTable.GetPropertyFromLanguage("PetUITeam_5SmithTab_Label");
                        break;
                }
                MessageBoxUI.Instance.PushMessageBox(
                    string.Format(InGameMessageTable.GetPropertyFromLanguage("Msg_FormationManage_Err"), placeStr));
                _afterRecvPacket = null;
            }
            isWaitPlunderDefence = false;
        }
    }

    IEnumerator CoWaitHeroInvenPacket(S2C_Hero_Place result)
    {
        while (!_update)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (_afterRecvPacket != null)
        {
            _afterRecvPacket(result);
        }
        else
        {
            FormationManageUI.Instance.RefreshDefenceToggle();
            FormationManageUI.Instance.RefreshHeroList();
        }

        _afterRecvPacket = null;
    }

    #region HeroSkillChange
    public void HeroSkillChangeOrder(AfterRecvPacket afterDel, int uid, int[] skillIds)
    {
        if (afterDel != null && uid > 0 && skillIds.Length > 1)
        {
            // 스킬 하나라도 0번이면 요청 X
            for (int i = 0; i < skillIds.Length; i++)
            {
                if (skillIds[i] <= 0)
                    return;
            }

            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Skill_Change(uid, ref skillIds);
        }
    }

    private void Send_C2S_Hero_Skill_Change(int uid, ref int[] skillIds)
    {
        CPacket packet = new CPacket();
        C2S_Hero_Skill_Change data = new C2S_Hero_Skill_Change();
        data.uid = uid;
        data.skill_ids = skillIds;

        packet.AddBsonPacket(data, PacketType.Hero_Skill_Change);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
        _afterRecvData = data;
    }

    private void Recv_S2C_Hero_Skill_Change(CPacket packet)
    {
        StopCoroutine("WaitHeroSkillChangeSkillList");
        if (packet != null)
        {
            S2C_Hero_Skill_Change result = packet.GetBsonPacket<S2C_Hero_Skill_Change>();
            if (result != null)
            {
                if (result.result == 0)
                {
                    C2S_Hero_Skill_Change tempData = (C2S_Hero_Skill_Change)_afterRecvData;
                    if (tempData != null)
                    {
                        StartCoroutine("WaitHeroSkillChangeSkillList", result);
                        return;
                    }
#if UNITY_EDITOR
                    else
                    {
                        Debug.Log("Recv_S2C_Hero_Skill_Change 받은 영웅 정보가 없다..");
                    }
#endif
                    result.result = 102;
                }
                else
                {
                    result.result = 101;
                }
            }

            _afterRecvPacket(result);
        }
        _afterRecvData = null;
        _afterRecvPacket = null;
    }

    private IEnumerator    WaitHeroSkillChangeSkillList(object recvData)
    {
        //리더스킬 정보요청
        Send_C2S_Hero_Skill_Order_List();

        while (!_update)
        {
            yield return new WaitForSeconds(0.1f);
        }

        _afterRecvPacket(recvData);
        
        _afterRecvData = null;
        _afterRecvPacket = null;
    }
    #endregion HeroSkillChange

    #region HeroSkillList
    public S2C_Hero_Skill_Order_List HeroSkillList = null;

    public void Send_C2S_Hero_Skill_Order_List()
    {
        OnUpdate();

        if (ClientSocket.Instance != null)
        {
            CPacket packet = new CPacket();

            C2S_Hero_Skill_Order_List send = new C2S_Hero_Skill_Order_List();

            packet.AddBsonPacket(send, PacketType.Hero_Skill_Order_List);

            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    public void Recv_S2C_Hero_Skill_Order_List(CPacket packet)
    {
        HeroSkillList = packet.GetBsonPacket<S2C_Hero_Skill_Order_List>();

        _update = true;
    }
    #endregion HeroSkillList
    #region Leader Skill - Leader Hero
    /// <summary>
    /// 영웅 인벤토리 리더 영웅 설정.
    /// </summary>
    /// <param name="afterDel"></param>
    /// <param name="uid"></param>
    public void LeaderSet(AfterRecvPacket afterDel, int uid)
    {
        if ( afterDel != null && uid > 0 )
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Leader(uid);
        }
    }

    /// <summary>
    /// 리더 영웅 설정의 패킷 전송 메소드.
    /// </summary>
    /// <param name="uid"></param>
    private void Send_C2S_Hero_Leader(int uid)
    {
        CPacket packet = new CPacket();
        C2S_Hero_Leader send = new C2S_Hero_Leader();
        send.leader_uid = uid;

        packet.AddBsonPacket(send, PacketType.Hero_Leader);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// 패킷 받는 메소드.
    /// </summary>
    /// <param name="packet"></param>
    private void Recv_S2C_Hero_Leader( CPacket packet )
    {
        if ( packet != null )
        {
            S2C_Hero_Leader result = packet.GetBsonPacket<S2C_Hero_Leader>();
            _afterRecvPacket(result);
        }
        _afterRecvPacket = null;
    }
    #endregion
    #region AUTO TEAM

    private HeroInfo tempInfo = null;
    private HeroInfo[] _heroInfoAlign = null;

    public HeroInfo[] HeroInfoAlign
    {
        get { return _heroInfoAlign; }
        set { _heroInfoAlign = value; }
    }
    public int getHeroBattlePoint(HeroInfo heroData)
    {
        return (int)((heroData.Attack * 6.5) + heroData.HP);
    }

    public HeroInfo[] GetAutoTeamHeroData()
    {
        HeroInfo[] tempArr;
        int heroCount = Instance.HeroInvenData.hero.Length;

        for (int i = 0; i < heroCount - 1; ++i)
        {
            for (int j = i + 1; j < heroCount; ++j)
            {
                if (getHeroBattlePoint(Instance.HeroInvenData.hero[i]) < getHeroBattlePoint(Instance.HeroInvenData.hero[j]))
                {
                    tempInfo = Instance.HeroInvenData.hero[i];
                    Instance.HeroInvenData.hero[i] = Instance.HeroInvenData.hero[j];
                    Instance.HeroInvenData.hero[j] = tempInfo;
                }
            }
        }

        return tempArr = Instance.HeroInvenData.hero;
    }

    public HeroInfo[] PrcAutoTeamSet(HeroInfo[] arrData)
    {
        List<int> tempHeroTID = new List<int>();
        List<HeroInfo> tempHero = new List<HeroInfo>();

        for (int i = 0; i < arrData.Length; ++i)
        {            
            if (tempHeroTID.Contains(arrData[i].hero_table_id))
                continue;

            tempHeroTID.Add(arrData[i].hero_table_id);
            tempHero.Add(arrData[i]);
        }

        return tempHero.ToArray();
    }

    int[] teamMember;
    int[] teamBattleMember;
    int[][] teamPlunderMember;
    int[][] teamDefenceMember;

    public void SetAutoTeamMember(int teamType)
    {
        HeroInfoAlign = GetAutoTeamHeroData();
        HeroInfoAlign = PrcAutoTeamSet(HeroInfoAlign);

        switch ((TGLFORMATIONENUM)teamType)
        {
            case TGLFORMATIONENUM.kAdv:
                teamMember = FormationManageUI.Instance.GetAdvTeamMembers;
                for (int i = 0; i < teamMember.Length; ++i)
                {
                    if (HeroInfoAlign.Length > i)
                    {
                        teamMember[i] = HeroInfoAlign[i].uid;
                    }
                }
                Send_C2S_Hero_Team_MemberChange(FormationManageUI.Instance.GetAdvTeam, teamMember);
                break;
            case TGLFORMATIONENUM.kTeam:
                teamBattleMember = Instance.HeroInvenData.teamBattle_party;
                for (int i = 0; i < teamBattleMember.Length; ++i)
                {
                    teamBattleMember[i] = 0;
                }

                for (int i = 0; i < teamBattleMember.Length; ++i)
                {
                    if (HeroInfoAlign.Length > i)
                    {
                        if (i == 0)
                        {
                            teamBattleMember[3] = HeroInfoAlign[i].uid;
                        }
                        else if (i == 1)
                        {
                            teamBattleMember[4] = HeroInfoAlign[i].uid;
                        }
                        else if (i == 2)
                        {
                            teamBattleMember[5] = HeroInfoAlign[i].uid;
                        }
                    }
                }
                Send_C2S_TeamBattleMemeberChange(teamBattleMember);
                break;
            case TGLFORMATIONENUM.kPlunderAttack:
                teamPlunderMember = Instance.HeroInvenData.plunder_party;
                for (int i = 0; i < teamPlunderMember[0].Length; ++i)
                {
                    if (HeroInfoAlign.Length > i)
                    {
                        teamPlunderMember[0][i] = HeroInfoAlign[i].uid;
                    }
                }

                for (int i = 0; i < teamPlunderMember[1].Length; ++i)
                {
                    if (HeroInfoAlign.Length > i + 3)
                    {
                        teamPlunderMember[1][i] = HeroInfoAlign[i + 3].uid;
                    }
                }

                Send_C2S_Hero_Plunder_Team_MemberChange(teamPlunderMember);
                break;
            case TGLFORMATIONENUM.kPlunderDefence:
                teamDefenceMember = new int[6][];
                teamDefenceMember[5] = Instance.GetPlaceHerosFromType(PlacementEnum.kCastle);
                teamDefenceMember[4] = Instance.GetPlaceHerosFromType(PlacementEnum.kSmith);
                teamDefenceMember[3] = Instance.GetPlaceHerosFromType(PlacementEnum.kElixir);
                teamDefenceMember[2] = Instance.GetPlaceHerosFromType(PlacementEnum.kLeather);
                teamDefenceMember[1] = Instance.GetPlaceHerosFromType(PlacementEnum.kMine);
                teamDefenceMember[0] = Instance.GetPlaceHerosFromType(PlacementEnum.kAttribute);

                for (int i = 0; i < teamDefenceMember[5].Length; ++i)
                {
                    if (HeroInfoAlign.Length > i)
                    {
                        teamDefenceMember[5][i] = HeroInfoAlign[i].uid;
                    }
                }

                for (int i = 0; i < teamDefenceMember[4].Length; ++i)
                {
                    if (HeroInfoAlign.Length > i + 3)
                    {
                        teamDefenceMember[4][i] = HeroInfoAlign[i + 3].uid;
                    }
                }

                for (int i = 0; i < teamDefenceMember[3].Length; ++i)
                {
                    if (HeroInfoAlign.Length > i + 5)
                    {
                        teamDefenceMember[3][i] = HeroInfoAlign[i + 5].uid;
                    }
                }

                for (int i = 0; i < teamDefenceMember[2].Length; ++i)
                {
                    if (HeroInfoAlign.Length > i + 7)
                    {
                        teamDefenceMember[2][i] = HeroInfoAlign[i + 7].uid;
                    }
                }

                for (int i = 0; i < teamDefenceMember[1].Length; ++i)
                {
                    if (HeroInfoAlign.Length > i + 9)
                    {
                        teamDefenceMember[1][i] = HeroInfoAlign[i + 9].uid;
                    }
                }

                for (int i = 0; i < teamDefenceMember[0].Length; ++i)
                {
                    if (HeroInfoAlign.Length > i + 11)
                    {
                        teamDefenceMember[0][i] = HeroInfoAlign[i + 11].uid;
                    }
                }

                Instance.Send_Hero_Place(teamDefenceMember);
                break;
        }
    }

    public bool CheckPartyMemberEqualTid(HeroInfo baseHeroInfo, int[] tempParty)
    {
        if (baseHeroInfo != null)
        {
            HeroInfo hero;

            for (int i = 0; i < tempParty.Length; ++i)
            {
                hero = Instance.GetHeroInfo(tempParty[i]);

                if (hero != null && hero.hero_table_id == baseHeroInfo.hero_table_id)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public bool SetPlunderPartyEmptyMember(HeroEnum.PlunderAttackTeam plunderTeam, int tempSelectUid)
    {
        int[][] tempTeamMemberUids = Instance.HeroInvenData.plunder_party;
        for (int i = 0; i < tempTeamMemberUids[(int)plunderTeam].Length; ++i)
        {
            if (tempTeamMemberUids[(int)plunderTeam][i] == 0)
            {
                tempTeamMemberUids[(int)plunderTeam][i] = tempSelectUid;
                Instance.Send_C2S_Hero_Plunder_Team_MemberChange(tempTeamMemberUids);
                return true;
            }
        }

        return false;
    }

    #endregion
}
