/*
 * Detail screen for one guardian, opened with a GuardianInfo. Show stores the info, fills the
 * static labels on first use, switches the top bar, hides the castle character and sets up a row
 * of grade slots built from the guardian type. Clicking a grade slot calls back into
 * OnClickGuardianGradeSlot, which moves the selection between the guardian's own grade and another
 * grade held in _otherGradeInfo. The upgrade button hands off to GuardianUpgradeUI, and the four
 * skill buttons show table-driven tooltips placed over their icons. Hide brings back the castle
 * character, while the close button reopens the castle info window.
 */
using UnityEngine;
using System;

public class GuardianInfoUI : MonoBehaviour
{
    private const int kMaxGuardianLevel = 30;

    public static GuardianInfoUI Instance;
    public GameObject _uiObj;
    public UILabel _label_Name_Title;
    public UILabel _label_Name;

    public UILabel _lblGrade;
    public UILabel _lable_Type;
    public UILabel _label_Attack;
    public UILabel _label_Level;
    public UILabel _label_Defence;
    public UILabel _label_SummonTime;
    public UILabel _label_HP;
    public UILabel _label_UpgradeTime;
    public UISprite[] _sprite_Skill;

    public GameObject[] _skillPositions;
    /// <summary>
    /// Filled lazily by the skill button handlers. It stays null, and is searched for again on each
    /// click, until a camera named UI Camera1 exists.
    /// </summary>
    private Camera _mainCamera;

    public UILabel _staticLable_Type;
    public UILabel _staticLable_Attack;
    public UILabel _staticLable_Level;
    public UILabel _staticLable_Defence;
    public UILabel _staticLable_SummonTime;
    public UILabel _staticLable_HP;
    public UILabel _staticLable_Skill;
    public UILabel _txtGuardianUpgrading;
    public UILabel _staticLabel_Upgrade;
    public UILabel _staticLabel_UpgradeCancel;
    public UILabel _staticLabel_UpgradeImmediate;
    public GameObject _button_Upgrade;
    public GameObject _button_UpgradeCancel;
    public GameObject _button_UpgradeImmediate;

    public GameObject _dummyObj;
    public GameObject _uiCharacter;
    public UISprite[] _skillIcons;


    public GuardianInfoGradeSlotUI[] _gradeGuardianSlots;
    public UISprite[] _nextArrows;

    /// <summary>
    /// Guardian currently shown. Show sets it and every click handler reads it, so the handlers
    /// assume Show has already run.
    /// </summary>
    private GuardianInfo _info;
    /// <summary>
    /// Another grade of the same guardian picked in the grade row; it is null while the guardian's
    /// own grade is selected. The object is reused across clicks rather than created anew each
    /// time.
    /// </summary>
    private GuardianInfo _otherGradeInfo;

    private bool _bOpen;
    private int _currentGrade;
    /// <summary>
    /// Guards Localization so the static labels are filled only on the first Show.
    /// </summary>
    private bool _isFirstShow = true;

    public GuardianInfo Info
    {
        get { return _info; }
    }

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void Start()
    {
        _uiObj.SetActive(true);
    }


    private string _uiCharacterFullPath = string.Empty;

