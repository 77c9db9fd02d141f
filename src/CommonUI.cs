/*
 * Drives one shared popup object made of several stage panels. Each display method turns on one
 * stage and fills its labels, model or icon from the game tables. Each opening remembers a caller
 * and a method name. The close button sends that message back to the caller, which then decides
 * when to call Hide; a null caller or an empty name makes close hide directly. Hide is the one
 * step that destroys the shown model, clears the caller and turns every stage and the root off.
 * The tool tip stage closes itself instead, and takes the root down only when no other stage is
 * still on.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// The shared display over every screen. _stages: 0 a hero's model with its title, name and
/// grade, 1 a tool tip, 2 an item, 3 a box or package's contents. Closing it calls the method that
/// the caller named (caller.SendMessage), or simply hides it.
/// </summary>
public class CommonUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still points at this object, so an older
    /// instance being destroyed never clears a newer one.
    /// </summary>
    public static CommonUI Instance = null;

    public GameObject[] _stages;
    public GameObject _modelRoot;
    public UILabel _label_Title;
    public UILabel _label_Name;
    public UILabel _label_Grade;
    public UISprite _sprite_Icon;
    public UILabel _label_Contents;
    public UILabel _materialItemCount;
    public UILabel _label_ToolTipTitle;
    public UILabel _label_ToolTipText;

    MonoBehaviour _caller;
    string _callback;
    GameObject _model;

    void Awake()
    {
        Instance = this;
        // The object starts hidden; in this class only the display methods and ToolTip turn it on.
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// Stores the caller and method name for the close button, then turns on the root and the given
    /// stage. Stages that are already on stay on until Hide turns them off.
    /// </summary>
    void Open(int stage, MonoBehaviour caller, string callback)
    {
        _caller = caller;
        _callback = callback;
        gameObject.SetActive(true);
        _stages[stage].SetActive(true);
    }

    public void DisplayCharacterModel(string dataCode, string title, string name, int grade, MonoBehaviour caller, string callback, int attribute, float scale)
    {
        Open(0, caller, callback);
        _label_Title.text = title;
        _label_Name.text = name;
        _label_Grade.text = grade.ToString();

        // Any earlier model is destroyed first, so repeated calls keep at most one model under
        // _modelRoot.
        if (_model != null)
            Destroy(_model);
        GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>(ResourceManager.CharacterPath() + dataCode);
        if (prefab != null)
        {
            _model = NGUITools.AddChild(_modelRoot, prefab);
            UICharacter character = _model.AddComponent<UICharacter>();
            character._enableNavmesh = false;
            character._showShadow = false;
            character.SetLayerName("NGUI");
            character.SetParticleScale(scale);
        }
    }

    /// <summary>
    /// Caller and callback are null here, so the close button simply hides. uiScale is taken as a
    /// percentage: uiScale 80 and scale 2 give a particle scale of 2 * (80 * 0.01) = 1.6.
    /// </summary>
    public void DisplayCharacterModel(string dataCode, string title, string name, int grade, float uiScale, float scale)
    {
        DisplayCharacterModel(dataCode, title, name, grade, null, null, 0, scale * (uiScale * 0.01f));
    }

    public void DisplayItem(int tableID, int prefixID, MonoBehaviour caller, string callback)
    {
        Open(2, caller, callback);

        ItemTableData itemData = Table<ItemTableData>.GetProperty(tableID);
        EquipItemTableData equipData = Table<EquipItemTableData>.GetProperty(tableID);
        EquipItemPrefixTableData prefixData = Table<EquipItemPrefixTableData>.GetProperty(prefixID);
        // The item table is checked first, so an id present in both tables shows as a plain item.
        // When neither table has the id, the name and icon keep what they showed before.
        if (itemData != null)
        {
            _label_Name.text = itemData.Name;
            _sprite_Icon.spriteName = itemData.IconID;
        }
        else if (equipData != null)
        {
            // With a prefix row, the name becomes the prefix's name, a space, then the equipment's
            // name.
            _label_Name.text = prefixData != null ? prefixData.Name + " " + equipData.Name : equipData.Name;
            _sprite_Icon.spriteName = equipData.Icon_Name;
        }
    }

    public void DisplayBox(MonoBehaviour caller, string boxName, string callback)
    {
        Open(3, caller, callback);
        _label_Title.text = boxName;
        // Cleared so that lines from an earlier package do not stay on the box.
        _label_Contents.text = string.Empty;
    }

    /// <summary>The products a package gave, one line each: name and count.</summary>
    void DisplayPackage(MonoBehaviour caller, ShopProduct[] products, string callback)
    {
        Open(3, caller, callback);

        StringBuilder lines = new StringBuilder();
        // A null array leaves the contents empty. table_type 2 reads the hero table, 4 the
        // equipment table, and any other value the item table. A missing row gives an empty name,
        // so a count of 3 shows as " x3".
        for (int i = 0; products != null && i < products.Length; ++i)
        {
            string productName = string.Empty;
            if (products[i].table_type == 2)
            {
                HeroTableData hero = Table<HeroTableData>.GetProperty(products[i].table_id);
                productName = hero != null ? hero.Name : string.Empty;
            }
            else if (products[i].table_type == 4)
            {
                EquipItemTableData equip = Table<EquipItemTableData>.GetProperty(products[i].table_id);
                productName = equip != null ? equip.Name : string.Empty;
            }
            else
            {
                ItemTableData item = Table<ItemTableData>.GetProperty(products[i].table_id);
                productName = item != null ? item.Name : string.Empty;
            }
            lines.AppendLine(string.Format("{0} x{1}", productName, products[i].count));
        }
        _label_Contents.text = lines.ToString();
    }

    /// <summary>
    /// All five package variants fill the same stage 3 list through DisplayPackage.
    /// </summary>
    public void DisplayPackageHero(MonoBehaviour caller, ShopProduct[] products, string callback)
    {
        DisplayPackage(caller, products, callback);
    }

    public void DisplayPackageHero10(MonoBehaviour caller, ShopProduct[] products, string callback)
    {
        DisplayPackage(caller, products, callback);
    }

    public void DisplayPackageItem(MonoBehaviour caller, ShopProduct[] products, string callback)
    {
        DisplayPackage(caller, products, callback);
    }

    public void DisplayPackageItem10(MonoBehaviour caller, ShopProduct[] products, string callback)
    {
        DisplayPackage(caller, products, callback);
    }

    public void DisplayPackageGold10(MonoBehaviour caller, ShopProduct[] products, string callback)
    {
        DisplayPackage(caller, products, callback);
    }

    /// <summary>A tool tip at a screen point of the named camera's view.</summary>
    public void ToolTip(string title, string text, string cameraName, Vector3 screenPosition)
    {
        gameObject.SetActive(true);
        _stages[1].SetActive(true);
        _label_ToolTipTitle.text = title;
        _label_ToolTipText.text = text;

        // Camera.allCameras holds only enabled cameras, so a disabled or misnamed camera leaves
        // the tool tip where it was. ScreenToWorldPoint takes screenPosition.z as the distance in
        // front of the camera.
        Camera camera = System.Array.Find(Camera.allCameras, cam => cam.name == cameraName);
        if (camera != null)
            _stages[1].transform.position = camera.ScreenToWorldPoint(screenPosition);
    }

    public void OnClickToolTip()
    {
        _stages[1].SetActive(false);
        // The root stays on while any other stage is still showing, so a tool tip over an item
        // display closes on its own.
        if (!System.Array.Exists(_stages, stage => stage.activeSelf))
            gameObject.SetActive(false);
    }

    /// <summary>The lobby's light is off while a model is shown in the shop.</summary>
    public void TurnOffLight()
    {
        GameObject lobbyLight = GameObject.FindGameObjectWithTag("Lobby_Light");
        if (lobbyLight != null)
            lobbyLight.SetActive(false);
    }

    public void OnClickCloseButton()
    {
        MonoBehaviour caller = _caller;
        string callback = _callback;

        // The message goes back without hiding anything here, so the receiving method must close
        // the display. DontRequireReceiver keeps a missing method from raising an error.
        if (caller != null && !string.IsNullOrEmpty(callback))
            caller.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
        else
            Hide();
    }

    public void Hide()
    {
        // Clearing the caller and callback makes a later close press, with no new opening, hide
        // instead of repeating the old message.
        _caller = null;
        _callback = null;
        if (_model != null)
        {
            Destroy(_model);
            _model = null;
        }
        for (int i = 0; i < _stages.Length; ++i)
            _stages[i].SetActive(false);
        gameObject.SetActive(false);
    }
}
