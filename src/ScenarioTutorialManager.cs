using UnityEngine;

/// <summary>
/// The scenario tutorial of a new account (tutorial steps 0 and 1): at the lobby bridge it asks
/// whether to play or skip it (skipping is asked twice), plays the steps' rows through TutorialUI,
/// then enters the lobby. The options screen can replay it.
/// </summary>
public class ScenarioTutorialManager : MonoBehaviour
{
    public static ScenarioTutorialManager Instance = null;

    public bool _isScenarioTutorialPlay = false;

    bool _isReplay = false;

    public bool IsReplay
    {
        get { return _isReplay; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void PlayStart()
    {
        ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Tutorial_FirstQuestion"),
            Main.Instance.gameObject, "Tutorial_Start", InGameMessageTable.GetPropertyFromLanguage("Tutorial_StartButton"),
            Main.Instance.gameObject, "OnTutorialSkipSecondQuestion", InGameMessageTable.GetPropertyFromLanguage("Tutorial_SkipButton"));
    }

    public void Replay()
    {
        _isReplay = true;
        PlayScenario();
    }

    public void EndReplay()
    {
        _isReplay = false;
    }

    public void PlayScenario()
    {
        _isScenarioTutorialPlay = true;
        PlayStep(0);
    }

    /// <summary>Plays the first row chain of each scenario step not yet cleared, in order.</summary>
    void PlayStep(int step)
    {
        if (step >= TutorialUI.FirstUIStep)
        {
            EndScenario();
            return;
        }

        TutorialScenarioTableData first = Table<TutorialScenarioTableData>.TableList.Find(row => row.ScenarioGroup == step
            && !Table<TutorialScenarioTableData>.TableList.Exists(val => val.NextTutorialID == row.ID));
        if (first == null || ClientSocket.Instance.IsClearTutorialStep(step))
        {
            PlayStep(step + 1);
            return;
        }

        TutorialUI.Instance.PlayChain(step, first, () => PlayStep(step + 1));
    }

    /// <summary>After the scenario the lobby opens; after a replay the options screen comes back over it.</summary>
    public void EndScenario()
    {
        _isScenarioTutorialPlay = false;

        if (_isReplay)
        {
            LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
            GameOptionsUI.Instance.Show();
        }
        else
        {
            TownInfo.Instance.Send_C2S_TownInfo();
        }
    }
}
