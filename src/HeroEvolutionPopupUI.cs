/*
 * Shows the result of a hero evolution by creating one HeroMixPopupSub from a prefab under a root
 * object and passing it the hero uid and the new skill id. Setup shows the popup first, which
 * localizes the confirm label on the first show only. Closing hides all management popups and,
 * when the evolution screen is current, tells HeroEvolutionUI to go back.
 */
using UnityEngine;


public class HeroEvolutionPopupUI : MonoBehaviour
{
    private HeroMixPopupSub _resultPopup = null;

    public GameObject _resultPopupRoot;
    public GameObject _subPopupPrefab;

    public UILabel _txtBtnConfirm;

    private bool _isFirstShow = true;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void Show()
    {
        if (_isFirstShow)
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

    void Localization()
    {
        _txtBtnConfirm.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupSub_txtBtnConfirm");
    }

    public void Setup(int uid, int newSkillID)
    {
        if(0 < uid)
        {
            Show();

            // The sub-popup is created once and reused by later Setup calls; if the root or prefab
            // is unset, the popup opens with nothing inside.
            if (_resultPopup == null)
            {
                if (_resultPopupRoot != null && _subPopupPrefab != null)
                {
                    GameObject cardObj = NGUITools.AddChild(_resultPopupRoot, _subPopupPrefab);
                    _resultPopup = cardObj.GetComponent<HeroMixPopupSub>();
                }
            }

            if(_resultPopup != null)
            {
                _resultPopup.SetupEvolution(uid, newSkillID);
            }
        }
    }

    public void OnClickClose()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.HideAll();
        }

        if (ManagementUI.Instance &&
            ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEvolutionUI)
        {
            if (HeroEvolutionUI.Instance)
            {
                HeroEvolutionUI.Instance.TopInfoBack();
            }
        }
    }
}
