/*
 * Runs the in-battle screen for adventure quests, challenge-tower runs and skill tests, and
 * handles the server's end-of-battle replies for them. Awake registers the two clear-packet
 * handlers and hides everything. ShowQuestUIPanel then fills the panel for the current battle
 * type, Update runs the clear clock and FixedUpdate moves the progress marker. The clear handlers
 * act only once QuestManager reports the quest as ended; they open the result screens and end the
 * battle. The leave and retry buttons share one sequence: hide the result screens, request user
 * info, write _tempAuto back to auto play, and load the next scene.
 */
using System.Collections;
using UnityEngine;

public class AdvQuestUI : MonoBehaviour
{
	public UIPanel _questUIPanel;

	/// <summary>
	/// Set in Awake only when no instance exists yet and cleared in OnDestroy; several methods here
	/// call through it rather than through this.
	/// </summary>
	public static AdvQuestUI Instance;

	public GameObject _uiObj;

	public UIPanel _autoEffect;

	public Animation _autoButtonAni;

	/// <summary>
	/// Reset to false in ShowQuestUIPanel; the clear checks in this class read
	/// QuestManager.Instance._bQuestClear, not this field.
	/// </summary>
	private bool _bQuestClear;

	/// <summary>
	/// Holds the auto-play flag captured when a clear result arrives. The leave and replay handlers
	/// copy it back into QuestManager.Instance.IsAuto, but only when it is true, so a saved false
	/// leaves IsAuto as it is.
	/// </summary>
	public bool _tempAuto;

	[Header("SkillButton")]
	public UITable _skillButtonTable;

	public SkillButton[] _skillButton;

	public SkillButton _accessorySkillButton;

	public UITable _partyHeroSlotTable;

	public PartyHeroSlot[] _partyHeroSlot;

	public UILabel _getGoldLabel;

	public Animation _getGoldAnimation;

	public Animation _questUIAnimation;

	public GameObject _positionBuffToolTip;

	public GameObject _prefabBuffToolTip;

	public BattleBuffToolTip _battleBuffToolTipUI;

	public GameObject[] _stepPosObj;

	public GameObject _playerPosObj;

	public GameObject _placeInfoObj;

	public UILabel _questName;

	public UISprite _friendHeroIcon;

	public UILabel _friendHeroActiveTimer;

	public UILabel _friendHeroLevel;

	public UIButton _callFriendHeroButton;

	public GameObject _friendUsedSprite;

	public UISprite _friendHeroAttribute;

	public UISprite _friendHeroAttributeBack;

	public UILabel _friendHeroEnchant;

	public UITable _friendHeroStarTable;

	public UISprite[] _friendHeroStar;

	public Animation _questClearRewardUIAnimation;

	public Animation _areaOpenUIAnimation;

	/// <summary>
	/// Real time of the last closed stop prompt; OnBackButtonClick opens no new stop prompt until
	/// more than 3 seconds have passed since it.
	/// </summary>
	public float _stopCancelTime;

	/// <summary>
	/// Time.timeScale saved before a pause prompt opens and written back when the prompt closes;
	/// starts at 1 so a restore before any save leaves normal speed.
	/// </summary>
	private float _saveTimeScale = 1f;

	private bool _isShowUI;

	public UIButton _speedUpButton;

	public Animation _speedUpButtonAnimation;

	public GameObject _guildBuffToolTip;

	public GameObject _prefabGuildBuffUI;

	/// <summary>
	/// Whole seconds shown on the clock: it counts up from 0 in adventure quests and down from the
	/// stage limit in the challenge tower.
	/// </summary>
	public SecureInt _inGamePlayTime;

	public UILabel _label_Clear_Time;

	public UISprite[] _sprite_Clear_Star;

	public UISprite[] _sprite_Clear_StarBG;

	public UITable _clear_Star_table;

	public UITable _clear_StarBG_table;

	/// <summary>
	/// Star count the stage allows, taken from GetClearPoint in StartPlayTimeCheck; Update only
	/// removes stars that are within this limit.
	/// </summary>
	public int _maxStar;

	private bool _isPlayTime;

	/// <summary>
	/// Fractional timer that Update advances each frame; _inGamePlayTime follows it only when the
	/// whole-second part changes.
	/// </summary>
	private float _playTime_f;

	public UITable _buffSlot_Table;

	public GameObject[] _buffSlot_Obj;

	public UILabel _label_NickName;

	public GameObject _autoRepeatObj;

	public UILabel _label_autoRepeatButton;

	public GameObject _GetGoldObj;

	public GameObject _ClearStarObj;

	public GameObject _attckButton;

	public GameObject _autoButton;

	public UILabel _label_AutoButton;

	public GameObject _challengeTimeSlot;

	public UILabel _label_ChallengeTime;

	public S2C_AdvClear _advClear;

	/// <summary>
	/// While true, WaitRecvUserInfo keeps polling and holds back the result panel.
	/// </summary>
	public bool isWait_Recv_UserInfo;

	/// <summary>
	/// Seconds left before the summoned friend hero is removed; set by CallFriendHero and counted
	/// down by FriendHeroDestroy.
	/// </summary>
	private int _friendHeroDestroyTimer;

	public int[] _itemID = new int[3];

	public int[] _itemCount = new int[3];

	public string[] _itemType = new string[3];

	public bool IsShowUI => _isShowUI;

	public bool _playTimeCheck
	{
		get
		{
			return _isPlayTime;
		}
		set
		{
			_isPlayTime = value;
		}
	}

