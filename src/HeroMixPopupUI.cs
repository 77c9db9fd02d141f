/*
 * Runs the hero-mix popup with one or two hero cards, each a HeroMixPopupSub built once from
 * _subPopupPrefab and then reused. ShowFirst shows a single card with either confirm or remix
 * buttons, chosen by the hero's grade. ShowSecond adds a second card and swaps in select buttons.
 * Each button goes through MessageBoxUI, which calls a method on this object by name (OnRemix,
 * BuyGem, OnFristMixConfirm, OnSecondMixConfirm). That method then forwards card ids to HeroMixUI
 * when ManagementUI is in the hero-mix screen, and otherwise closes the management popups.
 */
using UnityEngine;
using System.Collections;

public class HeroMixPopupUI : MonoBehaviour
{
	HeroMixPopupSub _firstPopup = null;
	HeroMixPopupSub _secondPopup = null;

	public GameObject _firstPopupRoot;
	public GameObject _secondPopupRoot;
	public GameObject _subPopupPrefab;

	public GameObject _firstBtnRoot;
	public GameObject _secondBtnRoot;

	public GameObject _remixBtnRoot;

	public UILabel _txtBtnConfirm;
	public UILabel _txtBtnConfirm2;
	public UILabel _txtBtnRemix;

	public UILabel _txtSelectExplain;
	public UILabel _txtBtnSelect;
	public UILabel _txtBtnSelect2;

	/// <summary>
	/// Cached remix price, where 0 means it has not been loaded yet.
	/// </summary>
	int _remixPriceCount = 0;

	//use only once
	bool _isFirstShow = true;
	
	#region Unity Sys
	void Start()
	{
		
	}
	#endregion
	
