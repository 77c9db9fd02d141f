using System;
using System.Collections.Generic;
using UnityEngine;

public class PictureBookUI : MonoBehaviour
{
    public enum PictureBookTabState
    {
        kUnkown = -1,
        kTab_1,
        kTab_2,
        kTab_3,
        kTab_4,
        kTab_5,
        kTab_6,
        kTab_7,
        kMax
    }

    private const int horizontalMax = 8;

    public static PictureBookUI Instance;

    public GameObject _uiObj;
    public GameObject _InfoObject;
    public UILabel _Txt_openingTitle;

    public UILabel[] _staticLabels;
    public UILabel[] _staticTabLabels;
    public GameObject[] _stages;

    public PictureBookUI.PictureBookTabState _state = PictureBookUI.PictureBookTabState.kUnkown;

    public bool _isUpdate;
    public S2C_Book_Hero_Info _prPictureBook;

    public UIToggle[] _tabs;

    public UITable[] _slotTable;
    public GameObject _slotPrefab;

    public UIDraggableCamera _draggableCamera;
    public SpringPosition _springPosition;

    public UILabel _groupBonusAttack;
    public UILabel _groupBonusDefence;
    public UILabel _groupBonusHp;

    private List<PictureBookUISlotCharacter>[] _slotObjectChars;

    public List<int>[] _getHeroData;
    private bool[] _prcAreaCharacter;
    private bool _isFirstShow = true;
    private float _slotsHeight;
    public UIScrollBar _slotScrollBar;

    private Dictionary<int, long> _dicHerocreateTime = new Dictionary<int, long>();

    /**********************
     * CHARACTER INFOMATION
     ***********************/
    private float _cameraPositionY;

    public UISprite[] _infoButtons;

    public GameObject _characterPosition;
    public UILabel _characterName;
    public UILabel _characterTitle;
    public UILabel _characterLevel;
    public UILabel _characterAttack;
    public UILabel _characterDefence;
    public UILabel _characterHP;
    public UILabel _characterStep;
    public UILabel _characterType;
    public UILabel _lblGrade;
    public UILabel _infoGet;
    public UISprite _classTypeImage;
    public UILabel _evolutionBonusType;
    public UILabel _evolutionBonusNum;
    public UILabel _evolutionBonusUiText;
    public UISprite _evolutionBonusTypeImage;

    public GameObject[] _evolutionStep;
    public GameObject[] _evolutionCharStep2;
    public GameObject[] _evolutionCharStep3;
    public GameObject[] _evolutionCharStep4;
    public GameObject[] _evolutionCharStep5;

    public GameObject _getHeroGroupSp;

    public HeroTableData _heroData;
    public List<SkillInfoTableData> _skillInfos = new List<SkillInfoTableData>();
    private PetTableData _petData;

    public UISprite[] _skills;
    public UILabel[] _labels_skill_level;
    public GameObject[] _skillPositions;

    private int _characterLevelNum;
    private int _characterStepNum;

    public int _collectionHeroCount;

    public GameObject _characterModelObject;

    public HeroTableData _heroTableData;
    public HeroCollectionBookTableData _infoCharacterData;

    //자세히 보기 버튼
    public GameObject _assessmentPanel;
    public GameObject[] _heroInfoObjects;
    public UISprite[] _assessmentGradeStars;
    public GameObject _gradePointInputPanel;
    public UILabel _label_button_assessment;
    public UILabel _label_assessmentPanel_grade;

    public GameObject _subTitleObj;
    public Dictionary<int, List<HeroCollectionBookTableData>>[] _hero_groupby_dic;

    //스킬 테스트
    public UILabel _label_skillTestButton;

    private UnityEngine.Camera _mainCamera;

    public UnityEngine.Animation _openAnimation;

    public UISprite[] sprite_tapNew;
    public GameObject[] _objs_star;
    public GameObject[] _obj_gray_star;
    public UILabel _label_skill_title;
    public UILabel _label_evolution_title;

