using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The guide of the screens' tutorial. Each tutorial step is a chain of TutorialScenarioTable rows
/// (NextTutorialID) whose first row's ConditionScene names the screen (StartUIEnum) it starts on;
/// the step number is its ScenarioGroup, a bit of the login's tutorial mask. Steps 0 and 1 are the
/// scenario tutorial (ScenarioTutorialManager). Play shows a step's texts page by page; at its end
/// the step is cleared on the server and in the mask.
/// </summary>
public class TutorialUI : MonoBehaviour
{
    public enum StartUIEnum
    {
        kNone,
        kMainLobbyUI,
        kQuestResultPanel,
        kAdvFriendListUI,
        kCastleLobbyUI,
        kPvpModeUI,
        kPvpTeamUI
    }

    /// <summary>Steps below this belong to the scenario tutorial.</summary>
    public const int FirstUIStep = 2;

    public static TutorialUI Instance = null;

    public GameObject _uiObj;
    public UILabel _labelTitle;
    public UILabel _labelDialogue;

    /// <summary>True while a tutorial adventure is played.</summary>
    public bool _isAdvQuestPlay = false;

    bool _isPlaying = false;
    int _playStep = -1;
    List<string> _pages = new List<string>();
    int _page = 0;
    System.Action _onEnd = null;

    /// <summary>The first row of each screen step, by step.</summary>
    SortedDictionary<int, TutorialScenarioTableData> _steps = new SortedDictionary<int, TutorialScenarioTableData>();

    public bool IsPlaying
    {
        get { return _isPlaying; }
    }

    void Awake()
    {
        Instance = this;
        _uiObj.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>Collects the screen steps: the rows that no other row of their group follows.</summary>
    public void SetTutorialTable()
    {
        _steps.Clear();
        List<TutorialScenarioTableData> rows = Table<TutorialScenarioTableData>.TableList;
        for (int i = 0; i < rows.Count; ++i)
        {
            TutorialScenarioTableData row = rows[i];
            if (row.ScenarioGroup < FirstUIStep || _steps.ContainsKey(row.ScenarioGroup))
                continue;
            if (!rows.Exists(val => val.NextTutorialID == row.ID))
                _steps.Add(row.ScenarioGroup, row);
        }
    }

    /// <summary>True while some screen step is not cleared.</summary>
    public bool IsTutorial()
    {
        foreach (int step in _steps.Keys)
        {
            if (!ClientSocket.Instance.IsClearTutorialStep(step))
                return true;
        }
        return false;
    }

    public bool IsClearTutorial()
    {
        return !IsTutorial();
    }

    /// <summary>Plays the first step not yet cleared, if it starts on this screen.</summary>
    public void Play(StartUIEnum startUI, GameObject caller)
    {
        foreach (KeyValuePair<int, TutorialScenarioTableData> pair in _steps)
        {
            if (ClientSocket.Instance.IsClearTutorialStep(pair.Key))
                continue;
            if (pair.Value.ConditionScene == (int)startUI)
                PlayChain(pair.Key, pair.Value, null);
            return;
        }
    }

    /// <summary>
    /// Shows the texts of a chain of rows (titles and dialogue lines); onEnd runs after the last
    /// page once the step is cleared.
    /// </summary>
    public void PlayChain(int step, TutorialScenarioTableData first, System.Action onEnd)
    {
        _pages.Clear();
        for (TutorialScenarioTableData row = first; row != null; row = row.NextTutorialID > 0 ? Table<TutorialScenarioTableData>.GetProperty(row.NextTutorialID) : null)
        {
            if (!string.IsNullOrEmpty(row.TitleMessage))
                _pages.Add(InGameMessageTable.GetPropertyFromLanguage(row.TitleMessage));

            DialogueTableData dialogue = row.ShapeType == ScenarioShapeType.kDialogue ? Table<DialogueTableData>.GetProperty(row.DialogueID) : null;
            if (dialogue != null)
            {
                for (int i = 0; i < dialogue.Text.Length; ++i)
                {
                    if (!string.IsNullOrEmpty(dialogue.Text[i]))
                        _pages.Add(InGameMessageTable.GetPropertyFromLanguage(dialogue.Text[i]));
                }
            }
        }

        _playStep = step;
        _onEnd = onEnd;
        _page = 0;
        _isPlaying = true;
        _labelTitle.text = first.Name;
        _uiObj.SetActive(true);
        ShowPage();
    }

    void ShowPage()
    {
        if (_page < _pages.Count)
        {
            _labelDialogue.text = _pages[_page];
            return;
        }

        _uiObj.SetActive(false);
        _isPlaying = false;
        ClearStep(_playStep);

        System.Action onEnd = _onEnd;
        _onEnd = null;
        if (onEnd != null)
            onEnd();
    }

    public void OnClickNext()
    {
        _page++;
        ShowPage();
    }

    void ClearStep(int step)
    {
        ClientSocket.Instance._loginResult.tutorial |= 1L << step;
        ClientSocket.Instance.Send_TutorialUI(step);
    }

    /// <summary>The player chose to play the tutorial.</summary>
    public void Tutorial_Start()
    {
        ScenarioTutorialManager.Instance.PlayScenario();
    }

    /// <summary>The player confirmed skipping: every step is cleared at once.</summary>
    public void Tutorial_Skip()
    {
        ClientSocket.Instance._loginResult.tutorial = -1L;

        CPacket packet = new CPacket();
        packet.AddBsonPacket(new C2S_Tutorial_Skip(), PacketType.Tutorial_Skip);
        ClientSocket.Instance.SendPacketWaitRequest(packet);

        ScenarioTutorialManager.Instance.EndScenario();
    }

    /// <summary>Asks a second time before skipping; cancelling plays the tutorial.</summary>
    public void OnTutorialSkipSecondQuestion()
    {
        ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Tutorial_SkipSecondQuestion"),
            Main.Instance.gameObject, "Tutorial_Skip", InGameMessageTable.GetPropertyFromLanguage("Tutorial_SkipButton"),
            Main.Instance.gameObject, "Tutorial_Start", InGameMessageTable.GetPropertyFromLanguage("Tutorial_StartButton"));
    }
}