	#region Public Interface
	/// <summary>
	/// Texts come from the message table. The second confirm and select labels copy the first
	/// label's text, and each pair is set only when both labels are assigned.
	/// </summary>
	void Localization()
	{
		if(_txtBtnConfirm != null && _txtBtnConfirm2 != null)
		{
			_txtBtnConfirm.text = 
			InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_txtBtnConfirm");
			_txtBtnConfirm2.text = _txtBtnConfirm.text;
		}

		if(_txtBtnRemix != null)
		{
			_txtBtnRemix.text = 
			InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_txtBtnRemix");
		}

		if(_txtBtnSelect != null && _txtBtnSelect2 != null)
		{
			_txtBtnSelect.text =
				InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_txtBtnSelect");
			_txtBtnSelect2.text = _txtBtnSelect.text;
		}

		if(_txtSelectExplain != null)
		{
			_txtSelectExplain.text = 
				InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_txtSelectExplain");
		}
	}

	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Needs positive ids. For a grade 6 hero the first button row is hidden and the remix row is
	/// shown, and any other grade gets the reverse. The second card and its buttons are hidden. The
	/// card's x position is aligned with _firstBtnRoot.
	/// </summary>
	public void ShowFirst(int uid, int tid)
	{
		if(uid > 0 && tid > 0)
		{
			Show();

			if(_firstPopup == null && _firstPopupRoot != null && _subPopupPrefab != null)
			{
				GameObject clone = 
					NGUITools.AddChild(_firstPopupRoot, _subPopupPrefab);
				_firstPopup = clone.GetComponent<HeroMixPopupSub>();
			}

			HeroTableData heroData = Table<HeroTableData>.GetProperty(tid);
			if(heroData != null && heroData.Grade == 6)
			{
				if(_firstBtnRoot != null && _firstBtnRoot.activeSelf)
					_firstBtnRoot.SetActive(false);
				
				if(_remixBtnRoot != null && !_remixBtnRoot.activeSelf)
					_remixBtnRoot.SetActive(true);
			}
			else
			{
				if(_firstBtnRoot != null && !_firstBtnRoot.activeSelf)
					_firstBtnRoot.SetActive(true);
				
				if(_remixBtnRoot != null && _remixBtnRoot.activeSelf)
					_remixBtnRoot.SetActive(false);
			}
				
			if(_secondPopupRoot != null && _secondPopupRoot.activeSelf)
				_secondPopupRoot.SetActive(false);

			if(_secondBtnRoot != null && _secondBtnRoot.activeSelf)
				_secondBtnRoot.SetActive(false);

			if(_firstPopup != null)
			{
				_firstPopup.Setup(uid, tid);
				if(_firstBtnRoot != null)
				{
					_firstPopup.transform.localPosition = 
						new Vector3(_firstBtnRoot.transform.localPosition.x, 0f, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Hides HeroMixUI and moves the first card back to the origin, undoing ShowFirst's offset. The
	/// first card is not set up again here, so it shows whatever ShowFirst last gave it. Afterwards
	/// only the second button row is visible.
	/// </summary>
	public void ShowSecond(int uid, int tid)
	{
		if(uid > 0 && tid > 0)
		{
			if(HeroMixUI.Instance) HeroMixUI.Instance.Hide();

			Show();
			
			if(_secondPopup == null && _secondPopupRoot != null && _subPopupPrefab != null)
			{
				GameObject clone = 
					NGUITools.AddChild(_secondPopupRoot, _subPopupPrefab);
				_secondPopup = clone.GetComponent<HeroMixPopupSub>();
			}

			if(_firstPopup != null)
			{
				_firstPopup.transform.localPosition = Vector3.zero;
			}

			if(_firstPopupRoot != null && !_firstPopupRoot.activeSelf)
				_firstPopupRoot.SetActive(true);

			if(_secondPopupRoot != null && !_secondPopupRoot.activeSelf)
				_secondPopupRoot.SetActive(true);
			
			if(_secondPopup != null)
			{
				_secondPopup.Setup(uid, tid);
			}

			if(_firstBtnRoot != null && _firstBtnRoot.activeSelf)
				_firstBtnRoot.SetActive(false);

			if(_remixBtnRoot != null && _remixBtnRoot.activeSelf)
				_remixBtnRoot.SetActive(false);

			if(_secondBtnRoot != null && !_secondBtnRoot.activeSelf)
				_secondBtnRoot.SetActive(true);
		}
	}

	#region Mix
	public void OnClickRemix()
	{
		// Reads the price from the "HeroMixAgainCount" Note on the first click, falls back to 300,
		// and then keeps the cached value.
		if(_remixPriceCount == 0)
		{
			GlobalTableData globalData =
				Table<GlobalTableData>.GetProperty("HeroMixAgainCount");
			if(globalData != null)
				_remixPriceCount = globalData.Note;
			else
				_remixPriceCount = 300;
		}

		string msg =
			InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_msgAskRemix");
		string btnMsg =
			InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_msgBtnAskRemix");
	
		// On confirm, MessageBoxUI calls "OnRemix" on this gameObject by name, so renaming that
		// method breaks the link.
		MessageBoxUI.Instance.PushMessageBox(
			string.Format(msg, _remixPriceCount), 
			gameObject,
			"OnRemix",
			btnMsg);
	}

	/// <summary>
	/// When gem is below the price, a not-enough-gems box is queued instead. The gem check runs
	/// only when UserInfo and its data exist. Otherwise the mix continues with the first card's
	/// uid.
	/// </summary>
	public void OnRemix()
	{
		if(UserInfo.Instance != null &&
		   UserInfo.Instance.UserInfoData != null &&
		   UserInfo.Instance.UserInfoData.gem < _remixPriceCount)
		{
			// Stopping before starting keeps only one waiting coroutine running after repeated
			// calls.
			StopCoroutine("WaitMessageBoxOff");
			StartCoroutine("WaitMessageBoxOff");
		}
		else
		{
			if(HeroMixUI.Instance && ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType ==
			   ManagementUI.ManageType.kHeroMixUI)
			{
				HeroMixUI.Instance.OnHeroMixContinue(_firstPopup.UID);
			}
			else
			{
				ManagementPopupUI.Instance.HideAll();
			}
		}
	}
	
	IEnumerator WaitMessageBoxOff()
	{
		// Polls every 0.2 s until the current message box closes, then pushes the next one.
		while(MessageBoxUI.Instance.gameObject.activeSelf)
        {
			yield return new WaitForSeconds(0.2f);
		}
		
		MessageBoxUI.Instance.PushMessageBox(
			InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixNoMoney"),
			this.gameObject,
			"BuyGem",
			InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));
	}

	public void BuyGem()
	{
		if(ShopUI.Instance != null)
		{
			// This popup is handed to ShopUI as _saveActiveObject before the gem shop opens.
			ShopUI.Instance._saveActiveObject = gameObject;
			ShopUI.Instance.OnClickTopJewelButton();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kShopUI);
		}
	}

	/// <summary>
	/// In the hero-mix screen this passes the first card's uid to OnHeroMixOk. Anywhere else it
	/// closes all management popups.
	/// </summary>
	public void OnClickConfirm()
	{
		if(HeroMixUI.Instance && ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType ==
		   ManagementUI.ManageType.kHeroMixUI)
		{
			HeroMixUI.Instance.OnHeroMixOk(_firstPopup.UID);
		}
		else
		{
			ManagementPopupUI.Instance.HideAll();
		}
	}

	/// <summary>
	/// The confirmation text uses the hero's grade and name. If the row is missing, an empty
	/// message is still pushed. Outside the hero-mix screen nothing happens.
	/// </summary>
	public void OnClickSelectFirst()
	{
		if(HeroMixUI.Instance && ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType ==
		   ManagementUI.ManageType.kHeroMixUI)
		{
			HeroTableData hd = Table<HeroTableData>.GetProperty(_firstPopup.TID);
			string msg = string.Empty;
			if(hd != null)
			{
				msg = string.Format(
					InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_msgConfirmMixHero"),
									hd.Grade,
				                    hd.Name);
			}
			
			MessageBoxUI.Instance.PushMessageBox(msg, 
			                                     this.gameObject,
			                                     "OnFristMixConfirm",
			                                     InGameMessageTable.GetPropertyFromLanguage(
				"HeroMix_SelectHero"));
		}
	}
	
	/// <summary>
	/// Sends the chosen card's uid and tid pair first and the other card's pair second, and
	/// OnSecondMixConfirm does the reverse. Both cards must exist, so this is only reachable after
	/// ShowSecond.
	/// </summary>
	public void OnFristMixConfirm()
	{
		HeroMixUI.Instance.OnHeroMixConfirm(
			new int[] { _firstPopup.UID, _firstPopup.TID },
			new int[] { _secondPopup.UID, _secondPopup.TID });
	}

	public void OnClickSelectSecond()
	{
		if(HeroMixUI.Instance && ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType ==
		   ManagementUI.ManageType.kHeroMixUI)
		{
			HeroTableData hd = Table<HeroTableData>.GetProperty(_secondPopup.TID);
			string msg = string.Empty;
			if(hd != null)
			{
				msg = string.Format(
					InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_msgConfirmMixHero"),
									hd.Grade,
				                    hd.Name);
			}
			
			MessageBoxUI.Instance.PushMessageBox(msg, 
			                                     this.gameObject, 
			                                     "OnSecondMixConfirm", 
			                                     InGameMessageTable.GetPropertyFromLanguage(
				"HeroMix_SelectHero"));
		}
	}

	public void OnSecondMixConfirm()
	{
		HeroMixUI.Instance.OnHeroMixConfirm(
			new int[] { _secondPopup.UID, _secondPopup.TID },
			new int[] { _firstPopup.UID, _firstPopup.TID });
	}
	#endregion

	#endregion
}
