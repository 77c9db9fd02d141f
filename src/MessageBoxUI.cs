using UnityEngine;

/// <summary>
/// The common message box over its own object: a message with an OK button that calls
/// _target's method by name (SendMessage) and closes, optionally a close button (which may call a
/// second method), a price line for purchases, or no button at all while a count-down is shown.
/// </summary>
public class MessageBoxUI : MonoBehaviour
{
    public static MessageBoxUI Instance = null;

    public UILabel _labelTitle;
    public UILabel _labelMessage;
    public UILabel _labelOkButton;
    public UILabel _labelCloseButton;
    public GameObject _btnOk;
    public GameObject _btnClose;

    public GameObject _priceObj;
    public UISprite _spritePriceIcon;
    public UILabel _labelPrice;

    public bool _isLockAniPlayTown = false;
    public bool _isLockAniPlayPvp = false;

    GameObject _target;
    string _functionName;
    GameObject _closeTarget;
    string _closeFunctionName;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Open(string title, string message, GameObject target, string functionName, string okLabel, bool okButton, bool closeButton)
    {
        _target = target;
        _functionName = functionName;
        _closeTarget = null;
        _closeFunctionName = null;

        _labelTitle.text = title;
        _labelMessage.text = message;
        _labelOkButton.text = string.IsNullOrEmpty(okLabel) ? InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok") : okLabel;
        _labelCloseButton.text = InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxCancle");
        _btnOk.SetActive(okButton);
        _btnClose.SetActive(closeButton);
        _priceObj.SetActive(false);

        gameObject.SetActive(true);
    }

    public void PushMessageBox(string message)
    {
        Open(string.Empty, message, null, null, null, true, false);
    }

    public void PushMessageBox(string message, GameObject target, string functionName)
    {
        Open(string.Empty, message, target, functionName, null, true, false);
    }

    /// <summary>A question: OK calls the target, the close button only closes.</summary>
    public void PushMessageBox(string message, GameObject target, string functionName, string okLabel)
    {
        Open(string.Empty, message, target, functionName, okLabel, true, true);
    }

    /// <summary>A question with two choices, each calling its own target.</summary>
    public void PushMessageBox(string message, GameObject target, string functionName, string okLabel, GameObject closeTarget, string closeFunctionName, string closeLabel)
    {
        Open(string.Empty, message, target, functionName, okLabel, true, true);
        _closeTarget = closeTarget;
        _closeFunctionName = closeFunctionName;
        _labelCloseButton.text = closeLabel;
    }

    /// <summary>A purchase question with the price's icon and amount.</summary>
    public void PushMessageBox(string priceItemIcon, string priceItemCount, GameObject target, string functionName, string okLabel, ItemTypeEnum itemType)
    {
        Open(string.Empty, okLabel, target, functionName, null, true, true);
        _priceObj.SetActive(true);
        _spritePriceIcon.spriteName = priceItemIcon;
        _labelPrice.text = priceItemCount;
    }

    public void PushMessageBoxForGameOption(string title, string message, GameObject target, string functionName, string okLabel)
    {
        Open(title, message, target, functionName, okLabel, true, false);
    }

    /// <summary>The hero mix choice must be made: there is no close button.</summary>
    public void PushMessageBoxForHeroMixSelect(string message, GameObject target, string functionName, string okLabel)
    {
        Open(string.Empty, message, target, functionName, okLabel, true, false);
    }

    /// <summary>Shows a speed-up or shield item's name and tip.</summary>
    public void PushMessageBoxForPlunderSpeed(ItemTableData itemData)
    {
        Open(itemData.Name, itemData.ToolTip, null, null, null, true, false);
    }

    /// <summary>A message without buttons; calling it again only changes the text.</summary>
    public void PushMessageBoxOffButton(string message)
    {
        Open(string.Empty, message, null, null, null, false, false);
    }

    public void OnOkButtonClick()
    {
        GameObject target = _target;
        string functionName = _functionName;

        Hide();

        if (target != null && !string.IsNullOrEmpty(functionName))
        {
            target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnCloseButtonClick()
    {
        GameObject target = _closeTarget;
        string functionName = _closeFunctionName;

        Hide();

        if (target != null && !string.IsNullOrEmpty(functionName))
        {
            target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Hide()
    {
        _target = null;
        _functionName = null;
        _closeTarget = null;
        _closeFunctionName = null;
        gameObject.SetActive(false);
    }
}
