/*
 * Login panel that hides itself on its first Awake. When the button is pressed, it sends a
 * non-empty ID through ClientSocket.SendLogin or asks for one in a message box.
 */
using UnityEngine;

public class LoginUI : MonoBehaviour {
    public static LoginUI Instance = null;
    public UIInput _idInput;

    void Awake()
    {
        // Only the first instance registers and hides itself; later instances keep their current
        // state.
        if (Instance == null)
        {
            Instance = this;
            Hide();
        }
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnLoginButtonClick()
    {
        if(_idInput.value != null && _idInput.value.Length > 0)
        {   
            ClientSocket.Instance.SendLogin(_idInput.value);
        }
        else
        {
            //메세지로 아이디를 입력해 달라고 요청
            MessageBoxUI.Instance.PushMessageBox("아이디를 입력 해주세요.");
        }
    }

    public void OnGooglePlusLoginClick()
    {
    }

    public void OnFacebookLoginClick()
    {
    }
}
