/*
 * Shows the in-battle overlay for a team PvP match: a countdown clock, both players' nicknames, up
 * to three hero slots per side, and battle and guild buff tooltips. The first instance registers
 * itself in Instance during Awake and hides at once. Show fills everything from
 * PvpTeamManager.Instance and activates the object, and Hide deactivates it again. While the
 * object is active, Update lowers battleTime only when the manager reports both the camera-move
 * and start flags, and it rewrites the clock label every frame.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Linq;
public class PvpTeamBattleUI : MonoBehaviour {

	public static PvpTeamBattleUI Instance;

	public GameObject _uiObj;
	
	public PvpTeamHeroSlot[] _playerTeamSlot;
	public PvpTeamHeroSlot[] _enemmyTeamSlot;

	public UILabel 	_label_PlayerNickname;
	public UILabel	_label_EnemmyNickname;

	public GameObject _positionBuffToolTip;
	public GameObject _prefabBuffToolTip;
	public BattleBuffToolTip _battleBuffToolTipUI;
		
	public GameObject _guildBuffToolTip;
	public GameObject _prefabGuildBuffUI;
	public GuildBuffToolTip _guildBuffToolTipUI;


	public UILabel	_textBattleTime;

	public UISprite _sp_my_account_level;
	public UISprite _sp_match_user_account_level;
	
	//배틀시간
	private float 	_battileTime;
	/// <summary>
	/// Seconds left in the match: Show loads it from end_time_seconds and Update counts it down.
	/// </summary>
	public float battleTime{	get{return _battileTime;} set{_battileTime = value;}}
	
	private bool	_isShowUI;
	public bool		IsShowUI{	get{return _isShowUI;}}
	
	void Awake()
	{
		// Only the first instance registers. Hide deactivates the object here, so Start does not
		// run until the first Show activates it.
		if(Instance == null)
		{
			Instance = this;
			Hide();
		}
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}

	void Update()
	{
		if(PvpTeamManager.Instance != null && PvpTeamManager.Instance._isPvpTeamCameraMove && PvpTeamManager.Instance._isPvpTeamStart)
		{//배틀시간
			battleTime -= RealTime.deltaTime;
		}
		
		_textBattleTime.text = TimeString(battleTime);
	}
	
	public string TimeString(float time)
	{
		// Only the minutes and seconds parts are printed. For example, 125.4 s shows as 2:05, and
		// any whole hours are dropped.
		System.TimeSpan t = System.TimeSpan.FromSeconds(time);
		
		return string.Format("{0:D1}:{1:D2}", t.Minutes, t.Seconds);
	}
	
	public void UpdatePlayTime(int count) 
	{
		// count is in seconds, so 75 gives 1 and "15". The label then pops from 1.5x back to
		// normal size over 0.3 s.
		_textBattleTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_TownBattleUI_CountDownTime"), count/60, (count%60).ToString("D2"));
		TweenScale ts = UITweener.Begin<TweenScale>(_textBattleTime.gameObject, 0.3f);
		ts.from = new Vector3(1.5f, 1.5f, 1);
		ts.to = new Vector3(1, 1, 1);
	}
	
	public void Show()
	{
		if(PvpTeamManager.Instance._pvpTeamStart != null)
		{
			battleTime = PvpTeamManager.Instance._pvpTeamStart.end_time_seconds;
			if(_sp_my_account_level != null)
				_sp_my_account_level.spriteName = "Icon_Ingame_self";
			if(_sp_match_user_account_level != null)
				_sp_match_user_account_level.spriteName = "Icon_Ingame_enemy";
		}
		PvpTeamUI.Instance.Show();
		gameObject.SetActive(true);
		
		//플레이어 파티
		for(int i=0; i<3; i++)
		{
			// Three slots per side are always walked, so each slot array needs at least three
			// entries. Slots beyond the party size are hidden.
			if(i < PvpTeamManager.Instance._playerParty.Count)
			{
				_playerTeamSlot[i].gameObject.SetActive(true);
				_playerTeamSlot[i].SetHeroSlot(PvpTeamManager.Instance._playerParty[i]);
			}
			else
				_playerTeamSlot[i].gameObject.SetActive(false);			

			if(i < PvpTeamManager.Instance._enemmyParty.Count)
				{
				_enemmyTeamSlot[i].gameObject.SetActive(true);

				_enemmyTeamSlot[i].SetHeroSlot(PvpTeamManager.Instance._enemmyParty[i]);
			}
			else
				_enemmyTeamSlot[i].gameObject.SetActive(false);			
		}

		_label_PlayerNickname.text = UserInfo.Instance.UserInfoData.nickname;
		// Like the block above, this reads _pvpTeamStart only when it is set.
		if(PvpTeamManager.Instance._pvpTeamStart != null)
			_label_EnemmyNickname.text = PvpTeamManager.Instance._pvpTeamStart.match_user_nickname;

		// The tooltips start hidden each time the overlay opens.
		HideBuffToolTip();

		_isShowUI = true;
	}


	
	public void ShowBuffToolTip()
	{
		// The battle tooltip is created once under its anchor and reused on later calls.
		if(_battleBuffToolTipUI == null &&_positionBuffToolTip != null && _prefabBuffToolTip != null)
		{
			GameObject b = NGUITools.AddChild(_positionBuffToolTip, _prefabBuffToolTip);
			if(b != null)
			{
				_battleBuffToolTipUI = b.GetComponent<BattleBuffToolTip>();
			}
		}
		
		if(_battleBuffToolTipUI != null)
		{		
			_battleBuffToolTipUI.SetPotionBuff(BattleBuffToolTip.BattleType.kTeam);
		}
		
		if(_guildBuffToolTip != null&& _prefabGuildBuffUI != null)
		{
			// The guild tooltip is rebuilt on each call. Destroy takes effect at the end of the
			// frame, so the child count and indices stay valid through the loop.
			if(_guildBuffToolTip.transform.childCount>0)
			{
				int tmpCount = _guildBuffToolTip.transform.childCount;
				for(int i =0; i < tmpCount; ++i)
				{
					Transform trans = _guildBuffToolTip.transform.GetChild(i);
					GameObject.Destroy(trans.gameObject);
				}
			}
			
			GameObject gb = NGUITools.AddChild(_guildBuffToolTip, _prefabGuildBuffUI);
			if(gb != null)
			{
				_guildBuffToolTipUI = gb.GetComponent<GuildBuffToolTip>();
			}
			
			if(_guildBuffToolTipUI != null)
			{		
				_guildBuffToolTipUI.SetPotionBuff(GuildBuffToolTip.BattleType.kAdv);
			}
		}
	}

	public void HideBuffToolTip()
	{
		if(_battleBuffToolTipUI != null)
		{
			_battleBuffToolTipUI.Hide();
		}
		if(_guildBuffToolTipUI != null)
		{
			_guildBuffToolTipUI.Hide();
		}
	}

	
	public void Hide()
	{
		gameObject.SetActive(false);
		_isShowUI = false;
		if(ChattingUI.Instance != null)
			ChattingUI.Instance.HideSimpleChat();
	}	
	
	public void OnClickChatting()
	{
		//채팅/쪽지 출력
		if(ChattingUI.Instance != null)
		{
			ChattingUI.Instance.Show();
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_InPreparation"));
		}
	}
}
