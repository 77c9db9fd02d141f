/*
 * Runs the item-making screen: tabs for four item kinds, a scrolling list of makeable items, a
 * detail panel with materials, and the make request with its reply. Picking a tab rebuilds the
 * list from the MakeItemTableData rows of that kind, grouped into rows by Tab_PosY, and selects
 * the town building tied to that tab. Selecting an icon calls MakeItemInfoSet, which fills data
 * and the required and owned material counts. OnClickMakeButton checks those counts and sends the
 * request, and Recv_S2C_MakeItem plays the animation, opens ItemCreateResult and requests fresh
 * user and town info. Update and mousePress lock list dragging to one axis per press.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemCreateUI : MonoBehaviour {
    public enum ItemType {
        kWeapon = 1,
        kArmor = 2,
        kAccessory = 3,
        kAttribute = 4,
    };

    public enum TownType {
        Mine = 1,
        Smithy = 2,
        Skinnery = 3,
        Stone = 4,
    };

    public ItemCreateUI.ItemType _itemType;
    /// <summary>
    /// This is the number of material slots per recipe, matching Material_ID1 to Material_ID3.
    /// </summary>
    public const int MAX_MATERAIL_COUNT = 3;

    public static ItemCreateUI Instance;
    public UILabel _label_makeItem_title;
    public UILabel _label_material_title;
    public UILabel _label_makeItem_select;
    public UILabel _label_makeItem_button;
    public UISprite _makeItem_Icon;
    public GameObject _starInfo_Object;
    public UILabel _label_starMin;
    public UILabel _label_starMax;
    public UILabel _label_MakeItem_Name;
    public UILabel _staticlabel_Condition;
    public UILabel _staticlabel_Grade;
    public UILabel _staticlabel_Rate;
    public UILabel _label_Condition;
    public UILabel _label_Grade;
    public UILabel _label_Rate;

    public UISprite[] _material_Icon;
    public UILabel[] _label_material_count;
    public GameObject[] _tabTypeObj;
    public UILabel[] _tabLabel;
    public UILabel[] _tabClickLabel;
    public UITable _itemListTable;  // 아이템 목록을 보여줄 테이블
    public UIDraggableCamera _draggableCamera;
    public GameObject _createListObject;    // 생산 아이템을 표현하기 위한 오브젝트                                      
    public ItemIcon_Info _select_MakeItem;
    public TownObjectInfo _select_TownObject;   // 선택한 재료를 가진 마을 오브젝트

    private bool _isFirstShow = true;
    public Animation _item_make_ani;       // 생산 완료 애니메이션

    /// <summary>
    /// Holds the recipe of the selected icon. Null means nothing is selected, and OnClickMakeButton
    /// then does nothing.
    /// </summary>
    private MakeItemTableData data;
    private int[] makeMaterialCount;    // 제작에 필요한 소재 개수
    private int[] saveMaterialCount;    // 소유한 소재 개수
    public ItemCreateUI.ItemType _sel_tab_type = ItemType.kWeapon;

    /// <summary>
    /// Added to the draggable camera in Awake. It is switched off whenever the list is rebuilt, so
    /// it stops moving the camera during the rebuild.
    /// </summary>
    private SpringPosition _springPosition;

    /// <summary>
    /// Pointer position at the press that started mousePress, used to measure which way the drag
    /// goes.
    /// </summary>
    private Vector3 startPos;

    /// <summary>
    /// Reset to an empty list on each tab change; ItemListRefresh finds icons in it by recipe ID.
    /// </summary>
    public List<ItemIcon_Info> _allItemIconInfo;

    void Awake()
    {
        Instance = this;
        // Because the object is deactivated here, Start, and with it the packet handler
        // registration, first runs when Show activates the screen.
        gameObject.SetActive(false);

        _springPosition = _draggableCamera.gameObject.AddComponent<SpringPosition>();
    }

	// Use this for initialization
	void Start ()
    {
        // Replies to make requests are routed to Recv_S2C_MakeItem.
        PacketManager.Instance.AddPacket(PacketType.Town_Object_Make, Recv_S2C_MakeItem);
	}

    private void Localization()
    {
        _label_makeItem_title.text = InGameMessageTable.GetPropertyFromLanguage("make_item_title_label");
        _label_material_title.text = InGameMessageTable.GetPropertyFromLanguage("make_material_title");
        _staticlabel_Condition.text = InGameMessageTable.GetPropertyFromLanguage("make_condition");
        _staticlabel_Grade.text = InGameMessageTable.GetPropertyFromLanguage("make_grade");
        _staticlabel_Rate.text = InGameMessageTable.GetPropertyFromLanguage("make_rate");
        _label_makeItem_select.text = InGameMessageTable.GetPropertyFromLanguage("make_select_txt");
        _label_makeItem_button.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Make");

        string str = InGameMessageTable.GetPropertyFromLanguage("Weapon");
        _tabLabel[0].text = str;
        _tabClickLabel[0].text = str;

        str = InGameMessageTable.GetPropertyFromLanguage("Armor");
        _tabLabel[1].text = str;
        _tabClickLabel[1].text = str;

        str = InGameMessageTable.GetPropertyFromLanguage("Accessory");
        _tabLabel[2].text = str;
        _tabClickLabel[2].text = str;

        str = InGameMessageTable.GetPropertyFromLanguage("MakeType_kAttribute");
        _tabLabel[3].text = str;
        _tabClickLabel[3].text = str;
    }

    public void Show() {
        // Labels are localized only once, on the first Show.
        if (_isFirstShow) {
            Localization();
            _isFirstShow = false;
        }

        gameObject.SetActive(true);

        // Rebuilds the list for the tab held in _sel_tab_type, which defaults to weapons.
        _tabClickSet(_sel_tab_type);

        if (BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kItemCreate);
        }
    }

    void Update()
    {
        // A press that lands on the list sets both drag axes to zero, freezing the list until
        // mousePress picks a direction.
        if (Input.GetMouseButtonDown(0))
        {
            if (_draggableCamera.mPressed)
            {
                _draggableCamera.scale.x = 0;
                _draggableCamera.scale.y = 0;

                startPos = Input.mousePosition;

                StopCoroutine("mousePress");
                StartCoroutine("mousePress");
            }
        }
    }

    /// <summary>
    /// Each frame this compares the pointer with startPos. Once it has moved 10 pixels or more, the
    /// axis with the larger change wins and only that axis is unlocked. For example, moving from
    /// (100,100) to (108,106) gives a distance of 10, and |dx| 8 beats |dy| 6, so dragging becomes
    /// horizontal. Releasing the button first ends the loop with both axes still locked.
    /// </summary>
    private IEnumerator mousePress()
    {
        while (true)
        {
            Vector3 nowPos = Input.mousePosition;
            float distance = Vector3.Distance(startPos, nowPos);
            if (distance >= 10.0f)
            {
                if (Mathf.Abs(startPos.x - nowPos.x) > Mathf.Abs(startPos.y - nowPos.y))
                {
                    _draggableCamera.scale.x = 1.0f;
                    _draggableCamera.scale.y = 0.0f;
                }
                else
                {
                    _draggableCamera.scale.x = 0.0f;
                    _draggableCamera.scale.y = 1.0f;
                }

                yield break;
            }

            if (Input.GetMouseButtonUp(0))
            {
                yield break;
            }
            yield return null;
        }
    }

    public void _tabClickSet( ItemCreateUI.ItemType type) {
        ListAllDestroy();
        // The camera and spring stay off while the list is torn down and rebuilt; tableReposition
        // turns the camera back on.
        _draggableCamera.GetComponent<Camera>().enabled = false;

        if (_springPosition != null)
            _springPosition.enabled = false;
        _itemType = type;
        TabChange(type);

        // Takes the first town object whose type matches the tab: forge for weapons, skin for
        // armor, mine for accessories and tree for attribute items. If none matches,
        // _select_TownObject keeps its earlier value.
        for (int i = 0; i < TownInfo.Instance.TownInfoData.town_objects.Length; i++)
        {
            if (type == ItemCreateUI.ItemType.kWeapon)
            {
                if (TownInfo.Instance.TownInfoData.town_objects[i].tableData.TownObjectType == TownObjectTypeEnum.kForge)
                {
                    _select_TownObject = TownInfo.Instance.TownInfoData.town_objects[i];
                    break;
                }
            }

            if (type == ItemCreateUI.ItemType.kArmor)
            {
                if (TownInfo.Instance.TownInfoData.town_objects[i].tableData.TownObjectType == TownObjectTypeEnum.kSkin)
                {
                    _select_TownObject = TownInfo.Instance.TownInfoData.town_objects[i];
                    break;
                }
            }

            if (type == ItemCreateUI.ItemType.kAccessory)
            {
                if (TownInfo.Instance.TownInfoData.town_objects[i].tableData.TownObjectType == TownObjectTypeEnum.kMine)
                {
                    _select_TownObject = TownInfo.Instance.TownInfoData.town_objects[i];
                    break;
                }
            }

            if (type == ItemCreateUI.ItemType.kAttribute)
            {
                if (TownInfo.Instance.TownInfoData.town_objects[i].tableData.TownObjectType == TownObjectTypeEnum.kTree)
                {
                    _select_TownObject = TownInfo.Instance.TownInfoData.town_objects[i];
                    break;
                }
            }
        }

        // Sorting by Tab_PosY and then by ID yields rows from top to bottom with a fixed order
        // inside each row.
        List<MakeItemTableData> tab_all_list = Table<MakeItemTableData>.TableList.FindAll(val => val._tab_Type == type);
        tab_all_list.Sort(all_list_sort);
        if (tab_all_list != null) {
            _allItemIconInfo = new List<ItemIcon_Info>();
            List<List<MakeItemTableData>> tab_all_list2 = new List<List<MakeItemTableData>>();
            List<MakeItemTableData> tab_temp_list2 = new List<MakeItemTableData>();

            // A new row starts whenever Tab_PosY rises. For example, PosY values 0,0,1,2,2 give
            // rows of two, one and two entries. An empty list yields no rows.
            for (int i = 0; i < tab_all_list.Count; i++) {
                if (i > 0 && tab_all_list[i-1].Tab_PosY < tab_all_list[i].Tab_PosY) {
                    tab_all_list2.Add(tab_temp_list2);
                    tab_temp_list2 = new List<MakeItemTableData>();
                }
                tab_temp_list2.Add(tab_all_list[i]);
                if (i == tab_all_list.Count-1) {
                    tab_all_list2.Add(tab_temp_list2);
                }
            }

            for (int i = 0; i < tab_all_list2.Count; i++) {
                // Each row gets its own CreateItemList child under the table.
                GameObject listObj = NGUITools.AddChild(_itemListTable.gameObject, _createListObject);
                CreateItemList list = listObj.GetComponent<CreateItemList>();
                list.Set(tab_all_list2[i]);
            }
            tab_all_list2 = null;
        }

        // Layout runs in a coroutine that waits a frame first. Objects passed to Destroy in
        // ListAllDestroy are only removed at the end of the frame, and would otherwise still be
        // laid out.
        StartCoroutine("tableReposition");
    }

    /// <summary>
    /// Re-reads the current tab's recipes into the existing icons and clicks the selected one
    /// again, so the detail panel picks up the new values.
    /// </summary>
    public void ItemListRefresh() {
        if (_allItemIconInfo == null)
            return;

        List<MakeItemTableData> tab_all_list = Table<MakeItemTableData>.TableList.FindAll(val => val._tab_Type == _itemType);
        tab_all_list.Sort(all_list_sort);

        for (int j = 0; j < tab_all_list.Count; j++)
        {
            ItemIcon_Info iii = _allItemIconInfo.Find(val => val._data.ID.Equals(tab_all_list[j].ID));
            if (iii != null)
            {
                iii.Set(tab_all_list[j]);
                if (data != null)
                {
                    if (iii._data.ID == data.ID)
                    {
                        iii.OnClickItem();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Orders by Tab_PosY, then by ID. The row split in _tabClickSet relies on equal Tab_PosY
    /// values being next to each other.
    /// </summary>
    private int all_list_sort(MakeItemTableData a, MakeItemTableData b) {
        if (a.Tab_PosY < b.Tab_PosY)
            return -1;
        else if (a.Tab_PosY > b.Tab_PosY)
            return 1;

        if (a.ID < b.ID)
            return -1;
        else if (a.ID > b.ID)
            return 1;

        return 0;
    }

    private IEnumerator tableReposition()
    {
        yield return null;
        _itemListTable.repositionNow = true;
        yield return new WaitForEndOfFrame();
        if (_draggableCamera.GetComponent<SpringPosition>())
            _draggableCamera.GetComponent<SpringPosition>().enabled = false;
        // The camera is placed back at a fixed x of -686 only after the spring has been stopped,
        // so the spring cannot move it away again.
        _draggableCamera.transform.localPosition = new Vector3(-686, 0, 0);

        _draggableCamera.GetComponent<Camera>().enabled = true;
    }

    private void TabChange(ItemCreateUI.ItemType type) {
        // Enum values start at 1, so kWeapon lights tab 0 and kAttribute lights tab 3.
        int tabType = (int)type - 1;
        for (int i = 0; i < _tabTypeObj.Length; i++)
        {
            _tabTypeObj[i].SetActive(tabType == i);
        }
    }

    public void OnTabClick(GameObject obj) {
        // The tab is matched by a substring of the clicked object's name; the tab whose name
        // contains Stone selects attribute items.
        if (obj.name.Contains("Weapon")) {
            _tabClickSet(ItemType.kWeapon);
        }
        else if (obj.name.Contains("Armor")) {
            _tabClickSet(ItemType.kArmor);
        }
        else if (obj.name.Contains("Accessory")) {
            _tabClickSet(ItemType.kAccessory);
        }
        else if (obj.name.Contains("Stone")) {
            _tabClickSet(ItemType.kAttribute);
        }
    }

    // 생산물 정보 표시
    public void MakeItemInfoSet(ItemIcon_Info info = null) {
        // A null info clears the panel. Otherwise the icon's recipe becomes data, or data goes
        // back to null and nothing is drawn when the recipe or the building is missing.
        if (info != null)
        {
            data = info._data;

            if (data == null || _select_TownObject == null)
            {
                data = null;
                return;
            }

            // Only one icon shows the selection effect at a time, because the previous one is
            // switched off first.
            if (_select_MakeItem != null)
                _select_MakeItem._selectEffect.SetActive(false);

            _select_MakeItem = info;
            _select_MakeItem._selectEffect.SetActive(true);

            //생산품, 소재 정보 표시
            _makeItem_Icon.enabled = true;
            _makeItem_Icon.spriteName = data.Icon;

            _starInfo_Object.SetActive(true);

            _label_starMin.text = data.Star_Min.ToString();
            _label_starMax.text = data.Star_Max.ToString();
            _label_MakeItem_Name.text = data.Name;

            // 정보 표시
            if (_sel_tab_type == ItemCreateUI.ItemType.kWeapon)
            {
                _label_Condition.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("make_item_condition_label"), _select_TownObject.tableData.Name, data.Town_Grade);
                _label_Grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("make_item_grade_label"), data.Star_Min, data.Star_Max);
                // The rate is divided by 100 before the percent sign is added, so 2500 shows as
                // 25%.
                _label_Rate.text = string.Format("{0}%", data.Get_Make_Grade_Rate(_select_TownObject.tableData.Grade) / 100);
            }

            // New arrays are made for each selection, and owned counts start at 0 for any slot
            // that finds no producing building.
            makeMaterialCount = new int[MAX_MATERAIL_COUNT];
            saveMaterialCount = new int[MAX_MATERAIL_COUNT];

            for (int i = 0; i < _material_Icon.Length; i++)
            {
                _material_Icon[i].enabled = true;

                ItemTableData itemdata = null;

                if (i == 0)
                {
                    itemdata = Table<ItemTableData>.GetProperty(data.Material_ID1);
                    makeMaterialCount[i] = data.Material_Count1;
                }
                else if (i == 1)
                {
                    itemdata = Table<ItemTableData>.GetProperty(data.Material_ID2);
                    makeMaterialCount[i] = data.Material_Count2;
                }
                else if (i == 2)
                {
                    itemdata = Table<ItemTableData>.GetProperty(data.Material_ID3);
                    makeMaterialCount[i] = data.Material_Count3;
                }

                if (itemdata != null)
                {
                    _material_Icon[i].spriteName = itemdata.IconID;

                    // The owned amount is the save_point of the first town object that produces
                    // this material. For example, owning 3 of 5 needed gives [ff0000]3[-] / 5,
                    // which draws the owned count in red until it reaches the need. With no
                    // producing object the count stays 0 and the label keeps its old text.
                    TownObjectInfo town_object = System.Array.Find(TownInfo.Instance.TownInfoData.town_objects, val => val.tableData.MakeItem == itemdata.ID);
                    if (town_object != null)
                    {
                        saveMaterialCount[i] = town_object.save_point;

                        this._label_material_count[i].text = string.Format("{0}{1}[-] / {2}", makeMaterialCount[i] > saveMaterialCount[i] ? "[ff0000]" : "[ffffff]", saveMaterialCount[i].ToString(), makeMaterialCount[i].ToString());
                    }
                    town_object = null;
                }
                else
                {
                    // Slots with no material, including any past the third, are blanked.
                    _material_Icon[i].spriteName = " ";
                    _label_material_count[i].text = string.Empty;
                }

                itemdata = null;
            }
        }
        else
        {
            _makeItem_Icon.enabled = false;

            _starInfo_Object.SetActive(false);
            _label_starMin.text = string.Empty;
            _label_starMax.text = string.Empty;

            _label_MakeItem_Name.text = string.Empty;

            for (int i = 0; i < _material_Icon.Length; i++)
            {
                _material_Icon[i].enabled = false;
                _label_material_count[i].text = string.Empty;
            }

            _label_Condition.text = string.Empty;
            _label_Grade.text = string.Empty;
            _label_Rate.text = string.Empty;
        }
    }

    /// <summary>
    /// Clears the selection and the panel, then destroys every list child. Indexing by i works
    /// because Destroy only removes objects at the end of the frame, so childCount does not shrink
    /// during the loop.
    /// </summary>
    public void ListAllDestroy() {
        _select_MakeItem = null;

        data = null;
        MakeItemInfoSet(null);

        for (int i = 0; i < _itemListTable.transform.childCount; i++)
        {
            GameObject delTarget = _itemListTable.transform.GetChild (i).gameObject;
            if (delTarget != null) {
                Destroy(delTarget);
            }
        }
    }


    public void OnClickMakeButton() {
        // A non-null data means MakeItemInfoSet filled both material arrays in the same pass, so
        // the checks below can index them. The checks run in order: building grade, then each
        // material, then free mail space, and the first one that fails stops the request.
        if (data == null) {
            return;
        }

        //제작 가능 레벨인지 확인
        if (_select_TownObject.tableData.Grade < data.Town_Grade) {
            //건축물 레벨이 부족할 경우
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_ItemCreate_NotEnough_Town_Level"));
            return;
        }
        //필요 수량 확인
        for (int i = 0; i < MAX_MATERAIL_COUNT; i++) {
            if (makeMaterialCount[i] > saveMaterialCount[i]) {
                //소재가 부족할 경우
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_ItemCreate_NotEnough_Material"));
                return;
            }
        }
        //우편함 빈칸 확인
        if (MailUI.Instance.CheckItemInvenOver()) {
            return;
        }

        //서버 통신
        CPacket msg = new CPacket();
        // The request carries only the recipe ID, and ConnectUI stays up until Recv_S2C_MakeItem
        // hides it.
        C2S_MakeItem send = new C2S_MakeItem();
        send.make_item_table_id = data.ID;
        msg.AddBsonPacket(send, PacketType.Town_Object_Make);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
        ConnectUI.Instance.Show();
    }

    public void Hide() {
        ListAllDestroy();

        gameObject.SetActive(false);
    }

    public void Recv_S2C_MakeItem(CPacket packet) {
        ConnectUI.Instance.Hide();
        S2C_MakeItem makeItem = packet.GetBsonPacket<S2C_MakeItem>();

        // kSuccess with make_item_table_id 0 shows the fail panel at once, while a real ID plays
        // the animation first. kFail always plays the animation and then shows the fail panel.
        // Whatever the result, the handler ends by requesting fresh user and town info.
        switch ((MakeItemResult)makeItem.result) {
            case MakeItemResult.kSuccess: {
                    //제작 서버 응답
                    if (makeItem.make_item_table_id > 0) {
                        //제작 성공
                        StopCoroutine("PlayMakeAniSuccess");
                        StartCoroutine("PlayMakeAniSuccess", makeItem);
                    }
                    else {
                        //제작 실패
                        ItemCreateResult.Instance.Show(false);
                    }
                    break;
                }
            case MakeItemResult.kFail: {
                    //제작 실패
                    StopCoroutine("PlayMakeAniFail");
                    StartCoroutine("PlayMakeAniFail", makeItem);
                    break;
                }
            case MakeItemResult.kNotEnoughMaterials: {
                    //소재 부족 실패(정상적인 상황에서만 나와야함)
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_ItemCreate_NotEnough_Material"));
                    break;
                }
            case MakeItemResult.kInvenOver: {
                    //우편 인벤 가득참 실패(정상적인 상황에서만 나와야함)
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("LabelMakeItemInvenOver"));
                    break;
                }
            default: {
                    //Server Error!!
                    MessageBoxUI.Instance.PushMessageBox(string.Format("Server Error!!\nCode : " + makeItem.result));
                    break;
                }
        }

        //데이터 갱신
        UserInfo.Instance.SendUserInfo();
        TownInfo.Instance.Send_C2S_TownInfo();
    }

    /// <summary>
    /// Hides the list camera and the top bar, starts the animation, and polls every 0.1 seconds
    /// until it ends. It then opens the result and shows both again. With no animation set, it goes
    /// straight to the result.
    /// </summary>
    IEnumerator PlayMakeAniSuccess(S2C_MakeItem makeItem) {
        if (_draggableCamera != null) {
            _draggableCamera.gameObject.SetActive(false);
        }
        TopInfoUI.Instance.Hide();

        if (_item_make_ani != null) {
            _item_make_ani.Play();
        }

        while (_item_make_ani != null && _item_make_ani.isPlaying) {
            yield return new WaitForSeconds(0.1f);
        }

        ItemCreateResult.Instance.Show(true, makeItem);

        if (_draggableCamera != null) {
            _draggableCamera.gameObject.SetActive(true);
        }
        TopInfoUI.Instance.Show();
    }

    /// <summary>
    /// Same sequence as PlayMakeAniSuccess but ending on the fail panel. The reply is passed on,
    /// but Show ignores it when isSuccess is false.
    /// </summary>
    IEnumerator PlayMakeAniFail(S2C_MakeItem makeItem) {
        if (_draggableCamera != null) {
            _draggableCamera.gameObject.SetActive(false);
        }
        TopInfoUI.Instance.Hide();
        if (_item_make_ani != null) {
            _item_make_ani.Play();
        }

        while (_item_make_ani != null && _item_make_ani.isPlaying) {
            yield return new WaitForSeconds(0.1f);
        }

        ItemCreateResult.Instance.Show(false, makeItem);

        if (_draggableCamera != null) {
            _draggableCamera.gameObject.SetActive(true);
        }
        TopInfoUI.Instance.Show();
    }

    /// <summary>
    /// Refreshes the existing list icons without rebuilding them.
    /// </summary>
    public void CreateReturnSelect()
    {
        ItemListRefresh();
    }
}
