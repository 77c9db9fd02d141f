/*
 * Shows the combined result of a sweep reply. Show adds up gold and experience, VIP bonuses
 * included, and collects the reward items over every clear in adv_cleanup. It then has
 * PlayerManager build temporary sweep heroes so their experience bars can be drawn. Hero and item
 * slots are filled as far as the data goes, and the rest are hidden. Hide must be called
 * afterwards so those heroes are destroyed again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The result of a sweep (clean-up) of a cleared stage: the gold and experience of all the runs
/// together, the team's experience bars and the items won.
/// </summary>
public class AdvCleanUpResultPopup : MonoBehaviour
{
    public static AdvCleanUpResultPopup Instance = null;

    public UILabel _label_Count;
    public UILabel _label_Gold;
    public UILabel _label_Exp;
    public AdvQuestResultHeroSlot[] _heroSlot;
    public AdvQuestResultGetItem[] _getItem;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show(S2C_AdvCleanUp cleanUp)
    {
        gameObject.SetActive(true);

        int gold = 0;
        int exp = 0;
        List<RewardItem> items = new List<RewardItem>();
        foreach (S2C_AdvClear clear in cleanUp.adv_cleanup.Values)
        {
            // Each run adds its base amount and its VIP bonus; for example, three runs of 100 gold
            // plus 10 bonus show a total of 330.
            gold += clear.getGold + clear.vip_bonus_gold;
            exp += clear.getExp + clear.vip_bonus_exp;
            if (clear.reward_item != null)
            {
                items.AddRange(clear.reward_item);
            }
        }
        _label_Count.text = cleanUp.adv_cleanup.Count.ToString();
        _label_Gold.text = gold.ToString("#,##0");
        _label_Exp.text = exp.ToString("#,##0");

        // The hero list is cleared before the sweep heroes are created, so the slots show only
        // those heroes. The summed exp is applied to them before the slots read them.
        PlayerManager.Instance.ClearHero();
        PlayerManager.Instance.CreateCleanUpHeroCharacter();
        PlayerManager.Instance.AddExpCleanUpResult(exp);
        for (int i = 0; i < _heroSlot.Length; i++)
        {
            if (i < PlayerManager.Instance.GetHeroCount())
            {
                _heroSlot[i].Show(PlayerManager.Instance.GetHeorWithIdx(i));
            }
            else
            {
                _heroSlot[i].Hide();
            }
        }

        for (int i = 0; i < _getItem.Length; i++)
        {
            if (i < items.Count)
            {
                // Rewards beyond the number of item slots are collected but not displayed.
                _getItem[i].gameObject.SetActive(true);
                _getItem[i].Show(items[i].getItemType, items[i].getItemId, items[i].getItemCount);
            }
            else
            {
                _getItem[i].gameObject.SetActive(false);
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        PlayerManager.Instance.DestroyCleanUpObj();
        PlayerManager.Instance.ClearHero();
    }
}
