using UnityEngine;

/// <summary>
/// Hero mix screen: the base hero, one material hero chosen from the list of heroes that meet the
/// mix rule of the base hero's grade (HeroMixTableData), and the mix. The result popup then keeps
/// the result, mixes again for gems, or chooses between two results.
/// </summary>
public class HeroMixUI : ManagementBase
{
	public static HeroMixUI Instance;
	public HeroListUI _heroListUI;
	public GameObject _heroCardPrefab;
	public GameObject _basePosition;
	public GameObject _materialPosition;
	public UIButton _btnMix;

	private ManageHeroCard _baseCard;
	private ManageHeroCard _materialCard;

	private HeroMixUI()
	{
		_manageType = ManagementUI.ManageType.kHeroMixUI;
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

	public void Setup(int uid, HeroMixTableData mixData)
	{
		if (_baseCard == null)
		{
			_baseCard = NGUITools.AddChild(_basePosition, _heroCardPrefab).GetComponent<ManageHeroCard>();
			_baseCard._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
			_materialCard = NGUITools.AddChild(_materialPosition, _heroCardPrefab).GetComponent<ManageHeroCard>();
			_materialCard._heroCardType = ManageHeroCard.HeroCardType.kHeroMixMaterial;
		}

		_baseCard.UpdateCard(uid);
		_materialCard.ClearUID();
		_materialCard.Hide();

		_heroListUI.SetRemoveUID(new int[] { uid });
		_heroListUI.ShowMix(mixData);
		UpdateButton();
	}

	public void AddMaterial(int uid)
	{
		int before = _materialCard.Uid;
		_materialCard.UpdateCard(uid);
		_materialCard.Show();
		_heroListUI.SelectCards = new int[] { uid };
		if (before > 0)
			_heroListUI.RefreshHeroCard(before);
		_heroListUI.RefreshHeroCard(uid);
		UpdateButton();
	}

	public void RemoveMaterial(int uid)
	{
		if (_materialCard.Uid == uid)
		{
			_materialCard.ClearUID();
			_materialCard.Hide();
			_heroListUI.SelectCards = null;
			_heroListUI.RefreshHeroCard(uid);
		}
		UpdateButton();
	}

	private void UpdateButton()
	{
		if (_btnMix != null)
			_btnMix.isEnabled = _materialCard.Uid > 0;
	}

	public void OnClickMix()
	{
		if (_materialCard.Uid <= 0)
			return;

		bool isTutorial = TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial();
		HeroInven.Instance.HeroMix(OnAfterMix, _baseCard.Uid, _materialCard.Uid, isTutorial);
	}

	private void OnAfterMix(object packet)
	{
		S2C_Hero_Mix result = (S2C_Hero_Mix)packet;
		if (result.result == 0)
			ManagementPopupUI.Instance.ShowHeroMixFirst(result.hero.uid, result.hero.hero_table_id);
		else
			ServerError(result.result);
	}

	/// <summary>
	/// Keeps the first result.
	/// </summary>
	public void OnHeroMixOk(int uid)
	{
		HeroInven.Instance.HeroMixOk(uid);
		TopInfoBack();
	}

	/// <summary>
	/// Mixes again for gems; the popup then offers both results.
	/// </summary>
	public void OnHeroMixContinue(int uid)
	{
		HeroInven.Instance.HeroMixContinue(OnAfterMixContinue, uid);
	}

	private void OnAfterMixContinue(object packet)
	{
		S2C_Hero_Mix_Continue result = (S2C_Hero_Mix_Continue)packet;
		if (result.result == 0 && result.hero != null && result.firstHero != null)
			ShowBoth(result.firstHero, result.hero);
		else if (result.result < 999)
			ServerError(result.result);
	}

	/// <summary>
	/// The two results of a mix left undecided (after logging in again).
	/// </summary>
	public void OnAfterHeroMixContinueData(object packetData)
	{
		S2C_Hero_Mix_Continue_Data data = (S2C_Hero_Mix_Continue_Data)packetData;
		if (data.firstHero != null && data.hero != null)
			ShowBoth(data.firstHero, data.hero);
	}

	private void ShowBoth(HeroInfo first, HeroInfo second)
	{
		ManagementPopupUI.Instance.ShowHeroMixFirst(first.uid, first.hero_table_id);
		ManagementPopupUI.Instance.ShowHeroMixSecond(second.uid, second.hero_table_id);
	}

	/// <summary>
	/// Keeps confirm {uid, tid} and gives up remove {uid, tid}.
	/// </summary>
	public void OnHeroMixConfirm(int[] confirm, int[] remove)
	{
		HeroInven.Instance.HeroMixConfirm(OnAfterMixConfirm, confirm, remove);
	}

	private void OnAfterMixConfirm(object packet)
	{
		S2C_Hero_Mix_Confirm result = (S2C_Hero_Mix_Confirm)packet;
		if (result.result == 0)
			TopInfoBack();
		else
			ServerError(result.result);
	}

	private void ServerError(int result)
	{
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("ClientError"), result));
	}

	public override void TopInfoBack()
	{
		ManagementPopupUI.Instance.HideAll();
		if (ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroMixUI)
			ManagementUI.Instance.CloseManageUI();
	}
}
