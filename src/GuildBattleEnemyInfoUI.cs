/*
 * Shows the enemy chosen for a guild battle attack before the fight and sends the start request.
 * Show reads everything from TownBattleManager.Instance._guildBattleStart: nickname, six town
 * objects, defence record, support heroes and stars. It also hides the town battle UI and switches
 * the top bar to the guild battle wait state. The start button packs the selected portion ids and
 * the auto-skill flag into a Guild_Battle_Town_PlayStart packet. The cancel button hides this
 * panel and calls TownBattleUI's GoBack.
 */
using UnityEngine;

public class GuildBattleEnemyInfoUI : MonoBehaviour 
{
	/// <summary>
	/// Only the first instance registers. Awake also hides it, so Start and the label localization
	/// wait until Show first activates it.
	/// </summary>
	public static GuildBattleEnemyInfoUI Instance;
    
	public UILabel[] _label_Level = null;
	public UISprite[] _sprite_TownObjIcon = null;
	public UILabel[] _lable_TownObjName = null;
	public UISprite[] _sprite_stars = null;
	public UILabel _label_EnemmyNickname = null;
	public UILabel _label_Defence_History = null;
	public UILabel _staticLabel_Defence_History = null;
    public UILabel _label_total_defence_count = null; 

	//StaticTable
	public UILabel _txtEnemyInfo = null;
	public UILabel _txtEnemyDefense = null;
	public UILabel _txtCastleInfo = null;
	public UILabel _txtCastleExplain1 = null;
	public UILabel _txtCastelExplain2 = null;
	public UILabel _txtEnemySupportHero = null;
	public UILabel _txtBtnGuildBattleCancle = null;
	public UILabel _txtBtnGuildBattleStart = null;

	public UILabel _txtNoSupportHero = null;

	/// <summary>
	/// One support-hero display slot. Show toggles all six widgets together and fills the icon
	/// sprite and grade text from HeroTableData.
	/// </summary>
	[System.Serializable]
	public class TargetSupportHero
	{
		public UISprite heroIcon;
		public UISprite sp_star;
		public UISprite sp_trans;
		public UISprite sp_bg;
		public UILabel label_grade;
		public UILabel static_label_ui;
	}
	public TargetSupportHero[] supportHero;



	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () 
	{
		Localization();
	}


	/// <summary>
	/// Each text is written only if its label is assigned and the lookup result is non-empty; a
	/// null or empty result keeps the label's existing text.
	/// </summary>
	public void Localization()
	{
		string str_localize = "";

		str_localize = InGameMessageTable.GetPropertyFromLanguage("Static_Label_Guild_Battle_Enemy_Info");
		if(_txtEnemyInfo != null && !string.IsNullOrEmpty(str_localize))
			_txtEnemyInfo.text = str_localize;
		
		str_localize = InGameMessageTable.GetPropertyFromLanguage("Static_Label_Guild_Battle_Enemy_Defense");
		if(_txtEnemyDefense != null && !string.IsNullOrEmpty(str_localize))
			_txtEnemyDefense.text = str_localize;
		
		str_localize = InGameMessageTable.GetPropertyFromLanguage("Static_Label_Guild_Battle_Castle_Info");
		if(_txtCastleInfo != null && !string.IsNullOrEmpty(str_localize))
			_txtCastleInfo.text = str_localize;
		
		str_localize = InGameMessageTable.GetPropertyFromLanguage("Static_Label_Guild_Battle_Defense_Count");
		if(_txtCastleExplain1 != null && !string.IsNullOrEmpty(str_localize))
			_txtCastleExplain1.text = str_localize;
		
		str_localize = InGameMessageTable.GetPropertyFromLanguage("Static_Label_Guild_Battle_Star_Count");
		if(_txtCastelExplain2 != null && !string.IsNullOrEmpty(str_localize))
			_txtCastelExplain2.text = str_localize;

		str_localize = InGameMessageTable.GetPropertyFromLanguage("Static_Label_Guild_Battle_Attack_Ok");
		if(_txtBtnGuildBattleStart != null && !string.IsNullOrEmpty(str_localize))
			_txtBtnGuildBattleStart.text = str_localize;

		str_localize = InGameMessageTable.GetPropertyFromLanguage("Static_Label_Guild_Battle_Attack_Cancel");
		if(_txtBtnGuildBattleCancle != null && !string.IsNullOrEmpty(str_localize))
			_txtBtnGuildBattleCancle.text = str_localize;
	}


	public void Show()
	{
		// GuildUI is activated and GuildBattleUI's battle-state panel is hidden before this panel
		// appears; both instances must exist or a NullReferenceException is thrown.
		GuildUI.Instance.gameObject.SetActive(true);
		GuildBattleUI.Instance.panel_battle_state_battle.SetActive(false);
		gameObject.SetActive(true);

		_label_EnemmyNickname.text = TownBattleManager.Instance._guildBattleStart.nickname;

		PlunderListTableData tabledata = Table<PlunderListTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);

		// Exactly six town objects are read, so town_objects, _label_Level and _lable_TownObjName
		// each need at least six entries.
		for(int i = 0; i < 6; ++i)
		{
			_label_Level[i].text = string.Format("Lv{0}", TownBattleManager.Instance._guildBattleStart.town_objects[i].tableData.Grade);
			_lable_TownObjName[i].text = TownBattleManager.Instance._guildBattleStart.town_objects[i].tableData.Name;
		}

        TownBattleUI.Instance.HideTownBattleUI();
        TownBattleUI.Instance.PlayCloudAni("idle");

