using UnityEngine;

/// <summary>
/// The arena lobby: the arena info from the server, the party to take in, and the join button
/// that asks the server for a room.
/// </summary>
public class PvpArenaUI : MonoBehaviour
{
    public static PvpArenaUI Instance = null;

    public bool _returnFromTeamManage = false;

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
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpArena);
        PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickJoin()
    {
        if (!HeroUIValidation.Instance.CheckTeamMemeber())
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdv_CheckMember"));
            return;
        }
        PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Join();
    }

    /// <summary>
    /// Team management opens on the adventure party tab, which is the party the arena takes.
    /// </summary>
    public void OnClickTeamManage()
    {
        _returnFromTeamManage = true;
        if (ManagementUI.Instance)
        {
            ManagementUI.AfterExitManagementDel = MainLobbyUI.Instance.OnAfterHeroManagement;
            ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);
            FormationManageUI.Instance._tglFormationBtns[(int)TGLFORMATIONENUM.kAdv].value = true;
        }
        Hide();
    }

    public void ReturnFromTeamManage()
    {
        Show();
    }
}