    /// <summary>
    /// A label is overwritten only when it is assigned and its lookup returns text, so a missing
    /// key leaves that label's current text in place.
    /// </summary>
    private void Localization ()
    {
        string language_text;

        language_text = InGameMessageTable.GetPropertyFromLanguage("Type");
        if (_staticLable_Type != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLable_Type.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("Attack");
        if (_staticLable_Attack != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLable_Attack.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("Level");
        if (_staticLable_Level != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLable_Level.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("Defense");
        if (_staticLable_Defence != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLable_Defence.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_GuardianUpgradeTime");
        if (_staticLable_SummonTime != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLable_SummonTime.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("HP");
        if (_staticLable_HP != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLable_HP.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_GuardianUpgradeOK");
        if (_staticLabel_Upgrade != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLabel_Upgrade.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("Cancle");
        if (_staticLabel_UpgradeCancel != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLabel_UpgradeCancel.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgradeImmediate");
        if (_staticLabel_UpgradeImmediate != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLabel_UpgradeImmediate.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("Text_HeroUI_Info_Skill");
        if (_staticLable_Skill != null && !string.IsNullOrEmpty(language_text))
        {
            _staticLable_Skill.text = language_text;
        }

        language_text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrading");
        if(_txtGuardianUpgrading != null && !string.IsNullOrEmpty(language_text))
        {
            _txtGuardianUpgrading.text = language_text;
        }

    }

    public void Show(GuardianInfo info)
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }
        
        // _info must be set before UpdateUI and the grade setup below, because both read it.
        _info = info;

        gameObject.SetActive(true);

        UpdateUI();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianInfo);
        TownCastleInfoUI.Instance.HideUICharacter();

        _currentGrade = _info._tableData.Grade;

        // The guardian counts as open when the castle grade is above its LevelCheck. A castle
        // grade of 5 with LevelCheck 3 gives 2, which is open; equal values give 0, which is
        // closed.
        if (TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade - _info._tableData.LevelCheck > 0)
            _bOpen = true;
        else
            _bOpen = false;

        int totalGrade = 1;

        if(_bOpen)
        {
            totalGrade = TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade - _info._tableData.LevelCheck;
        }

        for(int i = 0; i < _gradeGuardianSlots.Length; i++)
        {
            // Slot i gets table ID 1000 × GuardianType + i + 1, so for type 2 the slots receive
            // 2001, 2002 and so on, in order.
            _gradeGuardianSlots[i].SetInfo(1000 * info._tableData.GuardianType + i + 1);
            // Grade 3 selects slot 2 and flags the same slot for SetBlackPanel, which hides the
            // panel on that slot and shows it on the others.
            _gradeGuardianSlots[i].SetSelected(i == info._tableData.Grade - 1);
            _gradeGuardianSlots[i].SetBlackPanel(i == info._tableData.Grade - 1);
        }

        for(int i = 0; i < _nextArrows.Length; i++)
        {
            // Arrows before the current grade are turned on: grade 2 turns on arrows 0 and 1 and
            // turns off the rest.
            if(i < _info._tableData.Grade)
            {
                _nextArrows[i].spriteName = "next_on_arrow01";
            }
            else
            {
                _nextArrows[i].spriteName = "next_off_arrow01";
            }
        }

        // Each Show starts with the guardian's own grade selected and no other grade held.
        _otherGradeInfo = null;
    }

    public void OnClickGuardianGradeSlot(int tableID)
    {
        // Clicking the guardian's own grade clears the other grade and restores the default
        // selection.
        if(_info.table_id == tableID)
        {
            _otherGradeInfo = null;
            for(int i = 0; i < _gradeGuardianSlots.Length; i++)
            {
                _gradeGuardianSlots[i].SetSelected(i == _info._tableData.Grade - 1);
                _gradeGuardianSlots[i].SetBlackPanel(i == _info._tableData.Grade - 1);
            }
        }
        else
        {
            if(_otherGradeInfo == null)
            {
                _otherGradeInfo = new GuardianInfo();
            }
            // Only the table ID is written here; the loop below reads the grade through _tableData
            // of the reused object.
            _otherGradeInfo.table_id = tableID;
            for(int i = 0; i < _gradeGuardianSlots.Length; i++)
            {
                _gradeGuardianSlots[i].SetSelected(i == _otherGradeInfo._tableData.Grade - 1);
                // The selection border follows the clicked grade, while the black-panel slot stays
                // on the guardian's own grade.
                _gradeGuardianSlots[i].SetBlackPanel(i == _info._tableData.Grade - 1);
            }
        }

        UpdateUI();
    }

    public void UpdateUI(bool isReCreate = false)
    {
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Brings back the castle info character that Show hid, without reopening the castle
        // window.
        TownCastleInfoUI.Instance.ShowUICharacter();
    }

    public void CloseButtonClick()
    {
        gameObject.SetActive(false);
        // Unlike Hide, this reopens the castle info window with that window's own stored info.
        TownCastleInfoUI.Instance.Show( TownCastleInfoUI.Instance._info );
    }

    public void UpgradeClick()
    {
        // An UpGradeID of 0 means there is no next grade. A message box is shown instead, and this
        // window stays open.
        if (_info._tableData.UpGradeID == 0)
        {
            MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "CantUpgradeGuardian_MaxGrade" ) );
            return;
        }

        // This window is hidden first so the upgrade window takes over; the upgrade window
        // receives the current table ID.
        Hide();
        GuardianUpgradeUI.Instance.Show( _info.table_id );
    }

    /// <summary>
    /// The four handlers differ only in skillIndex, from 0 to 3. A SkillID of 0 makes the click do
    /// nothing. Otherwise the tooltip is anchored at _skillPositions[skillIndex], projected to
    /// screen space through the UI camera, and it is skipped if the skill row, the camera or the
    /// anchor is missing.
    /// </summary>
    void OnSkillButtonClick_1()
    {
        int skillIndex = 0;
        // Indexing SkillID assumes the table array has at least skillIndex + 1 entries.
        if (_info._tableData.SkillID[skillIndex] == 0)
            return;

        if (_mainCamera == null)
            _mainCamera = Array.Find(Camera.allCameras, cam => cam.name == "UI Camera1");

        SkillInfoTableData skillTableInfo = Table<SkillInfoTableData>.GetProperty(_info._tableData.SkillID[skillIndex]);
        if (skillTableInfo != null && _mainCamera != null && skillIndex < _skillPositions.Length && _skillPositions[skillIndex] != null)
        {
            CommonUI.Instance.ToolTip(skillTableInfo.Name, skillTableInfo.SkillDescription, _mainCamera.name, _mainCamera.WorldToScreenPoint(_skillPositions[skillIndex].transform.position));
        }
    }

    /// <summary>
    /// Same steps as OnSkillButtonClick_1, for skill index 1.
    /// </summary>
    void OnSkillButtonClick_2()
    {
        int skillIndex = 1;
        if (_info._tableData.SkillID[skillIndex] == 0)
            return;

        if (_mainCamera == null)
            _mainCamera = Array.Find(Camera.allCameras, cam => cam.name == "UI Camera1");

        SkillInfoTableData skillTableInfo = Table<SkillInfoTableData>.GetProperty(_info._tableData.SkillID[skillIndex]);
        if (skillTableInfo != null && _mainCamera != null && skillIndex < _skillPositions.Length && _skillPositions[skillIndex] != null)
        {
            CommonUI.Instance.ToolTip(skillTableInfo.Name, skillTableInfo.SkillDescription, _mainCamera.name, _mainCamera.WorldToScreenPoint(_skillPositions[skillIndex].transform.position));
        }
    }

    /// <summary>
    /// Same steps as OnSkillButtonClick_1, for skill index 2.
    /// </summary>
    void OnSkillButtonClick_3()
    {
        int skillIndex = 2;
        if (_info._tableData.SkillID[skillIndex] == 0)
            return;

        if (_mainCamera == null)
            _mainCamera = Array.Find(Camera.allCameras, cam => cam.name == "UI Camera1");

        SkillInfoTableData skillTableInfo = Table<SkillInfoTableData>.GetProperty(_info._tableData.SkillID[skillIndex]);
        if (skillTableInfo != null && _mainCamera != null && skillIndex < _skillPositions.Length && _skillPositions[skillIndex] != null)
        {
            CommonUI.Instance.ToolTip(skillTableInfo.Name, skillTableInfo.SkillDescription, _mainCamera.name, _mainCamera.WorldToScreenPoint(_skillPositions[skillIndex].transform.position));
        }
    }

    /// <summary>
    /// Same steps as OnSkillButtonClick_1, for skill index 3.
    /// </summary>
    void OnSkillButtonClick_4()
    {
        int skillIndex = 3;
        if (_info._tableData.SkillID[skillIndex] == 0)
            return;

        if (_mainCamera == null)
            _mainCamera = Array.Find(Camera.allCameras, cam => cam.name == "UI Camera1");

        SkillInfoTableData skillTableInfo = Table<SkillInfoTableData>.GetProperty(_info._tableData.SkillID[skillIndex]);
        if (skillTableInfo != null && _mainCamera != null && skillIndex < _skillPositions.Length && _skillPositions[skillIndex] != null)
        {
            CommonUI.Instance.ToolTip(skillTableInfo.Name, skillTableInfo.SkillDescription, _mainCamera.name, _mainCamera.WorldToScreenPoint(_skillPositions[skillIndex].transform.position));
        }
    }
}
