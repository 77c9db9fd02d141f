/*
 * Holds one box with a message and two buttons. Each button, when pressed, hides the box and then
 * sends its stored method name to its stored target. The short overloads fill in the default
 * labels and leave the cancel target null, so cancel then only closes the box.
 */
using UnityEngine;

/// <summary>
/// The box for leaving or reconnecting: OK calls one target's method by name, and a second
/// button may call another (cancel); without one the cancel button only closes.
/// </summary>
public class ExitMessageBoxUI : MonoBehaviour
{
    public static ExitMessageBoxUI Instance = null;

    public UILabel _labelMessage;
    public UILabel _labelOkButton;
    public UILabel _labelCancelButton;

    GameObject _okTarget;
    string _okFunction;
    GameObject _cancelTarget;
    string _cancelFunction;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void PushMessageBox(string message, GameObject target, string functionName)
    {
        PushMessageBox(message, target, functionName, InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"), null, null, InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
    }

    public void PushMessageBox(string message, GameObject target, string functionName, string okLabel)
    {
        PushMessageBox(message, target, functionName, okLabel, null, null, InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
    }

    public void PushMessageBox(string message, GameObject okTarget, string okFunction, string okLabel, GameObject cancelTarget, string cancelFunction, string cancelLabel)
    {
        _okTarget = okTarget;
        _okFunction = okFunction;
        _cancelTarget = cancelTarget;
        _cancelFunction = cancelFunction;

        _labelMessage.text = message;
        _labelOkButton.text = okLabel;
        _labelCancelButton.text = cancelLabel;

        gameObject.SetActive(true);
    }

    public void OnOkButtonClick()
    {
        // Target and name are copied first because Hide clears the targets. The call comes after
        // Hide so the called method may open this box again.
        GameObject target = _okTarget;
        string functionName = _okFunction;
        Hide();
        if (target != null && !string.IsNullOrEmpty(functionName))
        {
            // With DontRequireReceiver, a target without that method is ignored instead of logged
            // as an error.
            target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnCancelButtonClick()
    {
        GameObject target = _cancelTarget;
        string functionName = _cancelFunction;
        Hide();
        if (target != null && !string.IsNullOrEmpty(functionName))
        {
            target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Hide()
    {
        // Only the targets are cleared; with a null target the stored names are never used.
        _okTarget = null;
        _cancelTarget = null;
        gameObject.SetActive(false);
    }
}
