/*
 * Hosts the management popups under one singleton GameObject. Each ShowX method activates the host
 * through Show, which also clears the shop flag, and then shows or sets up one child popup. Most
 * also skip activating the host when their popup is unassigned or an id is not positive, though a
 * few activate the host first. Hide turns off only the host, while HideAll hides every child and
 * then the host. ShopToHide and ShopToShow let a shop visit hide the host and restore it only if
 * it was active.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagementPopupUI : MonoBehaviour
{
	public static ManagementPopupUI Instance;
	public EquipInfoPopupUI			_equipPopupUI;
	public EquipInfoPopupUI			_itemPopupUI;			
	public HeroEnchantPopupUI		_heroEnchantPopupUI;
	public HeroMixPopupUI			_heroMixPopupUI;
	public EquipSellAllPopupUI		_equipSellAllPopupUI;
	public EquipBuyInvenPopupUI		_equipBuyInvenPopupUI;
	public EquipEnchantPopupUI		_equipEnchantPopupUI;
	public EquipOptionPopupUI		_equipOptionPopupUI;
	public HeroBuyInvenPopupUI		_heroBuyInvenPopupUI;
	public	HeroEvolutionPopupUI	_heroEvolutionPopupUI;
	public	HeroSellPopupUI			_heroSellPopupUI;
	public	HeroRandomLvPopupUI		_heroRandomLvPopupUI;

	private bool					_isShopState = false;

	/// <summary>
	/// Registers the singleton and starts hidden, so popups appear only through a Show call.
	/// </summary>
	void Awake()
	{
		if(Instance)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;

		Hide();
	}
	
	public void Show()
	{
		// Resets the shop flag so that a later ShopToShow never acts on a stale value.
		_isShopState = false;

		gameObject.SetActive(true);
	}
	
	public void ShowItemInfo(int uid)
	{
		if(_itemPopupUI != null && uid > 0)
		{
			Show();

			_itemPopupUI.Show();
			_itemPopupUI.UpdateInfo(uid);
		}
	}

	public void ShowEquipInfo(int uid)
	{
		if(_equipPopupUI != null && uid > 0)
		{
			Show();
			
			_equipPopupUI.Show();
			// Also passes whether the hero screen reports this equipment as part of a set.
			_equipPopupUI.UpdateInfo(uid, HeroManageUI.Instance.GetHeroEquipIsSetItem(uid));
		}
	}

	public void HideEquipInfo()
	{
		if(_equipPopupUI != null)
			_equipPopupUI.Hide();
	}

	public void ShowAttributeInfo(int tid)
	{
		if(_itemPopupUI != null && tid > 0)
		{
			Show();
			
			_itemPopupUI.Show();
			_itemPopupUI.SetEquipAttiributeInfo(tid);
		}
	}

	public void ShowHeroEnchantResult(int uid, ref Dictionary<int, int> skillList, int beforeEnchantStep, int beforeEnchantPoint)
	{
		if(_heroEnchantPopupUI != null)
		{
			Show();

			_heroEnchantPopupUI.Show();
			// skillList is passed by reference straight through to the hero enchant popup.
			_heroEnchantPopupUI.UpdateInfo(uid, ref skillList, beforeEnchantStep, beforeEnchantPoint);
		}
	}

	public void ShowHeroMixFirst(int uid, int tid)
	{
		if(_heroMixPopupUI != null && uid > 0 && tid > 0)
		{
			Show();

			_heroMixPopupUI.ShowFirst(uid, tid);
		}
	}
	
	public void ShowHeroMixSecond(int uid, int tid)
	{
		if(_heroMixPopupUI != null && uid > 0 && tid > 0)
		{
			Show();
			
			_heroMixPopupUI.ShowSecond(uid, tid);
		}
	}

	public void ShowEquipSellAll()
	{
		Show();

		if(_equipSellAllPopupUI != null)
			_equipSellAllPopupUI.Show();
	}
	
	public void ShowEquipBuyInven()
	{
		Show();
		
		if(_equipBuyInvenPopupUI != null)
			_equipBuyInvenPopupUI.Show();
	}

	public void ShowEquipEnchantSuccess(ref EquipInfo equipA, ref EquipInfo equipB)
	{
		if(_equipEnchantPopupUI != null)
		{
			Show();

			// Both equipment states, old and new as EquipEnchantUI supplies them, go by reference
			// to the enchant popup's success view.
			_equipEnchantPopupUI.ShowSuccess(ref equipA, ref equipB);
		}
	}

	public void ShowEquipEnchantFail(int uid, int getEnchantPoint)
	{
		if(_equipEnchantPopupUI != null)
		{
			Show();
			
			_equipEnchantPopupUI.ShowFail(uid, getEnchantPoint);
		}
	}

	public void ShowEquipOptionChange(ref EquipInfo equipA, ref EquipInfo equipB)
	{
		if(_equipOptionPopupUI != null)
		{
			Show();
			
			_equipOptionPopupUI.ShowSuccess(ref equipA, ref equipB);
		}
	}

	public void ShowHeroBuyInven()
	{
		Show();

		// Closes the item info popup before the hero inventory purchase popup opens.
		if(_itemPopupUI != null)
			_itemPopupUI.Hide();

		if(_heroBuyInvenPopupUI != null)
			_heroBuyInvenPopupUI.Show();
	}
	
	public void ShowHeroEvolution(int uid, int newSkillID)
	{
		Show();

		if(_heroEvolutionPopupUI != null)
			_heroEvolutionPopupUI.Setup(uid, newSkillID);
	}

	public void ShowHeroSell(int selectHeroUID)
	{
		if(selectHeroUID > 0)
		{
			Show();

			if(_heroSellPopupUI != null)
				_heroSellPopupUI.Setup(selectHeroUID);
		}
	}

	public void ShowHeroRandomLv(int uid, int level)
	{
		if(uid > 0 && level > 0)
		{
			Show();
			
			if(_heroRandomLvPopupUI != null)
				_heroRandomLvPopupUI.Setup(uid, level);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void HideAll()
	{
		if(_equipPopupUI != null)
			_equipPopupUI.Hide();
		
		if(_itemPopupUI != null)
			_itemPopupUI.Hide();

		if(_heroEnchantPopupUI != null)
			_heroEnchantPopupUI.Hide();

		if(_heroMixPopupUI != null)
			_heroMixPopupUI.Hide();

		if(_equipSellAllPopupUI != null)
			_equipSellAllPopupUI.Hide();
		
		if(_equipBuyInvenPopupUI != null)
			_equipBuyInvenPopupUI.Hide();

		if(_equipEnchantPopupUI != null)
			_equipEnchantPopupUI.Hide();

		if(_equipOptionPopupUI != null)
			_equipOptionPopupUI.Hide();

		if(_heroBuyInvenPopupUI != null)
			_heroBuyInvenPopupUI.Hide();

		if(_heroEvolutionPopupUI != null)
			_heroEvolutionPopupUI.Hide();

		if(_heroSellPopupUI != null)
			_heroSellPopupUI.Hide();

		if(_heroRandomLvPopupUI != null)
			_heroRandomLvPopupUI.Hide();

		Hide();
	}

	public void Close()
	{
		// Runs each info popup's own close handler before everything is hidden.
		CloseEquipPopup();
		CloseItemPopup();

		HideAll();
	}

	public void CloseEquipPopup()
	{
		if(_equipPopupUI != null)
			_equipPopupUI.OnClickClose();
	}

	public void CloseItemPopup()
	{
		if(_itemPopupUI != null)
			_itemPopupUI.OnClickClose();
	}

	public void ShopToHide()
	{
		// Records whether the host was visible so that ShopToShow restores exactly that state.
		_isShopState = gameObject.activeSelf;

		gameObject.SetActive(false);
	}

	public void ShopToShow()
	{
		if(_isShopState)
			gameObject.SetActive(true);
	}
}
