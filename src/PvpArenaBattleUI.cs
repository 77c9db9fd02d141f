using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arena battle screen: the party's hero slots, the skill buttons of the hero in play, and
/// the live rank list of the players in the room, ordered by kills, where the target is chosen.
/// </summary>
public class PvpArenaBattleUI : MonoBehaviour
{
    public static PvpArenaBattleUI Instance = null;

    public PartyHeroSlot[] _partyHeroSlot;
    public SkillButton[] _skillButton;
    public SkillButton _accessorySkillButton;
    public UITable _skillButtonTable;

    public PvpArenaBattleRankSlot[] _arenaBattleRankList;
    public PvpArenaBattleRankSlot _arenaBattleRankListPlayer;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateBattleRankList();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetPartyHeroSlot(HeroCharacter hero, int heroIdx)
    {
        _partyHeroSlot[heroIdx].SetHero(hero, heroIdx);
    }

    public void SetHeroSlotActive(int heroCount)
    {
        for (int i = 0; i < _partyHeroSlot.Length; i++)
        {
            _partyHeroSlot[i].gameObject.SetActive(i < heroCount);
        }
    }

    /// <summary>
    /// Arena slots keep party order: the chosen slot is raised and its hero put in play.
    /// </summary>
    public void ChangeHeroSlot(int selectIdx)
    {
        for (int i = 0; i < _partyHeroSlot.Length; i++)
        {
            if (!_partyHeroSlot[i].gameObject.activeSelf)
            {
                continue;
            }
            if (i == selectIdx)
            {
                _partyHeroSlot[i].ScaleUp();
            }
            else
            {
                _partyHeroSlot[i].ScaleNomal();
            }
        }
        if (selectIdx != PlayerManager.Instance.CurPlayCharacterIdx)
        {
            PlayerManager.Instance.ChangeCharacter(selectIdx);
        }
    }

    /// <summary>
    /// After a restart the first hero is in play again.
    /// </summary>
    public void ResponUpdateHeroSlot()
    {
        ChangeHeroSlot(PlayerManager.Instance.CurPlayCharacterIdx);
    }

    public void OnSkill1()
    {
        PlayerManager.Instance.UseSkill(1);
    }

    public void OnSkill2()
    {
        PlayerManager.Instance.UseSkill(2);
    }

    public void OnSkill3()
    {
        PlayerManager.Instance.UseSkill(3);
    }

    public void OnSkill4()
    {
        PlayerManager.Instance.UseSkill(4);
    }

    public void OnAccessorySkillClick()
    {
        PlayerManager.Instance.UseSkillAccessorySkill();
    }

    public void ClearTarget()
    {
        for (int i = 0; i < _arenaBattleRankList.Length; i++)
        {
            _arenaBattleRankList[i].IsTarget = false;
            _arenaBattleRankList[i]._selectedBG.SetActive(false);
        }
    }

    /// <summary>Leaves the match and its room for the lobby map.</summary>
    public void GoLobby()
    {
        Hide();
        PvpArenaManager.Instance._isPvpArenaStart = false;
        ArenaSocket.Instance.CloseSocket();
        BattleManager.Instance.EndBattle();
        TownInfo.Instance.LoadTownLobby();
    }

    /// <summary>
    /// Buttons are ordered by their names, as on the adventure screen: SkillButton5 down, or the
    /// hero's saved skill order.
    /// </summary>
    public void RepositionSkillButton()
    {
        for (int i = 0; i < _skillButton.Length; i++)
        {
            _skillButton[i].gameObject.name = string.Format("SkillButton{0}", 6 - (i + 1));
        }
        HeroCharacter hero = PlayerManager.Instance.GetPlayCharacter() as HeroCharacter;
        if (hero != null && HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null)
        {
            SkillOrderList skillOrderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(hero.Data.ID);
            if (skillOrderList != null)
            {
                for (int j = 0; j < _skillButton.Length; j++)
                {
                    if (_skillButton[j]._skillData == null)
                    {
                        continue;
                    }
                    SkillOrderInfo skillInfo = skillOrderList.GetSkillInfo(_skillButton[j]._skillData.ID);
                    if (skillInfo != null)
                    {
                        _skillButton[j].gameObject.name = string.Format("SkillButton{0}", 6 - skillInfo.skill_idx);
                    }
                }
            }
        }
        _skillButtonTable.Reposition();
    }

    /// <summary>
    /// The players of the room by kills, most first; the local player has its own line. The
    /// chosen target stays marked when the lines move.
    /// </summary>
    public void UpdateBattleRankList()
    {
        List<PAUserHeroInfo> users = new List<PAUserHeroInfo>(PvpArenaManager.Instance._pvpArenaUserInfo.Values);
        users.Sort((a, b) => b.killCount.CompareTo(a.killCount));

        Character player = PlayerManager.Instance.GetPlayCharacter();
        int targetUID = (player != null && player._target != null) ? player._target._pvpUID : -1;
        int myUID = PvpArenaManager.Instance._pvpArenaReady.user_uid;

        int slot = 0;
        for (int i = 0; i < users.Count; i++)
        {
            if (users[i].user_uid == myUID)
            {
                _arenaBattleRankListPlayer.SetData(i + 1, users[i]);
                continue;
            }
            if (slot < _arenaBattleRankList.Length)
            {
                _arenaBattleRankList[slot].SetData(i + 1, users[i]);
                _arenaBattleRankList[slot].IsTarget = users[i].user_uid == targetUID;
                _arenaBattleRankList[slot]._selectedBG.SetActive(_arenaBattleRankList[slot].IsTarget);
                slot++;
            }
        }
        for (; slot < _arenaBattleRankList.Length; slot++)
        {
            _arenaBattleRankList[slot].Clear();
        }
    }
}
