/*
 * One cell of the hero pick list. SetData binds it to a hero table row and a list index, drags on
 * it are passed to the shared draggable camera, and a click pushes its hero into
 * SelectPluckUI.Instance. Each frame it compares its index with the popup's SelectHeroIdx and
 * shows its highlight only on a match.
 */
using UnityEngine;

public class SelectPluckItem : MonoBehaviour
{
	public UILabel _label_name;
	public UILabel _label_grade;

	public UIAtlas _atlas_hero;

	public UIAtlas _atlas_item;
	public UISprite _sp_icon;
	public UISprite _sp_select;

	private UIDragCamera _dragCamera;

	private HeroTableData _hero_data;
	private ItemTableData _item_data;
	private int _hero_idx_num;

	void Awake ()
	{
		_dragCamera = this.GetComponent<UIDragCamera> ();
	}

	void Update ()
	{
		if (SelectPluckUI.Instance.SelectHeroIdx != _hero_idx_num) {
			_sp_select.gameObject.SetActive (false);
		} else {
			_sp_select.gameObject.SetActive (true);
		}
	}

	public void Show ()
	{
		if (this.gameObject.activeSelf == false) {
			this.gameObject.SetActive (true);
		}
	}

	public void Hide ()
	{
		if (this.gameObject.activeSelf == true) {
			this.gameObject.SetActive (false);
		}
	}

	public void SetDraggableCamera (UIDraggableCamera camera)
	{
		if (_dragCamera != null) {
			_dragCamera.draggableCamera = camera;
		}
	}

	public void SetData (int table_id, int hero_idx)
	{
		_hero_data = Table<HeroTableData>.GetProperty (table_id);
		// The index is stored even when no hero row is found; in that case the labels and icon
		// keep the text and sprite from the previous binding.
		_hero_idx_num = hero_idx;
		
		if (_hero_data != null) {
		
			if (_label_name != null) {
				_label_name.text = _hero_data.Name;
			}
			
			if (_label_grade != null) {
				_label_grade.text = _hero_data.Grade.ToString ();
			}
			
			if (_sp_icon != null) {	
				_sp_icon.atlas = _atlas_hero;
				_sp_icon.spriteName = _hero_data.IconID;
			}
		}
	}
	
	public void OnClickItem ()
	{
		// SetHeroData must run before UpdateUI, because UpdateUI reads the stored hero data.
		SelectPluckUI.Instance.SetHeroData (_hero_data);
		SelectPluckUI.Instance.UpdateUI ();
		SelectPluckUI.Instance.SelectHeroIdx = _hero_idx_num;
	}
}
