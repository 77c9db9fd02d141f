/// <summary>
/// How a dialogue side image is drawn for a line (DialogueTable's LeftCondition/RightCondition).
/// </summary>
public enum DialogueImageConditionType
{
    kNone,
    kActive,
    kInactive
}
