/*
 * Shows a timed reward popup for a castle mission. Show fills the item sprite and count, makes the
 * panel visible and starts a three-second timer that calls Hide. Hide also re-enables the enemy
 * build position on the town battle result screen. The label texts are filled once, on the first
 * Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CastleMissionRewardUI : MonoBehaviour
{
    public static CastleMissionRewardUI Instance;
    public GameObject _uiObj;
    public UILabel static_label_btnOk;
    public UILabel label_mail_tip;
    public UILabel label_title;
    public UILabel lable_item_count;
    public UISprite sprite_item;

    private bool _isFirstShow = true; 
 
    private void Awake()
    {                                                                                      
        Instance = this;
        // Deactivated at startup so the popup stays hidden until Show, while Instance is already
        // set for callers.
        gameObject.SetActive(false);
    }

    private void Localization ()
    {
        label_title.text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionRewardUI_Title");
        label_mail_tip.text = InGameMessageTable.GetPropertyFromLanguage("QuestClearRewardTip");
        static_label_btnOk.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
    }
    public void OnCloseButtonClick()
    {
        Hide();
    }

    public void Show(string itemName, string itemCount)
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        gameObject.SetActive(true);
        _uiObj.SetActive(true);

        // If either string is null or empty, the sprite and count keep whatever an earlier Show
        // left in them.
        if (!string.IsNullOrEmpty(itemName) && !string.IsNullOrEmpty(itemCount))
        {
            lable_item_count.text = itemCount;
            sprite_item.spriteName = itemName;
        }

        // Deactivating the object in Hide stops this coroutine, so closing early cancels the
        // timer. A second Show while the popup is open starts another timer, and the earlier one
        // still hides the popup when it runs out.
        StartCoroutine("TimeOverHide");
    }

    private IEnumerator TimeOverHide()
    {
        yield return new WaitForSeconds(3.0f);
        Hide();
    }
    public void Hide()
    {
        TownBattleResultUI.Instance.enemy_build_position.gameObject.SetActive(true);

        gameObject.SetActive(false);
    }
}
