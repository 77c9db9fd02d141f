/*
 * Shows the player's plunder main team and support team and hands off to formation management.
 * Show localizes once, then SetUpTeamData rebuilds the cards from rows 0 and 1 of HeroInven's
 * plunder_party on every opening. OnClickExit returns to the enemy info panel. OnClickTeamMake
 * runs a coroutine that refreshes the hero, equip and item inventories in order before opening the
 * formation screen.
 */
using System.Collections;
using UnityEngine;

public class CastleMissionTeamUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; CastleMissionEnemyInfoUI reaches this screen through it.
	/// </summary>
	public static CastleMissionTeamUI Instance;

	public UILabel _static_label_title;
	public UILabel _static_label_main_team;
	public UILabel _static_label_support_team;
	public UILabel _static_label_explain;
	public UILabel _static_label_exit;
	public UILabel _static_label_make_team;

	public ManageHeroCard[] _mainTeamHeros;
	public ManageHeroCard[] _supportTeamHeros;

	private bool _isFirstShow = true;

	void Awake()
	{
		Instance = this;

		if (gameObject.activeSelf)
			gameObject.SetActive(false);
	}

	void Start()
	{
	}

	public void Localization()
	{
		if (_static_label_exit != null)
			_static_label_exit.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");

		if (_static_label_make_team != null)
			_static_label_make_team.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_make_team");

		if (_static_label_main_team != null)
			_static_label_main_team.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_main_team");

		if (_static_label_support_team != null)
			_static_label_support_team.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_support_team");

		if (_static_label_explain != null)
			_static_label_explain.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_explain");

		if (_static_label_title != null)
			_static_label_title.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_title");
	}

	public void Show()
	{
		if(_isFirstShow){
			Localization();
			_isFirstShow = false;
		}
		// Cards are rebuilt on every Show, so party changes made since the last opening appear.
		SetUpTeamData();
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetUpTeamData()
	{
		// All cards are hidden first, so cards beyond the party length stay hidden. Party slot i
		// feeds card i, so a party must not be longer than its card array.
		for (int i = 0; i < _mainTeamHeros.Length; i++){
			_mainTeamHeros[i].Hide();
		}
		
		for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; i++)
		{
			if (_mainTeamHeros[i] != null){
				_mainTeamHeros[i].Show();
				_mainTeamHeros[i].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[0][i]);
			}
		}

		for (int i = 0; i < _supportTeamHeros.Length; i++){
			_supportTeamHeros[i].Hide();
		}

		for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; i++)
		{
			if (_supportTeamHeros[i] != null) {
				_supportTeamHeros[i].Show();
				_supportTeamHeros[i].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[1][i]);
			}
		}
	}

	public void OnClickExit()
	{
		Hide();
		TopInfoUI.Instance.Show();
		CastleMissionEnemyInfoUI.Instance.Show();
	}
	
	public void OnClickTeamMake()
	{
		StopCoroutine(WaitTeamManagementData());
		// Each click starts the wait coroutine again.
		StartCoroutine(WaitTeamManagementData());
	}

	/// <summary>
	/// Each inventory is requested and then polled every 0.1 s on its IsUpdate flag before the next
	/// request, so the data arrives in order: hero, then equip, then item. If any of the three
	/// inventories is missing, no requests are sent and the formation screen is not opened here,
	/// but the wait below still runs.
	/// </summary>
	private IEnumerator WaitTeamManagementData()
	{
		// 전투에 필요한 데이터가 들어오지 않은 시점이 있다면 이곳에서 기다림.
		if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			
			while (!HeroInven.Instance.IsUpdate)
			{
				yield return new WaitForSeconds(.1f);
			}
			
			EquipInven.Instance.Send_C2S_Equip_Inven();
			while (!EquipInven.Instance.IsUpdate)
			{
				yield return new WaitForSeconds(.1f);
			}
			
			ItemInven.Instance.Send_C2S_Item_Inven();
			while (!ItemInven.Instance.IsUpdate)
			{
				yield return new WaitForSeconds(.1f);
			}
			
			if (ManagementUI.Instance)
			{
				ManagementUI.AfterExitManagementDel = OnAfterHeroManagement;	// 영웅 관리 끝나면 호출해 줄 위임 함수 등록.
				ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);
				CastleLobbyUI.Instance.Hide();
			}
		}
		
		// Waits until the formation screen is active, then selects its toggle at index 2.
		while (!FormationManageUI.Instance.gameObject.activeSelf)
		{
			yield return new WaitForSeconds(.1f);
		}
		
		FormationManageUI.Instance._tglFormationBtns[2].value = true;
	}
	
	public void OnAfterHeroManagement()
	{
	}
}
