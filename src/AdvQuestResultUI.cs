/*
 * Shows the adventure-stage result screen when a quest ends, filling either the success panel or
 * the failure panel from AdvQuestUI's clear data and QuestManager's state. Show sets the labels,
 * hero slots and button states, resets each hero to its saved level and exp before adding the exp
 * earned, and then starts coroutines. ClearStarEffect reveals the earned stars, AccountLevelEffect
 * animates the account exp gauge, and ShowGetItem reveals the reward items and then runs the
 * first-clear, max-level, level-up and auto-repeat steps in that order. ShowChallengFail is a
 * separate path for a challenge-tower failure, and the shortcut handlers leave the result screen
 * for town, shop or hero screens.
 */
using UnityEngine;
using System.Collections;

public class AdvQuestResultUI : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other screens call into this one through it.
	/// </summary>
	public static AdvQuestResultUI Instance;

	public GameObject _uiObj;	
	//성공일때
	public UILabel  _label_Success_Gold;
	public UILabel  _label_Success_GetExp;
	public GameObject _obj_Success_VipGold;
	public UILabel  _label_Success_VipGold;	
	public GameObject _obj_Success_VipExp;
	public UILabel _label_Success_VipGetExp;
	public GameObject _obj_Success_EventGold;
	public UITable _table_Success_Item;
	//실패일때
	public UILabel  _label_Fail_Gold;
	public UILabel  _label_Fail_GetExp;
	public GameObject _obj_Fail_VipGold;
	public UILabel  _label_Fail_VipGold;	
	public GameObject _obj_Fail_VipExp;
	public UILabel _label_Fail_VipGetExp;
	public GameObject _obj_Fail_EventGold;
	public UILabel _label_Fail_EventGold;
	
	public UILabel _label_ResultTiele;
	public UILabel _label_HighRankPlayTime;
	public UILabel _label_PlayTime;
	public UILabel _label_Success_CurrentArea;
	public UILabel _label_Fail_CurrentArea;

	public GameObject _successTitleObj;
	public GameObject _FailTitleObj;
	public GameObject _getItemShard;
	
	public GameObject _Detail_Tip_Panel;
	public GameObject _successPanel;
	public GameObject _failPanel;
	public UILabel _staticLabel_AdvHighRankTime;
	public UILabel _staticLabel_AdvPlayTime;
	public UILabel _staticLabel_BonusReward;
	public UILabel _staticLabel_Exp;
	public UILabel _staticLabel_Gold;

	public UILabel _buttonLabel_Success_NextArea;
	public UILabel _buttonLabel_Fail_NextArea;

	public UILabel _staticButtonLabel_Ok;
	public UILabel _staticButtonLabel_Replay;
	public UILabel _staticButtonLabel_Select_Stage;
	public UILabel _staticButtonLabel_Fail_Ok;
	public UILabel _staticButtonLabel_Fail_Replay;
	public UILabel _staticButtonLabel_Fail_Select_Stage;


	/// <summary>
	/// Reward slots filled by ShowGetItem: indexes below the reward count hold reward items, and
	/// when a gather item is granted it uses the next slot, at index getItemCount.
	/// </summary>
	public AdvQuestResultGetItem[] _getItem;
	public AdvQuestResultHeroSlot[]	_successHeroSlot;
	public AdvQuestResultHeroSlot[]	_failHeroSlot;

	public enum NextOpenType
	{
		NONE,
		AREAOPEN,
		DIFFICULTYOPEN,
		CHALLENGETOWER,
	}
		
	private TweenRotation _resultUiRotation;

	public UIButton _nextAreaButton;

	public AdvQuestTipUI _result_Tip_UI;

	public UISlider _Account_Exp_Gage;
	public UILabel _label_Account_Level;
	public UILabel _label_Account_Exp;
	public UISprite _sp_Account_Icon;

	public UILabel _static_Success_ClearTime;
	public UILabel _label_Success_ClearTime;
	public UILabel _label_Success_AccountExp;
	public UILabel _label_Nick;
	public UILabel _label_Clear_Ticket;
	public UILabel _label_Auto_Repeat;
	public GameObject _Clear_Auto_Obj;


	public GameObject _bonus_Exp_Icon;
	public GameObject _bonus_Gold_Icon;
	public UISprite[] _getStar;
	public UISprite[] _getStarBG;

	public GameObject _levelUpEffectObj;
	public Animation _levelUPAnimation;
	/// <summary>
	/// Records the last state passed to SuccessButtonDisable.
	/// </summary>
	private bool _isButtonDim = false;

	/// <summary>
	/// Lets Localization run only on the first Show.
	/// </summary>
	private bool _isFirstShow = true;

	/// <summary>
	/// Tint for disabled buttons, which also lose their BoxCollider; _Dim_Ori_Color puts full white
	/// back when they are enabled again.
	/// </summary>
	private Color _Dim_Color = new Color(0.39215687f, 0.39215687f, 0.39215687f, 1.0f);// 100/255
	private Color _Dim_Ori_Color = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Applied to the exp or gold label when a VIP exp bonus or an event gold bonus is part of the
	/// shown amount; _Ori_Color resets it otherwise.
	/// </summary>
	private Color _Bonus_Color = new Color(243/255f, 197/255f, 15/255f);
	private Color _Ori_Color = Color.white;

	public GameObject _autoRepeat_Popup;
	public UILabel _staticlabel_Popup_Title;
	public UILabel _staticlabel_popup1;
	public UILabel _staticlabel_popup2;
	public UILabel _staticlabel_popupOk;
	public UILabel _label_autoRepeatCount;

	//최대 영웅 레벨 지급
	public UILabel	_staticLabel_reward_Title;
	/// <summary>
	/// Rebuilt with three empty entries on every Show, then filled with heroes that reached
	/// MaxHeroLevel during this run; ShowGetItem opens the max-level reward popup if the first
	/// entry is set.
	/// </summary>
	public HeroCharacter [] _maxLevelHero;

	//도전의 탑 실패시 사용하는 버튼
	public GameObject		_challengeFailButtonObj;
	public UILabel			_label_challenge_Fail_OK;
	public UILabel			_label_challenge_Fail_TowerUI;
	public UILabel			_label_challenge_Fail_ReadyUI;

	/// <summary>
	/// Lets ChallengeLocalization run only on the first challenge failure.
	/// </summary>
	private bool			isChallengeFirst = true;

	/// <summary>
	/// Account level before the run, captured in Show and compared in ShowGetItem to decide whether
	/// the level-up popup appears.
	/// </summary>
	int beforeLevel;

	void Awake ()
	{
		// Instance is assigned before the root is deactivated, so callers can reach the screen
		// while it is hidden.
		Instance = this;

		_uiObj.SetActive(true);
		// The inner _uiObj is left active but the root starts hidden until Show or
		// ShowChallengFail turns it on.
		this.gameObject.SetActive(false);
	}

	void OnDestroy ()
	{
		Instance = null;
	}

	void Start ()
	{
		
	}

	private void Localization()
	{
		// Each label text is looked up by key in the message table; several buttons share a key,
		// so OK buttons show the lobby text and both stage buttons show the same stage-select
		// text.
		_staticLabel_AdvHighRankTime.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_AdvHighRankTime");
		_staticLabel_AdvPlayTime.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_AdvPlayTime");
		_staticLabel_BonusReward.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_BonusReward");
		_staticLabel_Exp.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Exp");
		_staticLabel_Gold.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Gold");
		_staticButtonLabel_Ok.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Lobby");
		_staticButtonLabel_Replay.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Replay");
		_staticButtonLabel_Select_Stage.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_StageSelect");
		_label_Clear_Ticket.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_ClearTicket");
		_label_Auto_Repeat.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_AutoRepeat");
		_staticlabel_Popup_Title.text = InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_popup_title");
		_staticlabel_popup1.text = InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_pupup1");
		_staticlabel_popup2.text = InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_pupup2");
		_staticlabel_popupOk.text = InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_pupupOk");

		_static_Success_ClearTime.text = InGameMessageTable.GetPropertyFromLanguage("static_AdvResult_ClearTime");

		_staticLabel_reward_Title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_accumulate_reward");

		_staticButtonLabel_Fail_Ok.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Lobby");
		_staticButtonLabel_Fail_Replay.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Replay");
		_staticButtonLabel_Fail_Select_Stage.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_StageSelect");
	}

	/// <summary>
	/// Reads AdvQuestUI.Instance._advClear throughout, so the clear data must be in place before
	/// this is called; QuestManager._bQuestClear picks the success or failure branch.
	/// </summary>
	public void Show()
	{
		if (_isFirstShow) 
		{
			this.Localization();
			_isFirstShow = false;
		}

		_autoRepeat_Popup.SetActive(false);

		_challengeFailButtonObj.SetActive(false);

		_maxLevelHero = new HeroCharacter [3];
		
		// Resets the game speed so the WaitForSeconds delays and the Time.deltaTime gauge
		// animation below run at normal speed, whatever speed the battle left.
		Time.timeScale = 1f;

		AdvQuestUI.Instance.HeroSlotEffectHide ();

		gameObject.SetActive(true);
		_levelUpEffectObj.SetActive(false);

		if (QuestManager.Instance.IsAutoRepeat) 
		{
			// During auto repeat the success buttons start dimmed; ShowGetItem enables them again
			// only if auto repeat has been switched off by the end of its popups.
			SuccessButtonDisable (true);
		} 


		if (BigSizeEventPopupUI.Instance != null) 
		{
			BigSizeEventPopupUI.Instance.Send_C2S_EventPopup (BigSizeEventPopupUI.EventPopupCallPlace.kAdvResult);
		}

		if (_getItemShard.gameObject != null)
		_getItemShard.gameObject.SetActive (false);
		
		// Titles and panels are toggled as pairs from the same flag, so exactly one of the success
		// or failure sets is visible.
		_successTitleObj.SetActive(QuestManager.Instance._bQuestClear);
		_successPanel.SetActive(QuestManager.Instance._bQuestClear);

		_FailTitleObj.SetActive(!QuestManager.Instance._bQuestClear);
		_failPanel.SetActive(!QuestManager.Instance._bQuestClear);

		AdvQuestResultHeroSlot[] hSlot;

		if (QuestManager.Instance._bQuestClear)
		{
			_label_Success_CurrentArea.text = QuestManager.Instance.GetQuestName();
			_label_ResultTiele.text = InGameMessageTable.GetPropertyFromLanguage("AdvQuestResultSuccessTitle");
			_buttonLabel_Success_NextArea.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_NextArea");
			

			_label_Success_Gold.text = AdvQuestUI.Instance._advClear.getGold.ToString("#,##0");
			_label_Success_GetExp.text = AdvQuestUI.Instance._advClear.getExp.ToString("#,##0");

			_label_Success_AccountExp.text = AdvQuestUI.Instance._advClear != null ? string.Format("{0}",AdvQuestUI.Instance._advClear.getAccountExp.ToString("#,##0")) : "0";

			hSlot = _successHeroSlot;

			// With a VIP exp bonus the label shows base plus bonus in the bonus tint; for example
			// getExp 1,200 and vip_bonus_exp 300 shows "1,500".
			if (AdvQuestUI.Instance._advClear.vip_bonus_exp > 0) 
			{
				_bonus_Exp_Icon.SetActive(true);
				_label_Success_GetExp.color = _Bonus_Color;
				_label_Success_GetExp.text = string.Format("{0}", (AdvQuestUI.Instance._advClear.getExp + AdvQuestUI.Instance._advClear.vip_bonus_exp).ToString("#,##0"));
			}
			else
			{
				_bonus_Exp_Icon.SetActive(false);
				_label_Success_GetExp.color = _Ori_Color;
			}

			_obj_Success_EventGold.SetActive(false);

			if (UserInfo.Instance.IsActiveEvent(EventID.kAdventureGold))
			{
			}

			// getGold already includes the event bonus, so the label splits it: getGold 1500 with
			// event_bonus_gold 500 shows "1000 + Bonus 500" with no thousands separators.
			if (AdvQuestUI.Instance._advClear.event_bonus_gold > 0)
			{
				_label_Success_Gold.color = _Bonus_Color;
				_label_Success_Gold.text = string.Format("{0} + Bonus {1}", (AdvQuestUI.Instance._advClear.getGold - AdvQuestUI.Instance._advClear.event_bonus_gold), AdvQuestUI.Instance._advClear.event_bonus_gold);
				_obj_Success_EventGold.SetActive(true);
			}

			// One star background is shown for each clear point of the stage, and every filled
			// star starts hidden so ClearStarEffect can reveal them one at a time.
			for (int i =0; i<_getStarBG.Length; i++)
			{
				_getStarBG[i].gameObject.SetActive(i<QuestManager.Instance.AdvStageData.GetClearPoint);
				_getStar[i].gameObject.SetActive(false);
			}

			if (AdvReadyUI.Instance != null)
			{
				// The auto-clear object appears only when this run reached full stars and the
				// ready screen's stored count was below full; with GetClearPoint 3, _clear_Star 3
				// and Stage_StarCount 2 it is shown, and with Stage_StarCount 3 it is hidden.
				if (QuestManager.Instance._clear_Star >= QuestManager.Instance.AdvStageData.GetClearPoint)
				{
					if (AdvReadyUI.Instance.Stage_StarCount < QuestManager.Instance.AdvStageData.GetClearPoint) // 최초 완료
					{
						_Clear_Auto_Obj.SetActive(true);
					}
					else
						_Clear_Auto_Obj.SetActive(false);
				}
				else
					_Clear_Auto_Obj.SetActive(false);
			}
		
			_label_Success_ClearTime.text = GameUtil.GetTimeString((int)AdvQuestUI.Instance._inGamePlayTime);

			// Started by name with the star count earned in this run.
			this.StartCoroutine("ClearStarEffect", QuestManager.Instance._clear_Star);

			// A first clear also dims the buttons; ShowGetItem enables them again after the clear
			// reward popup closes, unless auto repeat is still on.
			if (AdvQuestUI.Instance._advClear != null && AdvQuestUI.Instance._advClear.first_clear)
				SuccessButtonDisable (true);
		}

		else
		{
			// The failure branch shows the tip panel, and its area button takes the previous-area
			// text instead of next-area.
			_result_Tip_UI.Show ();
			_label_Fail_CurrentArea.text = QuestManager.Instance.GetQuestName();
			_label_ResultTiele.text = InGameMessageTable.GetPropertyFromLanguage("AdvQuestResultFailTitle");
			_buttonLabel_Fail_NextArea.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_PrevArea");
			

			
			_label_Fail_Gold.text = AdvQuestUI.Instance._advClear.getGold.ToString("#,##0");
			_label_Fail_GetExp.text = AdvQuestUI.Instance._advClear.getExp.ToString("#,##0");
			
			hSlot = _failHeroSlot;
			
			if (AdvQuestUI.Instance._advClear.vip_bonus_exp > 0) 
			{
				_label_Fail_VipGetExp.text = AdvQuestUI.Instance._advClear.vip_bonus_exp.ToString("#,##0");
				_obj_Fail_VipExp.SetActive(true);
			}
			else
				_obj_Fail_VipExp.SetActive(false);
			
			if (AdvQuestUI.Instance._advClear.vip_bonus_gold > 0) 
			{
				_label_Fail_VipGold.text = AdvQuestUI.Instance._advClear.vip_bonus_gold.ToString("#,##0");
				_obj_Fail_VipGold.SetActive(true);
			}
			else
				_obj_Fail_VipGold.SetActive(false);
			
			// The event gold row follows whether the adventure gold event is active, not the
			// amount, so it can show "+0".
			_obj_Fail_EventGold.SetActive(UserInfo.Instance.IsActiveEvent(EventID.kAdventureGold));
			_label_Fail_EventGold.text = string.Format("+{0}" ,AdvQuestUI.Instance._advClear.event_bonus_gold.ToString("#,##0"));

			//이전 지역 이 없을때 버튼 비적성화
			 if (AdvStageTable.GetBeforeStageID (QuestManager.Instance._currentQuestIdx) <= 0) 
			{
				// The button sprite sits on the label's parent; it is both tinted and made
				// unclickable, and nothing changes if the parent has no UISprite.
				UISprite s = (_buttonLabel_Fail_NextArea.transform.parent.transform as Transform).GetComponent<UISprite>();
				if (s != null)
				{
					s.color = _Dim_Color;
					s.GetComponent<BoxCollider> ().enabled = false;
				}
			}
			else
			{
				// Colour and collider are restored here because an earlier Show may have dimmed
				// the same button.
				UISprite s = (_buttonLabel_Fail_NextArea.transform.parent.transform as Transform).GetComponent<UISprite>();
				if (s != null)
				{
					s.color = _Dim_Ori_Color;
					s.GetComponent<BoxCollider> ().enabled = true;
				}
			}

			// A failed run always ends auto repeat.
			QuestManager.Instance.IsAutoRepeat = false;
		}

		_label_Nick.text = UserInfo.Instance.UserInfoData.nickname;
		_sp_Account_Icon.spriteName = UserInfo.Instance.getAccountLevelIconName();

		//도감 경험치 셋팅
		for (int j =0; j<PlayerManager.Instance.Heros.Count; j ++)
		{
			if (PlayerManager.Instance.Heros [j] != null)
			{
				// Resets each hero to the level and exp saved before the run, so the exp added
				// below starts from that baseline and the max-level check can compare against
				// _saveLevel.
				PlayerManager.Instance.Heros [j]._heroInfo.level = (int)PlayerManager.Instance.Heros [j]._saveLevel;
				PlayerManager.Instance.Heros [j]._heroInfo.exp = (int)PlayerManager.Instance.Heros [j]._saveExp;
			} 

		}
	
		PlayerManager.Instance.AddExp (AdvQuestUI.Instance._advClear.getExp);

		if (AdvQuestUI.Instance._advClear.vip_bonus_exp > 0) 
		{
			// The VIP exp bonus is added in its own AddExp call after the base exp.
			PlayerManager.Instance.AddExp (AdvQuestUI.Instance._advClear.vip_bonus_exp);
		}

		// Account level and exp from before the run come from QuestStagePanel, and the current
		// values come from UserInfo; both are passed to AccountLevelEffect.
		int beforeExp = QuestStagePanel.Instance._beforeAccountExp;
		beforeLevel = QuestStagePanel.Instance._beforeAccountLevel;

		StartCoroutine (AccountLevelEffect(beforeLevel, beforeExp, UserInfo.Instance.UserInfoData.accountInfo.level, UserInfo.Instance.UserInfoData.accountInfo.exp));

		int checkheromax = 0;

		// Slots past the hero count are hidden. A hero counts as newly maxed when its current
		// level is at least MaxHeroLevel but its saved level was below it; with a max of 60, saved
		// 59 and now 60 it is added.
		for (int i =0; i<hSlot.Length; i++)
		{
			if (i < PlayerManager.Instance.GetHeroCount())
			{
				HeroCharacter h = PlayerManager.Instance.GetHeorWithIdx(i);

				if (h._heroInfo.level >= Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note && h._saveLevel.Get() < Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note)
					_maxLevelHero [checkheromax++] = h;

				hSlot[i].Show(h);
			}
			else
				hSlot[i].Hide();
		}

		// The clear scenario plays only after a successful quest whose index is a multiple of 10,
		// such as 10 or 20; ShowGetItem waits until the scenario UI closes.
		if (QuestManager.Instance._bQuestClear && QuestManager.Instance._currentQuestIdx % 10 == 0)
		{
			AdvScenarioUI.Instance.PlayStart(AdvScenarioConditionType.kAdventureClear);
		}

		// Stopped by name before restarting, so a repeated Show does not leave two item sequences
		// running.
		StopCoroutine("ShowGetItem");
		StartCoroutine("ShowGetItem");


	}

	/// <summary>
	/// Challenge-tower failure path: it hides both result panels, shows only the challenge buttons
	/// and ends the battle, without touching rewards, hero exp or the account gauge.
	/// </summary>
	public void ShowChallengFail()
	{
		//도전의 탑 타입일 경우 버튼에 틀린 그림을 보여줌.
		if(isChallengeFirst)
		{
			isChallengeFirst=false;
			ChallengeLocalization();
		}


		Time.timeScale = 1f;
		
		AdvQuestUI.Instance.HeroSlotEffectHide ();
		
		gameObject.SetActive(true);
		_levelUpEffectObj.SetActive(false);


		_successTitleObj.SetActive(false);
		_successPanel.SetActive(false);

		_FailTitleObj.SetActive(false);
		_failPanel.SetActive(false);

		//도전의 탑 실패시 처리할 버튼 UI
		_challengeFailButtonObj.SetActive(true);


		//배틀 매니저 초기화
		BattleManager.Instance.EndBattle ();
	}

	private void ChallengeLocalization()
	{
		_label_challenge_Fail_OK.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Lobby");
		_label_challenge_Fail_TowerUI.text = InGameMessageTable.GetPropertyFromLanguage("label_ChallengeSelectFloor");
		_label_challenge_Fail_ReadyUI.text = InGameMessageTable.GetPropertyFromLanguage("label_ChallengeReadyUI");
	}

	public void Hide()
	{
		// Deactivating the root also stops any coroutines running on this object, including an
		// auto-replay wait in ShowGetItem.
		gameObject.SetActive (false);
	}

	void ImmediateUpdate()
	{
	}

	IEnumerator ShowGetItem()
	{
		// Treated as zero rewards when reward_item is null.
		int getItemCount = AdvQuestUI.Instance._advClear.reward_item != null ? AdvQuestUI.Instance._advClear.reward_item.Length : 0;

		// The first pass activates exactly the slots that will be used so that Reposition lays
		// them out; they are then hidden again, and the later reveal keeps those positions.
		for (int i =0; i<_getItem.Length; i ++)
		{
			if (i<getItemCount)
			{
				_getItem[i].gameObject.SetActive(true); 
			}
			else
				_getItem[i].gameObject.SetActive(false);
		}
	
		//주간미션
		if (AdvQuestUI.Instance._advClear.eventGartherItemCount > 0)
		{
			_getItem[getItemCount].gameObject.SetActive(true); 
		}

		_table_Success_Item.Reposition();

		for (int i =0; i<_getItem.Length; i ++)
		{
			_getItem[i].gameObject.SetActive(false);
		}

		_getItemShard.gameObject.SetActive (false);

		// Waits until the end of the frame before revealing items one by one.
		yield return new WaitForEndOfFrame();

		for (int i =0; i<_getItem.Length; i ++)
		{
			if (i<getItemCount)
			{
				_getItem[i].Show (AdvQuestUI.Instance._advClear.reward_item[i].getItemType, 
				                  AdvQuestUI.Instance._advClear.reward_item[i].getItemId, 
				                  AdvQuestUI.Instance._advClear.reward_item[i].getItemCount);

				_getItem[i].animation.Play("AdvReward_A");

				// Each reward waits for its AdvReward_A animation to finish, polling every 0.1
				// seconds, so items appear in sequence.
				while (_getItem[i].animation.isPlaying) 
				{
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
	
		//주간미션
		if (AdvQuestUI.Instance._advClear.eventGartherItemCount > 0)
		{
			// The gather item is shown in the slot after the rewards, and its animation is not
			// waited on.
			GatherEventInfo gatherInfo = UserInfo.Instance.GetGatherEventInfo(EventGatherType.kAdventure);
			_getItem[getItemCount].Show ("item", gatherInfo.gather_item_table_id, AdvQuestUI.Instance._advClear.eventGartherItemCount);
			_getItem[getItemCount].animation.Play("AdvReward_A");
		}

		yield return null;

		// Highlights are hidden while the popups below run, then turned back on at the end.
		for (int i =0; i<_getItem.Length; i ++)
		{
			if (_getItem[i].gameObject.activeSelf)
			{
				_getItem[i]._highlight_anim.gameObject.SetActive(false);
			}
		}

		if (_getItemShard.activeInHierarchy)
		{
			_getItemShard.GetComponent<AdvQuestResultGetItem>()._highlight_anim.gameObject.SetActive(false);
		}

		// Waits for any scenario started in Show to close.
		while (AdvScenarioUI.Instance != null && AdvScenarioUI.Instance.gameObject.activeInHierarchy) 
		{
			yield return new WaitForSeconds(0.1f);
		}



		// The clear reward popup appears only for a first clear with advClearResult 0, and the
		// sequence waits until it closes.
		if (AdvQuestUI.Instance._advClear != null && AdvQuestUI.Instance._advClear.advClearResult == 0 && AdvQuestUI.Instance._advClear.first_clear) 
		{
			QuestClearRewardUI.Instance.Show ();

			AdvQuestUI.Instance._questClearRewardUIAnimation.Play("QuestClearReward_A");
			
			while (QuestClearRewardUI.Instance!= null && QuestClearRewardUI.Instance.gameObject.activeInHierarchy) 
			{
				yield return new WaitForSeconds(0.1f);
			}

			if (TutorialUI.Instance && TutorialUI.Instance.IsTutorial() && !TutorialUI.Instance.IsPlaying) 
				TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kQuestResultPanel, gameObject);

			yield return null;

		}

		if (_maxLevelHero.Length > 0  && _maxLevelHero[0] != null)
		{
			// The max-level reward popup cancels auto repeat, so the run stops and the buttons are
			// enabled again further down.
			QuestHeroMaxLvRewardUI.instance.Show (_maxLevelHero);
			QuestManager.Instance.IsAutoRepeat = false;

			while (QuestHeroMaxLvRewardUI.instance.gameObject.activeSelf) 
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

		if (beforeLevel < UserInfo.Instance.UserInfoData.accountInfo.level) 
		{
			//계정 레벨 업 연출 전에 보여줌
			while (AdvQuestUI.Instance._areaOpenUIAnimation.isPlaying)
			{
				yield return new WaitForSeconds(0.1f);
			}

			// Receives the levels before and after the run; like the max-level popup, it cancels
			// auto repeat.
			AccountLevelUpPopup.Instance.Show (beforeLevel, UserInfo.Instance.UserInfoData.accountInfo.level);
			QuestManager.Instance.IsAutoRepeat = false;

			while (AccountLevelUpPopup.Instance.gameObject.activeSelf) 
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

		// If auto repeat is still on, the buttons stay dimmed. After 1 second the count popup
		// shows, for example "<count label> 3/10" from _adv_auto_count and AdvRepeatPlayMaxCount,
		// and after 3 more seconds the stage replays unless IsAutoCancel turned auto repeat off
		// during the wait.
		if (!QuestManager.Instance.IsAutoRepeat)
		{
			SuccessButtonDisable (false);
		}
		else
		{
			yield return new WaitForSeconds(1f);
			_label_autoRepeatCount.text = string.Format("{0} {1}/{2}", InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_count"), QuestManager.Instance._adv_auto_count, Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note); 
			_autoRepeat_Popup.SetActive(true);
			yield return new WaitForSeconds(3f);

			if (QuestManager.Instance.IsAutoRepeat)
			{
				ConnectUI.Instance._donHideUI = true;
				AdvQuestUI.Instance.OnReplayGameClick ();			
			}
		}
		
		
		// Highlights come back one item at a time, 0.4 seconds apart.
		for (int i =0; i<_getItem.Length; i ++)
		{
			if (_getItem[i].gameObject.activeSelf)
			{
				_getItem[i]._highlight_anim.gameObject.SetActive(true);
				
				yield return new WaitForSeconds(0.4f);
			}
		}

		if (_getItemShard.activeInHierarchy)
		{
			_getItemShard.GetComponentInChildren<AdvQuestResultGetItem>()._highlight_anim.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Clearing the flag makes the pending check in ShowGetItem skip the replay; it then goes to
	/// stage selection.
	/// </summary>
	public void IsAutoCancel()
	{
		QuestManager.Instance.IsAutoRepeat = false;
		AdvQuestUI.Instance.OnSelectStageClick ();
	}

	public void OnClickShotCutTownCastle()
	{
		// IsAuto is restored from _tempAuto only when _tempAuto is true. The shop and hero
		// shortcuts then send user info, hide the quest screens and load their own town view in
		// the same way.
		if (AdvQuestUI.Instance._tempAuto)
		{
			QuestManager.Instance.IsAuto = AdvQuestUI.Instance._tempAuto;
		}

		UserInfo.Instance.SendUserInfo ();

		AdvQuestUI.Instance.ShowAllHide ();
		QuestLobbyUI.Instance.Hide ();

		TownInfo.Instance.LoadTownWithTownCastle();
	}

	public void OnClickShotCutShop()
	{
		if (AdvQuestUI.Instance._tempAuto)
		{
			QuestManager.Instance.IsAuto = AdvQuestUI.Instance._tempAuto;
		}
		
		UserInfo.Instance.SendUserInfo ();
		
		AdvQuestUI.Instance.ShowAllHide ();
		QuestLobbyUI.Instance.Hide ();
		TownInfo.Instance.LoadTownLobby ();
		MainLobbyUI.Instance.OnClickShopButton();
	}

	public void OnClickShotCutHero()
	{
		if (AdvQuestUI.Instance._tempAuto)
		{
			QuestManager.Instance.IsAuto = AdvQuestUI.Instance._tempAuto;
		}
		
		UserInfo.Instance.SendUserInfo ();
		
		AdvQuestUI.Instance.ShowAllHide ();
		QuestLobbyUI.Instance.Hide ();

		// Only the hero shortcut clears the player's hero list before loading the hero manager.
		PlayerManager.Instance.ClearHero ();

		TownInfo.Instance.LoadTownWithHeroManager ();
	}

	/// <summary>
	/// Animates the account gauge in up to two phases: a fill to the previous level's cap when the
	/// level rose, then a fill from the new start to nowExp. For example, going from level 5 with
	/// 400 exp to level 6 with 100 exp, with prevLevelExp 1000 and nextLevelExp 1200, runs 400 to
	/// 1000 shown at level 5, then 0 to 100 of 1200 shown at level 6.
	/// </summary>
	IEnumerator AccountLevelEffect(int beforeLevel, int beforeExp, int nowLevel, int nowExp)
	{
		int levelDepth = nowLevel - beforeLevel;
		// If more than one level was gained, the first fill starts from 0 instead of the old exp.
		int startExp = levelDepth > 1 ? 0 : beforeExp;

		float realViewExp = startExp;
		float maxExp = 0;

		float deltaTime = 0;

		if (levelDepth > 0)
		{
			maxExp = UserInfo.Instance.UserInfoData.accountInfo.prevLevelExp;
			// When the level rose, the first phase is shown as the level just below the current
			// one; a jump from 5 to 8 starts its display at 7.
			beforeLevel = UserInfo.Instance.UserInfoData.accountInfo.level - 1;
		}
		else
		{
			maxExp = UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp;
		}
		
		_label_Account_Level.text = beforeLevel.ToString();

		while(beforeLevel < nowLevel)
		{
			_Account_Exp_Gage.value = realViewExp/maxExp;
			_label_Account_Exp.text = string.Format("{0} / {1}", Mathf.FloorToInt(realViewExp).ToString(), maxExp.ToString());

			// The lerp factor grows by twice the frame time, and it carries over from this loop
			// into the second one.
			realViewExp =  Mathf.Lerp (startExp, maxExp, deltaTime);
			deltaTime += Time.deltaTime * 2;

			if(_Account_Exp_Gage.value >= 1)
			{
				// A full gauge ends the first phase by jumping to nowLevel, switching the cap to
				// nextLevelExp and playing the level-up effect and sound.
				beforeLevel = nowLevel;
				startExp = 0;
				maxExp = UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp;
				_Account_Exp_Gage.value = 0;

				_label_Account_Level.text = beforeLevel.ToString();

				_levelUpEffectObj.SetActive(true);
				_levelUPAnimation.Play("AdvResult_levelup_A");

				SoundManager.Instance.PlaySound("UIFX_Gauge_UP");

				break;

			}

			yield return null;
		}

		// With no level gained, the first loop never runs, so the second animates from beforeExp
		// to nowExp against nextLevelExp.
		realViewExp = startExp;
		
		while(realViewExp < nowExp)
		{
			_Account_Exp_Gage.value = realViewExp/maxExp;
			_label_Account_Exp.text = string.Format("{0} / {1}",  Mathf.FloorToInt(realViewExp).ToString(), maxExp.ToString());

			realViewExp =  Mathf.Lerp (startExp, nowExp, deltaTime);
			deltaTime += Time.deltaTime * 2;

			if(realViewExp >= nowExp)
			{
				break;
			}
			yield return null;
		}
		// Snaps the gauge, level and exp text to the exact final values once the animation ends.
		_Account_Exp_Gage.value = nowExp/maxExp;
		_label_Account_Level.text = nowLevel.ToString();
		_label_Account_Exp.text = string.Format("{0} / {1}", nowExp.ToString(), maxExp.ToString());

	}

	void SuccessButtonDisable(bool isDis)
	{
		_isButtonDim = isDis;

		// The four success buttons are the sprites on the parents of their labels; entries without
		// a UISprite are skipped.
		UISprite[] buttons = new UISprite [4];
		buttons[0] = (_buttonLabel_Success_NextArea.transform.parent as Transform).GetComponent<UISprite>();
		buttons[1] = (_staticButtonLabel_Ok.transform.parent as Transform).GetComponent<UISprite>();
		buttons[2] = (_staticButtonLabel_Replay.transform.parent as Transform).GetComponent<UISprite>();
		buttons[3] = (_staticButtonLabel_Select_Stage.transform.parent as Transform).GetComponent<UISprite>();

		if (isDis) 
		{
			_buttonLabel_Success_NextArea.alpha = _staticButtonLabel_Select_Stage.alpha = _staticButtonLabel_Replay.alpha = _staticButtonLabel_Ok.alpha = 100;
			
			for (int i = 0; i < buttons.Length; i ++)
			{
				if (buttons[i] != null)
				{
					buttons[i].color = _Dim_Color;
					buttons[i].GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
		else
		{
			_buttonLabel_Success_NextArea.alpha = _staticButtonLabel_Select_Stage.alpha = _staticButtonLabel_Replay.alpha = _staticButtonLabel_Ok.alpha = 255;
			
			for (int i = 0; i < buttons.Length; i ++)
			{
				if (buttons[i] != null)
				{
					buttons[i].color = _Dim_Ori_Color;
					buttons[i].GetComponent<BoxCollider>().enabled = true;
				}
			}
		}
	}

	IEnumerator ClearStarEffect(int idx)
	{
		// Reveals idx filled stars, one every 0.5 seconds, by index into _getStar.
		for (int i =0; i < idx; i ++)
		{
			yield return new WaitForSeconds(0.5f);
			
			_getStar[i].gameObject.SetActive(true);
		}
	}
}
