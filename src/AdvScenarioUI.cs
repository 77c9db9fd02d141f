using UnityEngine;

/// <summary>
/// Plays the adventure scenario that a condition starts for the current stage: the rows of the
/// scenario table from the start row along NextScenarioID, titles and dialogues shown one at a
/// time, each advanced by a click. It hides itself after the last row.
/// </summary>
public class AdvScenarioUI : MonoBehaviour
{
    public static AdvScenarioUI Instance = null;

    public UILabel _label_Title;
    public UILabel _label_SubTitle;
    public UILabel _label_Dialogue;

    private AdvScenarioTableData _data;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void PlayStart(AdvScenarioConditionType conditionType)
    {
        int startID = AdvScenarioTable.GetStartID(conditionType, QuestManager.Instance._currentQuestIdx);
        if (startID == 0)
        {
            return;
        }
        gameObject.SetActive(true);
        Play(startID);
    }

    private void Play(int id)
    {
        _data = Table<AdvScenarioTableData>.GetProperty(id);
        if (_data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        _label_Title.text = _data.TitleMessage;
        _label_SubTitle.text = _data.TitleSubMessage;
        _label_Dialogue.text = string.Empty;
        if (_data.ShapeType == ScenarioShapeType.kDialogue)
        {
            DialogueTableData dialogue = Table<DialogueTableData>.GetProperty(_data.DialogueID);
            if (dialogue != null)
            {
                _label_Dialogue.text = string.Join("\n", System.Array.FindAll(dialogue.Text, text => !string.IsNullOrEmpty(text)));
            }
        }
    }

    public void OnClickNext()
    {
        if (_data != null && _data.NextScenarioID != 0)
        {
            Play(_data.NextScenarioID);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
