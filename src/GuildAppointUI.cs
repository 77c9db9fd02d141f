/*
 * Lets a guild member's grade be changed through a pop-up with one check mark per grade option.
 * Show stores the member's id, nickname and current grade and marks the matching option. The
 * option buttons move the check mark and set click_grade. OnClickAppoint builds a confirmation
 * message, and SendMemberAppoint forwards the stored id, click_grade and nickname to GuildUI.
 * Grade codes 2, 1 and 0 stand for master, sub-master and normal and map to check slots 0, 1 and
 * 3.
 */
using UnityEngine;

public class GuildAppointUI : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake only; later copies neither replace it nor hide themselves.
	/// </summary>
	public static GuildAppointUI Instance = null;
	
	public GameObject _uiObj = null;
	public UISprite[] _btn_checks = null;
	public UILabel static_label_title = null;
	public UILabel static_label_master = null;
	public UILabel static_label_subMaster = null;
	public UILabel static_label_ace = null;
	public UILabel static_label_normal = null;
	public UILabel static_label_confirm = null;

	/// <summary>
	/// Grade picked in the pop-up. Show starts it at the member's current grade, and
	/// SendMemberAppoint sends it.
	/// </summary>
	public int click_grade = 0;
	public string _gradeName = "";
	private string _user_uid = "";
	private string _nickname = "";
	private int _grade = 0;

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			// Starts hidden, so Start and its label setup run the first time Show activates the
			// object.
			gameObject.SetActive(false);
		}
	}
	// Use this for initialization
	public void Start () 
	{
		_uiObj.SetActive(true);

		if(static_label_title != null)
		{
			static_label_title.text = InGameMessageTable.GetPropertyFromLanguage("guild_appoint_title");
		}
		if(static_label_master != null)
		{
			static_label_master.text = InGameMessageTable.GetPropertyFromLanguage("static_label_master");
		}
		if(static_label_subMaster != null)
		{
			static_label_subMaster.text = InGameMessageTable.GetPropertyFromLanguage("static_label_subMaster");
		}
		if(static_label_ace != null)
		{
			static_label_ace.text = InGameMessageTable.GetPropertyFromLanguage("static_label_ace");
		}
		if(static_label_normal != null)
		{
			static_label_normal.text = InGameMessageTable.GetPropertyFromLanguage("static_label_normal");
		}
		if(static_label_confirm != null)
		{
			static_label_confirm.text = InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label");
		}

	}
	public void Show(string user_id, string nickname, int grade)
	{
		_user_uid = user_id;
		_nickname = nickname;
		_grade = grade;
		click_grade = grade;

		this.gameObject.SetActive(true);
		// All check marks are cleared first so at most one stays visible. A grade other than 2, 1
		// or 0 leaves none marked, and slot 2 is never marked here.
		for(int i = 0; i < _btn_checks.Length; ++i)
		{
			_btn_checks[i].gameObject.SetActive(false);
		}

        switch (_grade)
        {
            case 2:
                _btn_checks[0].gameObject.SetActive(true);
                break;
            case 1:
                _btn_checks[1].gameObject.SetActive(true);
                break;
            case 0:
                _btn_checks[3].gameObject.SetActive(true);
                break;
        }
	}
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	
	public void OnClickAppoint()
	{	
		// A click_grade outside 2, 1 and 0 leaves _gradeName at its previous value.
		switch (click_grade)
		{
			case 2:
			_gradeName = InGameMessageTable.GetPropertyFromLanguage("static_label_master");
			break;
			case 1:
			_gradeName = InGameMessageTable.GetPropertyFromLanguage("static_label_subMaster");
			break;
			case 0:
			_gradeName = InGameMessageTable.GetPropertyFromLanguage("static_label_normal");
			break;
		}

		// The master choice uses a fixed confirmation text; every other grade fills the nickname
		// into {0} and the grade label from the switch above into {1}.
		if(click_grade == 2)
		{
			// Both message boxes pass this gameObject and the name SendMemberAppoint, the method
			// below that sends the request, so that string must stay in step with the method's
			// name.
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AskGuildMasterConfirm"), gameObject, "SendMemberAppoint", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
			return;
		}

		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Ask_Guild_Member_Appoint"), _nickname, _gradeName), gameObject, "SendMemberAppoint", 
		                                     InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
	}

	public void OnClickButtonMaster()
	{
		for(int i = 0; i < _btn_checks.Length; ++i)
		{
			_btn_checks[i].gameObject.SetActive(false);
		}
		_btn_checks[0].gameObject.SetActive(true);
		click_grade = 2;
	}

	public void OnClickButtonSubMaster()
	{
		for(int i = 0; i < _btn_checks.Length; ++i)
		{
			_btn_checks[i].gameObject.SetActive(false);
		}
		_btn_checks[1].gameObject.SetActive(true);
		click_grade = 1;
	}

	public void OnClickButtonAce()
	{
		for(int i = 0; i < _btn_checks.Length; ++i)
		{
			_btn_checks[i].gameObject.SetActive(false);
		}
		_btn_checks[2].gameObject.SetActive(true);
	}

	public void OnClickButtonNormal()
	{
		for(int i = 0; i < _btn_checks.Length; ++i)
		{
			_btn_checks[i].gameObject.SetActive(false);
		}
		_btn_checks[3].gameObject.SetActive(true);
		click_grade = 0;
	}

	public void SendMemberAppoint()
	{
		// Without a GuildUI instance nothing is sent and no message is shown.
		if(GuildUI.Instance != null)
		{
			GuildUI.Instance.Send_C2S_Guild_Member_Appoint(_user_uid, click_grade, _nickname);
		}
	}
}
