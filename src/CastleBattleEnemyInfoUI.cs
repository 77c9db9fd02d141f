/*
 * Shows the enemy town held in TownBattleManager's _townBattleStart, so Show must run only after
 * that reply is stored. Show hides the town battle UI and fills in the owner, defence win rate,
 * trophies, building grades with stored amounts, and guardian slots. The buttons hand off to
 * TownBattleManager. Start sends the non-empty selected potions and the auto-skill flag kept on
 * CastleLobbyUI. Change-enemy asks for another target. Cancel hides this screen and calls
 * TownBattleUI.GoBack.
 */
using UnityEngine;

/// <summary>
/// The raided town, shown over the battle map before the raid starts: its owner, defence record,
/// buildings with their stored amounts, guardians and the trophies at stake, with start, another
/// enemy (for gold) and back.
/// </summary>
public class CastleBattleEnemyInfoUI : MonoBehaviour
{
	public static CastleBattleEnemyInfoUI Instance;

	public UILabel _label_EnemyNickname;
	public UILabel _label_EnemyLevel;
	public UILabel _label_Defence_History;
	public UILabel _label_WinTrophy;
	public UILabel _label_LoseTrophy;
	public UILabel _label_ChangeCost;
	public UILabel[] _label_Level;
	public UILabel[] _label_SaveCount;
	public GuardianGradeSlot[] guardian_list;
	public GameObject _changeEnemyButton;
	public UIToggle _checkAutoSkill;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);

		TownBattleUI.Instance.HideTownBattleUI();
		TownBattleUI.Instance.PlayCloudAni("idle");
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleEnemyInfoUI);

		S2C_Town_Battle_Start enemy = TownBattleManager.Instance._townBattleStart;
		_label_EnemyNickname.text = enemy.nickname;
		_label_EnemyLevel.text = string.Format("Lv{0}", enemy.level);

		int totalBattleCount = enemy.defence_win_count + enemy.defence_lose_count;
		// The win rate is a percentage truncated to an integer, and 0 when there were no defences;
		// for example, 3 wins and 1 loss show 75.
		float rate = totalBattleCount == 0 ? 0 : (float)enemy.defence_win_count / totalBattleCount * 100f;
		_label_Defence_History.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TownBattle_WinRate"), ((int)rate).ToString(), enemy.defence_win_count, enemy.defence_lose_count);
		_label_WinTrophy.text = string.Format("+{0}", enemy.win_trophy);
		_label_LoseTrophy.text = string.Format("-{0}", enemy.lose_trophy);

		// The labels follow TownObjectTypeEnum from kTree to kCastle.
		for (int i = 0; i < _label_Level.Length; i++)
		{
			// Label i shows the building whose TownObjectType value is i + 1. A missing building
			// shows "-" and 0. _label_SaveCount must be at least as long as _label_Level.
			TownObjectInfo info = System.Array.Find(enemy.town_objects, val => val.tableData != null && (int)val.tableData.TownObjectType == i + 1);
			_label_Level[i].text = info != null ? string.Format("Lv{0}", info.tableData.Grade) : "-";
			_label_SaveCount[i].text = info != null ? info.save_point.ToString("N0") : "0";
		}

		for (int i = 0; i < guardian_list.Length; i++)
		{
			// Slots past the end of the guardian array, or every slot when the array is null, are
			// set with no table data and level 0.
			GuardianInfo guardian = enemy.guardians != null && i < enemy.guardians.Length ? enemy.guardians[i] : null;
			guardian_list[i].Set(guardian != null ? guardian._tableData : null, true, guardian != null ? guardian.level : 0);
		}

		// Another enemy can be asked for only in a plain raid.
		_changeEnemyButton.SetActive(!TownBattleManager.Instance._isRevenge && !TownBattleManager.Instance.isDailyBattle);
		_label_ChangeCost.text = Table<GlobalTableData>.GetProperty("TownBattleEnemyChangeCost").Note.ToString("N0");
		// The toggle starts from CastleLobbyUI's shared IsAutoSkill, which OnClickAutoSkill writes
		// back, so the choice is kept between screens.
		_checkAutoSkill.value = CastleLobbyUI.Instance.IsAutoSkill;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickAutoSkill()
	{
		if (_checkAutoSkill.value)
		{
			// Turning auto-skill on needs at least the UseSkillAutoCostGold amount of gold unless
			// IsAutoSkillFree is true. Otherwise a box offers BuyGold, the toggle is switched back
			// off and the shared flag stays unchanged.
			if (UserInfo.Instance.UserInfoData.gold < Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold").Note &&
			    UserInfo.Instance.IsAutoSkillFree() == false)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
				_checkAutoSkill.value = false;
				return;
			}
			CastleLobbyUI.Instance.IsAutoSkill = true;
		}
		else
		{
			CastleLobbyUI.Instance.IsAutoSkill = false;
		}
	}

	public void BuyGold()
	{
		if (ShopUI.Instance != null)
		{
			ShopUI.Instance.OnClickTopGoldButton();
		}
	}

	public void OnClickChangeEnemy()
	{
		TownBattleManager.Instance.Send_C2S_Town_Battle_EnemmyChange();
	}

	public void OnClickBattleStart()
	{
		// Zero entries mark empty potion slots and are dropped. Without the town battle hero
		// screen, an empty array is sent.
		int[] portions = HeroUIStateTownBattle.Instance != null
			? System.Array.FindAll(HeroUIStateTownBattle.Instance.GetSelectPortion(), val => val != 0)
			: new int[0];
		TownBattleManager.Instance.Send_C2S_Town_Battle_PlayStart(portions, CastleLobbyUI.Instance.IsAutoSkill);
	}

	public void OnClickCancel()
	{
		Hide();
		TownBattleUI.Instance.GoBack();
	}
}
