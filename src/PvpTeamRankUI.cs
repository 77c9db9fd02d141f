using UnityEngine;

/// <summary>
/// The team battle rank panel. In rank view it lists kMaxRankSlot lines of the whole ranking or
/// of the player's group, from a start rank the server is asked for, with the player's own line;
/// in team view it shows the player's team battle party.
/// </summary>
public class PvpTeamRankUI : MonoBehaviour
{
    public static PvpTeamRankUI Instance = null;

    public enum RANKSTATE
    {
        ALL,
        GROUP,
        SERVER = GROUP, // PvpTeamUI's name for the group view
    }

    public enum ViewType
    {
        RANK,
        TEAM,
    }

    public RANKSTATE _state = RANKSTATE.ALL;
    public ViewType _viewType = ViewType.RANK;
    public int kMaxRankSlot = 10;

    public GameObject _rankListObj;
    public GameObject _teamListObj;
    public RankSlotUI[] _rankSlots;
    public RankSlotUI _myRankSlot;
    public ManageHeroCard[] _teamCards;

    void Awake()
    {
        Instance = this;
        PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Rank_All, Recv_S2C_Pvp_Team_Rank_All);
        PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Rank_Group, Recv_S2C_Pvp_Team_Rank_Group);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _rankListObj.SetActive(_viewType == ViewType.RANK);
        _teamListObj.SetActive(_viewType == ViewType.TEAM);
        if (_viewType == ViewType.RANK)
        {
            PvpTeamRankList_Send(1, kMaxRankSlot);
        }
        else
        {
            // The party's members wherever they stand: a refill puts them in slots 3 to 5.
            int[] party = System.Array.FindAll(HeroInven.Instance.HeroInvenData.teamBattle_party ?? new int[0], uid => uid > 0);
            for (int i = 0; i < _teamCards.Length; i++)
            {
                bool show = i < party.Length;
                _teamCards[i].gameObject.SetActive(show);
                if (show)
                {
                    _teamCards[i].UpdateCard(party[i]);
                }
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The player's own line: rank in the list shown (overall, or in the group) and points.
    /// </summary>
    public void SetTeamRankListMyRank(S2C_Pvp_Team_Info info)
    {
        Rank_Info mine = new Rank_Info();
        mine.rank = _state == RANKSTATE.ALL ? info.cur_season_rank : info.cur_season_group_rank;
        mine.nickname = UserInfo.Instance.UserInfoData.nickname;
        mine.point = info.cur_season_point;
        mine.level = UserInfo.Instance.UserInfoData.accountInfo.level;
        _myRankSlot.SetPvpTeamRankSlot(mine);
    }

    public void OnClickAll()
    {
        _state = RANKSTATE.ALL;
        PvpTeamRankList_Send(1, kMaxRankSlot);
    }

    public void OnClickGroup()
    {
        _state = RANKSTATE.GROUP;
        PvpTeamRankList_Send(1, kMaxRankSlot);
    }

    public void PvpTeamRankList_Send(int startRank, int count)
    {
        CPacket packet = new CPacket();
        if (_state != RANKSTATE.ALL)
        {
            packet.AddBsonPacket(new C2S_Pvp_Team_Rank_Group { start_rank = startRank, count = count }, PacketType.Pvp_Team_Rank_Group);
        }
        else
        {
            packet.AddBsonPacket(new C2S_Pvp_Team_Rank_All { start_rank = startRank, count = count }, PacketType.Pvp_Team_Rank_All);
        }
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Pvp_Team_Rank_All(CPacket packet)
    {
        SetRankList(packet.GetBsonPacket<S2C_Pvp_Team_Rank_All>().rank_list);
    }

    public void Recv_S2C_Pvp_Team_Rank_Group(CPacket packet)
    {
        SetRankList(packet.GetBsonPacket<S2C_Pvp_Team_Rank_Group>().rank_list);
    }

    private void SetRankList(Rank_Info[] list)
    {
        for (int i = 0; i < _rankSlots.Length; i++)
        {
            bool show = list != null && i < list.Length;
            _rankSlots[i].gameObject.SetActive(show);
            if (show)
            {
                _rankSlots[i].SetPvpTeamRankSlot(list[i]);
            }
        }
    }
}
