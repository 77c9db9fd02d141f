/*
 * Nickname creation panel. The lower-cased input is checked against three filter tables, then the
 * raw input is checked for allowed characters, and only then is a nickname request sent with the
 * game access token. The reply handler, registered in Start, hides the waiting ConnectUI. On
 * success it continues the login, records the character number and passes it to StoveGameListener;
 * on failure it shows a message.
 */
using UnityEngine;

public class MakeNicknameUI : MonoBehaviour {
    public static MakeNicknameUI Instance = null;
    public UIInput _nicknameInput;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            Hide();
        }
    }

    void Start()
    {
        // Start requires PacketManager.Instance to exist already, or the reply handler cannot be
        // registered.
        PacketManager.Instance.AddPacket(PacketType.User_Nickname, S2C_MakeNickname_Recv);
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
        if(_nicknameInput.value.Length > 0)
        {	
			// The lower-cased copy is used only by the filters; the original value is checked and
			// sent.
			string str = _nicknameInput.value.ToLower();
			string filterStr = string.Empty;

            // The first two tables reject a nickname that contains an entry anywhere; for example,
            // entry "ab" rejects "xaby". Entries are compared exactly as stored, against the
            // lower-cased input.
            for (int i = 0; i < Table<ChatFilterTableData>.DataList.Length; i++)
            {
                filterStr = Table<ChatFilterTableData>.DataList[i].FilterStr;
                if (str.Contains(filterStr))
                {
                    //금칙어 포함시.
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SlangNickname"));
                    return;
                }
            }

            for (int i = 0; i < Table<SlangFilter1TableData>.DataList.Length; i++)
            {
                filterStr = Table<SlangFilter1TableData>.DataList[i].FilterStr;
                if (str.Contains(filterStr))
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SlangNickname"));
                    return;
                }
            }

            // This table rejects only a whole-nickname match.
            for (int i = 0; i < Table<SlangFilter2TableData>.DataList.Length; i++)
            {
                filterStr = Table<SlangFilter2TableData>.DataList[i].FilterStr;
                if (str.Equals(filterStr))
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SlangNickname"));
                    return;
                }
            }

            if (CheckVaildNick(_nicknameInput.value) == false)
            {
                //닉네임 유효성 체크
                MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kInvalidNickname"));
                return;
            }
			
            CPacket packet = new CPacket();
            C2S_MakeNickname cls = new C2S_MakeNickname();
            cls.nickname = _nicknameInput.value;
            cls.game_access_token = StoveGameListener.Instance.LoginInfoData.game_access_token;
            packet.AddBsonPacket(cls , PacketType.User_Nickname);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
            // ConnectUI stays visible until S2C_MakeNickname_Recv hides it.
            ConnectUI.Instance.Show();
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kPleaseEnterNickname"));
        }
    }

    /// <summary>
    /// Returns false at the first character IsValidChar refuses; an empty string passes, but the
    /// caller has already ruled it out.
    /// </summary>
    bool CheckVaildNick(string nick)
    {
        for(int i = 0; i < nick.Length; i++)
        {
            if(!IsValidChar(nick[i]))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Accepts the Unicode precomposed Hangul syllable block, ASCII letters and digits. Spaces,
    /// punctuation and other scripts fail, so "Kim_1" is rejected because of '_'.
    /// </summary>
    bool IsValidChar(char chr)
    {
        //hangul
        if(chr >= 0xAC00 && chr <= 0xD7A3)
            return true;

        //alpha a ~ z
        if(chr >= 'a' && chr <= 'z')
            return true;

        //alpha A ~ Z
        if(chr >= 'A' && chr <= 'Z')
            return true;

        //numeric 0 ~ 9
        if(chr >= '0' && chr <= '9')
            return true;

        return false;
    }

    private void S2C_MakeNickname_Recv(CPacket packet)
    {
        ConnectUI.Instance.Hide();

        S2C_MakeNickname recv = packet.GetBsonPacket<S2C_MakeNickname>();
        
            Debug.LogError("[OnLoginButtonClick] S2C_MakeNickname_Recv   resultCode : " +recv.result  );

        if(recv != null)
        {
            switch((MakeNicknameResult)recv.result)
            {
                case MakeNicknameResult.kNicknameMakeSuccess:
                    {
                        Hide();
                        ClientSocket.Instance.SendLoginInfo();
                        // character_no is set before StoveSetCharacter, so that call sees the new
                        // number.
                        StoveGameListener.Instance.LoginInfoData.character_no = recv.nickname_no;
                        StoveGameListener.Instance.StoveSetCharacter();
                    }                    
                    break;
                case MakeNicknameResult.kInvalidNickname:
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kInvalidNickname"));
                    }
                    break;
                case MakeNicknameResult.kAlreadyMakeNickname:
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kAlreadyMakeNickname"));
                    }
                    break;
                case MakeNicknameResult.kSameNickname:
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kSameNickname"));
                    }
                    break;
                default:
                    {
                        // An unknown result code is shown as a raw number.
                        MessageBoxUI.Instance.PushMessageBox(string.Format("Error Code : [{0}]", recv.result));
                    }
                    break;
            }
        }
    }
}