	/// <summary>
	/// Handlers are registered before ShowAllHide deactivates this object, so clear packets still
	/// reach it while the screen is hidden.
	/// </summary>
	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		AddPacket();
		ShowAllHide();
	}

	private void Start()
	{
		_uiObj.SetActive(value: true);
	}

	public void AddPacket()
	{
		PacketManager.Instance.AddPacket(PacketType.Adv_Clear, S2C_AdvClear_Recv);
		PacketManager.Instance.AddPacket(PacketType.Challenge_Clear, S2C_CtopClear_Recv);
		_label_AutoButton.text = InGameMessageTable.GetPropertyFromLanguage("label_advQuest_auto_Btn");
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Does nothing while a tutorial runs, the play clock is stopped or the quest is paused, so
	/// those periods are not counted against the clear time.
	/// </summary>
	private void Update()
	{
		if (BattleManager.Instance == null)
		{
			return;
		}
		if ((bool)ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
		{
			return;
		}
		if ((bool)TutorialUI.Instance && TutorialUI.Instance.IsPlaying)
		{
			return;
		}
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
		{
			if (!_isPlayTime || QuestManager.Instance.IsPause)
			{
				return;
			}
			// Text and star checks run once per whole second: with _playTime_f going from 4.98 to
			// 5.01, (int) gives 5 > 4, so the clock becomes 5 and the label updates.
			_playTime_f += Time.deltaTime;
			if ((int)_playTime_f <= (int)_inGamePlayTime)
			{
				return;
			}
			_inGamePlayTime = (int)_playTime_f;
			_label_Clear_Time.text = timeChange(_inGamePlayTime);
			// Only the highest star still held is tested each second. Example: with 3 stars and
			// ClearTime_GetPoint3 = 60, second 61 drops to 2 stars; the 2-star limit is then
			// tested from the next whole second onward.
			if (QuestManager.Instance._clear_Star >= 3 && _maxStar >= 3)
			{
				if (QuestManager.Instance.AdvStageData.ClearTime_GetPoint3 < (int)_inGamePlayTime)
				{
					QuestManager.Instance._clear_Star--;
					_sprite_Clear_Star[2].gameObject.SetActive(value: false);
				}
			}
			else if (QuestManager.Instance._clear_Star >= 2 && _maxStar >= 2)
			{
				if (QuestManager.Instance.AdvStageData.ClearTime_GetPoint2 < (int)_inGamePlayTime)
				{
					QuestManager.Instance._clear_Star--;
					_sprite_Clear_Star[1].gameObject.SetActive(value: false);
				}
			}
			else if (QuestManager.Instance._clear_Star >= 1 && _maxStar >= 1 && QuestManager.Instance.AdvStageData.ClearTime_GetPoint1 < (int)_inGamePlayTime)
			{
				QuestManager.Instance._clear_Star--;
				_sprite_Clear_Star[0].gameObject.SetActive(value: false);
			}
		}
		else
		{
			// Challenge tower: the timer counts down from the value StartPlayChallengeTime set,
			// and the label changes when the whole-second part falls.
			if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kChallengeTower || !_isPlayTime || QuestManager.Instance.IsPause)
			{
				return;
			}
			_playTime_f -= Time.deltaTime;
			if ((int)_playTime_f >= (int)_inGamePlayTime)
			{
				return;
			}
			_inGamePlayTime = (int)_playTime_f;
			_label_ChallengeTime.text = timeChange(_inGamePlayTime);
			// At zero the clock is stopped first, so the timeout failure is raised once and not on
			// every later frame.
			if ((int)_inGamePlayTime <= 0)
			{
				_isPlayTime = false;
				QuestManager.Instance.ChallengeTimeOutFail();
			}
		}
	}

	public void Show()
	{
		Main.Instance.onLeftButtonDown = false;
		if (base.gameObject != null && !base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(value: true);
		}
		if (QuestManager.Instance.IsAutoRepeat)
		{
			_autoRepeatObj.SetActive(value: true);
		}
		else
		{
			_autoRepeatObj.SetActive(value: false);
		}
		// Shows the auto-repeat count against the table maximum, e.g. "(3/10)" when three of ten
		// runs are done.
		_label_autoRepeatButton.text = $"({QuestManager.Instance._adv_auto_count}/{(int)Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note})";
		_isShowUI = true;
		// Each battle type gets its own set of widgets: skill tests show the attack button instead
		// of auto, the tower shows its countdown, and other battles show buffs, gold and clear
		// stars.
		if ((bool)BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
		{
			_challengeTimeSlot.SetActive(value: false);
			_autoRepeatObj.SetActive(value: false);
			_buffSlot_Table.gameObject.SetActive(value: false);
			_GetGoldObj.SetActive(value: false);
			_ClearStarObj.SetActive(value: false);
			_autoButton.SetActive(value: false);
			_attckButton.SetActive(value: true);
		}
		else if ((bool)BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
		{
			_challengeTimeSlot.SetActive(value: true);
			_buffSlot_Table.gameObject.SetActive(value: false);
			_GetGoldObj.SetActive(value: false);
			_ClearStarObj.SetActive(value: false);
			_autoButton.SetActive(value: true);
			_attckButton.SetActive(value: false);
		}
		else
		{
			_challengeTimeSlot.SetActive(value: false);
			_buffSlot_Table.gameObject.SetActive(value: true);
			_GetGoldObj.SetActive(value: true);
			_ClearStarObj.SetActive(value: true);
			_autoButton.SetActive(value: true);
			_attckButton.SetActive(value: false);
		}
		// Syncs the auto button animation with the auto flag of the current battle type.
		UpdateAutoPlayEffect();
	}

	public void Hide()
	{
		if (base.gameObject != null && base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	public void ShowAllHide()
	{
		base.gameObject.SetActive(value: false);
		if ((bool)AdvQuestResultUI.Instance)
		{
			AdvQuestResultUI.Instance.Hide();
		}
		if ((bool)PlayerManager.Instance)
		{
			PlayerManager.Instance.ClearHero();
		}
		if ((bool)AdvQuestFail.Instance)
		{
			AdvQuestFail.Instance.Hide();
		}
		if ((bool)ChallengeResult.Instance)
		{
			ChallengeResult.Instance.Hide();
		}
	}

	public void ShowQuestResultPanel()
	{
		AdvQuestResultUI.Instance.Show();
	}

	public void ShowAdvReadyUI(int stageIdx)
	{
		Show();
		if (AdvReadyUI.Instance != null)
		{
			AdvReadyUI.Instance.Show(stageIdx);
		}
	}

	/// <summary>
	/// Call when a quest starts: it shows the root, closes every result screen, resets gold to 0,
	/// rebuilds buff slots and the guild buff tooltip, and fills in the friend hero and speed-up
	/// button.
	/// </summary>
	public void ShowQuestUIPanel()
	{
		Show();
		// Stops any friend-hero countdown left from a previous run; it was started by name, so it
		// can be stopped by name.
		StopCoroutine("FriendHeroDestroy");
		UserInfo.Instance.UserInfoData.accountInfo.UpdateInvenCountBefore();
		PlaceInfoShow();
		QuestClearRewardUI.Instance.Hide();
		_questUIPanel.gameObject.SetActive(value: true);
		_questName.text = QuestManager.Instance.GetQuestName();
		if ((bool)AdvQuestClear.Instance)
		{
			AdvQuestClear.Instance.ItemClear();
		}
		if ((bool)AdvQuestResultUI.Instance)
		{
			AdvQuestResultUI.Instance.Hide();
		}
		if ((bool)AdvQuestFail.Instance)
		{
			AdvQuestFail.Instance.Hide();
		}
		if ((bool)AdvQuestClearPanel.Instance)
		{
			AdvQuestClearPanel.Instance.Hide();
		}
		_bQuestClear = false;
		SetGetGold(0);
		BuffSlotSet();
		if (_guildBuffToolTip != null && _prefabGuildBuffUI != null)
		{
			// Old tooltip children are destroyed before a fresh copy of the prefab is added, so a
			// single guild buff UI remains after repeated calls.
			if (_guildBuffToolTip.transform.childCount > 0)
			{
				int childCount = _guildBuffToolTip.transform.childCount;
				for (int i = 0; i < childCount; i++)
				{
					Object.Destroy(_guildBuffToolTip.transform.GetChild(i).gameObject);
				}
			}
			GameObject guildBuffUI = NGUITools.AddChild(_guildBuffToolTip, _prefabGuildBuffUI);
			if (guildBuffUI != null)
			{
				guildBuffUI.GetComponent<GuildBuffToolTip>().SetPotionBuff(GuildBuffToolTip.BattleType.kAdv);
			}
		}
		// The friend hero button is shown only when a friend hero was picked, auto repeat is off
		// and this is not a skill test.
		if (AdvFriendListUI.Instance._friendHeroInfo != null && !QuestManager.Instance.IsAutoRepeat && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kSkillTest)
		{
			HeroTableData heroData = Table<HeroTableData>.GetProperty(AdvFriendListUI.Instance._friendHeroInfo.hero_table_id);
			_friendHeroIcon.spriteName = heroData.IconID;
			_friendHeroLevel.text = AdvFriendListUI.Instance._friendHeroInfo.hero_level.ToString();
			_callFriendHeroButton.gameObject.SetActive(value: true);
			if (AdvFriendListUI.Instance._friendHeroInfo.hero_enchant <= 0)
			{
				_friendHeroEnchant.gameObject.SetActive(value: false);
			}
			else
			{
				_friendHeroEnchant.gameObject.SetActive(value: true);
				_friendHeroEnchant.text = $"+{AdvFriendListUI.Instance._friendHeroInfo.hero_enchant}";
			}
			// An attribute id that is missing from the attribute table is tried as an equipment id
			// and resolved through that item's AttributeID; if both lookups fail, the default icon
			// and grade-0 background are used.
			if (AdvFriendListUI.Instance._friendHeroInfo.hero_attribute_id > 0)
			{
				AttributeTableData attributeData = Table<AttributeTableData>.GetProperty(AdvFriendListUI.Instance._friendHeroInfo.hero_attribute_id);
				if (attributeData == null)
				{
					EquipItemTableData equipItemData = Table<EquipItemTableData>.GetProperty(AdvFriendListUI.Instance._friendHeroInfo.hero_attribute_id);
					if (equipItemData != null)
					{
						attributeData = Table<AttributeTableData>.GetProperty(equipItemData.AttributeID);
					}
				}
				if (attributeData != null)
				{
					_friendHeroAttribute.spriteName = attributeData.IconID;
					_friendHeroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(attributeData.AttackAttributeGrade);
				}
				else
				{
					_friendHeroAttribute.spriteName = EquipItemTableData.AttrIconDefault;
					_friendHeroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
				}
			}
			else
			{
				_friendHeroAttribute.spriteName = EquipItemTableData.AttrIconDefault;
				_friendHeroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
			}
			// Shows as many star sprites as the hero's grade, e.g. grade 3 shows stars 0 to 2 and
			// hides the rest.
			for (int j = 0; j < _friendHeroStar.Length; j++)
			{
				_friendHeroStar[j].gameObject.SetActive(heroData.Grade > j);
			}
			_friendHeroStarTable.repositionNow = true;
		}
		else
		{
			_callFriendHeroButton.gameObject.SetActive(value: false);
		}
		_friendHeroActiveTimer.gameObject.SetActive(value: false);
		_friendUsedSprite.SetActive(value: false);
		UpdateAutoPlayEffect();
		// Speed-up is hidden during the scenario tutorial; otherwise, when allowed, QuestManager
		// applies its time scale before the button state is drawn.
		if (ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
		{
			_speedUpButton.gameObject.SetActive(value: false);
		}
		else if (QuestManager.Instance.IsCanUseSpeedUp())
		{
			QuestManager.Instance.SetAdvTimeScale();
			_speedUpButton.gameObject.SetActive(value: true);
			UpdateSpeedUpEffect();
		}
		else
		{
			_speedUpButton.gameObject.SetActive(value: false);
		}
		if ((bool)_label_NickName)
		{
			_label_NickName.text = UserInfo.Instance.UserInfoData.nickname;
		}
	}

	/// <summary>
	/// The tower uses IsChallengeAuto while every other battle type uses IsAuto, so the same button
	/// shows whichever flag applies.
	/// </summary>
	public void UpdateAutoPlayEffect()
	{
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
		{
			if (QuestManager.Instance.IsChallengeAuto)
			{
				_autoButtonAni.Play("on");
			}
			else
			{
				_autoButtonAni.Play("off");
			}
		}
		else if (QuestManager.Instance.IsAuto)
		{
			_autoButtonAni.Play("on");
		}
		else
		{
			_autoButtonAni.Play("off");
		}
	}

	/// <summary>
	/// Skill tests show the _isSkillTestTimeUp flag on the speed button; other battles show
	/// IsTimeScaleUp.
	/// </summary>
	public void UpdateSpeedUpEffect()
	{
		if ((bool)BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
		{
			if (QuestManager.Instance._isSkillTestTimeUp)
			{
				_speedUpButtonAnimation.Play("on");
			}
			else
			{
				_speedUpButtonAnimation.Play("off");
			}
		}
		else if (QuestManager.Instance.IsTimeScaleUp)
		{
			_speedUpButtonAnimation.Play("on");
		}
		else
		{
			_speedUpButtonAnimation.Play("off");
		}
	}

	public void PlayStartAni()
	{
		StartCoroutine(PlayStartUIAni());
	}

	/// <summary>
	/// Checks every 0.1 seconds until the "start" clip ends, then redraws the auto and speed
	/// buttons so they are not left in the clip's end state.
	/// </summary>
	private IEnumerator PlayStartUIAni()
	{
		_questUIAnimation.Play("start");
		while (_questUIAnimation.IsPlaying("start"))
		{
			yield return new WaitForSeconds(0.1f);
		}
		UpdateAutoPlayEffect();
		UpdateSpeedUpEffect();
	}

	public void HideQuestUI()
	{
		_questUIPanel.gameObject.SetActive(value: false);
		_isShowUI = false;
		if (ChattingUI.Instance != null)
		{
			ChattingUI.Instance.HideSimpleChat();
		}
	}

	public void OnAllJoinBattle()
	{
		PlayerManager.Instance.AllJoinBattle();
	}

	/// <summary>
	/// Flips the auto flag for the current battle type, shows or hides the auto effect, and resets
	/// the player's auto state; other battle types are ignored.
	/// </summary>
	public void OnToggleAuto()
	{
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
		{
			QuestManager.Instance.IsAuto = !QuestManager.Instance.IsAuto;
			_autoEffect.gameObject.SetActiveRecursively(QuestManager.Instance.IsAuto);
			PlayerManager.Instance.ResetPlayAuto();
			if (QuestManager.Instance.IsAuto)
			{
				_autoButtonAni.Play("on");
				return;
			}
			_autoButtonAni.Play("off");
			// When auto is turned off while the hero is running, its target is cleared and it is
			// stopped and set to idle, so it does not keep moving toward the old target.
			if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null && PlayerManager.Instance.GetPlayCharacter().IsPlayAnimation("run"))
			{
				PlayerManager.Instance.GetPlayCharacter()._target = null;
				PlayerManager.Instance.GetPlayCharacter().MoveStop();
				PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eIdle);
			}
		}
		else
		{
			if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kChallengeTower)
			{
				return;
			}
			QuestManager.Instance.IsChallengeAuto = !QuestManager.Instance.IsChallengeAuto;
			_autoEffect.gameObject.SetActiveRecursively(QuestManager.Instance.IsChallengeAuto);
			PlayerManager.Instance.ResetPlayAuto();
			if (QuestManager.Instance.IsChallengeAuto)
			{
				_autoButtonAni.Play("on");
				return;
			}
			_autoButtonAni.Play("off");
			if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null && PlayerManager.Instance.GetPlayCharacter().IsPlayAnimation("run"))
			{
				PlayerManager.Instance.GetPlayCharacter()._target = null;
				PlayerManager.Instance.GetPlayCharacter().MoveStop();
				PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eIdle);
			}
		}
	}

	public void OnSkill1()
	{
		PlayerManager.Instance.UseSkill(1);
	}

	public void OnSkill2()
	{
		PlayerManager.Instance.UseSkill(2);
	}

	public void OnSkill3()
	{
		PlayerManager.Instance.UseSkill(3);
	}

	public void OnSkill4()
	{
		PlayerManager.Instance.UseSkill(4);
	}

	public void OnAccessorySkillClick()
	{
		PlayerManager.Instance.UseSkillAccessorySkill();
	}

	public void GoBack()
	{
		// Once the quest is cleared, leaving is blocked until the result screen is open, so the
		// player cannot skip the result sequence.
		if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
		{
			return;
		}
		ShowAllHide();
		if (_tempAuto)
		{
			QuestManager.Instance.IsAuto = _tempAuto;
		}
		base.gameObject.SetActive(value: false);
		UserInfo.Instance.SendUserInfo();
		TownInfo.Instance.LoadTownWithAdvLobby();
	}

	public void ChallengeToLobby()
	{
		// Leaves when the quest was not cleared or the tower result is showing; returnFloor 0
		// means no tower floor is reopened in the lobby.
		if (!QuestManager.Instance._bQuestClear || ChallengeResult.Instance.gameObject.activeSelf)
		{
			ChallengeTowerUI.Instance.returnFloor = 0;
			ShowAllHide();
			base.gameObject.SetActive(value: false);
			UserInfo.Instance.SendUserInfo();
			TownInfo.Instance.LoadTownWithAdvLobby();
		}
	}

	public void ChallengeToTowerUI()
	{
		ChallengeTowerUI.Instance.returnFloor = 0;
		ShowAllHide();
		base.gameObject.SetActive(value: false);
		UserInfo.Instance.SendUserInfo();
		TownInfo.Instance.LoadTowerWithCTopTowerUI();
	}

	public void ChallengeToTowerRePlay()
	{
		// Sets returnFloor to the floor just played so the ready screen reopens on it.
		ChallengeTowerUI.Instance.returnFloor = ChallengeTowerReady.Instance.c_start.challengeIdx;
		ShowAllHide();
		base.gameObject.SetActive(value: false);
		UserInfo.Instance.SendUserInfo();
		TownInfo.Instance.LoadTowerWithCtopReadyIU();
	}

	public void ChallengeToTowerNextPlay()
	{
		// At or past the ChallengeMaxFloor table value, a message is shown and nothing loads;
		// otherwise the next floor (current + 1) is set as returnFloor.
		if (ChallengeTowerReady.Instance.c_start.challengeIdx >= (int)Table<GlobalTableData>.GetProperty("ChallengeMaxFloor").Note)
		{
			MessageBoxUI.Instance.PushMessageBox("최고 층 입니다.");
			return;
		}
		ChallengeTowerUI.Instance.returnFloor = ChallengeTowerReady.Instance.c_start.challengeIdx + 1;
		ShowAllHide();
		base.gameObject.SetActive(value: false);
		UserInfo.Instance.SendUserInfo();
		TownInfo.Instance.LoadTowerWithCtopReadyIU();
	}

	/// <summary>
	/// All steps run on the coroutine's first step, before its yield break, so starting it acts
	/// like a direct call.
	/// </summary>
	private IEnumerator ShowFirstRewardGoBack()
	{
		AdvQuestResultUI.Instance.Hide();
		ShowAllHide();
		if (_tempAuto)
		{
			QuestManager.Instance.IsAuto = _tempAuto;
		}
		base.gameObject.SetActive(value: false);
		UserInfo.Instance.SendUserInfo();
		TownInfo.Instance.LoadTownWithAdvLobby();
		yield break;
	}

	private void OnQuestMouseDown()
	{
		if (Main.Instance != null && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
		{
			Main.Instance.onLeftButtonDown = true;
		}
	}

	/// <summary>
	/// Slots with an index below heroCount are shown and the rest hidden; e.g. 2 heroes with 4
	/// slots shows slots 0 and 1.
	/// </summary>
	public void SetQuestHeroSlotActive(int heroCount)
	{
		for (int i = 0; i < _partyHeroSlot.Length; i++)
		{
			if (i < heroCount)
			{
				_partyHeroSlot[i].gameObject.SetActive(value: true);
			}
			else
			{
				_partyHeroSlot[i].gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Swaps heroes between slot 0 and slotIdx: slot 0 gets the selected hero and slotIdx gets the
	/// hero currently playing.
	/// </summary>
	public void ChangeHeroSlot(int selectIdx, int slotIdx = 0)
	{
		_partyHeroSlot[0].SetHero(PlayerManager.Instance.Heros[selectIdx], selectIdx);
		// CurPlayCharacterIdx is read here before ChangeCharacter below changes it, so slotIdx and
		// the cooldowns of the other visible slots refer to the hero being switched out.
		_partyHeroSlot[slotIdx].SetHero(PlayerManager.Instance.Heros[PlayerManager.Instance.CurPlayCharacterIdx], PlayerManager.Instance.CurPlayCharacterIdx);
		for (int i = 0; i < _partyHeroSlot.Length; i++)
		{
			if (_partyHeroSlot[i].gameObject.activeSelf)
			{
				if (i == 0)
				{
					_partyHeroSlot[i].ScaleUp();
				}
				else
				{
					_partyHeroSlot[i].SetCoolTime(PlayerManager.Instance.CurPlayCharacterIdx);
				}
			}
		}
		PlayerManager.Instance.ChangeCharacter(selectIdx);
	}

	public void SetPartyHeroSlot(HeroCharacter hero, int heroIdx)
	{
		_partyHeroSlot[heroIdx].SetHero(hero, heroIdx);
	}

	/// <summary>
	/// Polls every 0.1 seconds until isWait_Recv_UserInfo is false, then opens the result panel.
	/// </summary>
	private IEnumerator WaitRecvUserInfo()
	{
		while (isWait_Recv_UserInfo)
		{
			yield return new WaitForSeconds(0.1f);
		}
		ShowQuestResultPanel();
	}

	/// <summary>
	/// One handler serves both normal clears and cleanup (sweep) runs; the start type picked in
	/// QuestStagePanel decides how the packet is read.
	/// </summary>
	public void S2C_AdvClear_Recv(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		if (QuestStagePanel.Instance._startType == QuestStagePanel.StartType.kAdv)
		{
			// A reply that arrives before the quest has ended is ignored.
			if (QuestManager.Instance.GetQuestState() != QuestState.kEnd)
			{
				return;
			}
			S2C_AdvClear advClear = packet.GetBsonPacket<S2C_AdvClear>();
			_advClear = advClear;
			switch ((AdvClearResult)(ushort)advClear.advClearResult)
			{
			case AdvClearResult.kAdvClearSuccess:
				// On a successful clear the result panel waits for user info; otherwise it opens
				// at once.
				if (QuestManager.Instance._bQuestClear)
				{
					isWait_Recv_UserInfo = true;
					StartCoroutine("WaitRecvUserInfo");
				}
				else
				{
					AdvQuestResultUI.Instance.Show();
				}
				break;
			case AdvClearResult.kAdvClearFail:
				AdvQuestResultUI.Instance.Show();
				break;
			// Invalid session, hack and auth-key results return here, skipping the user-info
			// request and EndBattle; unknown codes show the error code and still fall through to
			// them.
			case AdvClearResult.kAdvClearInvalidSession:
				return;
			case AdvClearResult.kAdvClearHack:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AdvClearResult.kAdvClearHack"));
				return;
			case AdvClearResult.kNotAuthKey:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("NotAuthKey"));
				return;
			case AdvClearResult.kDifferentAuthKey:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("DifferentAuthKey"));
				return;
			default:
				MessageBoxUI.Instance.PushMessageBox($"ServerError! \n errorCode {advClear.advClearResult}");
				break;
			}
			// Auto is saved into _tempAuto and switched off before the battle ends, so auto play
			// does not run under the result screen; the leave handlers write it back.
			UserInfo.Instance.SendUserInfo();
			_tempAuto = QuestManager.Instance.IsAuto;
			QuestManager.Instance.IsAuto = false;
			BattleManager.Instance.EndBattle();
		}
		else
		{
			// Cleanup runs (CleanUp_1 and CleanUp_5) read the packet as S2C_AdvCleanUp, mark user
			// info as pending and refresh the inventory.
			if (QuestStagePanel.Instance._startType != QuestStagePanel.StartType.CleanUp_1 && QuestStagePanel.Instance._startType != QuestStagePanel.StartType.CleanUp_5)
			{
				return;
			}
			S2C_AdvCleanUp cleanUp = packet.GetBsonPacket<S2C_AdvCleanUp>();
			isWait_Recv_UserInfo = true;
			AdvReadyUI.Instance.WaitCleanUpPopupShow(cleanUp);
			UserInfo.Instance.SendUserInfo();
			ItemInven.Instance.Send_C2S_Item_Inven();
		}
	}

	public void S2C_CtopClear_Recv(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		S2C_ChallengeClear challengeClear = packet.GetBsonPacket<S2C_ChallengeClear>();
		// Any waiting handler is stopped before a new one starts, so only the newest packet is
		// processed.
		StopCoroutine("waitingCtopClear");
		StartCoroutine("waitingCtopClear", challengeClear);
	}

	/// <summary>
	/// Returns at once unless the quest has ended, then waits while isChallengeClear is set before
	/// reading the result code.
	/// </summary>
	private IEnumerator waitingCtopClear(S2C_ChallengeClear c_clear)
	{
		if (QuestManager.Instance.GetQuestState() != QuestState.kEnd)
		{
			yield break;
		}
		while (QuestManager.Instance.isChallengeClear)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// Result 0 opens the tower result and 1 the failure screen; 2 stops without a message, 3,
		// 101 and 102 show the hack and auth-key messages, and other codes show the number.
		if (c_clear.Result == 0)
		{
			ChallengeResult.Instance.Show(c_clear);
		}
		else if (c_clear.Result == 1)
		{
			AdvQuestResultUI.Instance.ShowChallengFail();
		}
		else
		{
			if (c_clear.Result == 2)
			{
				yield break;
			}
			if (c_clear.Result == 3)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AdvClearResult.kAdvClearHack"));
				yield break;
			}
			if (c_clear.Result == 101)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("NotAuthKey"));
				yield break;
			}
			if (c_clear.Result == 102)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("DifferentAuthKey"));
				yield break;
			}
			MessageBoxUI.Instance.PushMessageBox($"ServerError! \n errorCode {c_clear.Result}");
			yield break;
		}
		// Only results 0 and 1 reach this point; the tower auto flag is saved into _tempAuto
		// before the battle ends.
		UserInfo.Instance.SendUserInfo();
		_tempAuto = QuestManager.Instance.IsChallengeAuto;
		BattleManager.Instance.EndBattle();
	}

	/// <summary>
	/// Checks that heroIdx is in range, then finds the slot holding that hero; returns false when
	/// no slot holds it.
	/// </summary>
	public bool IsPartyHeroWaitCoolTime(int heroIdx)
	{
		if (heroIdx >= 0 && heroIdx < _partyHeroSlot.Length)
		{
			for (int i = 0; i < _partyHeroSlot.Length; i++)
			{
				if (_partyHeroSlot[i].HeroIdx == heroIdx)
				{
					return _partyHeroSlot[i].IsWaitCoolTime();
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Unlike IsPartyHeroWaitCoolTime, this indexes by slot position; out-of-range or empty slots
	/// count as not waiting.
	/// </summary>
	public bool IsPartySlotWaitCoolTime(int slotIdx)
	{
		if (slotIdx >= 0 && slotIdx < _partyHeroSlot.Length && _partyHeroSlot[slotIdx] != null)
		{
			return _partyHeroSlot[slotIdx].IsWaitCoolTime();
		}
		return false;
	}

	public void SetGetGold(int gold)
	{
		// The format adds group separators, e.g. 1234567 becomes "1,234,567" and 0 becomes "0".
		_getGoldLabel.text = gold.ToString("#,##0");
		_getGoldAnimation.Play("ani_GetGoldSprite_get");
	}

	public void HeroSlotEffectHide()
	{
		for (int i = 0; i < _partyHeroSlot.Length; i++)
		{
			_partyHeroSlot[i].HideEffect();
		}
	}

	/// <summary>
	/// Uses the same result-screen guard as GoBack, then starts loading the lobby before hiding the
	/// battle screens.
	/// </summary>
	public void OnSelectStageClick()
	{
		if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
		{
			return;
		}
		LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kSelectStage);
		ShowAllHide();
		UserInfo.Instance.SendUserInfo();
		if (_tempAuto)
		{
			QuestManager.Instance.IsAuto = _tempAuto;
		}
		base.gameObject.SetActive(value: false);
	}

	public void OnReplayGameClick()
	{
		if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
		{
			return;
		}
		TownInfo.Instance.LoadTownWithAdvReplay();
		ShowAllHide();
		UserInfo.Instance.SendUserInfo();
		if (_tempAuto)
		{
			QuestManager.Instance.IsAuto = _tempAuto;
		}
		base.gameObject.SetActive(value: false);
	}

	private IEnumerator ShowFirstRewardReplay()
	{
		AdvQuestResultUI.Instance.Hide();
		TownInfo.Instance.LoadTownWithAdvReplay();
		ShowAllHide();
		UserInfo.Instance.SendUserInfo();
		if (_tempAuto)
		{
			QuestManager.Instance.IsAuto = _tempAuto;
		}
		base.gameObject.SetActive(value: false);
		yield break;
	}

	private IEnumerator ShowFirstRewardNextReplay()
	{
		AdvQuestResultUI.Instance.Hide();
		if (Table<AdvStageTableData>.GetProperty(QuestLobbyUI.Instance.LastPlayIndex + 1) != null)
		{
			TownInfo.Instance.LoadTownWithAdvNextPlay();
			ShowAllHide();
			UserInfo.Instance.SendUserInfo();
			if (_tempAuto)
			{
				QuestManager.Instance.IsAuto = _tempAuto;
			}
			base.gameObject.SetActive(value: false);
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AdvNextAreaPlayNotFountQuest"));
		}
		yield break;
	}

	public void OnNextAdventurePlayClick()
	{
		// After a clear the next stage loads only when NextStage is above 0, else a message is
		// shown; without a clear the button loads the previous stage instead.
		if (QuestManager.Instance._bQuestClear)
		{
			if (QuestManager.Instance.AdvStageData.NextStage > 0)
			{
				if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
				{
					return;
				}
				TownInfo.Instance.LoadTownWithAdvNextPlay();
				ShowAllHide();
				UserInfo.Instance.SendUserInfo();
				if (_tempAuto)
				{
					QuestManager.Instance.IsAuto = _tempAuto;
				}
				base.gameObject.SetActive(value: false);
			}
			else
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AdvNextAreaPlayNotFountQuest"));
			}
		}
		else
		{
			TownInfo.Instance.LoadTownWithAdvPrevPlay();
			ShowAllHide();
			UserInfo.Instance.SendUserInfo();
			if (_tempAuto)
			{
				QuestManager.Instance.IsAuto = _tempAuto;
			}
			base.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Handles the back key in order of priority: close chat, close an open exit prompt, open a
	/// tutorial exit prompt, then open the stop prompt for the current battle type.
	/// </summary>
	public void OnBackButtonClick()
	{
		if (ChattingUI.Instance != null && ChattingUI.Instance.IsShow)
		{
			ChattingUI.Instance.Hide();
		}
		else if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
		{
			// A time scale of 0 means the tutorial prompt froze the game, so its own cancel path
			// restores the saved speed.
			if (Time.timeScale == 0f)
			{
				StopAdvCancelTutorial();
			}
			else
			{
				StopAdvCancel();
			}
		}
		else if (ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
		{
			// During tutorials time is frozen and the cancel callback is a method name called on
			// QuestManager's object, not on this one.
			_saveTimeScale = Time.timeScale;
			Time.timeScale = 0f;
			ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ExitGame"), Main.Instance.gameObject, "OnExitGame", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"), QuestManager.Instance.gameObject, "StopAdvCancelTutorial", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
		}
		else if (TutorialUI.Instance != null && TutorialUI.Instance.IsPlaying)
		{
			_saveTimeScale = Time.timeScale;
			Time.timeScale = 0f;
			ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ExitGame"), Main.Instance.gameObject, "OnExitGame", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"), QuestManager.Instance.gameObject, "StopAdvCancelTutorial", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
		}
		else if (Time.realtimeSinceStartup - _stopCancelTime > 3f)
		{
			// Reached only when more than 3 real seconds have passed since the last cancel; a
			// cleared quest without its result screen opens no prompt.
			if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
			{
				return;
			}
			if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
			{
				StopAdvCancel();
				return;
			}
			// The prompt buttons call methods by name on this object, so StopSkillTest,
			// StopAdvQuest and StopAdvCancel must keep these names.
			if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
			{
				_saveTimeScale = Time.timeScale;
				QuestManager.Instance.SetPause(isPause: true);
				CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
				ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_SkillTest_backButton"), base.gameObject, "StopSkillTest", InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxOK"), base.gameObject, "StopAdvCancel", InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxCancle"));
			}
			else if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
			{
				// The tower prompt neither pauses the quest nor puts characters in the wait state,
				// so the battle keeps running behind it.
				_saveTimeScale = Time.timeScale;
				ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ChallengeStopQuestion"), base.gameObject, "StopAdvQuest", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopOK"), base.gameObject, "StopAdvCancel", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
			}
			else
			{
				_saveTimeScale = Time.timeScale;
				QuestManager.Instance.SetPause(isPause: true);
				CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
				ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopQuestion"), base.gameObject, "StopAdvQuest", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopOK"), base.gameObject, "StopAdvCancel", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
			}
		}
		else if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
		{
			// Within the 3-second window the back key can only close an open prompt.
			StopAdvCancel();
		}
	}

	/// <summary>
	/// Closes the tutorial exit prompt and restores the speed saved when it opened.
	/// </summary>
	public void StopAdvCancelTutorial()
	{
		ExitMessageBoxUI.Instance.Hide();
		Time.timeScale = _saveTimeScale;
		Instance.UpdateAutoPlayEffect();
		Instance.UpdateSpeedUpEffect();
	}

	/// <summary>
	/// Confirms quitting: restores speed, opens the failure screen and stops every character.
	/// </summary>
	public void StopAdvQuest()
	{
		Time.timeScale = _saveTimeScale;
		AdvQuestFail.Instance.Show();
		CharacterManager.Instance.SetAllStop();
		Instance.UpdateAutoPlayEffect();
		Instance.UpdateSpeedUpEffect();
	}

	public void StopSkillTest()
	{
		// Time scale is reset to 1, not to the saved value, because the skill test ends and the
		// lobby loads.
		Time.timeScale = 1f;
		if (MessageBoxUI.Instance.gameObject.activeSelf)
		{
			MessageBoxUI.Instance.OnCloseButtonClick();
		}
		if (Instance != null)
		{
			Instance.StopPlayTimeCheck();
		}
		ShowAllHide();
		CharacterManager.Instance.SetAllStop();
		BattleManager.Instance.EndBattle();
		QuestManager.Instance.SetQuestState(QuestState.kEnd);
		QuestManager.Instance.IsAuto = QuestManager.Instance._tmpIsAuto;
		HideQuestUI();
		base.gameObject.SetActive(value: false);
		LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kLobbyToPictureUI);
	}

	public void StopAdvCancel()
	{
		ExitMessageBoxUI.Instance.Hide();
		Time.timeScale = _saveTimeScale;
		// Marks the cancel time for the 3-second guard in OnBackButtonClick.
		_stopCancelTime = Time.realtimeSinceStartup;
		// The tower prompt did not pause anything, so only other battle types are unpaused and
		// have characters returned to their previous state.
		if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kChallengeTower)
		{
			QuestManager.Instance.SetPause(isPause: false);
			CharacterManager.Instance.SetAllCharacterPrevState();
			CharacterManager.Instance.SetAllCharacterWaitFree();
			// A friend hero still waiting is switched to idle here so it resumes acting.
			if (PlayerManager.Instance.FriendHero != null && PlayerManager.Instance.FriendHero._currentState != null && PlayerManager.Instance.FriendHero._currentState.StateType == CharacterStateType.eWait)
			{
				PlayerManager.Instance.FriendHero.ChangeState(CharacterStateType.eIdle);
			}
		}
		Instance.UpdateAutoPlayEffect();
		Instance.UpdateSpeedUpEffect();
	}

	public void PlaceInfoShow()
	{
		// During the scenario tutorial the place info is left as it is.
		if ((bool)ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
		{
			return;
		}
		if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
		{
			_placeInfoObj.SetActive(value: false);
		}
		else
		{
			_placeInfoObj.SetActive(value: true);
		}
	}

	public void PlaceInfoHide()
	{
		_placeInfoObj.SetActive(value: false);
	}

	private void FixedUpdate()
	{
		int currentStep = QuestManager.Instance._currentStep;
		float x = 0f;
		if (_placeInfoObj.activeSelf && (bool)PlayerManager.Instance && (bool)PlayerManager.Instance.GetPlayCharacter() && !PlayerManager.Instance.GetPlayCharacter().IsDead)
		{
			// Puts the marker between the previous and current step markers by the
			// remaining-distance ratio: with markers at 100 and 300 and a ratio of 0.25, x = 100 +
			// 200 * 0.75 = 250. When hidden or the hero is dead, x stays 0.
			x = _stepPosObj[currentStep - 1].transform.localPosition.x + (_stepPosObj[currentStep].transform.localPosition.x - _stepPosObj[currentStep - 1].transform.localPosition.x) * (1f - QuestManager.Instance.NextStepDistanceRatio());
		}
		_playerPosObj.transform.localPosition = new Vector3(x, _playerPosObj.transform.localPosition.y, _playerPosObj.transform.localPosition.z);
	}

	public void CallFriendHero()
	{
		// The server is told only when PlayerManager accepts the summon and the quest is still
		// playing.
		if (PlayerManager.Instance.CallFriendHero() && QuestManager.Instance.GetQuestState() == QuestState.kPlaying)
		{
			CPacket packet = new CPacket();
			C2S_Adv_UseFriend useFriend = new C2S_Adv_UseFriend
			{
				uid = AdvFriendListUI.Instance._friendHeroInfo.uid
			};
			packet.AddBsonPacket(useFriend, PacketType.Adv_UseFriend);
			ClientSocket.Instance.SendPacket(packet);
			_friendUsedSprite.SetActive(value: true);
			_friendHeroActiveTimer.gameObject.SetActive(value: true);
			// Integer division: with a base of 30 and an AddFriendCallTime of 250, the timer is 30
			// + 2 = 32 seconds.
			_friendHeroDestroyTimer = (int)Table<GlobalTableData>.GetProperty("FriendCallTime").Note + UserInfo.Instance.GetVipTableData().AddFriendCallTime / 100;
			_friendHeroActiveTimer.text = _friendHeroDestroyTimer.ToString();
			StartCoroutine("FriendHeroDestroy");
		}
	}

	/// <summary>
	/// Started by name so ShowQuestUIPanel can stop it by name; when the timer is not above 0 it
	/// ends without removing the hero.
	/// </summary>
	private IEnumerator FriendHeroDestroy()
	{
		if (_friendHeroDestroyTimer > 0)
		{
			while (_friendHeroDestroyTimer > 0)
			{
				yield return new WaitForSeconds(1f);
				// Each second the counter drops only while the battle is not paused and no boss
				// entrance is playing, but the label is redrawn every second.
				if ((bool)BattleManager.Instance && !BattleManager.Instance.IsPause() && !QuestManager.Instance._isBossAppearPlaing)
				{
					_friendHeroDestroyTimer--;
				}
				_friendHeroActiveTimer.text = _friendHeroDestroyTimer.ToString();
			}
			PlayerManager.Instance.RemoveFriendHero();
			_friendHeroActiveTimer.gameObject.SetActive(value: false);
		}
	}

	public void OnClickChatting()
	{
		if (ChattingUI.Instance != null)
		{
			ChattingUI.Instance.Show();
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_InPreparation"));
		}
	}

	public void OnClickSpeedUp()
	{
		if (QuestManager.Instance != null)
		{
			QuestManager.Instance.OnToggleTimeScaleUp();
		}
		UpdateSpeedUpEffect();
	}

	public void StartPlayTimeCheck()
	{
		// Resets both clocks and the star count for an adventure run; the stars shown are limited
		// to the stage's maximum.
		_ClearStarObj.SetActive(value: true);
		_isPlayTime = true;
		_inGamePlayTime = 0;
		_playTime_f = 0f;
		_maxStar = QuestManager.Instance.AdvStageData.GetClearPoint;
		QuestManager.Instance._clear_Star = _maxStar;
		for (int i = 0; i < _sprite_Clear_StarBG.Length; i++)
		{
			_sprite_Clear_StarBG[i].gameObject.SetActive(_maxStar > i);
			// Both star arrays are indexed with the background array's length, so they must hold
			// the same number of sprites.
			_sprite_Clear_Star[i].gameObject.SetActive(_maxStar > i);
		}
		_clear_Star_table.repositionNow = true;
		_clear_StarBG_table.repositionNow = true;
	}

	public void StartPlayChallengeTime()
	{
		_isPlayTime = true;
		// The tower countdown starts from ClearTime_GetPoint1, and the server is told that the
		// timer started.
		_inGamePlayTime = QuestManager.Instance.AdvStageData.ClearTime_GetPoint1;
		_playTime_f = _inGamePlayTime;
		Send_ChallengeTimeStart();
	}

	public void Send_ChallengeTimeStart()
	{
		CPacket packet = new CPacket();
		C2S_ChallegeTimeStart timeStart = new C2S_ChallegeTimeStart
		{
			challengeIdx = ChallengeTowerReady.Instance.c_start.challengeIdx
		};
		packet.AddBsonPacket(timeStart, PacketType.Challenge_TimeStart);
		ClientSocket.Instance.SendPacket(packet);
	}

	public void StartPlayTime()
	{
		_isPlayTime = true;
	}

	public void StopPlayTimeCheck()
	{
		_isPlayTime = false;
	}

	/// <summary>
	/// Formats seconds as mm:ss, e.g. 125 becomes "02:05"; minutes are not wrapped, so 3600 gives
	/// "60:00".
	/// </summary>
	private string timeChange(int t)
	{
		int seconds = t % 60;
		int minutes = t / 60;
		return $"{minutes:00}:{seconds:00}";
	}

	private void BuffSlotSet()
	{
		bool isAutoSkill = AdvReadyUI.Instance.IsAutoSkill;
		int[] selectPortionTableID = AdvReadyUI.Instance.GetSelectPortionTableID();
		// Slot 0 shows auto-skill; slots 1 to 5 are cleared and then turned on for each selected
		// potion id.
		_buffSlot_Obj[0].SetActive(isAutoSkill);
		for (int i = 1; i < _buffSlot_Obj.Length; i++)
		{
			_buffSlot_Obj[i].SetActive(value: false);
		}
		for (int j = 0; j < selectPortionTableID.Length; j++)
		{
			// The ids map to slots 1 attack, 2 defence, 3 attack speed, 4 exp and 5 gold; any id
			// outside these five cases turns on no slot.
			switch ((BuffType)selectPortionTableID[j])
			{
			case BuffType.AttackBuff:
				_buffSlot_Obj[1].SetActive(value: true);
				break;
			case BuffType.DefecneBuff:
				_buffSlot_Obj[2].SetActive(value: true);
				break;
			case BuffType.AtkSpeedBuff:
				_buffSlot_Obj[3].SetActive(value: true);
				break;
			case BuffType.ExpBuff:
				_buffSlot_Obj[4].SetActive(value: true);
				break;
			case BuffType.GoldBuff:
				_buffSlot_Obj[5].SetActive(value: true);
				break;
			}
		}
		_buffSlot_Table.repositionNow = true;
	}

	public void OnAutoRepeatClick()
	{
		// Pauses the quest while the prompt is open; both buttons call methods by name on this
		// object, so AutoRepeatContiue and AutoRepeatCancle must keep these names.
		QuestManager.Instance.SetPause(isPause: true);
		_saveTimeScale = Time.timeScale;
		MessageBoxUI.Instance.PushMessageBox($"{InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_StopPopup")}\n{InGameMessageTable.GetPropertyFromLanguage("static_label_outo_play")} {QuestManager.Instance._adv_auto_count}/{(int)Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note}", base.gameObject, "AutoRepeatContiue", InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"), base.gameObject, "AutoRepeatCancle", InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_Stop"));
	}

	public void AutoRepeatContiue()
	{
		QuestManager.Instance.SetPause(isPause: false);
		StopAdvCancel();
	}

	/// <summary>
	/// Turns auto repeat off and hides its counter, then resumes play as a normal cancel does.
	/// </summary>
	public void AutoRepeatCancle()
	{
		QuestManager.Instance.IsAutoRepeat = false;
		_autoRepeatObj.SetActive(value: false);
		StopAdvCancel();
	}

	public void RepositionSkillButton()
	{
		for (int i = 0; i < _skillButton.Length; i++)
		{
			// Names are first set from button position (index 0 gets SkillButton5) and then from
			// each skill's order entry, so the table lays buttons out in skill order.
			_skillButton[i].gameObject.name = $"SkillButton{6 - (i + 1)}";
		}
		if (HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null)
		{
			HeroCharacter heroCharacter = PlayerManager.Instance.GetPlayCharacter() as HeroCharacter;
			if (heroCharacter != null)
			{
				SkillOrderList skillOrderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(heroCharacter.Data.ID);
				if (skillOrderList != null)
				{
					for (int j = 0; j < _skillButton.Length; j++)
					{
						if (_skillButton[j]._skillData == null)
						{
							continue;
						}
						SkillOrderInfo skillInfo = skillOrderList.GetSkillInfo(_skillButton[j]._skillData.ID);
						if (skillInfo != null)
						{
							// Uses 6 minus the skill's slot index, e.g. skill_idx 1 gives
							// "SkillButton5".
							_skillButton[j].gameObject.name = $"SkillButton{6 - skillInfo.skill_idx}";
						}
					}
				}
			}
		}
		_skillButtonTable.Reposition();
	}

	public void OnClickAttckButton()
	{
		PlayerManager.Instance.UseAttack();
	}

	/// <summary>
	/// Values are compared with the potion table ids from AdvReadyUI in BuffSlotSet.
	/// </summary>
	public enum BuffType
	{
		AutoBuff = 0,
		AttackBuff = 8011,
		DefecneBuff = 8021,
		SpeedBuff = 8031,
		AtkSpeedBuff = 8041,
		GoldBuff = 8051,
		ExpBuff = 8061
	}
}