		int totalBattleCount = TownBattleManager.Instance._guildBattleStart.defence_win_count + TownBattleManager.Instance._guildBattleStart.defence_lose_count;
		
		// Win rate as a whole percent: 3 wins and 1 loss give 3/4*100 = 75, while 2 wins and 1
		// loss give 66.67, which the int cast below truncates to 66. With no battles the float
		// division yields NaN, so the check below resets it to 0.
		float count = ((float)TownBattleManager.Instance._guildBattleStart.defence_win_count / totalBattleCount) * 100.0f;
		if(totalBattleCount == 0)
			count = 0;
        
		// The template gets the rate as argument 0, then the win and loss counts.
		_label_Defence_History.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TownBattle_WinRate"), ((int)count).ToString(),
		                                                                     TownBattleManager.Instance._guildBattleStart.defence_win_count, 
		                                                                     TownBattleManager.Instance._guildBattleStart.defence_lose_count);

        if (_label_total_defence_count != null)
        {
            _label_total_defence_count.text = totalBattleCount.ToString();
        }

		
		
		// Each support hero needs a matching supportHero slot.
		if(TownBattleManager.Instance._guildBattleStart.support_hero.Length > 0)
		{
			for(int i = 0; i < TownBattleManager.Instance._guildBattleStart.support_hero.Length; ++i)
			{
				// A null slot entry is skipped, leaving that slot's widgets as they were.
				if(supportHero[i] != null)
				{
					_txtNoSupportHero.gameObject.SetActive(false);
					supportHero[i].heroIcon.gameObject.SetActive(true);
					supportHero[i].label_grade.gameObject.SetActive(true);
					supportHero[i].sp_star.gameObject.SetActive(true);
					supportHero[i].sp_trans.gameObject.SetActive(true);
					supportHero[i].sp_bg.gameObject.SetActive(true);
					supportHero[i].static_label_ui.gameObject.SetActive(true);

					supportHero[i].heroIcon.spriteName 										= Table<HeroTableData>.GetProperty(TownBattleManager.Instance._guildBattleStart.support_hero[i].hero_tid).IconID;
					supportHero[i].label_grade.text 										= Table<HeroTableData>.GetProperty(TownBattleManager.Instance._guildBattleStart.support_hero[i].hero_tid).Grade.ToString();

					// sp_trans was just switched on above; here it stays on only when trans is
					// above zero.
					if(TownBattleManager.Instance._guildBattleStart.support_hero[i].trans > 0)
					{
						supportHero[i].sp_trans.gameObject.SetActive(true);
					}
					else
					{
						supportHero[i].sp_trans.gameObject.SetActive(false);
					}
				}

			}

		}

		// Slots past the hero count are hidden; with no support hero that is every slot, and the
		// no-hero text shows.
		for(int i = TownBattleManager.Instance._guildBattleStart.support_hero.Length; i < supportHero.Length; ++i)
		{
			// Set on every pass to the same value, shown only when the enemy has no support hero.
			// When every slot is filled this loop makes no pass and the text is not touched here.
			_txtNoSupportHero.gameObject.SetActive(TownBattleManager.Instance._guildBattleStart.support_hero.Length == 0);
			supportHero[i].heroIcon.gameObject.SetActive(false);
			supportHero[i].label_grade.gameObject.SetActive(false);
			supportHero[i].sp_star.gameObject.SetActive(false);
			supportHero[i].sp_trans.gameObject.SetActive(false);
			supportHero[i].sp_bg.gameObject.SetActive(false);
			supportHero[i].static_label_ui.gameObject.SetActive(false);
		}

		for(int i = 0; i < _sprite_stars.Length; ++i)
		{
			// The first star_count sprites show, the rest are hidden.
			if(i < TownBattleManager.Instance._guildBattleStart.star_count)
			{
				_sprite_stars[i].gameObject.SetActive(true);
			}
			else
			{
				_sprite_stars[i].gameObject.SetActive(false);
			}
		}

		if(TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildBattleWaitUI);
		}
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickGuildBattleStart()
	{
		SendGuildBattleStart();
	}
	private void SendGuildBattleStart()
	{
		int[] portion_uids = null;
		
		if(HeroUIStateGuildBattle.Instance != null)
		{
			// Zero entries from GetSelectPortion are dropped, so only chosen ids are sent. Without
			// a HeroUIStateGuildBattle instance the packet carries null.
			portion_uids = System.Array.FindAll(HeroUIStateGuildBattle.Instance.GetSelectPortion(), portion => portion != 0);
		}

		CPacket send_packet = new CPacket();
		C2S_Guild_Battle_Town_PlayStart data = new C2S_Guild_Battle_Town_PlayStart();
		data.portion_uids = portion_uids;
		// Like the potion lookup, this read is skipped when
		// HeroUIStateGuildBattle.Instance is null.
		if(HeroUIStateGuildBattle.Instance != null)
			data.is_auto_skill = HeroUIStateGuildBattle.Instance.IsAutoSkill;

		send_packet.AddBsonPacket(data, PacketType.Guild_Battle_Town_PlayStart);
		// Sent as a request that waits for the server's answer; after that the top bar is hidden
		// and ConnectUI is shown.
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);

		if(TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.Hide();
		}

		ConnectUI.Instance.Show();
	}

	public void OnTownBattleCancelClick()
	{
		// Hides this panel before TownBattleUI.GoBack runs.
		Hide();
		TownBattleUI.Instance.GoBack();	
	}
}
