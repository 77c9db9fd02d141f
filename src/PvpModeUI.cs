/*
 * Records the pressed mode in CurUIType and routes to it. Arena and team battle first send a join
 * check to the game server and open their UI only on a zero result. The castle, mission, tower and
 * raid buttons hand off to the requests of their own UIs. IsPvpModeUI is set by Show and cleared
 * only by the back button, so it stays true while a mode opened from here is in use.
 */
using UnityEngine;

/// <summary>
/// The battle mode choice of the lobby: arena, team battle, castle battle, castle mission,
/// challenge tower and boss raid. Arena and team battle ask the server first whether the account
/// may join, and it answers with the level that opens them.
/// </summary>
public class PvpModeUI : MonoBehaviour
{
    public static PvpModeUI Instance = null;

    public enum PVPMODE_UITYPE
    {
        None,
        Arena,
        TeamBattle,
        CastleBattle,
        CastleMission,
        ChallengeTower,
        BossRaid,
    }

    public PVPMODE_UITYPE CurUIType = PVPMODE_UITYPE.None;
    public bool IsPvpModeUI = false;

    void Awake()
    {
        // Handlers are bound in Awake, before the object deactivates itself, so the join answers
        // are handled even though this UI starts hidden.
        Instance = this;
        PacketManager.Instance.AddPacket(PacketType.Account_Check_TeamBattle, Recv_S2C_CheckTeamBattleJoin);
        PacketManager.Instance.AddPacket(PacketType.Account_Check_Arena, Recv_S2C_CheckArenaJoin);
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        IsPvpModeUI = true;
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpMode);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Send(object data, PacketType type)
    {
        CPacket packet = new CPacket();
        packet.AddBsonPacket(data, type);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    private void ShowLock(int limitLevel)
    {
        // The level from the answer fills the first placeholder of the localized lock notice.
        MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_Lock_Notice"), limitLevel));
    }

    public void OnClickArena()
    {
        // Set before the request, so it records the choice even when the server refuses it.
        CurUIType = PVPMODE_UITYPE.Arena;
        Send(new C2S_CheckArenaJoin(), PacketType.Account_Check_Arena);
    }

    public void Recv_S2C_CheckArenaJoin(CPacket packet)
    {
        S2C_CheckArenaJoin recv = packet.GetBsonPacket<S2C_CheckArenaJoin>();
        // Any nonzero result means locked. This UI stays open, and the notice shows the level that
        // opens the mode.
        if (recv.result != 0)
        {
            ShowLock(recv.limitLevel);
            return;
        }
        Hide();
        PvpArenaUI.Instance.Show();
    }

    public void OnClickTeamBattle()
    {
        CurUIType = PVPMODE_UITYPE.TeamBattle;
        Send(new C2S_CheckTeamBattleJoin(), PacketType.Account_Check_TeamBattle);
    }

    public void Recv_S2C_CheckTeamBattleJoin(CPacket packet)
    {
        S2C_CheckTeamBattleJoin recv = packet.GetBsonPacket<S2C_CheckTeamBattleJoin>();
        if (recv.result != 0)
        {
            ShowLock(recv.limitLevel);
            return;
        }
        Hide();
        PvpTeamManager.Instance.ShowPvpTeamUI();
    }

    public void OnClickCastleBattle()
    {
        CurUIType = PVPMODE_UITYPE.CastleBattle;
        AccountUI.Instance.SendCheckTownBattleJoin();
    }

    public void OnClickMissionButton()
    {
        CurUIType = PVPMODE_UITYPE.CastleMission;
        // The only mode button that hides this UI itself before handing off.
        Hide();
        CastleLobbyUI.Instance.Send_C2S_Castle_Mission_Info();
    }

    public void OnClickChallengeTower()
    {
        CurUIType = PVPMODE_UITYPE.ChallengeTower;
        ChallengeTowerUI.Instance.Send_ChallengeInfo(ChallengeTowerUI.ChallengeInItType.PvpMode);
    }

    public void OnClickBossRaid()
    {
        CurUIType = PVPMODE_UITYPE.BossRaid;
        BossRaidInfoUI.Instance.Send_WoardBossRaidInfo(BossRaidInfoUI.BossInitType.PvpMode);
    }

    public void OnClickBack()
    {
        // Both flags return to their start values before the main lobby and its top bar state come
        // back.
        IsPvpModeUI = false;
        CurUIType = PVPMODE_UITYPE.None;
        Hide();
        MainLobbyUI.Instance.Show();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
    }
}
