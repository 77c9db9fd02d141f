/*
 * Shows the outcome of an item-making request: either a fail panel, or a success panel with the
 * made item's name, prefix and star grade. Show reads the made item from the hero, item or equip
 * table chosen by the reply's table type, then lays out the labels. The OK button leaves through
 * TopInfoUI's back handler. The object hides itself in Awake and is reached through the static
 * Instance.
 */
using UnityEngine;

public class ItemCreateResult : MonoBehaviour {
    public static ItemCreateResult Instance;
    public GameObject _uiObj;
    public GameObject _successObject;
    public GameObject _failObject;
    public UISprite _itemSprite;
    public ManageItemCard create_item_card;
    public UILabel _label_itemName;
    public UILabel _label_itemFrontName;
    public GameObject _gradeObj;
    public UISprite sprite_grade;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start () {
        _uiObj.SetActive(true);
    }

    public void Show(bool isSuccess, S2C_MakeItem data = null) {
        gameObject.SetActive(true);

        // A failed result, or a success with no data, shows only the matching panel and leaves the
        // earlier item labels as they were.
        if (!isSuccess) {
            _successObject.SetActive(false);
            _failObject.SetActive(true);
            return;
        }
        else {
            _successObject.SetActive(true);
            _failObject.SetActive(false);
        }

        if (data == null) {
            return;
        }

        string icon = string.Empty;
        string name = string.Empty;
        int grade = 0;
        switch ((MailUI.TableType)data.table_type) {
            case MailUI.TableType.kHero: {
                    // Only heroes use the plain sprite, drawn from the hero atlas. Items and
                    // equips hide that sprite and fill create_item_card by table ID instead.
                    HeroTableData table = Table<HeroTableData>.GetProperty(data.make_item_table_id);
                    _itemSprite.gameObject.SetActive(true);
                    _itemSprite.atlas = LinkObjects.Instance.HeroAtlas;
                    icon = table.IconID;
                    name = table.Name;
                    grade = table.Grade;
                    table = null;
                    break;
                }
            case MailUI.TableType.kItem: {
                    ItemTableData table = Table<ItemTableData>.GetProperty(data.make_item_table_id);
                    _itemSprite.gameObject.SetActive(false);
                    name = table.Name;
                    grade = table.Grade;
                    table = null;

                    create_item_card.UpdateCardFromTid(data.make_item_table_id);
                    break;
                }
            case MailUI.TableType.kEquip: {
                    EquipItemTableData table = Table<EquipItemTableData>.GetProperty(data.make_item_table_id);
                    _itemSprite.gameObject.SetActive(false);
                    name = table.Name;
                    grade = table.Star;
                    table = null;

                    create_item_card.UpdateCardFromTid(data.make_item_table_id);
                    break;
                }
            // An unknown table type skips the result and backs out through the OK handler at once.
            default:
                OnClickOkButton();
                return;
        }

        // With a prefix, the name moves down to y -122 and the prefix text is filled in. Without
        // one, the name sits at -110 and the prefix label is cleared.
        if (data.prefix_id > 0) {
            _label_itemName.transform.localPosition = new Vector3(0f, -122f, 0f);
            EquipItemPrefixTableData table = Table<EquipItemPrefixTableData>.GetProperty(data.prefix_id);
            if (table != null) {
                _label_itemFrontName.text = table.Prefix_Text;
            }
        }
        else {
            _label_itemName.transform.localPosition = new Vector3(0f, -110f, 0f);
            _label_itemFrontName.text = string.Empty;
        }

        if (_itemSprite.gameObject.activeSelf) {
            _itemSprite.spriteName = icon;
        }
        // The name is wrapped in the format string returned for this grade.
        _label_itemName.text = string.Format(EquipEnum.GetAttributeGradeTxtCode(grade), name);

        // The star sprite name is built from the grade, so grade 3 gives star_grade03. Grade 0
        // still sets a name but hides the star object.
        if (grade > 0) {
            _gradeObj.SetActive(true);
            sprite_grade.spriteName = string.Format("star_grade0{0}", grade.ToString());
        }
        else {
            _gradeObj.SetActive(false);
            sprite_grade.spriteName = string.Format("star_grade0{0}", grade.ToString());
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void OnClickOkButton() {
        TopInfoUI.Instance.OnBackButtonClick();
    }
}
