/*
 * One guardian entry in the castle's guardian list. SetInfo stores a GuardianInfo, and UpdateUI
 * uses the castle grade to decide whether the slot is open. A locked slot is hidden entirely; an
 * open slot shows its icon, level, stars and a new mark. Clicking the slot opens GuardianUI on the
 * tab that matches the guardian's type.
 */
using UnityEngine;
using System;

public class GuardianSlotUI : MonoBehaviour
{
    public UILabel _staticLabel_Upgrade;
    public UILabel _label_UpgradeTime;
    public GameObject _blockBG;

    /*
        -_starGrade[0] == 1
        -_starGrade[1] == 2
        -_starGrade[2] == 3
        -_starGrade[3] == 4
    */
    public UISprite[] _starGrade;
    public UILabel _label_OpenLevel;
    public UILabel _label_Level;
    public UISprite _guardianIcon;

    public GameObject _newMark;

    private GuardianInfo _info;
    private bool _bOpen;

    private void Awake()
    {
    }

    void Start()
    {
        _staticLabel_Upgrade.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade");
    }

    public void SetInfo(GuardianInfo info)
    {
        _info = info;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_info != null)
        {
            CastleTableData tableData =  Table<CastleTableData>.GetProperty(TownInfo.Instance.GetCastleTownObjectInfo().tableData.ID);
            //로드에 메인 성채가 열려 있는 만큼 오픈을 한다
            if (TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade - _info._tableData.LevelCheck >= 0)
                _bOpen = true; 
            else
                _bOpen = false;


           // _bOpen is computed above with >= 0, so a castle grade of 3 with LevelCheck 3 opens
           // the slot.
           _staticLabel_Upgrade.gameObject.SetActive(_bOpen);
           _blockBG.gameObject.SetActive(!_bOpen);

           // Grade 2 shows stars 0 and 1 and hides the rest.
           for (int i = 0; i < _starGrade.Length; ++i )
           {
               if (_info._tableData.Grade > i )
                    _starGrade[i].gameObject.SetActive(true);
               else
                    _starGrade[i].gameObject.SetActive(false);
           }

            if (_bOpen)
            {
                gameObject.SetActive(true);
                _guardianIcon.spriteName = _info._tableData.IconID;
                _label_Level.text = string.Format("Lv{0}", _info.level.ToString());
            }
            else
            {
                // A locked slot is hidden and returns here, so its new mark and open-level label
                // keep their previous state.
                gameObject.SetActive(false);
                return;
            }


            string strLableOpen = InGameMessageTable.GetPropertyFromLanguage("TownCastleInfo_GuardianOpenLevel");
            _label_OpenLevel.gameObject.SetActive(false);

            // The ID comparison uses integer division by 1000, so every guardian whose table ID
            // falls in the same thousand as the saved ID gets the mark. For example, 2003 and 2001
            // both give 2.
            if (TownInfo.Instance.save_open_guardian_uid > 0)
            {
                bool blink = false;
                if ((TownInfo.Instance.save_open_guardian_uid / 1000).Equals(_info._tableData.ID / 1000))
                {
                    _newMark.SetActive(true);
                }
                else
                {
                    _newMark.SetActive(false);
                }
            }
            else
            {
                _newMark.SetActive(false);
            }
        }
    }

    private void OnGuardianSlotClick()
    {
        if (TownGateInfoUI.Instance != null && TownGateInfoUI.Instance.gameObject.activeSelf)
        {
            TownGateInfoUI.Instance.Hide();
        }

        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianInfo);

        GuardianUI.Instance.Show();
        // Tabs are indexed by GuardianType - 1, so type 1 selects tab 0. _info must have been set
        // through SetInfo before any click.
        GuardianUI.Instance.TabClickSet ((GuardianTypeEnum)_info._tableData.GuardianType, GuardianUI.Instance._guardianTab[_info._tableData.GuardianType-1]);
    }
}
