/*
 * Drives the adventure area panel. It fills area labels and star counts from the area and stage
 * tables and the user's saved progress, shows a lock sprite for each difficulty, and rebuilds a
 * vertical list of stage slots for the chosen area and difficulty. Show calls SetData, then
 * CheckSelectedAreaLevel, which reads the difficulty last picked for the area from PlayerPrefs and
 * replays the matching level click; that click rebuilds the slot list through SetStageList. Area
 * indexes are zero-based in this panel, while table lookups and the PlayerPrefs key use the index
 * plus one. ResetDragCameraPosition scrolls the list camera toward the stage that follows the last
 * cleared one.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageDataPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the newest instance, with no guard, so a later copy replaces the earlier
    /// one.
    /// </summary>
    public static StageDataPanel Instance;

    public GameObject _uiObj;
    public UILabel static_label_area_info;
    public UILabel static_label_level;
    public UILabel static_label_stage;
    public UILabel static_label_normal;
    public UILabel static_label_hard;
    public UILabel static_label_hell;
    public UILabel label_area_name;
    public UILabel label_star_count;
    public UILabel label_normal_star_count;
    public UILabel label_hard_star_count;
    public UILabel label_hell_star_count;
    public UILabel static_label_open_hard;
    public UILabel static_label_open_hell;

    public UISprite sprite_normal_select;
    public UISprite sprite_hard_select;
    public UISprite sprite_hell_select;
    public UISprite[] sprite_level_lock;

    public GameObject[] obj_stage_eff;

    public GameObject obj_stage_list_root;
    public GameObject obj_stage_list_slot;
    public GameObject stage_move_next_button;
    public GameObject stage_move_prev_button;

    public UIDraggableCamera draggable_stage_camera;

    int difficultyMax = 3;

    /// <summary>
    /// Zero-based current area, read by Update, the arrow buttons and the difficulty clicks; table
    /// lookups and saved keys add one to it.
    /// </summary>
    private int _areaIndex = 0;
    public int AreaIndex { get { return _areaIndex; } }
    /// <summary>
    /// SetDifficultyOpen compares this value with adv_clear_index; on a match, only Normal in area
    /// 0 is unlocked.
    /// </summary>
    private const int _firstUserAreaIndex = 101000;
    /// <summary>
    /// Scratch list that SetStageList refills with the table rows for one area and difficulty.
    /// </summary>
    List<AdvStageTableData> tempAdvStageTableDataList = new List<AdvStageTableData>();

    GameObject tempObj;
    AdvStageSllot _advStageSlot;
    
    AdvStageSllot[] tempAdvStageSllotArray;
    /// <summary>
    /// Slots built by the last SetStageList call, in stage table order. It stays null until
    /// SetStageList first runs, and Show indexes it by stage number minus one.
    /// </summary>
    List<AdvStageSllot> _advStageSlotList;

    /// <summary>
    /// Position in the slot array of the stage after the cleared one, or -1 when no such slot is
    /// found.
    /// </summary>
    private int _nextStageNum = -1;

    /// <summary>
    /// Both flags start true in Awake and are cleared by ResetDragCameraPosition, so its first and
    /// second calls use different camera offsets than later calls.
    /// </summary>
    bool _bFirstadv = false;
    bool _bSecondadv = false;

    /// <summary>
    /// The inner UI object is switched on while this object is switched off, so the panel starts
    /// hidden until Show activates it.
    /// </summary>
    void Awake()
    {
        Instance = this;
        _uiObj.SetActive(true);
        gameObject.SetActive(false);

        _bFirstadv = true;
        _bSecondadv = true;
    }
    
    /// <summary>
    /// Re-evaluated every frame: the previous arrow hides on area 0 and the next arrow hides on the
    /// last row of the area table.
    /// </summary>
    void Update()
    {
        if (_areaIndex == 0)
        {
            stage_move_prev_button.gameObject.SetActive(false);
        }
        else
        {
            stage_move_prev_button.gameObject.SetActive(true);
        }

        if (_areaIndex == Table<AdvAreaInfoTableData>.DataList.Length - 1)
        {
            stage_move_next_button.gameObject.SetActive(false);
        }
        else
        {
            stage_move_next_button.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// selectStage is one-based, and 0 means no stage slot is opened automatically.
    /// </summary>
    public void Show(int areaIdx, int selectStage = 0)
    {
        gameObject.SetActive(true);

        SetData(areaIdx);

        CheckSelectedAreaLevel();

        // Example: selectStage 3 with five slots clicks the slot at index 2. A selectStage of 6 is
        // ignored because Count is below 6.
        if (selectStage > 0 && _advStageSlotList != null && _advStageSlotList.Count >= selectStage)
        {
            if (_advStageSlotList[selectStage - 1] != null)
            {
                _advStageSlotList[selectStage - 1].OnCliCkQuestButton();
            }
        }

        // A stage ID left in QuestLobbyUI after returning from team management opens the slot with
        // that ID. The field is then reset to 0, so this happens only once.
        if (QuestLobbyUI.Instance._returnTeamManageIdx > 0)
        {
            for (int i = 0; i < _advStageSlotList.Count; i++)
            {
                if (_advStageSlotList[i].Stage_Data != null)
                {
                    if (_advStageSlotList[i].Stage_Data.ID == QuestLobbyUI.Instance._returnTeamManageIdx)
                    {
                        _advStageSlotList[i].OnCliCkQuestButton();
                        break;
                    }
                }
            }

            QuestLobbyUI.Instance._returnTeamManageIdx = 0;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickExit()
    {
        Hide();
    }
    
    /// <summary>
    /// Refreshes labels, area effects and lock sprites only. The stage list is not rebuilt here, so
    /// callers follow up with a level click or CheckSelectedAreaLevel.
    /// </summary>
    public void SetData(int areaIdx)
    {
        _areaIndex = areaIdx;

        if (static_label_area_info != null)
        {
            static_label_area_info.text = InGameMessageTable.GetPropertyFromLanguage("static_label_area_info");
        }

        if (static_label_level != null)
        {
            static_label_level.text = InGameMessageTable.GetPropertyFromLanguage("static_label_level");
        }

        if (static_label_stage != null)
        {
            static_label_stage.text = InGameMessageTable.GetPropertyFromLanguage("static_label_stage");
        }

        if (static_label_normal != null)
        {
            static_label_normal.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_normal");
        }

        if (static_label_hard != null)
        {
            static_label_hard.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hard");
        }

        if (static_label_hell != null)
        {
            static_label_hell.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hell");
        }

        if (label_area_name != null)
        {
            // The area number is shown one-based. For example, areaIdx 2 shows "3. " followed by
            // the Name of table row 3.
            label_area_name.text = string.Format("{0}. {1}", areaIdx + 1, Table<AdvAreaInfoTableData>.GetProperty(areaIdx + 1).Name);
        }

        if (static_label_open_hard != null)
        {
            static_label_open_hard.text = Table<AdvAreaInfoTableData>.GetProperty(areaIdx + 1).OpenHardText;
        }

        if (static_label_open_hell != null)
        {
            static_label_open_hell.text = Table<AdvAreaInfoTableData>.GetProperty(areaIdx +1).OpenHellText;
        }

        if (label_star_count != null)
        {
            // Shows collected stars over the table total for the user's current area level. The
            // user record is indexed by areaIdx, while the table call takes areaIdx + 1.
            label_star_count.text = string.Format("{0}/{1}", UserInfo.Instance.UserInfoData.adv_area_info[areaIdx].getMyStarCount, AdvStageTable.GetStarTotalCountByLevel(areaIdx + 1, UserInfo.Instance.UserInfoData.adv_area_info[areaIdx].areaLevel));
        }

        if (label_normal_star_count != null)
        {
            label_normal_star_count.text = string.Format("{0}/{1}", AdvStageTable.GetStarMyCountByLevel(areaIdx, (int)Grow.AdvStage.Level.Normal), AdvStageTable.GetStarTotalCountByLevel(areaIdx + 1, (int)Grow.AdvStage.Level.Normal));
        }

        if (label_hard_star_count != null)
        {
            label_hard_star_count.text = string.Format("{0}/{1}", AdvStageTable.GetStarMyCountByLevel(areaIdx, (int)Grow.AdvStage.Level.Hard), AdvStageTable.GetStarTotalCountByLevel(areaIdx + 1, (int)Grow.AdvStage.Level.Normal));
        }

        if (label_hell_star_count != null)
        {
            label_hell_star_count.text = string.Format("{0}/{1}", AdvStageTable.GetStarMyCountByLevel(areaIdx, (int)Grow.AdvStage.Level.Hell),AdvStageTable.GetStarTotalCountByLevel(areaIdx + 1, (int)Grow.AdvStage.Level.Normal));
        }
        
        // Only the effect object whose index equals areaIdx stays active; all others are hidden.
        for (int i = 0; i < obj_stage_eff.Length; i++)
        {
            if (i == areaIdx)
            {
                obj_stage_eff[i].gameObject.SetActive(true);
            }
            else
            {
                obj_stage_eff[i].gameObject.SetActive(false);
            }
        }

        SetDifficultyOpen();
    }



    /// <summary>
    /// Lock sprites are indexed by difficulty (Normal, Hard, Hell), and a sprite is hidden when its
    /// difficulty is open.
    /// </summary>
    public void SetDifficultyOpen()
    {
        if (UserInfo.Instance.UserInfoData.adv_clear_index == _firstUserAreaIndex)    //초기 유저의 0번지역만 출력
        {
            if (_areaIndex == 0)
            {
                sprite_level_lock[(int)Grow.AdvStage.Level.Normal].gameObject.SetActive(false);
                sprite_level_lock[(int)Grow.AdvStage.Level.Hard].gameObject.SetActive(true);
                sprite_level_lock[(int)Grow.AdvStage.Level.Hell].gameObject.SetActive(true);
            }
            else
            {
                sprite_level_lock[(int)Grow.AdvStage.Level.Normal].gameObject.SetActive(true);
                sprite_level_lock[(int)Grow.AdvStage.Level.Hard].gameObject.SetActive(true);
                sprite_level_lock[(int)Grow.AdvStage.Level.Hell].gameObject.SetActive(true);
            }           
        }
        else
        {
            // A difficulty is open when areaLevel reaches its index. For example, areaLevel 1
            // unlocks Normal and Hard and leaves Hell locked.
            for (int i = 0; i < sprite_level_lock.Length; i++)
            {
                if (UserInfo.Instance.UserInfoData.adv_area_info[_areaIndex].areaLevel >= i)
                {
                    sprite_level_lock[i].gameObject.SetActive(false);
                }
                else
                {
                    sprite_level_lock[i].gameObject.SetActive(true);
                }
            }            
        }
    }
    
    /// <summary>
    /// areaIdx here is the one-based AreaType stored in the table, and stageLevel is matched
    /// against DifficultyGrade; the level clicks pass _areaIndex + 1.
    /// </summary>
    public void SetStageList(int areaIdx, int stageLevel)
    {
        
        tempAdvStageTableDataList.Clear();
        for (int i = 0; i < Table<AdvStageTableData>.DataList.Length; i++)
        {
            if (Table<AdvStageTableData>.DataList[i].AreaType == areaIdx && Table<AdvStageTableData>.DataList[i].DifficultyGrade == stageLevel)
            {
                tempAdvStageTableDataList.Add(Table<AdvStageTableData>.DataList[i]);
            }
        }

        // Old slots are destroyed before new ones are added. Unity's Destroy completes at the end
        // of the frame, not immediately.
        if (obj_stage_list_root.transform.childCount > 0)
        {
            tempAdvStageSllotArray = obj_stage_list_root.GetComponentsInChildren<AdvStageSllot>();
            for (int i = 0; i < tempAdvStageSllotArray.Length; i++)
            {
                Destroy(tempAdvStageSllotArray[i].gameObject);
            }
        }

        _advStageSlotList = new List<AdvStageSllot>();

        for (int i = 0; i < tempAdvStageTableDataList.Count; i++)
        {
            tempObj = NGUITools.AddChild(obj_stage_list_root, obj_stage_list_slot);
            if (tempObj)
            {
                _advStageSlot = tempObj.GetComponent<AdvStageSllot>();
                if (_advStageSlot)
                {
                    _advStageSlot.SetDragCamera(draggable_stage_camera);
                    _advStageSlot.SetData(tempAdvStageTableDataList[i], areaIdx);
                    // Each slot sits 100 units below the previous one. For example, the fourth
                    // slot (i = 3) is at y = -300.
                    _advStageSlot.transform.localPosition = new Vector3(0, -100 * i, 0);

                    _advStageSlotList.Add(_advStageSlot);
                }
            }
        }

    }

    /// <summary>
    /// Normal has no level check. The choice is saved under a key made of the user ID, "Area" and
    /// the one-based area number, so CheckSelectedAreaLevel can restore it later.
    /// </summary>
    public void OnClickNormalLevel()
    {
        SetStageList(_areaIndex + 1, 0);
        string userID = ClientSocket.Instance._loginResult.userID;
        PlayerPrefs.SetInt(string.Format("{0}Area{1}", userID, (_areaIndex + 1)), 0);
        if(sprite_normal_select != null)
        {
            sprite_normal_select.gameObject.SetActive(true);
        }

        if(sprite_hard_select != null)
        {
            sprite_hard_select.gameObject.SetActive(false);
        }

        if(sprite_hell_select != null)
        {
            sprite_hell_select.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Needs areaLevel 1 or higher. Otherwise nothing changes: the stage list, the selection
    /// sprites and the saved choice all stay as they were.
    /// </summary>
    public void OnClickHardLevel()
    {
        if(UserInfo.Instance.UserInfoData.adv_area_info[_areaIndex].areaLevel >= 1)
        {
            SetStageList(_areaIndex + 1, 1);
            string userID = ClientSocket.Instance._loginResult.userID;
            PlayerPrefs.SetInt(string.Format("{0}Area{1}", userID, (_areaIndex + 1)), 1);
            if (sprite_normal_select != null)
            {
                sprite_normal_select.gameObject.SetActive(false);
            }

            if (sprite_hard_select != null)
            {
                sprite_hard_select.gameObject.SetActive(true);
            }

            if (sprite_hell_select != null)
            {
                sprite_hell_select.gameObject.SetActive(false);
            }
        }        
    }

    /// <summary>
    /// Same steps as Hard, but needs areaLevel 2 or higher.
    /// </summary>
    public void OnClickHellLevel()
    {
        if (UserInfo.Instance.UserInfoData.adv_area_info[_areaIndex].areaLevel >= 2)
        {
            SetStageList(_areaIndex + 1, 2);
            string userID = ClientSocket.Instance._loginResult.userID;
            PlayerPrefs.SetInt(string.Format("{0}Area{1}", userID, (_areaIndex + 1)), 2);
            if (sprite_normal_select != null)
            {
                sprite_normal_select.gameObject.SetActive(false);
            }

            if (sprite_hard_select != null)
            {
                sprite_hard_select.gameObject.SetActive(false);
            }

            if (sprite_hell_select != null)
            {
                sprite_hell_select.gameObject.SetActive(true);
            }
        }
    }
        
    /// <summary>
    /// Area 0 skips the isOpen check that the other area buttons perform.
    /// </summary>
    public void OnClickStageButton0()
    {
        SetData(0);
        OnClickNormalLevel();
    }

    /// <summary>
    /// A closed area shows a message and is not selected. An open area is shown and always starts
    /// on Normal, not on the saved difficulty.
    /// </summary>
    public void OnClickStageButton1()
    {
        if (!UserInfo.Instance.UserInfoData.adv_area_info[(int)AdvStage.AreaLevel.Area1].isOpen)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_stage_open_fail"));
                        return;
        }
        SetData(1);
        OnClickNormalLevel();
    }

    public void OnClickStageButton2()
    {
        if (!UserInfo.Instance.UserInfoData.adv_area_info[(int)AdvStage.AreaLevel.Area2].isOpen)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_stage_open_fail"));
            return;
        }
        SetData(2);
        OnClickNormalLevel();
    }

    public void OnClickStageButton3()
    {
        if (!UserInfo.Instance.UserInfoData.adv_area_info[(int)AdvStage.AreaLevel.Area3].isOpen)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_stage_open_fail"));
            return;
        }
        SetData(3);
        OnClickNormalLevel();
    }

    public void OnClickStageButton4()
    {
        if (!UserInfo.Instance.UserInfoData.adv_area_info[(int)AdvStage.AreaLevel.Area4].isOpen)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_stage_open_fail"));
            return;
        }
        SetData(4);
        OnClickNormalLevel();
    }

    public void OnClickStageButton5()
    {
        if (!UserInfo.Instance.UserInfoData.adv_area_info[(int)AdvStage.AreaLevel.Area5].isOpen)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_stage_open_fail"));
            return;
        }
        SetData(5);
        OnClickNormalLevel();
    }
    
    /// <summary>
    /// Steps back one area and restores that area's saved difficulty. No open check is made for the
    /// earlier area.
    /// </summary>
    public void OnClickPrevButton()
    {
        if (_areaIndex <= Table<AdvAreaInfoTableData>.DataList.Length && _areaIndex > 0)
        {
            SetData(_areaIndex - 1);
            CheckSelectedAreaLevel();
        }

    }

    /// <summary>
    /// Steps forward only when a next table row exists and the next area in the user record is
    /// open; otherwise a message is shown or nothing happens.
    /// </summary>
    public void OnClickNextButton()
    {
        if (_areaIndex < Table<AdvAreaInfoTableData>.DataList.Length - 1 && _areaIndex >= 0)
        {
            if (!UserInfo.Instance.UserInfoData.adv_area_info[_areaIndex + 1].isOpen)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_stage_open_fail"));
                return;
            }

            SetData(_areaIndex + 1);
            CheckSelectedAreaLevel();
        }
    }

    /// <summary>
    /// Replays the difficulty saved for the current area. A missing key or an unknown value falls
    /// back to Normal.
    /// </summary>
    public void CheckSelectedAreaLevel()
    {
        string userID = ClientSocket.Instance._loginResult.userID;
        int level = PlayerPrefs.GetInt(string.Format("{0}Area{1}", userID, (_areaIndex + 1)), 0);
        switch (level)
        {
            case 0:
                OnClickNormalLevel();
                break;
            case 1:
                OnClickHardLevel();
                break;
            case 2:
                OnClickHellLevel();
                break;
            default:
                OnClickNormalLevel();
                break;
        }

    }

    /// <summary>
    /// Looks for the slot whose stage ID equals NextStage of the row at adv_clear_index, but only
    /// when that row belongs to the current area. The camera is first placed at y = -150 and then
    /// moved toward that slot when the slot lies below y = -300.
    /// </summary>
    public void ResetDragCameraPosition()
    {
        AdvStageSllot[] ttAdvStageSllotArray = obj_stage_list_root.GetComponentsInChildren<AdvStageSllot>();
        _nextStageNum = -1;
        if (ttAdvStageSllotArray.Length > 0)
        {
            AdvStageTableData ttAdvstageTableData = Table<AdvStageTableData>.GetProperty(UserInfo.Instance.UserInfoData.adv_clear_index);
            if (ttAdvstageTableData != null)
            {
                if (_areaIndex + 1 == ttAdvstageTableData.AreaType)
                {
                    for (int i = 0; i < ttAdvStageSllotArray.Length; ++i)
                    {
                        if (ttAdvstageTableData.NextStage == ttAdvStageSllotArray[i].Stage_Data.ID)
                        {
                            _nextStageNum = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                // With no row for the clear index, no slot is targeted, and only the default
                // height and the flag handling below apply.
                _nextStageNum = -1;
            }

            if (draggable_stage_camera != null)
            {
                draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x, -150, draggable_stage_camera.transform.localPosition.z);

                // Example: the fifth slot (index 4) is at y = -400. On the first call the camera
                // goes to -400 + 112 + 16 = -272. On the second call it goes to -400 + 172 = -228.
                // On later calls it goes to -400 + 160 = -240.
                if (_nextStageNum > -1 && ttAdvStageSllotArray[_nextStageNum].transform.localPosition.y < -300)
                {
                    if (!_bFirstadv && !_bSecondadv)
                    {
                        draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x, 
                                                                                     ttAdvStageSllotArray[_nextStageNum].transform.localPosition.y + 160, 
                                                                                     draggable_stage_camera.transform.localPosition.z);
                    }
                    else
                    {
                        draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x, 
                                                                                     ttAdvStageSllotArray[_nextStageNum].transform.localPosition.y + 112 + _nextStageNum * 4, 
                                                                                     draggable_stage_camera.transform.localPosition.z);
                        
                        if(!_bFirstadv)
                        {
                            draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x,
                                                                                     ttAdvStageSllotArray[_nextStageNum].transform.localPosition.y + 172,
                                                                                     draggable_stage_camera.transform.localPosition.z);
                            _bSecondadv = false;
                        }
                        _bFirstadv = false;
                    }                                                                                       
                }
                else
                {
                    // When no slot below -300 is targeted, the first call puts the camera at -198.
                    // The second call leaves it at -150 and clears the last flag.
                    if (_bFirstadv || _bSecondadv)
                    {
                        if(!_bFirstadv)
                        {
                            _bSecondadv = false;
                        }
                        else
                        {
                            draggable_stage_camera.transform.localPosition = new Vector3(draggable_stage_camera.transform.localPosition.x, -198, draggable_stage_camera.transform.localPosition.z);
                        }
                        _bFirstadv = false;
                    }
                }


            }
        }

    }
}
