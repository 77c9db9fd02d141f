/*
 * Drives one confirmation popup that handles either a guardian level-up or a grade upgrade.
 * ShowLevelUp or ShowUpgrade fills the labels, stores the price in _cost and records the mode in
 * _upType. OkButtonClick then routes to the matching handler, which checks the player's stock and
 * asks GuardianUI to send the request. IsConnect blocks repeat level-up requests from the moment
 * one is sent until Hide or the effect coroutine clears it. The static Instance is set in Awake,
 * so other code can reach the popup even while it is inactive.
 */
using UnityEngine;
using System.Collections;

public class GuardianUpgradePopup : MonoBehaviour {
    public static GuardianUpgradePopup Instance;
    public GameObject _uiObj;
    public bool IsShow;
    public bool IsConnect;
    public enum UpType {
        LevelUp,
        Upgrade,
    };
    public UpType _upType;
    public UILabel _label_info;
    public UILabel _Txt_now_condition;
    public UILabel _label_now_condition;
    public UILabel _Txt_next_condition;
    public UILabel _label_next_condition;
    public UILabel _label_need_cost;
    public UISprite _need_icon;
    public GameObject _nowStarObj;
    public GameObject _nextStarObj;
    public UILabel _label_okButton;
    public UILabel _label_cancelButton;
    public GameObject _levelUp_Effect;
    private GuardianLevelTableData level_data;

    private int _cost = 0;

    void Awake()
    {
        // Awake deactivates the object straight away, so Start, and the _uiObj activation inside
        // it, first runs when a Show method activates the popup.
        Instance = this;

        gameObject.SetActive(false);
        IsShow = false;
    }

    // Use this for initialization
    void Start () {
        _uiObj.SetActive(true);
    }

    public void Hide() {
        IsConnect = false;
        _levelUp_Effect.SetActive(false);
        gameObject.SetActive(false);
        IsShow = false;
    }
    
    /// <summary>
    /// Restarting the coroutine by name cancels one that is still running, so repeated calls
    /// restart the 1.5 second timer instead of stacking.
    /// </summary>
    public void LevelUpShowEffect(bool MaxLevel) {
        _levelUp_Effect.SetActive(true);

        StopCoroutine("Showlevelup");
        StartCoroutine("Showlevelup", MaxLevel);
    }

    /// <summary>
    /// After 1.5 seconds this hides the effect and reopens level-up requests by clearing IsConnect.
    /// When MaxLevel is true it also closes the whole popup.
    /// </summary>
    private IEnumerator Showlevelup(bool MaxLevel) {
        yield return new WaitForSeconds(1.5f);

        IsConnect = false;
        _levelUp_Effect.SetActive(false);
        if (MaxLevel) {
            Hide();
        }
    }

    public void ShowLevelUp(int grade, int level, GuardianTypeEnum type, bool isNext = false) {
        IsShow = true;
        gameObject.SetActive(true);
        _upType = UpType.LevelUp;

        //별 표시 제거
        _nowStarObj.SetActive(false);
        _nextStarObj.SetActive(false);

        //문구
        _label_info.text = (isNext) ? InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_Next_Text") : InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_Text");
        _Txt_now_condition.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_NowLevel");
        _Txt_next_condition.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_NextLevel");

        _label_now_condition.text = level.ToString();
        // Below the cap, the price comes from the level row, indexed by guardian type and then by
        // grade minus one, so grade 1 reads GradeCost[type][0]. At the cap the labels show 0, and
        // neither level_data nor _cost is updated.
        if (level < GuardianUI.Instance.PetMaxLevel) {
            _label_next_condition.text = (level + 1).ToString();


            level_data = GuardianLevelTable.GetLevelData(level);
            _cost = level_data.GradeCost[type][grade - 1];
            _label_need_cost.text = this._cost.ToString();
            ItemTableData iconTable = Table<ItemTableData>.GetProperty(level_data.CostItemID);
            _need_icon.spriteName = iconTable.IconID;
        }
        else {
            _label_next_condition.text = "0";
            _label_need_cost.text = "0";
        }

        _label_okButton.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_LvUp");
        _label_cancelButton.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");
    }

    public void ShowUpgrade(int grade, int cost) {
        IsShow = true;
        gameObject.SetActive(true);
        _cost = cost;
        _upType = UpType.Upgrade;

        _nowStarObj.SetActive(true);
        _nextStarObj.SetActive(true);

        //문구
        _label_info.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade_Text");
        _Txt_now_condition.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade_NowGrade");
        _Txt_next_condition.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade_NextGrade");

        _label_now_condition.text = grade.ToString();
        _label_next_condition.text = (grade + 1).ToString();
        _label_need_cost.text = cost.ToString();

        _need_icon.spriteName = "coin";

        _label_okButton.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade_Upgrade");
        _label_cancelButton.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");
    }

    public void OkButtonClick() {
        switch (_upType) {
            case UpType.LevelUp:
                OnClickLevelUp();
                break;
            case UpType.Upgrade:
                OnClickUpgrade();
                break;
        }
    }

    public void OnClickLevelUp() {
        if (IsConnect) {
            return;
        }

        int saveCount = 0;
        // Stock is the save_point of the town object that makes the cost item. With no such object
        // the stock counts as zero, so any positive cost fails the check.
        TownObjectInfo card = TownInfo.Instance.GetTownObjectFromMakePoint(level_data.CostItemID);
        if (card != null) {
            saveCount = card.save_point;
        }

        if (saveCount < _cost) {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_Need_Starlight"));
            IsConnect = false;
            Hide();
            return;
        }

        // This is set before sending, so further OK clicks return early until Hide or Showlevelup
        // clears it.
        IsConnect = true;
        GuardianUI.Instance.Send_C2S_Guardian_LevelUp();
    }

    public void OnClickUpgrade() {
        if (UserInfo.Instance.UserInfoData.gold < _cost) {
            // The message box is given this object and the name BuyGold as its callback, with the
            // shop label on its button.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_Need_Cost"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));
            return;
        }

        //진행
        GuardianUI.Instance.Send_C2S_Guardian_Upgrade();
        // Unlike level-up, the popup closes as soon as the upgrade request goes out.
        Hide();
    }

    public void BuyGold() {
        //상점으로 이동
        if (ShopUI.Instance != null) {
            ShopUI.Instance.OnClickTopGoldButton();
        }

        Hide();
    }

    public void OnCloseClick() {
        Hide();
    }
}
