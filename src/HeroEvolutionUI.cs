/*
 * Runs the hero evolution screen. Setup places the base hero, resets the material slots and
 * filters the shared hero list to same-grade candidates. OnClickCard fills or empties material
 * slots, and every change goes back to the list and to the button state. OnClickEvolution sends
 * the base uid followed by the material uids. OnAfterEvolution finds the skill the evolved hero
 * gained and opens the result popup.
 */
using UnityEngine;

/// <summary>
/// Hero evolution screen: the base hero and the material heroes of the same grade that the
/// evolution condition of that grade asks for (HeroEvolutionConditionTableData: MaterialCount
/// heroes, Price gold). The result popup shows the evolved hero and its new skill.
/// </summary>
public class HeroEvolutionUI : ManagementBase
{
	public static HeroEvolutionUI Instance;
	public HeroListUI _heroListUI;
	public GameObject _heroCardPrefab;
	public GameObject _basePosition;
	public GameObject[] _materialPositions;
	public UILabel _lblPrice;
	public UIButton _btnEvolution;

	private ManageHeroCard _baseCard;
	private ManageHeroCard[] _materialCards;
	private HeroEvolutionConditionTableData _condition;

	/// <summary>
	/// Sets which managed screen, layer and top bar state this is.
	/// </summary>
	private HeroEvolutionUI()
	{
		_manageType = ManagementUI.ManageType.kHeroEvolutionUI;
		_layerType = ManagementUI.LayerType.kNGUI;
		_topInfoData = TopInfoUI.TopInfoUIState.kHeroManageUI;
	}

	public override void AwakeUI()
	{
		Instance = this;
	}

	public override void Hide()
	{
		gameObject.SetActive(false);
		if (_heroListUI != null)
			_heroListUI.Hide();
	}

	public void Setup(int uid)
	{
		HeroInfo hero = HeroInven.Instance.GetHeroInfo(uid);
		if (hero == null)
			return;

		// The cards are created once and reused on later Setups.
		if (_baseCard == null)
		{
			_baseCard = NGUITools.AddChild(_basePosition, _heroCardPrefab).GetComponent<ManageHeroCard>();
			_baseCard._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
			_materialCards = new ManageHeroCard[_materialPositions.Length];
			for (int i = 0; i < _materialCards.Length; i++)
			{
				_materialCards[i] = NGUITools.AddChild(_materialPositions[i], _heroCardPrefab).GetComponent<ManageHeroCard>();
				// The card type is computed from the slot index, so the material card types must
				// be consecutive enum values.
				_materialCards[i]._heroCardType = ManageHeroCard.HeroCardType.kHeroEvolutionMaterial1 + i;
			}
		}

		_condition = Table<HeroEvolutionConditionTableData>.GetProperty(hero.tableData.Grade);
		_baseCard.UpdateCard(uid);
		for (int i = 0; i < _materialCards.Length; i++)
		{
			_materialCards[i].ClearUID();
			_materialCards[i].Hide();
		}

		// Removes the base hero from the candidate list so it cannot also be chosen as a material.
		_heroListUI.SetRemoveUID(new int[] { uid });
		_heroListUI.ShowEvolution(OnClickCard, hero.tableData.Grade);
		UpdateDescription();
	}

	private int MaterialCount
	{
		// For example, a condition asking for 3 materials with only 2 slots gives 2. With no
		// condition the count is 0 and evolution stays disabled.
		get { return _condition == null ? 0 : Mathf.Min(_condition.MaterialCount, _materialCards.Length); }
	}

	private void OnClickCard(int uid, ManageHeroCard.HeroCardType cardType)
	{
		// A hero already placed in a slot is taken back out when tapped again. A slot whose Uid is
		// 0 counts as empty.
		ManageHeroCard selected = System.Array.Find(_materialCards, card => card.Uid == uid);
		if (selected != null)
		{
			selected.ClearUID();
			selected.Hide();
		}
		else if (cardType == ManageHeroCard.HeroCardType.kHeroEvolutionList)
		{
			ManageHeroCard empty = System.Array.Find(_materialCards, card => card.Uid == 0);
			// The first empty slot is filled, but only within MaterialCount. With MaterialCount 2
			// and slots 0 and 1 full, the first empty slot is 2, so the tap is ignored.
			if (empty == null || System.Array.IndexOf(_materialCards, empty) >= MaterialCount)
				return;
			empty.UpdateCard(uid);
			empty.Show();
		}

		// The list marks selections from every slot's uid, including the zeros of empty slots.
		_heroListUI.SelectCards = System.Array.ConvertAll(_materialCards, card => card.Uid);
		_heroListUI.RefreshHeroCard(uid);
		UpdateDescription();
	}

	private int[] GetEvolutionUids()
	{
		// The base uid goes first, then the materials in slot order. With two materials the result
		// is [base, m1, m2].
		int[] uids = new int[1 + MaterialCount];
		uids[0] = _baseCard.Uid;
		for (int i = 0; i < MaterialCount; i++)
			uids[i + 1] = _materialCards[i].Uid;
		return uids;
	}

	private void UpdateDescription()
	{
		if (_lblPrice != null)
			_lblPrice.text = (_condition == null ? 0 : _condition.Price).ToString("N0");
		if (_btnEvolution != null)
			_btnEvolution.isEnabled = MaterialCount > 0 && System.Array.IndexOf(GetEvolutionUids(), 0) < 0;
	}

	public void OnClickEvolution()
	{
		int[] uids = GetEvolutionUids();
		// Repeats the button's rule in case the handler is called while the button is disabled.
		if (MaterialCount == 0 || System.Array.IndexOf(uids, 0) >= 0)
			return;

		if (UserInfo.Instance.UserInfoData.gold < _condition.Price)
		{
			// The message box calls BuyGold by name.
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_msgNeedGold"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));
			return;
		}
		HeroInven.Instance.HeroEvolution(OnAfterEvolution, uids, ItemTypeEnum.kGold, _condition.Price);
	}

	public void BuyGold()
	{
		TopInfoUI.Instance.OnGoldButtonClick();
	}

	private void OnAfterEvolution(object packet)
	{
		S2C_Hero_Evolution result = (S2C_Hero_Evolution)packet;
		if (result.result != 0)
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("ClientError"), result.result));
			return;
		}

		// 진화 후에 새로 생긴 스킬
		int newSkillID = 0;
		HeroTableData after = Table<HeroTableData>.GetProperty(result.table_id);
		HeroTableData before = Table<HeroTableData>.GetProperty(result.tid_before);
		// Takes the first of the evolved hero's SkillCount skills that the previous form lacks. It
		// stays 0 when nothing is new or either table row is missing.
		for (int i = 0; after != null && before != null && i < after.SkillCount && newSkillID == 0; i++)
		{
			if (System.Array.IndexOf(before.SkillID, after.SkillID[i]) < 0)
				newSkillID = after.SkillID[i];
		}

		ManagementPopupUI.Instance.ShowHeroEvolution(result.uid, newSkillID);
		// Refreshes the player's resources after paying the evolution price.
		UserInfo.Instance.SendUserInfo();
	}

	public override void TopInfoBack()
	{
		ManagementPopupUI.Instance.HideAll();
		// The management screen is closed only when it is still on evolution.
		if (ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEvolutionUI)
			ManagementUI.Instance.CloseManageUI();
	}
}
