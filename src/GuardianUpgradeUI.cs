/*
 * Result window for a guardian upgrade. Show replaces the 3D model under obj_guardian with the one
 * named by the table row, fills the name and stars, and lists the skills, flagging those the
 * previous grade did not have. While the window is open, the top bar and the character views of
 * the castle and guardian screens are hidden; Hide restores the top bar and the guardian character
 * position. Skill tooltips are positioned through a UI camera that is looked up on first use.
 */
using UnityEngine;
using System;

public class GuardianUpgradeUI : MonoBehaviour
{
    public static GuardianUpgradeUI Instance;

    public GameObject _uiObj;

    public UILabel static_label_ok;
    public UILabel label_name;
    public UISprite[] sprites_stars;
    public UILabel[] labels_new_skill;

    public SkillInfoSlot[] skill_info_slots;
    public GameObject obj_guardian;
    public UITable table_star;

    private Camera _mainCamera;
    
    private bool _isFirstShow = true;

    public void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void Start()
    {
        _uiObj.SetActive(true);
    }

    private void Localization ()
    {
        static_label_ok.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
    }

    public void Show(int table_id)
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        gameObject.SetActive(true);
        TownCastleInfoUI.Instance.HideUICharacter();
        TopInfoUI.Instance.Hide();
        GuardianTableData tableInfo = Table<GuardianTableData>.GetProperty(table_id);
        // When the row is missing, the window is still shown but keeps its previous content.
        if (tableInfo != null)
        {
            var uiCharacterPath = ResourceManager.CharacterPath();
            var uiCharacterFullPath = uiCharacterPath + tableInfo.DataCode;            

            // Only the first child is removed. Unity's Destroy takes effect at the end of the
            // frame, so the old model is still a child when the new one is added.
            if (obj_guardian.transform.childCount > 0)
            {
                GameObject obj = obj_guardian.transform.GetChild(0).gameObject;
                if (obj != null)
                    GameObject.Destroy(obj);
            }

            GuardianUI.Instance._characterPosition.SetActive(false);
            var uiObject = NGUITools.AddChild(obj_guardian, ResourceManager.Instance.RetrieveObject<GameObject>(uiCharacterFullPath));
            // The model is scaled uniformly to twice UIScale; a UIScale of 0.6 gives 1.2 on each
            // axis.
            uiObject.transform.localScale = Vector3.one * (tableInfo.UIScale*2f);
            var uiCharacter = uiObject.AddComponent<UICharacter>();
            uiCharacter.gameObject.layer = LayerMask.NameToLayer("Character");
            // Both the root and all its children are moved to the Character layer, so the whole
            // model shares that layer.
            NGUITools.SetChildLayer(uiCharacter.transform, LayerMask.NameToLayer("Character"));
            label_name.text = string.Format("{0} {1}", tableInfo.ClassName, tableInfo.Name);

            for(int i = 0; i < sprites_stars.Length; i++)
            {
                if(i < tableInfo.Grade)
                {
                    sprites_stars[i].gameObject.SetActive(true);
                }
                else
                {
                    sprites_stars[i].gameObject.SetActive(false);
                }
            }

            // The row one ID lower is read as the previous grade; for 2003 it is 2002. Skills at
            // indexes at or past its SkillCount get the new label: with 2 skills before and 3 now,
            // only index 2 is marked. When there is no previous row, no label is shown.
            GuardianTableData preTableInfo = Table<GuardianTableData>.GetProperty(table_id-1);
            for(int i = 0; i < skill_info_slots.Length; i++)
            {
                // labels_new_skill is indexed in step with skill_info_slots, so it needs at least
                // as many entries.
                labels_new_skill[i].gameObject.SetActive(false);

                if(tableInfo.SkillCount > i)
                {
                    SkillInfoTableData skillInfo = Table<SkillInfoTableData>.GetProperty(tableInfo.SkillID[i]);
                    skill_info_slots[i].SetSkillInfo(skillInfo);

                    if (preTableInfo != null && i >= preTableInfo.SkillCount)
                    {
                        labels_new_skill [i].gameObject.SetActive (true);
                    }
                }
                else
                {
                    skill_info_slots[i].SetEmpty();
                }
            }

            table_star.Reposition();
        }
    }

    public void ShowToolTip(SkillInfoTableData _data)
    {
        if (_mainCamera == null)
            _mainCamera = Array.Find(Camera.allCameras, cam => cam.name == "UI Camera2");

        // The anchor slot is chosen by the skill row's AnimationNumber, which must be a valid
        // index into skill_info_slots.
        if (_data != null && _mainCamera != null && CommonUI.Instance != null)
            CommonUI.Instance.ToolTip(_data.Name, _data.SkillDescription, _mainCamera.name, _mainCamera.WorldToScreenPoint(skill_info_slots[_data.AnimationNumber].transform.position));
        
    }

    public void HideSkillTooltip()
    {
        CommonUI.Instance.Hide();
    }

    public void Hide()
    {
        TopInfoUI.Instance.Show();
        GuardianUI.Instance._characterPosition.SetActive(true);
        gameObject.SetActive(false);
    }
}