    private void Awake()
    {
        if (Instance)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    void Start()
    {
        _uiObj.SetActive(true);
        PacketManager.Instance.AddPacket(PacketType.Book_Hero_Info, Recv_S2C_Book_Hero_Info);

        _prcAreaCharacter = new bool[(int)PictureBookTabState.kMax];

        SetTabListData();
    }

    private void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape) == true && _InfoObject.activeSelf == true)
        {
            if (_assessmentPanel.activeSelf == true)
                AssessmentUI.Instance.Hide();
            else
                OnClickInfoClose();
        }
    }

    void OnEnable()
    {
    }

    private void Localization()
    {
        string[] arrMsg = new string[]
        {
            "Text_PictureBookUI1_Explain",
            "Text_PictureBookUI2_Level",
            "Text_PictureBookUI2_Attack",
            "Text_PictureBookUI2_Defense",
            "Text_PictureBookUI2_HP",
            "Text_PictureBookUI2_Step",
            "Text_PictureBookUI2_Skill",
            "Text_PictureBookUI2_InfoGet",
            "HeroUIAdvItemAttack",
            "HeroUIAdvItemDefense",
            "Text_PictureBookUI2_HP",
            "Type",
        };

        for (int i = 0; i < _staticLabels.Length; i++)
        {
            if (_staticLabels[i] != null && arrMsg[i] != null)
            {
                string message = InGameMessageTable.GetPropertyFromLanguage(arrMsg[i]);
                if (!string.IsNullOrEmpty(message))
                {
                    _staticLabels[i].text = message;
                }
            }
        }

        //대분류 그룹별 딕셔너리 만듬
        _hero_groupby_dic = new Dictionary<int, List<HeroCollectionBookTableData>>[7];
        Dictionary<int, List<HeroCollectionBookTableData>> tempDic = new Dictionary<int, List<HeroCollectionBookTableData>>();
        List<HeroCollectionBookTableData> table = Table<HeroCollectionBookTableData>.TableList;
        table.Sort(list_group_sort);
        List<HeroCollectionBookTableData> group = new List<HeroCollectionBookTableData>();
        for (int i = 0; i < table.Count; i++)
        {
            if (i > 0 && table[i - 1].GroupType < table[i].GroupType)
            {
                tempDic.Add(table[i - 1].GroupType, group);
                group = new List<HeroCollectionBookTableData>();
            }
            group.Add(table[i]);
            if (i == table.Count - 1)
            {
                tempDic.Add(table[i].GroupType, group);
            }
        }

        //소분류 그룹 딕셔너리 만듬
        for (int i = 0; i < 7; i++)
        {
            if (_hero_groupby_dic[i] == null)
            {
                Dictionary<int, List<HeroCollectionBookTableData>> subDic = new Dictionary<int, List<HeroCollectionBookTableData>>();

                if (tempDic.ContainsKey(i))
                {
                    List<HeroCollectionBookTableData> subGroup = new List<HeroCollectionBookTableData>();

                    tempDic[i].Sort(list_subGroup_sort);
                    for (int j = 0; j < tempDic[i].Count; j++)
                    {
                        if (j > 0 && tempDic[i][j - 1].SubGroupType < tempDic[i][j].SubGroupType)
                        {
                            subDic.Add(tempDic[i][j - 1].SubGroupType, subGroup);
                            subGroup = new List<HeroCollectionBookTableData>();
                        }

                        subGroup.Add(tempDic[i][j]);
                        if (j == tempDic[i].Count - 1)
                        {
                            subDic.Add(tempDic[i][j].SubGroupType, subGroup);
                        }
                    }
                }

                _hero_groupby_dic[i] = subDic;
            }
        }

        for (int i = 0; i < _staticTabLabels.Length; i++)
        {
            if (i < _hero_groupby_dic.Length)
            {
                foreach (KeyValuePair<int, List<HeroCollectionBookTableData>> data in _hero_groupby_dic[i])
                {
                    _staticTabLabels[i].text = data.Value[0].Name;

                    break;
                }
            }
            else
            {
                _staticTabLabels[i].transform.parent.gameObject.SetActive(false);
            }
        }

        if (_evolutionBonusUiText != null)
        {
            _evolutionBonusUiText.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemIncrese");
        }

        if (_label_button_assessment != null)
        {
            _label_button_assessment.text = InGameMessageTable.GetPropertyFromLanguage("TextHeroAssessment");
        }

        _label_skillTestButton.text = InGameMessageTable.GetPropertyFromLanguage("label_SkillTest_button");

        _label_skill_title.text = InGameMessageTable.GetPropertyFromLanguage("PictureBookUI_SKillInfoTitle");
        _label_evolution_title.text = InGameMessageTable.GetPropertyFromLanguage("PictureBookUI_EvolutionInfoTitle");
        _Txt_openingTitle.text = InGameMessageTable.GetPropertyFromLanguage("PictureBook");
    }

    int list_group_sort(HeroCollectionBookTableData a, HeroCollectionBookTableData b)
    {
        if (a.GroupType < b.GroupType)
        {
            return -1;
        }
        else if (a.GroupType > b.GroupType)
        {
            return 1;
        }

        return 0;
    }

    int list_subGroup_sort(HeroCollectionBookTableData a, HeroCollectionBookTableData b)
    {
        if (a.SubGroupType < b.SubGroupType)
        {
            return -1;
        }
        else if (a.SubGroupType > b.SubGroupType)
        {
            return 1;
        }
        else
        {
            if (a.ID < b.ID)
            {
                return -1;
            }
            else if (a.ID > b.ID)
            {
                return 1;
            }
        }

        return 0;
    }

    private void SetTabListData()
    {
        _slotObjectChars = new List<PictureBookUISlotCharacter>[(int)PictureBookTabState.kMax];
        for (int i = 0; i < (int)PictureBookTabState.kMax; i++)
        {
            _slotObjectChars[i] = new List<PictureBookUISlotCharacter>();
        }
    }

    public void Show()
    {
        ClearStages();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPictureBookUI);
        gameObject.SetActive(true);

        Send_C2S_Book_Hero_Info();

        if (_isFirstShow == true)
        {
            Localization();

            SwitchState(PictureBookTabState.kTab_1);
        }
        SetGroupBonus();

        // 딴팀편성으로 돌아가지
        if(HeroTeamUI.Instance != null && HeroTeamUI.Instance._arrowState != HeroTeamUI.MemberArrow.NONE)
            HeroTeamUI.Instance.MemberClear();

        _isFirstShow = false;
    }

    public void ReturnShow()
    {
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPictureBookUI);
        gameObject.SetActive(true);

        _openAnimation.Stop();
    }

    private void SetGroupBonus()
    {
        if(UserInfo.Instance.UserInfoData != null)
        {
            _groupBonusAttack.text = UserInfo.Instance.UserInfoData.attackPoint.ToString();
            _groupBonusDefence.text = UserInfo.Instance.UserInfoData.defencePoint.ToString();
            _groupBonusHp.text = UserInfo.Instance.UserInfoData.hp.ToString();
        }
        else
        {
#if UNITY_EDITOR_LOG
            Debug.LogError("UserInfo.Instance.UserInfoData == NULL");
#endif
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void ClearStages()
    {
        for (int i = 0; i < _stages.Length; i++)
            _stages[i].SetActive(false);
    }

    public void Send_C2S_Book_Hero_Info()
    {
        _isUpdate = false;

        CPacket packet = new CPacket();
        C2S_Book_Hero_Info pr = new C2S_Book_Hero_Info();

        packet.AddBsonPacket(pr, PacketType.Book_Hero_Info);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }
    private void Recv_S2C_Book_Hero_Info(CPacket packet)
    {
        if (packet != null)
        {
            _isUpdate = true;
            _prPictureBook = packet.GetBsonPacket<S2C_Book_Hero_Info>();
            SetPrPictureBookData();
        }
        else
        {
#if UNITY_EDITOR_LOG
            Debug.LogWarning("Recv_S2C_Book_Hero_Info packet is null");
#endif
        }

        if (TopInfoUI.Instance != null && TownInfo.Instance != null)
        {
            if (HeroTeamUI.Instance != null && HeroListUI_OLD.Instance != null)
            {
                HeroTeamUI.Instance.Hide();
                HeroListUI_OLD.Instance.Hide();
            }

            _stages[0].gameObject.SetActive(true);
            SlotReposition();

            ShowGetHistory();
        }
        else
        {
#if UNITY_EDITOR_LOG
            Debug.LogError("Packing Error!");
#endif
        }
    }

    public bool CheckNewSignPictureBook()
    {
        for (int i = 0; i < sprite_tapNew.Length; i++)
        {
            sprite_tapNew[i].gameObject.SetActive(false);
        }

        int GroupType = -1;
        bool isNew = false;
        if (_prPictureBook != null && _prPictureBook.hero_data != null)
        {
            for (int i = 0; i < _prPictureBook.hero_data.Length; i++)
            {
                PictureBookHeroData temp = _prPictureBook.hero_data[i];
                GroupType = HeroCollectionBookTable.GetGroupType(temp.id);
                long _herocreateTime;
                if (PlayerPrefs.HasKey(GroupType.ToString() + "PictrueBookUI_HeroConfirmTime"))
                {
                    _herocreateTime = Int64.Parse(PlayerPrefs.GetString(GroupType.ToString() + "PictrueBookUI_HeroConfirmTime"));
                }
                else
                {
                    _herocreateTime = 0;
                }

                if (temp.createTime > _herocreateTime)
                {
                    sprite_tapNew[GroupType].gameObject.SetActive(true);
                    isNew = true;
                }
            }
        }

        return isNew;
    }

    void SetTapConfirmTimeforNewSign(int areaIndex)
    {
        long _nowTime = GameUtil.GetServerTimeToSeconds();
        PlayerPrefs.SetString(areaIndex.ToString() + "PictrueBookUI_HeroConfirmTime", _nowTime.ToString());

        PlayerPrefs.Save();

        sprite_tapNew[areaIndex].gameObject.SetActive(false);
    }

    public bool CheckNewSignHeroSlot(int BookheroID)
    {
        if (_dicHerocreateTime.ContainsKey(BookheroID))
        {
            int GroupType = HeroCollectionBookTable.GetGroupType(BookheroID);
            long _herocreateTime;
            if (PlayerPrefs.HasKey(GroupType.ToString() + "PictrueBookUI_HeroConfirmTime"))
            {
                _herocreateTime = Int64.Parse(PlayerPrefs.GetString(GroupType.ToString() + "PictrueBookUI_HeroConfirmTime"));
            }
            else
            {
                _herocreateTime = 0;
            }

            if (_dicHerocreateTime[BookheroID] > _herocreateTime)
                return true;
        }

        return false;
    }

    private void SetPrPictureBookData()
    {
        _getHeroData = new List<int>[(int)PictureBookTabState.kMax];
        for (int i = 0; i < _getHeroData.Length; i++)
            _getHeroData[i] = new List<int>();

        if (_prPictureBook.hero_data != null)
        {
            for (int i = 0; i < _prPictureBook.hero_data.Length; i++)
            {
                PictureBookHeroData temp = _prPictureBook.hero_data[i];
                int state = HeroCollectionBookTable.GetGroupType(temp.id);
                _getHeroData[state].Add(temp.id);

                if (_dicHerocreateTime.ContainsKey(temp.id))
                {
                    _dicHerocreateTime[temp.id] = temp.createTime;
                }
                else
                {
                    _dicHerocreateTime.Add(temp.id, temp.createTime);
                }
            }
        }
    }

    public float SlotsHeight()
    {
        return _slotsHeight;
    }

    private void SwitchState(PictureBookTabState state)
    {
        if (state != PictureBookTabState.kUnkown)
        {
            for (int i = 0; i < _slotTable.Length; i++)
            {
                _slotTable[i].gameObject.SetActive(false);
            }
            _slotTable[(int)state].gameObject.SetActive(true);

            if (_state != PictureBookTabState.kTab_2 || state != PictureBookTabState.kTab_2)
            {
                CreateSlotObject(state);
                SetupSlotObject(state);
            }

            _state = state;

            ShowGetHistory();

            SetTapConfirmTimeforNewSign((int)state);

            SlotReposition();
        }
    }

    private void CreateSlotObject(PictureBookTabState state)
    {
        if (state != PictureBookTabState.kUnkown)
        {
            int idx = 0;
            if (_hero_groupby_dic[(int)state] != null)
            {
                List<int> subGroupList = new List<int>();
                int groupSlotCount = 0;

                foreach (KeyValuePair<int, List<HeroCollectionBookTableData>> data in _hero_groupby_dic[(int)state])
                {
                    subGroupList.Add(data.Key);
                    if (data.Value != null)
                    {
                        for (int j = 0; j < data.Value.Count; j++)
                        {
                            groupSlotCount += data.Value[j].MaxCount;
                        }
                    }
                }

                int[] subGroup = subGroupList.ToArray();

                int slotChilds = _slotTable[(int)state].transform.GetComponentsInChildren<PictureBookUISlotCharacter>(true).Length;
                if (slotChilds < groupSlotCount)
                {
                    Vector3 offsetTitle = Vector3.zero;
                    for (int i = 0; i < subGroup.Length; i++)
                    {
                        //서브타이틀 붙일 곳
                        GameObject subTitle = NGUITools.AddChild(_slotTable[(int)state].gameObject, _subTitleObj);
                        subTitle.GetComponentsInChildren<UILabel>(true)[0].text = _hero_groupby_dic[(int)state][subGroup[i]].Find(val => val != null).SubName;
                        subTitle.SetActive(true);
                        subTitle.transform.localPosition = offsetTitle;
                        offsetTitle.y -= subTitle.GetComponentsInChildren<UISprite>(true)[0].localSize.y / 2.0f + 2.0f;

                        GameObject Group = NGUITools.AddChild(_slotTable[(int)state].gameObject, true);
                        Group.transform.localScale = Vector3.one;
                        Group.transform.localPosition = offsetTitle;
                        Group.layer = _slotTable[(int)state].gameObject.layer;

                        int groupLegth = 0;

                        for (int k = 0; k < _hero_groupby_dic[(int)state][subGroup[i]].Count; k++)
                        {
                            groupLegth += _hero_groupby_dic[(int)state][subGroup[i]][k].MaxCount;
                        }
                        Vector2 slotSize = (Vector2)_slotPrefab.GetComponent<BoxCollider>().size;
                        float spacing = (slotSize.x * 4) - (slotSize.x / 2);

                        Vector3 offset = new Vector3(-spacing, -slotSize.y / 2, 0.0f);
                        offsetTitle.y -= slotSize.y / 2.0f + slotSize.y + 2.0f;
                        for (int j = 0; j < groupLegth; j++)
                        {
                            GameObject g = NGUITools.AddChild(Group, _slotPrefab);
                            g.transform.localPosition = offset;

                            if ((j + 1) % horizontalMax == 0)
                            {
                                offset.x = -spacing;
                                offset.y -= (slotSize.y + 2);

                                offsetTitle.y -= (slotSize.y + 2);
                            }
                            else
                            {
                                offset.x += slotSize.x;
                            }

                            _slotObjectChars[(int)state].Add(g.GetComponent<PictureBookUISlotCharacter>());

                        }
                    }
                }
            }
        }
    }

    private void SetupSlotObject(PictureBookTabState state)
    {
        if (state != PictureBookTabState.kUnkown)
        {
            if (_prcAreaCharacter[(int)state] == false)
            {
                int idx = 0;
                List<int> subGroup = new List<int>();
                foreach (KeyValuePair<int, List<HeroCollectionBookTableData>> data in _hero_groupby_dic[(int)state])
                {
                    subGroup.Add(data.Key);
                }
                for (int i = 0; i < subGroup.Count; i++)
                {
                    for (int j = 0; j < _hero_groupby_dic[(int)state][subGroup[i]].Count; j++)
                    {
                        for (int k = 0; k < _hero_groupby_dic[(int)state][subGroup[i]][j].MaxCount; k++)
                        {
                            _slotObjectChars[(int)state][idx].Setup(_hero_groupby_dic[(int)state][subGroup[i]][j], _hero_groupby_dic[(int)state][subGroup[i]][j]._CharacterID[k], _draggableCamera);
                            idx++;
                        }
                    }
                }
                _prcAreaCharacter[(int)state] = true;
            }
        }
    }

    private void ShowGetHistory()
    {
        PictureBookUISlotCharacter character = null;
        if (_getHeroData[(int)_state].Count != 0)
        {
            for (int i = 0; i < _getHeroData[(int)_state].Count; i++)
            {
                for (int j = 0; j < _slotObjectChars[(int)_state].Count; j++)
                {
                    if (_slotObjectChars[(int)_state][j]._heroData.ID == _getHeroData[(int)_state][i])
                    {
                        character = _slotObjectChars[(int)_state][j];
                    }
                }

                if (character != null)
                {
                    character._veil.enabled = false;
                    character.CheckNewSign();
                    character.CheckMasterLevel();
                }
            }
        }
        else
        {
        }
    }

    public void SlotReposition()
    {
        _springPosition.enabled = false;
        _draggableCamera.transform.localPosition = Vector3.zero;
    }

    public void OnClickTab1()
    {
        if (_tabs[0].value == true && _isFirstShow == false && _state != PictureBookTabState.kTab_1)
            SwitchState(PictureBookTabState.kTab_1);

        _isFirstShow = false;
    }

    public void OnClickTab2()
    {
        if (_tabs[1].value == true)
            SwitchState(PictureBookTabState.kTab_2);
    }

    public void OnClickTab3()
    {
        if (_tabs[2].value == true)
            SwitchState(PictureBookTabState.kTab_3);
    }

    public void OnClickTab4()
    {
        if (_tabs[3].value == true)
            SwitchState(PictureBookTabState.kTab_4);
    }

    public void OnClickTab5()
    {
        if (_tabs[4].value == true)
            SwitchState(PictureBookTabState.kTab_5);
    }

    public void OnClickTab6()
    {
        if (_tabs[5].value == true)
            SwitchState(PictureBookTabState.kTab_6);
    }

    public void OnClickTab7()
    {
        if (_tabs[6].value == true)
            SwitchState(PictureBookTabState.kTab_7);
    }

    public void OnClickInfo(HeroTableData data, HeroCollectionBookTableData heroCollectionData)
    {
        TurnOnInfo();

        _heroData = data;

        _characterName.text = data.Title + "  " + data.Name;

        int _grade = Table<HeroTableData>.TableList.Find(val => val.HeroKind == _heroData.HeroKind && val.EvolutionID == 0).Grade;//진화전 캐릭터 등급 찾기
        for (int i = 0; i < _obj_gray_star.Length; i++)
        {
            if (i < _grade)
            {
                _obj_gray_star[i].SetActive(true);
            }
            else
            {
                _obj_gray_star[i].SetActive(false);
            }
        }

        for (int i = 0; i < _objs_star.Length; i++)
        {
            if (i < _heroData.Grade)
            {
                _objs_star[i].SetActive(true);
            }
            else
            {
                _objs_star[i].SetActive(false);
            }
        }

        OnClickInfoChange(_characterLevelNum, _characterStepNum);

        _infoCharacterData = heroCollectionData;

        SetGrade(data.Grade);
        DisplayModel();
        ShowSkills(data.SkillID, data.SkillCount);
        ShowGetWay(data.GetWay);

        _collectionHeroCount = 0;

        //진화단계
        SetEvolutionData(heroCollectionData);
    }

    public void OnClickInfoClose()
    {
        TurnOffInfo();
    }

    private void TurnOnInfo()
    {
        _draggableCamera.gameObject.SetActive(false);
        TopInfoUI.Instance.Hide();
        _stages[0].SetActive(false);
        _stages[1].SetActive(true);

        _assessmentPanel.SetActive(false);

        _heroData = null;
        _petData = null;
        _characterLevelNum = 30;
        _characterStepNum = 10;
    }

    private void TurnOffInfo()
    {
        _draggableCamera.gameObject.SetActive(true);
        TopInfoUI.Instance.Show();
        if (_characterModelObject != null)
        {
            Transform shadow = _characterModelObject.transform.parent.FindChild("shadow");
            NGUITools.DestroyImmediate(_characterModelObject);
            if (shadow != null)
            {
                GameObject.Destroy(shadow.gameObject);
            }
        }
        _stages[0].SetActive(true);
        _stages[1].SetActive(false);
    }

    private void SetEvolutionData(HeroCollectionBookTableData heroCollectionData)
    {
        if (heroCollectionData != null)
        {
            if (heroCollectionData.MaxCount == 2 && _evolutionStep[0] != null)      //진화 하는 수치 는 여기 변경
            {
                _evolutionStep[0].gameObject.SetActive(true);
                _evolutionStep[1].gameObject.SetActive(false);
                _evolutionStep[2].gameObject.SetActive(false);
                _evolutionStep[3].gameObject.SetActive(false);

                for (int i = 0; i < _evolutionCharStep2.Length; i++)
                {
                    _heroTableData = Table<HeroTableData>.GetProperty(heroCollectionData._CharacterID[i]);
                    _evolutionCharStep2[i].GetComponent<PictureBookUISlotCharacter>().SetupEvolutionHeroData(_heroTableData.ID, heroCollectionData);
                    _evolutionCharStep2[i].GetComponent<PictureBookUISlotCharacter>().SetEvolutionGradeStar(_heroTableData.Grade);
                    _evolutionCharStep2[i].GetComponent<PictureBookUISlotCharacter>().SetChoiceImage(_heroData.ID, _heroTableData.ID, (int)_state, heroCollectionData);

                    UISprite[] sprites = _evolutionCharStep2[i].GetComponentsInChildren<UISprite>();
                    foreach (UISprite sprite in sprites)
                    {
                        if (sprite.name.Contains("SlotCharacter_Char_Image"))
                        {
                            sprite.spriteName = _heroTableData.IconID;
                        }
                    }
                }
            }
            else if (heroCollectionData.MaxCount == 3 && _evolutionStep[1] != null)
            {
                _evolutionStep[0].gameObject.SetActive(false);
                _evolutionStep[1].gameObject.SetActive(true);
                _evolutionStep[2].gameObject.SetActive(false);
                _evolutionStep[3].gameObject.SetActive(false);

                for (int i = 0; i < _evolutionCharStep3.Length; i++)
                {
                    _heroTableData = Table<HeroTableData>.GetProperty(heroCollectionData._CharacterID[i]);
                    _evolutionCharStep3[i].GetComponent<PictureBookUISlotCharacter>().SetupEvolutionHeroData(_heroTableData.ID, heroCollectionData);
                    _evolutionCharStep3[i].GetComponent<PictureBookUISlotCharacter>().SetEvolutionGradeStar(_heroTableData.Grade);
                    _evolutionCharStep3[i].GetComponent<PictureBookUISlotCharacter>().SetChoiceImage(_heroData.ID, _heroTableData.ID, (int)_state, heroCollectionData);

                    UISprite[] sprites = _evolutionCharStep3[i].GetComponentsInChildren<UISprite>();
                    foreach (UISprite sprite in sprites)
                    {
                        if (sprite.name.Contains("SlotCharacter_Char_Image"))
                        {
                            sprite.spriteName = _heroTableData.IconID;
                        }
                    }
                }
            }
            else if (heroCollectionData.MaxCount == 4 && _evolutionStep[2] != null)
            {
                _evolutionStep[0].gameObject.SetActive(false);
                _evolutionStep[1].gameObject.SetActive(false);
                _evolutionStep[2].gameObject.SetActive(true);
                _evolutionStep[3].gameObject.SetActive(false);

                for (int i = 0; i < _evolutionCharStep4.Length; i++)
                {
                    _heroTableData = Table<HeroTableData>.GetProperty(heroCollectionData._CharacterID[i]);
                    _evolutionCharStep4[i].GetComponent<PictureBookUISlotCharacter>().SetupEvolutionHeroData(_heroTableData.ID, heroCollectionData);
                    _evolutionCharStep4[i].GetComponent<PictureBookUISlotCharacter>().SetEvolutionGradeStar(_heroTableData.Grade);
                    _evolutionCharStep4[i].GetComponent<PictureBookUISlotCharacter>().SetChoiceImage(_heroData.ID, _heroTableData.ID, (int)_state, heroCollectionData);

                    UISprite[] sprites = _evolutionCharStep4[i].GetComponentsInChildren<UISprite>();
                    foreach (UISprite sprite in sprites)
                    {
                        if (sprite.name.Contains("SlotCharacter_Char_Image"))
                        {
                            sprite.spriteName = _heroTableData.IconID;
                        }
                    }
                }
            }
            else if (heroCollectionData.MaxCount == 5 && _evolutionStep[3] != null)
            {
                _evolutionStep[0].gameObject.SetActive(false);
                _evolutionStep[1].gameObject.SetActive(false);
                _evolutionStep[2].gameObject.SetActive(false);
                _evolutionStep[3].gameObject.SetActive(true);

                for (int i = 0; i < _evolutionCharStep5.Length; i++)
                {
                    _heroTableData = Table<HeroTableData>.GetProperty(heroCollectionData._CharacterID[i]);
                    _evolutionCharStep5[i].GetComponent<PictureBookUISlotCharacter>().SetupEvolutionHeroData(_heroTableData.ID, heroCollectionData);
                    _evolutionCharStep5[i].GetComponent<PictureBookUISlotCharacter>().SetEvolutionGradeStar(_heroTableData.Grade);
                    _evolutionCharStep5[i].GetComponent<PictureBookUISlotCharacter>().SetChoiceImage(_heroData.ID, _heroTableData.ID, (int)_state, heroCollectionData);

                    UISprite[] sprites = _evolutionCharStep5[i].GetComponentsInChildren<UISprite>();
                    foreach (UISprite sprite in sprites)
                    {
                        if (sprite.name.Contains("SlotCharacter_Char_Image"))
                        {
                            sprite.spriteName = _heroTableData.IconID;
                        }
                    }

                }
            }
            else
            {
                _evolutionStep[0].gameObject.SetActive(false);
                _evolutionStep[1].gameObject.SetActive(false);
                _evolutionStep[2].gameObject.SetActive(false);
                _evolutionStep[3].gameObject.SetActive(false);
            }
        }
    }

    private void OnClickInfoChange(int level, int step)
    {
        if (level > 0 && level <= 30 &&
            step >= 0 && step <= 10 &&
            HeroUIDataManager.Instance != null && _heroData != null)
        {
            HeroUIConst.HeroStatus stat = HeroUIDataManager.Instance.HeroStatusGet(_heroData, level, step);

            _characterLevel.text = level.ToString();
            _characterAttack.text = stat.attack.ToString("N0");
            _characterDefence.text = stat.defense.ToString("N0");
            _characterHP.text = stat.hp.ToString("N0");
            if (!_staticLabels[7].gameObject.activeSelf)
            {
                _staticLabels[7].gameObject.SetActive(true);
            }
            _characterStep.text = string.Format("+{0}", step);
            _classTypeImage.spriteName = _heroData.HeroTypeToIconID;
            _characterType.text = LabelCharacterType(_heroData.HeroType);

            if (_infoButtons != null
                && _infoButtons[0] != null
                && _infoButtons[1] != null
                && _infoButtons[2] != null
                && _infoButtons[3] != null)
            {
                for (int i = 0; i < _infoButtons.Length; i++)
                {
                    if (!_infoButtons[i].gameObject.activeSelf)
                    {
                        _infoButtons[i].gameObject.SetActive(true);
                    }
                }

                if (level == 1)
                {
                    _infoButtons[0].gameObject.SetActive(false);
                }
                else if (level == 30)
                {
                    _infoButtons[1].gameObject.SetActive(false);
                }

                if (step == 0)
                {
                    _infoButtons[2].gameObject.SetActive(false);
                }
                else if (step == 10)
                {
                    _infoButtons[3].gameObject.SetActive(false);
                }
            }
        }
#if UNITY_EDITOR_LOG
        else
        {
            if (level <= 0)
            {
                Debug.LogWarning("캐릭터 레벨이 0보다 작음");
            }
            else if (level > 30)
            {
                Debug.LogWarning("캐릭터 레벨이 30보다 큼");
            }
            else if (step < 0)
            {
                Debug.LogWarning("캐릭터 스텝이 0보다 작음");
            }
            else if (step > 10)
            {
                Debug.LogWarning("캐릭터 스텝이 10보다 큼");
            }
            else if (HeroUIDataManager.Instance == null)
            {
                Debug.LogWarning("캐릭터 HeroUIDataManager.Instance == NULL");
            }
            else if (_heroData == null)
            {
                Debug.LogWarning("캐릭터 _heroData == NULL");
            }
        }
#endif
    }

    public string LabelCharacterType(int type)
    {
        string message = string.Empty;

        if (type == (int)HeroType.kAttack)
        {
            message = InGameMessageTable.GetPropertyFromLanguage("AttackType");
        }
        else if (type == (int)HeroType.kDefence)
        {
            message = InGameMessageTable.GetPropertyFromLanguage("DefenseType");
        }
        else if (type == (int)HeroType.kSupport)
        {
            message = InGameMessageTable.GetPropertyFromLanguage("SupportType");
        }
        else if (type == 3)
        {
            message = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAllAround");
        }
        else
        {
            message = InGameMessageTable.GetPropertyFromLanguage("AttackType");
        }
        return message;
    }

    private void DisplayModel()
    {
        string path = ResourceManager.CharacterPath() + _heroData.DataCode;
        GameObject model = ResourceManager.Instance.RetrieveObject<GameObject>(path);
        if (model != null)
        {
            if (_characterModelObject != null)
                NGUITools.DestroyImmediate(_characterModelObject);
            _characterModelObject = NGUITools.AddChild(_characterPosition, model);
            _characterModelObject.transform.localScale = Vector3.one * (_infoCharacterData.UIScale * 0.01f);
            _characterModelObject.transform.localPosition = new Vector3(0.0f, _infoCharacterData.Offset_Y, 0.0f);

            UICharacter character = _characterModelObject.AddComponent<UICharacter>();
            character._showShadow = false;
            character.SetLayerName("NGUI");
            character.SetParticleScale(255.0f);
        }
#if UNITY_EDITOR_LOG
        else
        {
            Debug.LogError("전직캐릭터 정보표의 DataCode가 잘못되었습니다");
        }
#endif
    }

    private void SetGrade(int grade)
    {
        if (_lblGrade != null)
        {
            if (0 < grade)
            {
                _lblGrade.text = grade.ToString();
            }
            else
            {
                _lblGrade.text = "0";
            }
        }
    }

    public void OnClickAddLevel()
    {
        if (_characterLevelNum < 30)
        {
            _characterLevelNum++;
            OnClickInfoChange(_characterLevelNum, _characterStepNum);
        }
    }

    public void OnClickSubtractLevel()
    {
        if (1 < _characterLevelNum)
        {
            _characterLevelNum--;
            OnClickInfoChange(_characterLevelNum, _characterStepNum);
        }
    }

    public void OnClickAddStep()
    {
        if (_characterStepNum < 10)
        {
            _characterStepNum++;
            OnClickInfoChange(_characterLevelNum, _characterStepNum);
        }
    }

    public void OnClickSubtractStep()
    {
        if (0 < _characterStepNum)
        {
            _characterStepNum--;
            OnClickInfoChange(_characterLevelNum, _characterStepNum);
        }
    }

    private void ShowSkills(int[] skills, int skillcount)
    {
        if (0 < skills.Length && 0 < _skills.Length)
        {
            _skillInfos.Clear();

            for (int i = 0; i < _skills.Length; i++)
            {
                if (i < skills.Length && 0 < skills[i] && i < skillcount)
                {
                    _skills[i].gameObject.SetActive(true);
                    _skillInfos.Add(Table<SkillInfoTableData>.GetProperty(skills[i]));
                    _skills[i].spriteName = _skillInfos[i].SkillIcon;

                    _labels_skill_level[i].text = string.Format("Lv. {0}", _skillInfos[i].SkillLevel);
                }
                else
                {
                    _skills[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void ShowGetWay(CommonInfoUI.GetWayEnum getWay)
    {
        if (getWay != CommonInfoUI.GetWayEnum.NONE && _infoGet != null)
        {
            string message = InGameMessageTable.GetPropertyFromLanguage(getWay.ToString());
            if (!string.IsNullOrEmpty(message))
            {
                _infoGet.text = message;
            }
        }
    }

    private void ShowToolTip(int skill)
    {
        string reuseText = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime");
        string makeReuseWord = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");

        if (_mainCamera == null)
        {
            _mainCamera = Array.Find(Camera.allCameras, cam => cam.name == "UI Camera1");
        }

        if (_heroData != null && _mainCamera != null)
        {
            skill--;

            if (skill < _skillInfos.Count && _skillInfos[skill] != null && skill < _skillPositions.Length && _skillPositions[skill] != null && CommonUI.Instance != null)
            {
                CommonUI.Instance.ToolTip(_skillInfos[skill].Name,
					_skillInfos[skill].SkillDescription + "\n\n" +
					makeReuseWord + "  " +
					string.Format(reuseText, _skillInfos[skill].CoolTime * 0.01),
                    _mainCamera.name,
                    _mainCamera.WorldToScreenPoint(_skillPositions[skill].transform.position));
            }
        }
    }

    public void OnClickLeaderSkill()
    {
        if (_heroData != null)
        {
            SkillInfoTableData leaderSkillInfo = Table<SkillInfoTableData>.GetProperty(_heroData.LeaderSkillID);

            if (_mainCamera == null)
            {
                _mainCamera = Array.Find(Camera.allCameras, cam => cam.name == "UI Camera1");
            }

            if (leaderSkillInfo != null && _mainCamera != null
                 && CommonUI.Instance != null)
            {
                CommonUI.Instance.ToolTip(leaderSkillInfo.Name,
                                              leaderSkillInfo.SkillDescription,
                                              _mainCamera.name,
                                              _mainCamera.WorldToScreenPoint(_skillPositions[4].transform.position));
            }
        }
    }

    public void OnclickSkill1()
    {
        if (1 <= _skillInfos.Count)
            ShowToolTip(1);
    }

    public void OnclickSkill2()
    {
        if (2 <= _skillInfos.Count)
            ShowToolTip(2);
    }

    public void OnclickSkill3()
    {
        if (3 <= _skillInfos.Count)
            ShowToolTip(3);
    }

    public void OnclickSkill4()
    {
        if (4 <= _skillInfos.Count)
            ShowToolTip(4);
    }

    public void OnClickAssessmentButton()
    {
        for (int i = 0; i < _heroInfoObjects.Length; i++)
        {
            _heroInfoObjects[i].gameObject.SetActive(false);
        }
        if (_assessmentPanel != null)
        {
            _assessmentPanel.gameObject.SetActive(true);
        }
        this.PrcGetHeroYesNo();
        SetAssessmentPanelHeroData();
        AssessmentUI.Instance.Send_C2S_Book_Hero_Assess_Data(_heroData.ID);
    }

    public void PrcGetHeroYesNo()
    {
        AssessmentUI.Instance._isHaveHero = false;
        if (_getHeroData[(int)_state].Count > 0)
        {
            for (int i = 0; i < _getHeroData[(int)_state].Count; i++)
            {
                if (_heroData.ID == _getHeroData[(int)_state][i])
                {
                    AssessmentUI.Instance._isHaveHero = true;
                    break;
                }
                AssessmentUI.Instance._isHaveHero = false;
            }
        }
    }

    public void SetAssessmentPanelHeroData()
    {
        var panel = _assessmentPanel.transform.Find("HeroUI").gameObject;
        var TransSprites = panel.GetComponentsInChildren<Transform>();

        foreach (var trans in TransSprites)
        {
            if (trans.name.Contains("HeroImage"))
            {
                trans.GetComponent<UISprite>().spriteName = _heroData.IconID;
            }
            else if (trans.name.Contains("HeroName"))
            {
                trans.GetComponent<UILabel>().text = _heroData.name;
            }

            SetAssessmentGrade(_heroData.Grade);
        }
    }
    public void SetAssessmentGrade(int grade)
    {
        if (_lblGrade != null)
        {
            if (0 < grade)
            {
                _lblGrade.text = grade.ToString();
            }
            else
            {
                _lblGrade.text = "0";
            }
        }

        if (_label_assessmentPanel_grade != null)
        {
            if (0 < grade)
            {
                _label_assessmentPanel_grade.text = grade.ToString();
            }
            else
            {
                _label_assessmentPanel_grade.text = "0";
            }
        }
    }



    public void OnClickSkillTest()
    {
        Hide();

        TopInfoUI.Instance.Hide();

        if (PvpTeamUI.Instance != null)
            PvpTeamUI.Instance.Hide();

        AdvQuestUI.Instance.Show();
        AdvQuestUI.Instance.ShowAllHide();

        LoadingUI.Instance.LoadSecene("PVP_3", LoadingUI.LoadingUIState.kSkillTest);

    }
}
