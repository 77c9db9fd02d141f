/*
 * Shows another player's heroes as a scrollable strip of cards, with a detail panel for the
 * selected hero. Show copies the hero data cached on SomeoneUI, resets the filter and order, and
 * turns on the "all" toggle, which runs setList. setList filters, sorts and lays out the cards,
 * then invokes the first card's click handler. heroInfoSet fills stats, grade pips, skills,
 * attribute, six equipment slots and the exp bar for one hero, then CharacerObjectSet swaps in its
 * 3D model, which Hide destroys. Toggle and button handlers change the shared sortType, orderType
 * and isDesending fields and rebuild the list, so someone_data must be set by Show first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Scene singleton: Awake publishes Instance and hides the panel, so other code can reach it
/// through Instance while it is still inactive.
/// </summary>
public class SomeoneHeroInfo : MonoBehaviour
{

	/// <summary>
	/// Number of visible card slots passed to CameraDragScroll.Set together with the card spacing.
	/// </summary>
	const int MAX_VIEW_SLOT = 11;
	 public static SomeoneHeroInfo Instance;
	/// <summary>
	/// Horizontal spacing between cards in local units; card i sits at x = 134 * i, so the fourth
	/// card (i = 3) is at 402.
	/// </summary>
	float slot_X_Grab = 134;
	
	GameObject _nowHeroObj;
	 /// <summary>
	 /// Current filter, sort key and direction; Show resets them and the toggle and button handlers
	 /// change them before each setList rebuild.
	 /// </summary>
	 HeroSortTypeEnum sortType;
	  HeroOrderTypeEnum orderType;
	bool isDesending = false;
	
	/// <summary>
	/// The viewed player's heroes and party uid lists, re-read from SomeoneUI on every Show; null
	/// until the first Show.
	/// </summary>
	S2C_Someone_Hero someone_data ;

	void Awake(){
		Instance = this;
		this.gameObject.SetActive(false);
	}
	
	#region function

	public void Show ()
    {
		// Everything below reads someone_data, so with no data the panel stays as it was and
		// nothing is built.
		someone_data = SomeoneUI.Instance._prSomeoneHero;
		if( someone_data == null ){
			return;
		}

		TopInfoUI.Instance._label_TopInfoTitle.gameObject.SetActive(true);
		TopInfoUI.Instance._button_BackButton.gameObject.SetActive(true);

		// Enables the drag camera's rendering and its NGUI input so the card strip can be seen and
		// scrolled.
		_draggCamera.GetComponent<Camera>().enabled = true;
		_draggCamera.GetComponent<UICamera>().enabled = true;
				
		SomeoneUI.Instance.ui_Enabled(false);
		this.gameObject.SetActive(true);
		// Starts at the first team so the formation filter and its label begin from team 0.
		SomeoneUI.Instance._select_team_num = 0;
		// Order goes back to grade with isDesending off; the filter value is replaced by
		// OnClickAll below.
		sortType= HeroSortTypeEnum.kUnknown;
		orderType =  HeroOrderTypeEnum.kGrade;
		isDesending = false;
		// Runs after someone_data is assigned because the counts read its hero array.
		Set_Sort_Label();

		// Turns on the last toggle (all heroes) so OnClickAll's check passes and it rebuilds the
		// list.
		_tglSortType[5].value = true;

		OnClickAll();
	}
	/// <summary>
	/// Fills the fixed captions from the message table by key.
	/// </summary>
	void Localization(){
		_staticlabel_heroEnchant.text = InGameMessageTable.GetPropertyFromLanguage( "Enchant" );
		_staticlabel_heroAtk.text = InGameMessageTable.GetPropertyFromLanguage( "Attack" );
		_staticlabel_deroDef.text = InGameMessageTable.GetPropertyFromLanguage( "Defense" );
		_staticlabel_heroHp.text = InGameMessageTable.GetPropertyFromLanguage( "HP" );
		_staticlabel_Skill.text = InGameMessageTable.GetPropertyFromLanguage( "Text_HeroUI_Info_Skill" );
		
	}

	/// <summary>
	/// Writes the formation toggle's caption for the selected team: 0 and 1 have their own keys and
	/// any other value uses the third-team key, wrapped in arrow glyphs.
	/// </summary>
	void Set_FormationBtn_label(){
		if(SomeoneUI.Instance._select_team_num == 0){
			_label_tglSort[0].text = string.Format("◀ {0} ▶", InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgAdvTeam1"));
		}else if(SomeoneUI.Instance._select_team_num == 1){
			_label_tglSort[0].text = string.Format("◀ {0} ▶", InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgAdvTeam2"));
		}else{
			_label_tglSort[0].text = string.Format("◀ {0} ▶", InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgAdvTeam3"));
		}
	}

	/// <summary>
	/// Fills every sort label after index 0, which Set_FormationBtn_label owns, with a caption and
	/// hero count; label i is matched to the sort enum whose value is i + 1, and the all case uses
	/// the full array length instead of counting by type.
	/// </summary>
	void Set_Sort_Label(){

		int count = 0;
		string title = string.Empty;
		for(int i = 1; i < _label_tglSort.Length; i++){
			switch((HeroSortTypeEnum)(i+1)){
			case HeroSortTypeEnum.kAttack:
				count = GetHeroCount(HeroType.kAttack);
				title = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeAttack");
				break;
			case HeroSortTypeEnum.kDefense:
				count = GetHeroCount(HeroType.kDefence);
				title = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeDefense");
				break;
			case HeroSortTypeEnum.kSupport:
				count = GetHeroCount(HeroType.kSupport);
				title = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeSupport");
				break;
			case HeroSortTypeEnum.kAllround:
				count = GetHeroCount(HeroType.kAllaround);
				title = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeAllAround");
				break;
			case HeroSortTypeEnum.kAll:
				count = someone_data.heros.Length;
				title = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeAll");
				break;
			}
			// Produces the title followed by the count in brackets, e.g. [7] when seven heroes
			// match.
			_label_tglSort[i].text = string.Format("{0}[{1}]", title, count.ToString());
		}

	}

	/// <summary>
	/// Counts heroes whose table HeroType equals the given enum value; returns 0 for an empty
	/// array.
	/// </summary>
	int GetHeroCount(HeroType _hType){
		int count = 0;
		for(int i = 0; i < someone_data.heros.Length; i++){
			if(someone_data.heros[i].hero_data.HeroType == (int)_hType){
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Shows which key the list is sorted by; any order other than grade is captioned as level.
	/// </summary>
	void Set_OrderBy_Label(){
		if(orderType == HeroOrderTypeEnum.kGrade){
			_label_btn_Order.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderGrade");
		}else{
			_label_btn_Order.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderLevel");
		}
	}


	
	/// <summary>
	/// Arrow glyph mirrors isDesending; called from OnClickDesending after the flag flips.
	/// </summary>
	void Set_Desending(){
		if(isDesending){
			_label_btn_Descend.text = string.Format("▼");
		}else{
			_label_btn_Descend.text = string.Format("▲");
		}
	}
	
	/// <summary>
	/// Undoes Show: destroys the current 3D model, re-enables SomeoneUI, and hides the top bar's
	/// title and back button and this panel.
	/// </summary>
	public void Hide ()
    {
		if (_nowHeroObj != null)
		{
			GameObject.Destroy(_nowHeroObj);
		}

		SomeoneUI.Instance.ui_Enabled(true);
		TopInfoUI.Instance._label_TopInfoTitle.gameObject.SetActive(false);
		TopInfoUI.Instance._button_BackButton.gameObject.SetActive(false);
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Rebuilds the card strip from someone_data: clears old cards, resets the scroll camera,
	/// filters by sortType, sorts by orderType, spawns one card per hero and hands the cards to
	/// CameraDragScroll.
	/// </summary>
	public void setList(){
		ListDestroy();
		
		
		
		// Stops any running spring animation before snapping the camera back to the start;
		// otherwise the spring would keep pulling it toward its old target.
		SpringPosition posit = _draggCamera.GetComponent<SpringPosition>();
		if(posit != null){
			posit.enabled = false;
		}
		
		_draggCamera.transform.localPosition = Vector3.zero;
		
		
		List<GameObject> _cardLsit = new List<GameObject>();
		List<SomeoneInfo> _listHero =  new List<SomeoneInfo>();
		
		// Copies into a new list so filtering and sorting never reorder the received array.
		for( int i =0 ; i < someone_data.heros.Length ; i++ ){
			_listHero.Add(someone_data.heros[i]);
		}
		
		// Formation mode keeps the party's uid order for the selected team and skips uids with no
		// matching hero, so a party of 5 uids with one unmatched yields 4 cards. kAll and any
		// other value leave the list unfiltered.
		if(sortType == HeroSortTypeEnum.kFormation){
			
			List<SomeoneInfo> _lis2 = new List<SomeoneInfo>();
			for( int i = 0 ; i < someone_data.party[SomeoneUI.Instance._select_team_num].Length; i++ ){
				SomeoneInfo _someone = _listHero.Find((val) => val.uid == someone_data.party[SomeoneUI.Instance._select_team_num][i] );
				if( _someone != null ){
					_lis2.Add(_someone);	
				}
				_someone = null;
			}
			_listHero = _lis2;
		}else if( sortType == HeroSortTypeEnum.kAttack){
			_listHero = _listHero.FindAll( val => val.hero_data.HeroType == (int)HeroType.kAttack );
		}else if( sortType == HeroSortTypeEnum.kDefense){
			_listHero = _listHero.FindAll( val => val.hero_data.HeroType == (int)HeroType.kDefence );
		}else if( sortType == HeroSortTypeEnum.kSupport){
			_listHero = _listHero.FindAll( val => val.hero_data.HeroType == (int)HeroType.kSupport );
		}else if( sortType == HeroSortTypeEnum.kAllround){
			_listHero = _listHero.FindAll( val => val.hero_data.HeroType == (int)HeroType.kAllaround );
		}
		
		if(_listHero != null){
			// Both comparers put larger values first, so with isDesending false grades 5,3,4 come
			// out 5,4,3, and with it true the list is reversed to 3,4,5. List.Sort is not stable,
			// so heroes with equal keys may appear in any order.
			if(orderType == HeroOrderTypeEnum.kGrade){
				_listHero.Sort(SortHeroGrade);
				if(isDesending){
					_listHero.Reverse();
				}
			}else if(orderType == HeroOrderTypeEnum.kLevel){
				_listHero.Sort(SortHeroLevel);
				if(isDesending){
					_listHero.Reverse();
				}
			}
		}
		
		for( int i = 0 ; i < _listHero.Count ; i++){
			// Each card is a child of _SlotListObj, which ListDestroy empties on the next rebuild.
			GameObject _gameob = NGUITools.AddChild(_SlotListObj , _slotPrefabs);
			_gameob.transform.localPosition = new Vector3(slot_X_Grab * i , 0 , 0);
			// Lets dragging on a card scroll the shared camera.
			_gameob.GetComponent<UIDragCamera>().draggableCamera = _draggCamera;
			_gameob.GetComponent<SomeOneHeroCard>().Set(_listHero[i]);
			// The first card's click handler is invoked right after it is filled, as if it had
			// been tapped; an empty list invokes none.
			if( i == 0 ){
				_gameob.GetComponent<SomeOneHeroCard>().OnClcik();
			}
			_cardLsit.Add(_gameob);
		}	
		
		
		// Adds the scroller on first use and reuses it on later rebuilds; it receives the cards,
		// spacing and visible slot count.
		CameraDragScroll _scroll = _draggCamera.gameObject.GetComponent<CameraDragScroll>();
		if( _scroll == null ){
			_scroll = _draggCamera.gameObject.AddComponent<CameraDragScroll>();	
		}
		_scroll.Set(_cardLsit , slot_X_Grab , MAX_VIEW_SLOT , true , 0.8f );
		
	}
	
	/// <summary>
	/// Grade comparer: the higher grade sorts first and equal grades compare as 0.
	/// </summary>
	int SortHeroGrade(SomeoneInfo a ,SomeoneInfo b ){
		if (a.hero_data.Grade > b.hero_data.Grade){
			return -1;
		}else if(a.hero_data.Grade < b.hero_data.Grade){
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// Same as SortHeroGrade, but compares the hero's level.
	/// </summary>
	int SortHeroLevel(SomeoneInfo a, SomeoneInfo b){
		if (a.level > b.level){
			return -1;
		}else if(a.level < b.level){
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// Destroy is deferred until later in the frame, so childCount stays fixed while the loop runs
	/// and every old card is removed.
	/// </summary>
	void ListDestroy(){
		for(int i= 0; i <  _SlotListObj.transform.childCount; i++){
			Destroy(_SlotListObj.transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Fills the detail panel for one hero: stats from HeroUIDataManager, grade pips, names, level,
	/// attribute, skills, six equipment slots and the exp bar, then the 3D model.
	/// </summary>
	public void heroInfoSet(SomeoneInfo _heroInfo){
		HeroTableData _data = Table<HeroTableData>.GetProperty(_heroInfo.hero_table_id);
		HeroStatus _hstatus = HeroUIDataManager.Instance.SomeoneHeroStatus(_heroInfo, _data);
		
		// If no status can be computed, the previous hero's numbers stay on screen.
		if( _hstatus != null ){
			// N0 adds group separators and drops decimals, e.g. 12345 shows as 12,345 in an
			// English culture.
			_label_heroAtk.text = _hstatus.attack.ToString("N0");
			_label_heroDef.text = _hstatus.defense.ToString("N0");
			_label_heroHp.text = _hstatus.hp.ToString("N0");
		}else{
			
		}
		
		
		
		if(_spr_heroGrade != null){
			// Background pips show the max grade and filled pips the current grade: MaxGrade 5 and
			// Grade 3 show five backgrounds, three of them filled.
			for(int i=0; i<_spr_heroGradeBG.Length ; ++i){
				_spr_heroGradeBG[i].gameObject.SetActive(_heroInfo.hero_data.MaxGrade > i);
				_spr_heroGrade[i].gameObject.SetActive(_heroInfo.hero_data.Grade > i);
			}
		}
		
		if(_heroGradeTable != null){
			// Repositions after the toggling so the table lays out only the pips now active.
			_heroGradeTable.Reposition();
		}


		_label_heroName.text = _heroInfo.hero_data.Name;
		_label_heroTitle.text = _heroInfo.hero_data.Title;
		// Produces text like Lv.12/30.
		_label_heroLv.text = string.Format("Lv.{0}/{1}" , _heroInfo.level, _heroInfo.MaxLevel);
		_label_heroEnchant.text =  _heroInfo.enchant.ToString();
		_classTypeIcon.spriteName = _heroInfo.hero_data.HeroTypeToIconID;


		// The attribute badge shows only when the id is positive and a matching equipment table
		// row exists; otherwise it is hidden.
		if( _heroInfo.attribute_id > 0 ){
			EquipItemTableData _attr_data = Table<EquipItemTableData>.GetProperty(_heroInfo.attribute_id);
			if( _attr_data != null ){
				_attribute_BG.gameObject.SetActive(true);
				_attribute_BG.spriteName = EquipItemTableData.AttrIconBackName(_attr_data.Star);
				SetGrade( _attribute_stars , _attr_data.Star );
				_attribute_Icon.spriteName = _attr_data.Icon_Name;
			}else{
				_attribute_BG.gameObject.SetActive(false);
			}
		}else{
			_attribute_BG.gameObject.SetActive(false);
		}



		// One slot per entry of _skillInfoSlot, reading SkillID at the same index; a zero id or a
		// missing table row clears the slot.
		for(int i = 0; i < _skillInfoSlot.Length; ++i){
			if(_heroInfo.hero_data.SkillID[i] > 0){
				SkillInfoTableData _skill = Table<SkillInfoTableData>.GetProperty(_heroInfo.hero_data.SkillID[i]);
				
				if(_skill != null){
					_skillInfoSlot[i].SetSkillInfo(_skill);
					
				}else{
					_skillInfoSlot[i].SetEmpty();	
				}
			}else{
				_skillInfoSlot[i].SetEmpty();
			}	
		}
		

		if(_leaderSkill != null){
			// If there is no leader skill id, the slot is cleared.
			if(_heroInfo.hero_data.LeaderSkillID > 0){
				SkillInfoTableData _skill = Table<SkillInfoTableData>.GetProperty(_heroInfo.hero_data.LeaderSkillID);
				if( _skill != null ){
					_leaderSkill.SetSkillInfo(_skill);
				}else{
					_leaderSkill.SetEmpty();
				}
			}else{
				_leaderSkill.SetEmpty();
			}
		}





		// All six equipment blocks follow one pattern. With item and table data, they draw the
		// item icon from the item atlas, the rarity text, a grade background named by star count
		// (3 stars gives grade_item_03) and that many stars. Otherwise they draw the empty-slot
		// sprite from the UI atlas, clear the text, and hide the stars and background.
		if( _heroInfo.weaponData != null && _heroInfo.weaponData.tableData != null){
			_equipWeapon_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipWeapon_Sprite.spriteName = _heroInfo.weaponData.tableData.Icon_Name;
			_equipWeapon_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.weaponData.tableData.Rare);

			if( _sp_Weapon_grade_bg != null ){
				_sp_Weapon_grade_bg.gameObject.SetActive(true);
				_sp_Weapon_grade_bg.spriteName = string.Format("grade_item_0{0}" ,_heroInfo.weaponData.tableData.Star.ToString() );
			}

			SetGrade( _equipWeapon_Stars , _heroInfo.weaponData.tableData.Star );
			
		}else{
			_equipWeapon_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipWeapon_Sprite.spriteName = "slot_weapon";
			_equipWeapon_Rare.text = string.Empty;
			SetGrade( _equipWeapon_Stars , 0 );
			
			if( _sp_Weapon_grade_bg != null ){
				_sp_Weapon_grade_bg.gameObject.SetActive(false);
			}
		}
		
		if( _heroInfo.armorData != null && _heroInfo.armorData.tableData != null){
			_equipArmor_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipArmor_Sprite.spriteName = _heroInfo.armorData.tableData.Icon_Name;
			_equipArmor_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.armorData.tableData.Rare);

			if( _sp_Armor_grade_bg != null ){
				_sp_Armor_grade_bg.gameObject.SetActive(true);
				_sp_Armor_grade_bg.spriteName = string.Format("grade_item_0{0}" ,_heroInfo.armorData.tableData.Star.ToString() );
			}

			SetGrade( _equipArmor_Stars , _heroInfo.armorData.tableData.Star );
			
		}else{
			_equipArmor_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipArmor_Sprite.spriteName = "slot_armor";
			_equipArmor_Rare.text = string.Empty;
			SetGrade( _equipArmor_Stars , 0 );
			if( _sp_Armor_grade_bg != null ){
				_sp_Armor_grade_bg.gameObject.SetActive(false);
			}
		}
		
		if( _heroInfo.helmatData != null && _heroInfo.helmatData.tableData != null){
			_equipHelm_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipHelm_Sprite.spriteName = _heroInfo.helmatData.tableData.Icon_Name;
			_equipHelm_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.helmatData.tableData.Rare);

			if( _sp_Helm_grade_bg != null ){
				_sp_Helm_grade_bg.gameObject.SetActive(true);
				_sp_Helm_grade_bg.spriteName = string.Format("grade_item_0{0}" ,_heroInfo.helmatData.tableData.Star.ToString() );
			}

			SetGrade( _equipHelm_Stars , _heroInfo.helmatData.tableData.Star );
			
		}else{
			_equipHelm_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipHelm_Sprite.spriteName = "slot_helm";
			_equipHelm_Rare.text = string.Empty;
			SetGrade( _equipHelm_Stars , 0 );

			if( _sp_Helm_grade_bg != null ){
				_sp_Helm_grade_bg.gameObject.SetActive(false);
			}
		}
		
		if( _heroInfo.shoseData != null && _heroInfo.shoseData.tableData != null){
			_equipShoes_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipShoes_Sprite.spriteName = _heroInfo.shoseData.tableData.Icon_Name;
			_equipShoes_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.shoseData.tableData.Rare);

			if( _sp_Shoes_grade_bg != null ){
				_sp_Shoes_grade_bg.gameObject.SetActive(true);
				_sp_Shoes_grade_bg.spriteName = string.Format("grade_item_0{0}" ,_heroInfo.shoseData.tableData.Star.ToString() );
			}
			
			SetGrade( _equipShoes_Stars , _heroInfo.shoseData.tableData.Star );
		}else{
			_equipShoes_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipShoes_Sprite.spriteName = "slot_shoe";
			_equipShoes_Rare.text = string.Empty;
			SetGrade( _equipShoes_Stars , 0 );
			
			if( _sp_Shoes_grade_bg != null ){
				_sp_Shoes_grade_bg.gameObject.SetActive(false);
			}
		}
		
		if( _heroInfo.necklaceData != null && _heroInfo.necklaceData.tableData != null){
			_equipNecklace_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipNecklace_Sprite.spriteName = _heroInfo.necklaceData.tableData.Icon_Name;
			_equipNecklace_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.necklaceData.tableData.Rare);

			if( _sp_Necklace_grade_bg != null ){
				_sp_Necklace_grade_bg.gameObject.SetActive(true);
				_sp_Necklace_grade_bg.spriteName = string.Format("grade_item_0{0}" ,_heroInfo.necklaceData.tableData.Star.ToString() );
			}
			
			SetGrade( _equipNecklace_Stars , _heroInfo.necklaceData.tableData.Star );
		}else{
			_equipNecklace_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipNecklace_Sprite.spriteName = "slot_necklace";
			_equipNecklace_Rare.text = string.Empty;
			SetGrade( _equipNecklace_Stars , 0 );

			if( _sp_Necklace_grade_bg != null ){
				_sp_Necklace_grade_bg.gameObject.SetActive(false);
			}
		}
		
		if( _heroInfo.ringData != null && _heroInfo.ringData.tableData != null){
			_equipRing_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipRing_Sprite.spriteName = _heroInfo.ringData.tableData.Icon_Name;
			_equipRing_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.ringData.tableData.Rare);

			if( _sp_Ring_grade_bg != null ){
				_sp_Ring_grade_bg.gameObject.SetActive(true);
				_sp_Ring_grade_bg.spriteName = string.Format("grade_item_0{0}" ,_heroInfo.ringData.tableData.Star.ToString() );
			}

			SetGrade( _equipRing_Stars , _heroInfo.ringData.tableData.Star );
		}else{
			_equipRing_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipRing_Sprite.spriteName = "slot_ring";
			_equipRing_Rare.text = string.Empty;
			SetGrade( _equipRing_Stars , 0 );
			
			if( _sp_Ring_grade_bg != null ){
				_sp_Ring_grade_bg.gameObject.SetActive(false);
			}
		}
		
		
		// The next level's row holds one requirement per grade, indexed by Grade - 1. With 450 exp
		// against 1000 the fill is 0.45 and the label reads (45%); a value of 0.451 rounds up to
		// (46%).
		LevelTableData _ldata = LevelTable.GetPropertyFromLevel( _heroInfo.level + 1 );
		
		float _value = (float)_heroInfo.exp / (float)(_ldata.LevelUpExp[_heroInfo.hero_data.Grade-1]);
		_heroExp_Sprite.fillAmount = _value;
		_label_Exp_per.text = string.Format("({0}%)" , Mathf.CeilToInt(_value * 100 ).ToString());
		
		// The model loads last, after all labels are set.
		CharacerObjectSet(_heroInfo.hero_data.DataCode , _heroInfo.hero_data.UIScale);
	}
	/// <summary>
	/// Activates the first grade sprites and hides the rest; 0 hides all, and a grade above the
	/// array length shows all.
	/// </summary>
	void SetGrade(UISprite[] stars, int grade){
		
		for(int i = 0; i < stars.Length; i++){
			if(i < grade){
				stars[i].gameObject.SetActive(true);
			}else{
				stars[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Replaces the displayed 3D model; an empty code returns before the current model is touched.
	/// </summary>
	public void CharacerObjectSet(string code ,float uiScale){
		if( string.IsNullOrEmpty(code) ){
			return;
		}
		if (_nowHeroObj != null)
		{
			GameObject.Destroy(_nowHeroObj);
		}

		// If the prefab is not found, the old model is already destroyed and nothing replaces it.
		string _charPath  = ResourceManager.CharacterPath() + code;
		GameObject _charObj = ResourceManager.Instance.RetrieveObject<GameObject>(_charPath);
		
		if(_charObj != null)
		{
			_charObj = (GameObject)Instantiate(_charObj);
			
			_charObj.transform.parent = _heroPosition;
			_charObj.transform.localPosition = Vector3.zero;
			// uiScale is a percentage: 150 gives a local scale of 1.5, and the particle scale
			// below becomes 225 * 1.5 = 337.5.
			_charObj.transform.localScale = Vector3.one * ( uiScale * 0.01f);
			_charObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			// Strips the (Clone) suffix Unity appends to instantiated objects.
			_charObj.name = _charObj.name.Replace("(Clone)", string.Empty);
			// The first activation lets the prefab's own components initialise; deactivating
			// before AddComponent defers UICharacter's Awake and OnEnable until the final
			// SetActive(true), after its shadow and navmesh flags are set.
			_charObj.SetActive(true);
			_charObj.SetActive (false);
			UICharacter _Chararcter = _charObj.AddComponent<UICharacter>();
			_Chararcter._showShadow = false;
			_Chararcter._enableNavmesh = false;
			_charObj.SetActive(true);
			_Chararcter.SetLayerName("NGUI");
			_Chararcter.SetParticleScale(225 * ( uiScale * 0.01f));
			// Kept so the next call, and Hide, can destroy it.
			_nowHeroObj = _charObj; 
		}	
	}
	#endregion
	
	#region  tggle_sort_event
	
	/// <summary>
	/// Enters formation mode when the first toggle is on, relabels it with the current team and
	/// rebuilds.
	/// </summary>
	public void OnValueFormation(){
		if( _tglSortType[0].value == true ){
			sortType = HeroSortTypeEnum.kFormation;
			Set_FormationBtn_label();
			setList();
		}
	}

	/// <summary>
	/// Pressing the formation button while already in formation mode cycles teams 0, 1, 2, then
	/// back to 0.
	/// </summary>
	public void OnClickFormation(){
		if(sortType == HeroSortTypeEnum.kFormation){
			if(SomeoneUI.Instance._select_team_num < 2 ){
				SomeoneUI.Instance._select_team_num++;
			}else{
				SomeoneUI.Instance._select_team_num = 0;
			}

			Set_FormationBtn_label();
			setList();
		}
	}


	/// <summary>
	/// Each filter handler acts only when its toggle is on, so a call while it is off changes
	/// nothing; indices 1 to 4 map to attack, defense, support and all-round, and 5 to all heroes.
	/// </summary>
	public void OnClickAttack ()
    {
		if( _tglSortType[1].value == true )
		{
			sortType = HeroSortTypeEnum.kAttack;

			setList();
		}

	}
	public void OnClickDefence ()
    {
		if( _tglSortType[2].value == true )
		{
			sortType = HeroSortTypeEnum.kDefense;
			
			setList();
		}
	}
	public void OnClickSupport ()
    {
		if( _tglSortType[3].value == true )
		{
			sortType = HeroSortTypeEnum.kSupport;
			
			setList();
		}
	}
	public void OnClickAllRound ()
    {
		if( _tglSortType[4].value == true )
		{
			sortType = HeroSortTypeEnum.kAllround;
			
			setList();
		}
	}
	public void OnClickAll ()
    {
		if( _tglSortType[5].value == true )
		{
			sortType = HeroSortTypeEnum.kAll;
			
			setList();
		}
	}


	/// <summary>
	/// Flips between grade and level order, updates the caption and rebuilds; the direction flag is
	/// kept.
	/// </summary>
	public void OnClickOrderby(){
		if(orderType == HeroOrderTypeEnum.kGrade){
			orderType = HeroOrderTypeEnum.kLevel;
		}else{
			orderType = HeroOrderTypeEnum.kGrade;
		}
		Set_OrderBy_Label();
		setList();
	}
	public void OnClickDesending(){
		// 내림차순 오름차순
		isDesending = !isDesending;
		Set_Desending();
		setList();
	}
	/// <summary>
	/// Fills and shows the tooltip. For SkillType 3 the cooldown label and its caption are blanked;
	/// otherwise CoolTime is divided by 100 with integer division, so 1550 shows as 15 with a unit
	/// suffix.
	/// </summary>
	public void ShowSkillTooltip( SkillInfoTableData skilldata ){
		_skillTooltipObj.SetActive(true);
		_label_SkillTip.text = skilldata.SkillDescription;
		_label_SkillName.text = skilldata.Name;
		
		if (skilldata.SkillType != 3){

			if (_static_label_SkillRescueTime != null){
				_static_label_SkillRescueTime.text = InGameMessageTable.GetPropertyFromLanguage("shard_cool_time");
			}
			
			int _cTime = (skilldata.CoolTime / 100);
			_label_SkillRescueTime.text = _cTime.ToString() + "초";
		}
		else
		{
			_label_SkillRescueTime.text = string.Empty;
			if (_static_label_SkillRescueTime != null){
				_static_label_SkillRescueTime.text = string.Empty;
			}
		}
		
	}

	/// <summary>
	/// Only hides the tooltip; its labels keep their text until the next ShowSkillTooltip.
	/// </summary>
	public void HideSkillTooltip( ){
		_skillTooltipObj.SetActive(false);
		
	}
	#endregion
	
	#region inspector_variable
	/// <summary>
	/// Indexed 0 to 5 as formation, attack, defense, support, all-round and all, matching the
	/// handlers above.
	/// </summary>
	public UIToggle[]	_tglSortType;
	/// <summary>
	/// Index 0 is the formation caption; the rest receive filter captions with counts from
	/// Set_Sort_Label.
	/// </summary>
	public UILabel[] 	_label_tglSort;
	public UILabel 		_label_btn_Order;
	public UILabel 		_label_btn_Descend;
	
	
	
	
	public GameObject		_slotPrefabs;
	public GameObject		_SlotListObj;
	public Transform 		_heroPosition;
	public UIDraggableCamera _draggCamera;
	public SomeOneHeroCard select_Hero_Card;

	public UISprite 	_equipHelm_Sprite;
	public UISprite 	_equipArmor_Sprite;
	public UISprite 	_equipShoes_Sprite;
	public UISprite 	_equipWeapon_Sprite;
	public UISprite 	_equipNecklace_Sprite;
	public UISprite 	_equipRing_Sprite;
	
	public UILabel		_equipHelm_Rare;
	public UILabel 		_equipArmor_Rare;
	public UILabel		_equipShoes_Rare;
	public UILabel 		_equipWeapon_Rare;
	public UILabel		_equipNecklace_Rare;
	public UILabel		_equipRing_Rare;
	
	/// <summary>
	/// Star rows per equipment slot; their lengths cap how many stars SetGrade can show.
	/// </summary>
	public UISprite[] _equipHelm_Stars;
	public UISprite[] _equipArmor_Stars;
	public UISprite[] _equipShoes_Stars;
	public UISprite[] _equipWeapon_Stars;
	public UISprite[] _equipNecklace_Stars;
	public UISprite[] _equipRing_Stars;
	
	public UISprite		_sp_Helm_grade_bg;
	public UISprite		_sp_Armor_grade_bg;
	public UISprite		_sp_Shoes_grade_bg;
	public UISprite		_sp_Weapon_grade_bg;
	public UISprite		_sp_Necklace_grade_bg;
	public UISprite		_sp_Ring_grade_bg;
	
	
	
	public UITable _heroGradeTable;
	public UISprite[] _spr_heroGrade;
	public UISprite[] _spr_heroGradeBG;

	public UILabel _label_heroName;
	public UILabel _label_heroTitle;

	public UILabel  _staticlabel_heroEnchant;
	public UILabel  _staticlabel_heroAtk;
	public UILabel  _staticlabel_deroDef;
	public UILabel  _staticlabel_heroHp;
	public UILabel 	_staticlabel_Skill;

	public UILabel _label_heroLv;
	public UILabel _label_heroEnchant;
	public UILabel _label_heroAtk;
	public UILabel _label_heroDef;
	public UILabel _label_heroHp;
	


	public UISprite _classTypeIcon;
	
	public UISprite _heroExp_Sprite;

	public UILabel		_label_Exp_per;
	
	// 리더스킬 정보
	public SkillInfoSlot _leaderSkill;
	
	/// <summary>
	/// Slot i shows SkillID[i] from the hero's table data.
	/// </summary>
	public SkillInfoSlot[] _skillInfoSlot;
	
	// 스킬 정보
	public GameObject 		_skillTooltipObj;
	public UILabel			_label_SkillTip;
	public UILabel			_label_SkillRescueTime;
	public UILabel			_label_SkillName;
	public UILabel			_static_label_SkillRescueTime;

	/// <summary>
	/// Attribute badge parts filled in heroInfoSet; only _attribute_BG has its active state
	/// switched there.
	/// </summary>
	public UISprite _attribute_BG;
	public UISprite _attribute_Icon;
	public UISprite[] _attribute_stars;

	#endregion
}
