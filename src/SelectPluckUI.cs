/*
 * Drives a pick-one-hero popup. Show loads a pluck table row, builds up to twelve pooled
 * SelectPluckItem cells in a three-column grid and clicks the first, which fills the preview model
 * and stats. While active, ScrollSelectPluckList watches the draggable camera each frame; when the
 * camera passes one row, it jumps back a row and three cells are rebound, so twelve cells can page
 * through a longer id list. Cells reach the popup through the static Instance set in Awake. The
 * confirm button sends the chosen index and table id to the server, and the reply handler either
 * refreshes mail or shows an error.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SelectPluckUI : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake and read by every cell for clicks and for highlight checks.
	/// </summary>
	public static SelectPluckUI Instance;
	/// <summary>
	/// Upper bound on pooled cells, four rows of three; longer id lists are shown by recycling
	/// these cells.
	/// </summary>
	private const int MAX_SLOT = 12;
	public GameObject _uiObj;
	
	private SelectPluckTableData _pluckTableData;
	/// <summary>
	/// Makes Localize run only on the first Show.
	/// </summary>
	private bool _isFirstShow = true;

	private HeroTableData _heroTableData;

	public GameObject obj_list_root;
	public GameObject obj_list_slot;
	public UILabel static_label_explain;
	public UILabel static_label_select;

	public UIDraggableCamera _draggable_camera;
	public SpringPosition springpos_draggable;

	public Transform transform_firstSlotPos;
	public Transform transform_secondSlotPos;
	public Transform transform_thirdSlotPos;
	/// <summary>
	/// Row step, stored as a negative y offset because rows go downward; the column step is
	/// positive. CreateListItem measures both from the anchor transforms.
	/// </summary>
	private int _iVerCardGap;
	private int _iHoriCardGap;

	/// <summary>
	/// Table indices held by the first cell and by the last bound cell; scrolling moves both by
	/// three per row.
	/// </summary>
	private int _icurStartSlot;
	private int _icurLastSlot;

	/// <summary>
	/// Gates the per-frame scroll check. UpdateScroll sets it once cells are bound, and Hide clears
	/// it.
	/// </summary>
	private bool _isScrollItemUpdate;

	/// <summary>
	/// Position in the table's id list of the chosen hero, -1 until a cell is clicked. Cells
	/// compare against it for their highlight, and it is sent to the server.
	/// </summary>
	private int _select_hero_idx = -1;

	public HeroInfoLayout heroInfoLayout; 
	public Camera uiCamera2;
	private Camera uistretchCamera;
	private int horizontal;
	private int vertical;
		
	/// <summary>
	/// Pooled cells in display order, with element 0 at the top-left slot. Scrolling moves elements
	/// between the two ends instead of creating new ones.
	/// </summary>
	private List<SelectPluckItem> _listItem = new List<SelectPluckItem> ();

	private GameObject _characterModelObject;
	private SkillInfoTableData _tempSkillData;

	/// <summary>
	/// One entry per skill id of the current hero; the entry is null where no skill row exists.
	/// </summary>
	private List<SkillInfoTableData> _listSkillData = new List<SkillInfoTableData> ();

	public HeroTableData HeroTableData {
		get {
			return _heroTableData;
		}	
	}
	public int SelectHeroIdx {
		get {
			return _select_hero_idx;
		}	
		set {
			_select_hero_idx = value;
		}
	}
		
	/// <summary>
	/// Starts hidden so that Show decides when the popup appears, and registers the reply handler
	/// for Select_Hero packets. The stretch camera is replaced by uiCamera2 only when both are set.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		this.gameObject.SetActive (false);
		
		uistretchCamera = this.GetComponent<UIStretch> ().uiCamera;
	
		if (uistretchCamera != null && uiCamera2 != null) {
			uistretchCamera = uiCamera2;
		}
		
		PacketManager.Instance.AddPacket (PacketType.Select_Hero, new EventHandler (Recv_S2C_SelectHero));
	}

	/// <summary>
	/// Start runs only once the object is first enabled, so after Awake hides it this waits for the
	/// first Show.
	/// </summary>
	void Start ()
	{
		_uiObj.SetActive (true);
	}

	/// <summary>
	/// Fills the fixed captions from the language table. Each label is optional, but heroInfoLayout
	/// itself is dereferenced.
	/// </summary>
	private void Localize ()
	{
		if (static_label_explain != null) {
			static_label_explain.text = InGameMessageTable.GetPropertyFromLanguage ("static_label_selectPluck_explain");
		}
		
		if (static_label_select != null) {
			static_label_select.text = InGameMessageTable.GetPropertyFromLanguage ("HeroMix_SelectHero");
		}
		
		if (heroInfoLayout.static_label_attack != null) {
			heroInfoLayout.static_label_attack.text = InGameMessageTable.GetPropertyFromLanguage ("HeroUIPvpTeamItemAttack");
		}
		
		if (heroInfoLayout.static_label_attack_type != null) {
			heroInfoLayout.static_label_attack_type.text = InGameMessageTable.GetPropertyFromLanguage ("Type");
		}
		
		if (heroInfoLayout.static_label_def != null) {
			heroInfoLayout.static_label_def.text = InGameMessageTable.GetPropertyFromLanguage ("HeroUIPvpTeamItemDefense");
		}
		
		if (heroInfoLayout.static_label_hp != null) {
			heroInfoLayout.static_label_hp.text = InGameMessageTable.GetPropertyFromLanguage ("HeroUIPvpTeamItemHP");
		}
		if (heroInfoLayout.static_label_skill != null) {
			heroInfoLayout.static_label_skill.text = InGameMessageTable.GetPropertyFromLanguage ("Text_PetUI_Info1_Skill");
		}
	}
	
	/// <summary>
	/// InitHeroInfo clears the previous hero before UpdateScroll clicks the first cell. The table
	/// row must be loaded before UpdateScroll, which binds cells from it starting at slot 0.
	/// </summary>
	public void Show (int table_id)
	{
		if (_isFirstShow) {
			Localize ();
			_isFirstShow = false;
		}
		this.gameObject.SetActive (true);
		InitHeroInfo ();
		_pluckTableData = Table<SelectPluckTableData>.GetProperty (table_id);
		_icurStartSlot = 0;

		UpdateScroll ();
	}
	
	public void Hide ()
	{
		this.gameObject.SetActive (false);
		// Stops Update from moving the camera or rebinding cells while the popup is hidden.
		_isScrollItemUpdate = false;
	}
	
	void Update ()
	{
		if (_isScrollItemUpdate) {
			ScrollSelectPluckList ();
		}
	}
	
	/// <summary>
	/// Measures the grid steps from the anchors: first against second gives the row step, and first
	/// against third gives the column step. It then creates only the cells this table still lacks,
	/// up to the smaller of MAX_SLOT and the id count, and keeps earlier cells. Cell i goes to
	/// column i % 3 and row i / 3. For example, cell 7 sits at column 1, row 2, which is the first
	/// anchor plus one column step and two row steps.
	/// </summary>
	public void CreateListItem ()
	{
		if (transform_firstSlotPos != null && transform_secondSlotPos != null) {
			_iVerCardGap = -(int)Math.Abs (transform_firstSlotPos.localPosition.y - transform_secondSlotPos.localPosition.y);
		}
		if (transform_firstSlotPos != null && transform_thirdSlotPos != null) {
			_iHoriCardGap = (int)Math.Abs (transform_firstSlotPos.localPosition.x - transform_thirdSlotPos.localPosition.x);
		}
		
		if (_pluckTableData != null && _pluckTableData._SelectItemIDs.Length > 0) {
			horizontal = 0;
			vertical = 0;

			for (int i = 0; i < MAX_SLOT; i++) {
				if (i < _pluckTableData._SelectItemIDs.Length && i >= _listItem.Count) {
					GameObject obj = NGUITools.AddChild (obj_list_root, obj_list_slot);
					obj.name = string.Format ("{0}_SelectPluckItem", i);

					SelectPluckItem item = obj.GetComponent<SelectPluckItem> ();				
					item.transform.localPosition = new Vector3 (transform_firstSlotPos.localPosition.x + _iHoriCardGap * (i % 3), transform_firstSlotPos.localPosition.y + _iVerCardGap * (i / 3), transform_firstSlotPos.localPosition.z);
					
					if (horizontal == 2) {
						vertical++;
						horizontal = 0;
					} else {
						horizontal++;
					}
					
					// Each new cell forwards drags to the shared camera, so dragging on any cell
					// scrolls the list.
					if (item != null) {
						item.SetDraggableCamera (_draggable_camera);
					}
				
					_listItem.Add (item);
				}
			}
		}
	}
	
	/// <summary>
	/// Moves repeatNum cells from the front to the back and rebinds each to the next index after
	/// _icurLastSlot, advancing both window ends. When fewer than three are moved, the rest of the
	/// row is filled with hidden cells bound to id 0 and an index past the end, so the window
	/// always shifts by a whole row. Example: with 14 ids and last slot 11, repeatNum 2 binds
	/// indices 12 and 13, then adds one hidden cell with index 14.
	/// </summary>
	private void DownScrollList (int repeatNum)
	{
		for (int i = 0; i < repeatNum; i++) {
			SelectPluckItem item = _listItem [0];
			_listItem.RemoveAt (0);

			// Start Slot Count
			_icurStartSlot++;
			// Last Slot Count
			_icurLastSlot++;
			
			item.SetData (_pluckTableData._SelectItemIDs [_icurLastSlot], _icurLastSlot);
			
			_listItem.Add (item);
		}
		
		if (repeatNum < 3) {
			for (int i = 0; i < 3 - repeatNum; i++) {
				SelectPluckItem item = _listItem [0];
				_listItem.RemoveAt (0);
				_icurStartSlot++;
				_icurLastSlot++;

				item.SetData (_pluckTableData._SelectItemIDs [0], _icurLastSlot);
				_listItem.Add (item);
				_listItem [_listItem.Count - 1].Hide ();
			}
		}
	}

	/// <summary>
	/// Pages one row at a time. When the camera is dragged a full row step down (y at or below
	/// _iVerCardGap), it moves back up one step and the top row is rebound to the next ids;
	/// dragging a step up does the reverse. With a row step of 100, a camera at y -105 is set to -5
	/// and every cell moves up one row, so the view looks continuous.
	/// </summary>
	private void ScrollSelectPluckList ()
	{
		// Downward paging happens only while ids remain after the last bound cell.
		if (_icurLastSlot < _pluckTableData._SelectItemIDs.Length - 1) {
			if (_draggable_camera.transform.localPosition.y <= _iVerCardGap) {
				if (springpos_draggable != null) {
					// The spring is turned off before each jump so that it does not keep moving
					// the camera afterwards.
					springpos_draggable.enabled = false;
				}
				
				_draggable_camera.transform.localPosition = new 
					Vector3 (10000, _draggable_camera.transform.localPosition.y - _iVerCardGap, 0);
				
				// Advances a full row when more than three ids lie past the last bound one,
				// otherwise only the remaining ids; DownScrollList pads the rest of the row.
				if (_pluckTableData._SelectItemIDs.Length - _icurLastSlot > 3) {
					DownScrollList (3);
				} else {
					DownScrollList (_pluckTableData._SelectItemIDs.Length - _icurLastSlot - 1);
				}
				
				horizontal = 0;
				vertical = 0;

				// Re-lays every cell from its new list order, so element 0 is top-left again.
				for (int i = 0; i < _listItem.Count; i++) {
					_listItem [i].transform.localPosition = new 
					Vector3 (transform_firstSlotPos.localPosition.x + _iHoriCardGap * horizontal, transform_firstSlotPos.localPosition.y + _iVerCardGap * vertical, transform_firstSlotPos.localPosition.z);
					if (horizontal == 2) {
						vertical++;
						horizontal = 0;
					} else {
						horizontal++;
					}
				}
			}
		}

		// Upward paging needs a previous row, which means a start index of at least 3.
		if (_icurStartSlot > 2) {
			if (_draggable_camera.transform.localPosition.y >= -_iVerCardGap) {
				if (springpos_draggable != null) {
					springpos_draggable.enabled = false;
				}
				
				_draggable_camera.transform.localPosition = new 
					Vector3 (10000, _draggable_camera.transform.localPosition.y + _iVerCardGap, 0);
				
				// Takes the bottom three cells and inserts each at the front, bound to the index
				// before the current start. After three passes the front row holds start-3 to
				// start-1 in order.
				for (int i = 0; i < 3; i++) {
					SelectPluckItem item = _listItem [_listItem.Count - 1];
					_listItem.RemoveAt (_listItem.Count - 1);

					// Start Slot Count
					_icurStartSlot--;
					// Last Slot Count
					_icurLastSlot--;
					
					item.SetData (_pluckTableData._SelectItemIDs [_icurStartSlot], _icurStartSlot);

					_listItem.Insert (0, item);
				}

				horizontal = 0;
				vertical = 0;
				
				for (int i = 0; i < _listItem.Count; i++) {
					_listItem [i].transform.localPosition = new 
						Vector3 (transform_firstSlotPos.localPosition.x + _iHoriCardGap * horizontal, transform_firstSlotPos.localPosition.y + _iVerCardGap * vertical, transform_firstSlotPos.localPosition.z);

					// Show undoes any Hide left on padding cells by DownScrollList.
					_listItem [i].Show ();
					
					if (horizontal == 2) {
						vertical++;
						horizontal = 0;
					} else {
						horizontal++;
					}
				}
			}
		}

		// Horizontal dragging is not used, so an x beyond 10000 is pulled back.
		if (_draggable_camera.transform.localPosition.x > 10000) {
			if (springpos_draggable != null) {
				springpos_draggable.enabled = false;
			}
			
			_draggable_camera.transform.localPosition = new 
				Vector3 (10000, _draggable_camera.transform.localPosition.y, _draggable_camera.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Binds cells from slot 0 onward. _icurLastSlot starts one below _icurStartSlot and grows with
	/// each bound cell, so it ends at the last filled index, and cells past the id count are
	/// hidden. Cell 0 is then clicked, so the preview shows the first hero and SelectHeroIdx
	/// becomes 0.
	/// </summary>
	private void UpdateScroll ()
	{
		// Existing cells are reused; missing ones are created when a table offers more ids.
		if (_listItem.Count < MAX_SLOT) { 
			CreateListItem (); 
		}

		_icurLastSlot = _icurStartSlot - 1;
		
		if (_pluckTableData != null) {
		
			for (int i = 0; i < _listItem.Count; i++) {
				if (i < _pluckTableData._SelectItemIDs.Length && _icurLastSlot + 1 < _pluckTableData._SelectItemIDs.Length) {
					_icurLastSlot++;
					_listItem [i].SetData (_pluckTableData._SelectItemIDs [i], i);
					_listItem [i].Show ();
					
					if (i == 0) {
						_listItem [i].OnClickItem ();
					}
				} else {
					_listItem [i].Hide ();
				}
			}
			
			if (springpos_draggable != null) {
				springpos_draggable.enabled = false;
			}
			
			// The camera is reset and scrolling enabled only when a table row was found.
			_draggable_camera.transform.localPosition = new Vector3 (10000, -23, 0);
			
			_isScrollItemUpdate = true;
		}
	}
	
	public void OnClickExit ()
	{
		Hide ();
	}

	public void OnClickSelectHero ()
	{
		Send_C2S_SelectHero ();	
	}
	public void SetHeroData (HeroTableData data)
	{
		_heroTableData = data;
	}
	/// <summary>
	/// Both steps read _heroTableData, so SetHeroData must be called before this.
	/// </summary>
	public void UpdateUI ()
	{
		DisplayModel ();
		UpdateHeroInfo ();
	}
	
	/// <summary>
	/// Loads the model at CharacterPath plus the hero's DataCode. If loading fails, the previous
	/// model stays. Otherwise the old model and the "shadow" child of its parent are destroyed, and
	/// the new one is placed under hero_position, facing the camera and on the Popup layer.
	/// </summary>
	private void DisplayModel ()
	{	
		string heroObjectPath = ResourceManager.CharacterPath () + _heroTableData.DataCode;
		GameObject HeroModelObject = ResourceManager.Instance.RetrieveObject<GameObject> (heroObjectPath);
		if (HeroModelObject != null) {
			if (_characterModelObject != null) {
				
				Transform parent = _characterModelObject.transform.parent.FindChild ("shadow");
				if (parent != null) {
					Destroy (parent.gameObject);
				}
				
				NGUITools.DestroyImmediate (_characterModelObject);
			}
			
			
			_characterModelObject = NGUITools.AddChild (heroInfoLayout.hero_position.gameObject, HeroModelObject);
			UICharacter uiObject = _characterModelObject.AddComponent<UICharacter> ();
			
			uiObject._showShadow = false;
			uiObject.transform.localPosition = new Vector3 (0, 0, 0);
			// UIScale is read as a percentage, so 150 gives a scale of 1.5; particles get the same
			// factor.
			uiObject.transform.localScale = Vector3.one * (_heroTableData.UIScale * 0.01f);
			uiObject.transform.Rotate (new Vector3 (0, 180, 0));
			
			uiObject.SetParticleScale (_heroTableData.UIScale * 0.01f);
			uiObject.SetLayerName ("Popup");
		}
	}
	
	/// <summary>
	/// Hides every value label, the tooltip and the skill icons, and destroys the preview model if
	/// hero_position has children.
	/// </summary>
	public void InitHeroInfo ()
	{
		heroInfoLayout.label_attack.gameObject.SetActive (false);
		heroInfoLayout.label_attack_type.gameObject.SetActive (false);
		heroInfoLayout.label_def.gameObject.SetActive (false);
		heroInfoLayout.label_hp.gameObject.SetActive (false);
		heroInfoLayout.label_name.gameObject.SetActive (false);
		heroInfoLayout.label_title.gameObject.SetActive (false);
		heroInfoLayout.label_skill_tooltip.gameObject.SetActive (false);
		heroInfoLayout.sp_skill_tooltip_bg.gameObject.SetActive (false);
		for (int i = 0; i < heroInfoLayout.sprite_skills.Length; i++) {
			heroInfoLayout.sprite_skills [i].gameObject.SetActive (false);
		}
		
		if (heroInfoLayout.hero_position.transform.childCount > 0) {
			Destroy (heroInfoLayout.hero_position.GetComponentInChildren<UICharacter> ().gameObject);
		}
	}

	void UpdateHeroInfo ()
	{
		_listSkillData.Clear ();
		
		if (heroInfoLayout.label_name != null) {
			heroInfoLayout.label_name.gameObject.SetActive (true);
			heroInfoLayout.label_name.text = _heroTableData.Name;
		}
		
		// Stats are computed with the fixed arguments 30 and 10.
		HeroUIConst.HeroStatus status = HeroUIDataManager.Instance.HeroStatusGet (_heroTableData, 30, 10);
		
		if (heroInfoLayout.label_hp != null) {
			heroInfoLayout.label_hp.gameObject.SetActive (true);
			heroInfoLayout.label_hp.text = status.hp.ToString ();
		}
		
		if (heroInfoLayout.label_attack != null) {
			heroInfoLayout.label_attack.gameObject.SetActive (true);
			
			heroInfoLayout.label_attack.text = status.attack.ToString ();
		}
		
		if (heroInfoLayout.label_def != null) {
			heroInfoLayout.label_def.gameObject.SetActive (true);
			
			heroInfoLayout.label_def.text = status.defense.ToString ();
		}
		
		if (heroInfoLayout.label_attack_type != null) {
			heroInfoLayout.label_attack_type.gameObject.SetActive (true);
			heroInfoLayout.label_attack_type.text = PictureBookUI.Instance.LabelCharacterType (_heroTableData.HeroType);
		}
		
		if (heroInfoLayout.label_title != null) {
			heroInfoLayout.label_title.gameObject.SetActive (true);
			heroInfoLayout.label_title.text = _heroTableData.Title;
		}
		
		// All skill icons are hidden first, so a hero with fewer skills shows no icons left over
		// from the previous hero.
		if (_heroTableData.SkillID.Length > 0) {
			for (int k = 0; k < heroInfoLayout.sprite_skills.Length; k++) {
				heroInfoLayout.sprite_skills [k].gameObject.SetActive (false);
			}
			
			// Skill ids with no table row keep a null entry, so list positions match skill positions.
			for (int k = 0; k < _heroTableData.SkillID.Length; k++) {
				_tempSkillData = Table<SkillInfoTableData>.GetProperty (_heroTableData.SkillID [k]);
				_listSkillData.Add (_tempSkillData);
				if (_tempSkillData != null) {
					
					if (heroInfoLayout.sprite_skills [k] != null) {
						heroInfoLayout.sprite_skills [k].gameObject.SetActive (true);
						
						heroInfoLayout.sprite_skills [k].spriteName = _tempSkillData.SkillIcon;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sends the chosen list index with the table row's ID; this relies on Show having loaded
	/// _pluckTableData.
	/// </summary>
	public void Send_C2S_SelectHero ()
	{
		CPacket packet = new CPacket ();	
		C2S_Select_Hero protocol = new C2S_Select_Hero ();
		
		protocol.select_hero_idx = SelectHeroIdx;		
		protocol.table_id = _pluckTableData.ID;
		
		packet.AddBsonPacket (protocol, PacketType.Select_Hero);
		ClientSocket.Instance.SendPacketWaitRequest (packet);
	}

	public int _save_attribute { get; set; }

	/// <summary>
	/// On OK it requests the active mail slot and stores the returned attribute, but only when
	/// MailUI exists. Known error codes show localized messages, and any other code is shown as a
	/// raw number.
	/// </summary>
	public void Recv_S2C_SelectHero (CPacket packet)
	{
		if (packet != null) {
			S2C_Select_Hero recvPacket = packet.GetBsonPacket<S2C_Select_Hero> ();
			if (recvPacket != null) {
				if (recvPacket.result == (int)ERROR_CODE.OK) {
					if (MailUI.Instance != null) {
						MailUI.Instance.Send_C2S_Mail_Fetch (MailUI.Instance.ActiveSlot._mailInfo.uid);
						_save_attribute = recvPacket.attribute;

					}
				} else if (recvPacket.result == (int)ERROR_CODE.INVENTORY_OVER) {
					MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("msg_hero_inven_over"));
				} else if (recvPacket.result == (int)ERROR_CODE.HACKING_DETECTED) {
					MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("ShopUIInAppResultkHacking"));
				} else {
					MessageBoxUI.Instance.PushMessageBox (string.Format ("Err Code : {0}", recvPacket.result));
				}
			}
		}
	}

	/// <summary>
	/// Shows the tooltip while the first skill icon is held. The SkillID length check keeps the
	/// index inside _listSkillData, which has one entry per skill id, and a null entry leaves the
	/// previous text in place.
	/// </summary>
	public void OnPressSkill1 ()
	{
		
		if (heroInfoLayout.sp_skill_tooltip_bg != null) {
			heroInfoLayout.sp_skill_tooltip_bg.gameObject.SetActive (true);
		}
		
		if (heroInfoLayout.label_skill_tooltip != null) {
			heroInfoLayout.label_skill_tooltip.gameObject.SetActive (true);
			
			if (_heroTableData.SkillID.Length >= 1 && _listSkillData [0] != null) {
				heroInfoLayout.label_skill_tooltip.text = _listSkillData [0].SkillDescription;
			}
		}
	}
	
	/// <summary>
	/// Same as OnPressSkill1, for the second skill.
	/// </summary>
	public void OnPressSkill2 ()
	{
		if (heroInfoLayout.sp_skill_tooltip_bg != null) {
			heroInfoLayout.sp_skill_tooltip_bg.gameObject.SetActive (true);
		}
		
		if (heroInfoLayout.label_skill_tooltip != null) {
			heroInfoLayout.label_skill_tooltip.gameObject.SetActive (true);
			
			if (_heroTableData.SkillID.Length >= 2 && _listSkillData [1] != null) {
				heroInfoLayout.label_skill_tooltip.text = _listSkillData [1].SkillDescription;
			}
		}
	}
	
	/// <summary>
	/// Same as OnPressSkill1, for the third skill.
	/// </summary>
	public void OnPressSkill3 ()
	{
		if (heroInfoLayout.sp_skill_tooltip_bg != null) {
			heroInfoLayout.sp_skill_tooltip_bg.gameObject.SetActive (true);
		}
		
		if (heroInfoLayout.label_skill_tooltip != null) {
			heroInfoLayout.label_skill_tooltip.gameObject.SetActive (true);
			
			if (_heroTableData.SkillID.Length >= 3 && _listSkillData [2] != null) {
				heroInfoLayout.label_skill_tooltip.text = _listSkillData [2].SkillDescription;
			}
		}
	}
	
	/// <summary>
	/// Same as OnPressSkill1, for the fourth skill.
	/// </summary>
	public void OnPressSkill4 ()
	{
		if (heroInfoLayout.sp_skill_tooltip_bg != null) {
			heroInfoLayout.sp_skill_tooltip_bg.gameObject.SetActive (true);
		}
		
		if (heroInfoLayout.label_skill_tooltip != null) {
			heroInfoLayout.label_skill_tooltip.gameObject.SetActive (true);
			
			if (_heroTableData.SkillID.Length >= 4 && _listSkillData [3] != null) {
				heroInfoLayout.label_skill_tooltip.text = _listSkillData [3].SkillDescription;
			}
		}
	}

	/// <summary>
	/// Hides the tooltip that the OnPressSkill handlers show.
	/// </summary>
	public void OnReleseSkill ()
	{
		if (heroInfoLayout.sp_skill_tooltip_bg != null) {
			heroInfoLayout.sp_skill_tooltip_bg.gameObject.SetActive (false);
		}
		
		if (heroInfoLayout.label_skill_tooltip != null) {
			heroInfoLayout.label_skill_tooltip.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Inspector-serialized widgets of the preview panel. sprite_skills is indexed by skill
	/// position, so it needs at least as many entries as a hero has skills.
	/// </summary>
	[System.Serializable]
	public class HeroInfoLayout
	{
		public UILabel static_label_attack_type;
		public UILabel static_label_hp;
		public UILabel static_label_attack;
		public UILabel static_label_def;
		public UILabel static_label_skill;
		public UILabel label_name;
		public UILabel label_attack_type;
		public UILabel label_attack;
		public UILabel label_def;
		public UILabel label_hp;

		public UILabel label_title;

		public Transform hero_position;
		public GameObject btn_hero;
		public UISprite[] sprite_skills;
		
		public UISprite sp_skill_tooltip_bg;
		
		public UILabel label_skill_tooltip;
	}
}
