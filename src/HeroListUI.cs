/*
 * Shows the player's heroes in a scrolling grid that reuses a fixed pool of 20 card objects (4
 * columns by 5 rows) rather than one object per hero. The Show* entry points set the card type and
 * filters on a nested HeroListCriteria, then start ToggleHeroInven, which selects the sort toggle.
 * The toggle handlers and order buttons call UpdateHeroList, which fetches the uid list, clamps
 * the scroll window and binds heroes to the pool. Update then watches the scroll camera and, when
 * it passes a row threshold, moves one row of four cards from one end of the pool to the other and
 * rebinds them. _curStartHeroSlot and _curLastHeroSlot, shared by both paths, hold the range of
 * list indices currently bound to cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------
// -. 히어로 리스트
//--------------------------------------------------------
public class HeroListUI : MonoBehaviour {
	/// <summary>
	/// Grid of 4 columns by 5 rows, so the pool holds 20 cards; the window width of 20 used in
	/// UpdateHeroList relies on this product.
	/// </summary>
	const int MAX_HERO_SLOT_X = 4;
	const int MAX_HERO_SLOT_Y = 5;
	/// <summary>
	/// Lists longer than this (three full rows) turn on vertical dragging by setting the scroll
	/// camera's scale.y to 1; shorter lists get 0.
	/// </summary>
	const int HERO_SLOT_FIX_SIZE = 12;

	/// <summary>
	/// Filter and sort settings, created in the constructor so they exist before any Unity callback
	/// or Show* call.
	/// </summary>
	private HeroListCriteria _criteria = null;

	//--------------------------------------------------------
	// -. 20개 히어로 슬롯(generate)
	//--------------------------------------------------------
	public GameObject		_slotHeroRoot;			
	public GameObject		_prefabHeroCard;		

	/// <summary>
	/// Three anchors: the first fixes card 0's position, the x distance to the second gives the
	/// column gap and the y distance to the third the row gap.
	/// </summary>
	public GameObject		_objHeroSlotFirstPos;
	public GameObject		_objHeroSlotSecondPos;
	public GameObject		_objHeroSlotThirdPos;
	/// <summary>
	/// Measured in CreateBasicHeroCard; they stay 0 until the anchors and scroll camera are all
	/// assigned.
	/// </summary>
	private int				_heroCardGapX = 0;
	private int				_heroCardGapY = 0;

	public UIDraggableCamera _scrollHeroCamera;

	/// <summary>
	/// Uids to show in display order, as returned by the criteria minus the RemoveUID entries.
	/// </summary>
	private List<int> _heroList = null;
	/// <summary>
	/// Gates the recycling in Update; false until UpdateHeroList has filled _heroList and the pool,
	/// and cleared again while a rebuild runs.
	/// </summary>
	private bool _isUpdateHeroList = false;

	//--------------------------------------------------------
	// -. 스크롤 위치 
	//--------------------------------------------------------
	private int _curStartHeroSlot = 0;		// 현재 스크롤의 위치
	/// <summary>
	/// _curStartHeroSlot is the _heroList index bound to pool position 0; this is the index of the
	/// last bound hero, or start - 1 when none is bound.
	/// </summary>
	private int _curLastHeroSlot = 0;		// 현재 마지막 인벤 슬롯의 위치

	//--------------------------------------------------------
	// 영웅 소팅 타입 버튼
	//--------------------------------------------------------
	public UIToggle[]		_tglSortBtns;

	//--------------------------------------------------------
	// -. 재료로 선택한 카드 uid
	//--------------------------------------------------------
	private int[]			_selectCards = null;
	/// <summary>
	/// Uids whose cards are drawn selected; Show resets this to null, so a value set before Show is
	/// lost.
	/// </summary>
	public int[] SelectCards{
		set{_selectCards = value;}
		get{return _selectCards;}
	}

	//--------------------------------------------------------
	// -. 슬롯
	//--------------------------------------------------------
	private List<ManageHeroCard> _slotHeroList = new List<ManageHeroCard>();

	//--------------------------------------------------------
	// -. 정렬ui
	//--------------------------------------------------------
	public UILabel			_lblHeroOrderGroup;
	public UILabel			_lblHeroOrderDescend;
	/// <summary>
	/// Shows the visible hero count over accountInfo.heroInvenCount.
	/// </summary>
	public UILabel			_lblHeroCount;

	//--------------------------------------------------------
	// -.  다국어
	//--------------------------------------------------------
	private bool _isFirstShow = true;
	public UILabel		_txtHeroListTitle;	
	
	/// <summary>
	/// Each button label comes in a pair; Localization fills the first from the message table and
	/// copies it to the second, only when both are assigned.
	/// </summary>
	public UILabel		_txtHeroListBtnAll;
	public UILabel		_txtHeroListBtnAll2;
	
	public UILabel		_txtHeroListBtnAttack;	
	public UILabel		_txtHeroListBtnAttack2;	
	
	public UILabel		_txtHeroListBtnDefense;
	public UILabel		_txtHeroListBtnDefense2;
	
	public UILabel		_txtHeroListBtnSupport;
	public UILabel		_txtHeroListBtnSupport2;
	
	public UILabel		_txtHeroListBtnAllAround;
	public UILabel		_txtHeroListBtnAllAround2;

	public UILabel		_txtHeroListBtnMaterial;
	public UILabel		_txtHeroListBtnMaterial2;

	//--------------------------------------------------------
	// 특정 버튼 숨김 설정
	//--------------------------------------------------------
	public GameObject	_btnGrade;
	/// <summary>
	/// SetupHeroCardType shows this and _btnGrade for every list type except kHeroMixList, where
	/// both are hidden.
	/// </summary>
	public GameObject	_btnGradeSort;

	/// <summary>
	/// Camera component of _scrollHeroCamera, cached in Start and switched by ShowScrollCamera and
	/// HideScrollCamera.
	/// </summary>
	private Camera _camScroll;

	/// <summary>
	/// Builds the criteria at construction so _criteria exists once the component does.
	/// </summary>
	private HeroListUI() {
		SetCreteria();
	}
	/// <summary>
	/// Caches the scroll camera once. Unity runs OnEnable before Start on first activation, so that
	/// first ShowScrollCamera call finds _camScroll null and does nothing.
	/// </summary>
	private void Start() {
		if (_camScroll == null && _scrollHeroCamera != null) {
			_camScroll = _scrollHeroCamera.GetComponent<Camera>();
		}
	}


	//--------------------------------------------------------
	//  다국어로 ui 설정
	//--------------------------------------------------------
	private void Localization() {
		// Runs only on the first Show; unassigned labels are skipped, and the material button uses
		// the HeroType_Material key rather than a FormationManageUI one.
		if (_txtHeroListTitle != null) {	
			_txtHeroListTitle.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListTitle");	
		}
		if (_txtHeroListBtnAll != null && 
		    _txtHeroListBtnAll2 != null ) {	
			_txtHeroListBtnAll.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAll");
			_txtHeroListBtnAll2.text = _txtHeroListBtnAll.text;
		}
		if (_txtHeroListBtnAttack != null && 
		    _txtHeroListBtnAttack2 != null) {	
			_txtHeroListBtnAttack.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAttack");	
			_txtHeroListBtnAttack2.text = _txtHeroListBtnAttack.text;
		}

		if (_txtHeroListBtnDefense != null && 
		    _txtHeroListBtnDefense2 != null) {	
			_txtHeroListBtnDefense.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnDefense");
			_txtHeroListBtnDefense2.text = _txtHeroListBtnDefense.text;
		}

		if (_txtHeroListBtnSupport != null && 
		    _txtHeroListBtnSupport2 != null) {	
			_txtHeroListBtnSupport.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnSupport");
			_txtHeroListBtnSupport2.text = _txtHeroListBtnSupport.text;
		}

		if (_txtHeroListBtnAllAround != null && 
		    _txtHeroListBtnAllAround2 != null) {	
			_txtHeroListBtnAllAround.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAllAround");
			_txtHeroListBtnAllAround2.text = _txtHeroListBtnAllAround.text;
		}

		if (_txtHeroListBtnMaterial != null && 
		    _txtHeroListBtnMaterial2 != null) {	
			_txtHeroListBtnMaterial.text = InGameMessageTable.GetPropertyFromLanguage("HeroType_Material");
			_txtHeroListBtnMaterial2.text = _txtHeroListBtnMaterial.text;
		}
	}

	//--------------------------------------------------------
	//  영웅리스트 슬롯 슬라이드 
	//--------------------------------------------------------
	private void Update() {
		// Recycling starts only after the first UpdateHeroList. Rows are counted in groups of
		// four: curLastSlot is the rows through the last bound hero, maxLastSlot the rows the
		// whole list needs.
		if (_isUpdateHeroList == true) {
			//마지막 더 표시할 리스트가 있으면,
			int curLastSlot = (int)System.Math.Ceiling((double)(_curLastHeroSlot + 1)/MAX_HERO_SLOT_X);
			int maxLastSlot = (int)System.Math.Ceiling((double)_heroList.Count/MAX_HERO_SLOT_X);			

			// e.g. 30 heroes with indices 0..19 bound: curLastSlot = ceil(20/4) = 5 and
			// maxLastSlot = ceil(30/4) = 8, so rows remain below.
			if (curLastSlot < maxLastSlot) {
				// When the camera's y reaches minus two row gaps, it is shifted up one gap while
				// the first row of cards moves to the end, so the view stays in place as the bound
				// range advances by four heroes.
				if (_scrollHeroCamera.gameObject.transform.localPosition.y <= (-_heroCardGapY*2)) {
					_scrollHeroCamera.gameObject.transform.localPosition 
						= new Vector3(0f, _scrollHeroCamera.gameObject.transform.localPosition.y + _heroCardGapY, 0);

					//스크롤 업데이트
					for (int i = 0; i < MAX_HERO_SLOT_X; i++) {
						// Each pass takes the card at pool position 0; the start index advances on
						// every pass, even when no hero is left to bind.
						ManageHeroCard card = _slotHeroList[0];

						//카드 슬롯 리스트 맨 앞에 빼고, 마지막에 다시 넣는다.
						_slotHeroList.RemoveAt(0);
						++_curStartHeroSlot;

						// Bind the next hero if one exists; otherwise the card goes to the end
						// hidden and _curLastHeroSlot stays at the list end, leaving a partial
						// last row.
						if (_curLastHeroSlot+1 < _heroList.Count) {
							++_curLastHeroSlot;
							card.UpdateCard(_heroList[_curLastHeroSlot]);
							card.SelectCard( IsSelectCard(card.Uid) );
							//강화
							bool isSkillUp = false;
							// In the enchant list, cards whose HeroKind equals the first RemoveUID
							// entry's kind (BaseHeroGroup) get the skill-up state.
							if (card._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
							    && _criteria.BaseHeroGroup == card.HeroKind) {
								isSkillUp = true;
							}
							card.SkillUp(isSkillUp);

							_slotHeroList.Add(card);
							card.Show();
						}
						else {
							_slotHeroList.Add(card);
							card.Hide();
						}
					}

					//카드 위치 재정렬(최적화를 위해 재정렬은 스크롤될때만 하다록 한다.)
					for (int i = 0; i < _slotHeroList.Count; i++) {
						// Pool index i maps to column i % 4 and row i / 4; e.g. i = 6 sits two
						// column gaps right of and one row gap below the first anchor.
						if (_slotHeroList[i] != null) {
							_slotHeroList[i].transform.localPosition 
								= new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + ((i % MAX_HERO_SLOT_X) * _heroCardGapX), 
								              _objHeroSlotFirstPos.transform.localPosition.y - ((i / MAX_HERO_SLOT_X) * _heroCardGapY), 
								              _objHeroSlotFirstPos.transform.localPosition.z);
						}
					}


					//스크롤 설정
					if (_heroList.Count > HERO_SLOT_FIX_SIZE) {
						// Same rule as UpdateHeroList: more than 12 heroes enables vertical
						// dragging.
						_scrollHeroCamera.scale.y = 1;
					}
					else {
						_scrollHeroCamera.scale.y = 0;
					}
				}
			}

			//앞스크롤 더 표시할 리스트가 있으면,
			int lastSlot = (int)System.Math.Ceiling((double)_curStartHeroSlot/MAX_HERO_SLOT_X);
			// Counts rows above pool position 0, e.g. start 8 gives 2; any row above allows
			// scrolling back.
			if (lastSlot > 0) {
				// When the camera's y rises to minus one row gap or higher, it is moved down one
				// gap and the last row of cards is moved to the front, bound to the four heroes
				// before the current start.
				if (_scrollHeroCamera.gameObject.transform.localPosition.y >= -_heroCardGapY) {
					_scrollHeroCamera.gameObject.transform.localPosition 
						= new Vector3(0f, _scrollHeroCamera.gameObject.transform.localPosition.y - _heroCardGapY, 0);


					// Heroes in a partial last row; 0 when the list fills whole rows.
					int heroRestCount = _heroList.Count % MAX_HERO_SLOT_X;
					//스크롤 업데이트
					for (int i = 0; i < MAX_HERO_SLOT_X; i++) {
						// curLastSlot and maxLastSlot were taken at the top of Update. At the list
						// end only heroRestCount of the four recycled cards were bound, so
						// _curLastHeroSlot drops only that many times. E.g. 30 heroes, start 12,
						// last 29: rest is 2, leaving start 8 and last 27.
						if (curLastSlot == maxLastSlot && heroRestCount > 0) {
							if (i < heroRestCount) {
								ManageHeroCard card = _slotHeroList[_slotHeroList.Count - 1];

								_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
								--_curStartHeroSlot;
								--_curLastHeroSlot;
								card.UpdateCard(_heroList[_curStartHeroSlot]);
								card.SelectCard( IsSelectCard(card.Uid) );
								//강화
								bool isSkillUp = false;
								if (card._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
								    && _criteria.BaseHeroGroup == card.HeroKind) {
									isSkillUp = true;
								}
								card.SkillUp(isSkillUp);

								_slotHeroList.Insert(0, card);
								card.Show();
							}
							else {
								// Recycled cards past the rest count move the start back without
								// touching _curLastHeroSlot.
								ManageHeroCard card = _slotHeroList[_slotHeroList.Count - 1];

								_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
								--_curStartHeroSlot;
								card.UpdateCard(_heroList[_curStartHeroSlot]);
								card.SelectCard( IsSelectCard(card.Uid) );
								//강화
								bool isSkillUp = false;
								if (card._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
								    && _criteria.BaseHeroGroup == card.HeroKind) {
									isSkillUp = true;
								}
								card.SkillUp(isSkillUp);

								_slotHeroList.Insert(0, card);
								card.Show();
							}
						}
						else {
							// Full-row case: each recycled card moves both ends of the bound range
							// back by one.
							ManageHeroCard card = _slotHeroList[_slotHeroList.Count - 1];

							_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
							--_curStartHeroSlot;
							--_curLastHeroSlot;
							card.UpdateCard(_heroList[_curStartHeroSlot]);
							card.SelectCard( IsSelectCard(card.Uid) );
							//강화
							bool isSkillUp = false;
							if (card._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
							    && _criteria.BaseHeroGroup == card.HeroKind) {
								isSkillUp = true;
							}
							card.SkillUp(isSkillUp);

							// Inserting at 0 with a falling start index keeps ascending order;
							// e.g. start 8 binds 7, 6, 5, 4 and ends with 4 at position 0.
							_slotHeroList.Insert(0, card);
							card.Show();
					
						}						
					}

					//카드 위치 재정렬(최적화를 위해 재정렬은 스크롤될때만 하다록 한다.)
					for (int i = 0; i < _slotHeroList.Count; i++) {
						if (_slotHeroList[i] != null) {
							_slotHeroList[i].transform.localPosition 
								= new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + ((i % MAX_HERO_SLOT_X) * _heroCardGapX), 
								              _objHeroSlotFirstPos.transform.localPosition.y - ((i / MAX_HERO_SLOT_X) * _heroCardGapY), 
								              _objHeroSlotFirstPos.transform.localPosition.z);
						}
					}


					//스크롤 설정
					if (_heroList.Count > HERO_SLOT_FIX_SIZE) {
						_scrollHeroCamera.scale.y = 1;
					}
					else {
						_scrollHeroCamera.scale.y = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Re-enables the scroll camera each time the object becomes active, e.g. through Show.
	/// </summary>
	void OnEnable() {	
		ShowScrollCamera();
	}

	/// <summary>
	/// Shared setup for all Show* entry points: localizes once, builds the pool on the first call
	/// and clears the selection before activating the object.
	/// </summary>
	public void Show() {
		if (_isFirstShow == true) {
			Localization();
			_isFirstShow = false;
		}

		if (_slotHeroList.Count == 0) {
			CreateBasicHeroCard();
		}

		SelectCards = null;
		this.gameObject.SetActive( true );
	}
	/// <summary>
	/// Each variant sets the card type before its own filters, because SetupHeroCardType resets
	/// them, then restarts ToggleHeroInven by name; StopCoroutine with a string only stops
	/// coroutines started with a string, as this one is.
	/// </summary>
	public void ShowEnchant() {
		Show();
		SetupHeroCardType(ManageHeroCard.HeroCardType.kHeroEnchantList);

		base.StopCoroutine("ToggleHeroInven");
		base.StartCoroutine("ToggleHeroInven");
	}
	public void ShowSkillEnchant(int heroKind) {
		Show();
		SetupHeroCardType(ManageHeroCard.HeroCardType.kHeroEnchantList);
		// Must follow SetupHeroCardType, which clears IsOnlySkillEnchant and HeroKind for the
		// enchant list.
		_criteria.IsOnlySkillEnchant = true;
		_criteria.HeroKind = heroKind;

		base.StopCoroutine("ToggleHeroInven");
		base.StartCoroutine("ToggleHeroInven");
	}
	/// <summary>
	/// Rebuilds with the current criteria and keeps the scroll position, clamped to the new length.
	/// </summary>
	public void RefreshEnchant() {
		UpdateHeroList();
	}
	public void ShowMix(HeroMixTableData mixData) {
		Show();
		SetupHeroCardType(ManageHeroCard.HeroCardType.kHeroMixList);
		// Limits come from the mix table row and must follow SetupHeroCardType, which zeroes them.
		_criteria.RestrictGrade = mixData.HeroStep;
		_criteria.RestrictLevel = mixData.HeroLevel;
		_criteria.RestrictEnchant = mixData.HeroUpgrade;

		base.StopCoroutine("ToggleHeroInven");
		base.StartCoroutine("ToggleHeroInven");
	}
	public void ShowEvolution(ManageHeroCard.AfterClickCard clickCardDel, int grade) {
		// Does nothing without a callback and a positive grade. The callback is stored on the
		// ManageHeroCard type, so every card shares it.
		if (clickCardDel != null && grade > 0) {
			Show();
			ManageHeroCard.AfterClickCardDel = clickCardDel;
			SetupHeroCardType(ManageHeroCard.HeroCardType.kHeroEvolutionList);
			_criteria.RestrictGrade = grade;

			base.StopCoroutine("ToggleHeroInven");
			base.StartCoroutine("ToggleHeroInven");
		}
	}

	public void Hide() {
		this.gameObject.SetActive( false );
	}

	//--------------------------------------------------------
	// -. 생성자에서 Hero List 리스트 조건을 설정한다.
	//--------------------------------------------------------
	private void SetCreteria() {
		// Defaults: unknown card type, all heroes, grade order, descending; an existing criteria
		// object is kept as is.
		if (_criteria == null) {
			_criteria = new HeroListCriteria();
			_criteria.HeroListCardType = ManageHeroCard.HeroCardType.kUnknown;
			_criteria.SortType = HeroSortTypeEnum.kAll;
			_criteria.OrderType = HeroOrderTypeEnum.kGrade;
			_criteria.IsDescend = true;
		}
	}
	/// <summary>
	/// A null array is ignored, so earlier exclusions stay; the HeroListCriteria setter also
	/// derives BaseHeroGroup from the first uid.
	/// </summary>
	public void SetRemoveUID(int[] removes) {
		if (removes != null && _criteria != null) {
			_criteria.RemoveUID = removes;
		}
	}

	private void CreateBasicHeroCard() {
		// Gaps are measured only when all three anchors and the camera are set; otherwise they
		// keep their current values, 0 on first use.
		if (_objHeroSlotFirstPos != null && _objHeroSlotSecondPos != null && _objHeroSlotThirdPos != null && _scrollHeroCamera != null) {
			_heroCardGapX = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x);
			_heroCardGapY = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y);
		}
		int idxCard = 0;
		for (int j = 0; j < MAX_HERO_SLOT_Y; j++) {
			for (int i = 0; i < MAX_HERO_SLOT_X; i++) {				
				// Creates 20 children named 0ManageItemCard through 19ManageItemCard in row-major
				// order; objects without a ManageHeroCard are left out of the pool, and every card
				// starts hidden with the criteria's current card type.
				GameObject obj = NGUITools.AddChild(_slotHeroRoot, _prefabHeroCard);
				obj.name = string.Format("{0}ManageItemCard", idxCard++);
				ManageHeroCard card = obj.GetComponent<ManageHeroCard>();
				if (card != null) {
					card._heroCardType = _criteria.HeroListCardType;
					card.SetScrollCamera(_scrollHeroCamera);
					card.transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + _heroCardGapX * i, 
					                                           _objHeroSlotFirstPos.transform.localPosition.y - _heroCardGapY * j, 
					                                           _objHeroSlotFirstPos.transform.localPosition.z);
					_slotHeroList.Add(card);
					card.Hide();
				}
			}
		}
	}



	//--------------------------------------------------------
	// -. 슬롯(20개)에 맞게끔 영웅리스트 업데이트
	//--------------------------------------------------------
	private void UpdateHeroList() {
		// Stops Update from recycling while the list and indices are rebuilt.
		_isUpdateHeroList = false;

		//data sort
		_heroList = _criteria.GetList();
		// Each positive RemoveUID entry drops its first matching uid from the fetched list.
		if (_criteria.RemoveUID != null && _criteria.RemoveUID.Length > 0) {
			for (int i = 0; i < _criteria.RemoveUID.Length; i++) {
				if (_criteria.RemoveUID[i] > 0) {
					_heroList.Remove(_criteria.RemoveUID[i]);
				}
			}
		}

		//for scroll
		int tmpStart = _curStartHeroSlot;
		// The pool window starts at the current start and spans 20 heroes.
		int tmpLast = tmpStart + 20;
		
		// If the window runs past the list end, step back a row at a time. E.g. 30 heroes, start
		// 16: end 36 gives start 12 (end 32); 8 would end at 28, under the count, so start stays
		// 12. With 10 heroes and start 8, steps give 4, 0, then clamp at 0.
		if (tmpStart >= MAX_HERO_SLOT_X) {
			if (tmpLast > _heroList.Count) {
				do {
					tmpStart -= MAX_HERO_SLOT_X;
					tmpLast = tmpStart + 20;
					if (tmpLast == _heroList.Count) {
						if (tmpStart < 0) {
							tmpStart = 0;
						}
						_curStartHeroSlot = tmpStart;
					}
					else if (tmpLast > _heroList.Count) {
						_curStartHeroSlot = Math.Max(tmpStart, 0);
					}
				} while (tmpStart >= 0 && tmpLast > _heroList.Count);
			}
		}
		
		// Nothing bound yet; the loop advances _curLastHeroSlot once per filled card.
		_curLastHeroSlot = _curStartHeroSlot - 1;
		
		//card update
		if (_heroList != null) {
			for (int i = 0; i < _slotHeroList.Count; i++) {
				// Fills pool positions in order from the start index; once the list runs out, the
				// remaining cards are hidden.
				if (i < _heroList.Count && _curLastHeroSlot+1 < _heroList.Count) {
					++_curLastHeroSlot;
					_slotHeroList[i].UpdateCard(_heroList[_curLastHeroSlot]);
					_slotHeroList[i].Show();
					_slotHeroList[i].SelectCard( IsSelectCard(_slotHeroList[i].Uid) );
					//강화
					bool isSkillUp = false;
					if (_slotHeroList[i]._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
					    && _criteria.BaseHeroGroup == _slotHeroList[i].HeroKind) {
						isSkillUp = true;
					}
					_slotHeroList[i].SkillUp(isSkillUp);
				}
				else {
					_slotHeroList[i].Hide();
				}
			}
		}

		//ScrollView
		if (_heroList.Count > HERO_SLOT_FIX_SIZE) {
			_scrollHeroCamera.scale.y = 1;
			
			//x : y position reset
			if (_heroList.Count <= 16) {
				if (System.Math.Abs(_scrollHeroCamera.gameObject.transform.localPosition.y) > _heroCardGapY) {
					if (_scrollHeroCamera != null) {
						SpringPosition sp = _scrollHeroCamera.GetComponent<SpringPosition>();
						if(sp != null) {
							sp.enabled = false;
						}
						//카드 위치 최상단으로 올린다.
						_scrollHeroCamera.gameObject.transform.localPosition = new Vector3(0, -_heroCardGapY, 0);
					}
				}
			}
		}
		else {
			// Twelve or fewer heroes fit without scrolling, so dragging is disabled and the camera
			// is returned to the origin.
			_scrollHeroCamera.scale.y = 0;

			if (System.Math.Abs(_scrollHeroCamera.gameObject.transform.localPosition.y) != 0.0f)
			{
				if (_scrollHeroCamera != null) 
				{
					SpringPosition sp = _scrollHeroCamera.GetComponent<SpringPosition>();
					if(sp != null) 
					{
						sp.enabled = false;
					}
					_scrollHeroCamera.gameObject.transform.localPosition = Vector3.zero;
				}
			}
		}

		if (_lblHeroCount != null) {
			_lblHeroCount.text = string.Format("{0}/{1}", 
			                                   _heroList == null ? 0 : _heroList.Count, 
			                                   UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount);
		}

		// Re-enables row recycling now that the indices match the bound cards.
		_isUpdateHeroList = true;
	}

	public void RefreshHeroList() {
		UpdateHeroList();
	}

	/// <summary>
	/// Only a pool card currently bound to this uid is redrawn; heroes outside the window wait for
	/// their next bind.
	/// </summary>
	public void RefreshHeroCard(int uid) {
		if (_heroList.Count > 0 && _heroList.Contains(uid)) {
			ManageHeroCard card = _slotHeroList.Find(data => data.Uid == uid);
			if (card != null) {
				card.RefreshCard();
				card.SelectCard(IsSelectCard(uid));
			}
		}
	}

	//--------------------------------------------------------
	// -. 비동기 구현
	//--------------------------------------------------------
	private IEnumerator ToggleHeroInven() {
		// Runs only with exactly six sort toggles and a non-zero SortType; the toggle index is
		// SortType minus 2, which must agree with the index-to-sort mapping in OnClickHeroToggle.
		if ( _tglSortBtns != null && _tglSortBtns.Length == 6
		    && _tglSortBtns.Length >= ((int)_criteria.SortType - 2) && (int)_criteria.SortType != 0 ) {
			// If the toggle for the current sort is off, wait one fixed-update step and switch it
			// on, leaving the refresh to that toggle's change handling; if it is already on, the
			// scroll is reset and the list rebuilt here.
			if (_tglSortBtns[((int)_criteria.SortType - 2)].value == false) {
				yield return new WaitForFixedUpdate();
				_tglSortBtns[((int)_criteria.SortType - 2)].value = true;
			}
			else {
				ResetScroll();
				UpdateHeroList();
			}
		}
		yield break;
	}

	//--------------------------------------------------------
	// -. 정렬 버튼 이벤트
	//--------------------------------------------------------
	public void OnClickHeroToggle(UIToggle toggle) {
		// Toggles 0 to 5 select attack, defense, support, all-round, all and material; only a
		// toggle turning on acts, and each change returns the list to the top.
		if (_tglSortBtns[0] == toggle) {
			if (toggle.value == true) {
				_criteria.SortType = HeroSortTypeEnum.kAttack;
				ResetScroll();
				UpdateHeroList();
			}
		}
		else if (_tglSortBtns[1] == toggle) {
			if (toggle.value == true) {
				_criteria.SortType = HeroSortTypeEnum.kDefense;
				ResetScroll();
				UpdateHeroList();
			}
		}
		else if (_tglSortBtns[2] == toggle) {
			if (toggle.value == true) {
				_criteria.SortType = HeroSortTypeEnum.kSupport;
				ResetScroll();
				UpdateHeroList();
			}
		}
		else if (_tglSortBtns[3] == toggle) {
			if (toggle.value == true) {
				_criteria.SortType = HeroSortTypeEnum.kAllround;
				ResetScroll();
				UpdateHeroList();
			}
		}
		else if (_tglSortBtns[4] == toggle) {
			if (toggle.value == true) {
				_criteria.SortType = HeroSortTypeEnum.kAll;
				ResetScroll();
				UpdateHeroList();
			}
		}
		else if (_tglSortBtns[5] == toggle) {
			if (toggle.value == true) {
				_criteria.SortType = HeroSortTypeEnum.kMaterial;
				ResetScroll();
				UpdateHeroList();
			}
		}
	}

	//--------------------------------------------------------
	// -. 정렬(Group) 버튼 이벤트
	//--------------------------------------------------------
	public void OnClickHeroOrderGroup() {
		// Nothing happens while OrderType holds the enum's default value. Otherwise it steps to
		// the next value, wrapping kTid to kGrade; only kGrade and kLevel update the criteria and
		// label, yet the list is rebuilt in every case with the clamped scroll position.
		if (_criteria.OrderType != default(HeroOrderTypeEnum)) {
			HeroOrderTypeEnum type = _criteria.OrderType + 1;
			if (type == HeroOrderTypeEnum.kTid) {
				type = HeroOrderTypeEnum.kGrade;
			}

			if (type == HeroOrderTypeEnum.kGrade) {
				_criteria.OrderType = type;
				if (_lblHeroOrderGroup != null) {
					_lblHeroOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
				}
			}
			else if (type == HeroOrderTypeEnum.kLevel) {
				_criteria.OrderType = type;
				if (_lblHeroOrderGroup != null) {
					_lblHeroOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderLevel");
				}
			}
			
			UpdateHeroList();
		}
	}

	//--------------------------------------------------------
	// -. 정렬(오름차순,내림차순) 버튼 이벤트
	//--------------------------------------------------------
	public void OnClickHeroOrderDescend() {
		// Flips the direction; the label shows ▲ when descending and ▼ when ascending. The scroll
		// position is kept.
		if (_criteria.IsDescend == true) {
			_criteria.IsDescend = false;
			if (_lblHeroOrderDescend != null) {
				_lblHeroOrderDescend.text = "▼";
			}
		}
		else {
			_criteria.IsDescend = true;
			
			if (_lblHeroOrderDescend != null) {
				_lblHeroOrderDescend.text = "▲";
			}
		}
		
		UpdateHeroList();
	}

	//--------------------------------------------------------
	// -. 스크롤 현재 위치 리셋
	//--------------------------------------------------------
	private void ResetScroll() {
		// Disables any SpringPosition so it cannot move the camera after the reset; without a
		// scroll camera the start index is left unchanged too.
		if (_scrollHeroCamera != null) {
			SpringPosition sp = _scrollHeroCamera.GetComponent<SpringPosition>();
			if(sp != null) {
				sp.enabled = false;
			}
			_curStartHeroSlot = 0;
			_scrollHeroCamera.gameObject.transform.localPosition = Vector3.zero;
		}
	}

	//--------------------------------------------------------
	// -. 히어로 리스트 타입 셋팅
	//--------------------------------------------------------
	private void SetupHeroCardType(ManageHeroCard.HeroCardType cardType) {
		// Both grade buttons are shown for every type, then hidden again for the mix list.
		_btnGrade.SetActive(true);
		_btnGradeSort.SetActive(true);
		if (cardType == ManageHeroCard.HeroCardType.kHeroMixList) {
			_btnGrade.SetActive(false);
			_btnGradeSort.SetActive(false);
		}

		// Any type other than kUnknown passes; kUnknown passes only through the second clause,
		// which also needs a built pool. Passing pushes the type into the criteria and every slot
		// card.
		if (cardType != ManageHeroCard.HeroCardType.kUnknown 
			|| (cardType != ManageHeroCard.HeroCardType.kHeroInvenList 
			    && _slotHeroList.Count > 0)) {
			
			_criteria.HeroListCardType = cardType;
			for (int i = 0; i < _slotHeroList.Count; i++) {
				if (_slotHeroList[i] != null) {
					_slotHeroList[i]._heroCardType = cardType;
				}
			}

			// Enchant, mix and evolution lists exclude locked, placed, team, plunder, PvP-team and
			// guild heroes and clear the skill-enchant and restriction filters.
			if (cardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
			    || cardType == ManageHeroCard.HeroCardType.kHeroMixList
			    || cardType == ManageHeroCard.HeroCardType.kHeroEvolutionList) {
				
				_criteria.IsRemoveLock = true;
				_criteria.IsRemovePlaced = true;
				_criteria.IsRemoveTeam = true;
				_criteria.IsRemovePlunder = true;
				_criteria.IsRemovePvpTeam = true;
				_criteria.IsRemoveGuild = true;

				_criteria.IsOnlySkillEnchant = false;
				_criteria.HeroKind = 0;

				_criteria.RestrictGrade = 0;
				_criteria.RestrictLevel = 0;
				_criteria.RestrictEnchant = 0;
			}
			// IsHeroMix and IsHeroEvolution mark which of the three modes applies; other types
			// leave them as they were.
			if (cardType == ManageHeroCard.HeroCardType.kHeroEnchantList) {
				_criteria.IsHeroMix = false;
				_criteria.IsHeroEvolution = false;
			}
			if (cardType == ManageHeroCard.HeroCardType.kHeroMixList) {
				_criteria.IsHeroMix = true;
				_criteria.IsHeroEvolution = false;
			}
			if (cardType == ManageHeroCard.HeroCardType.kHeroEvolutionList)
			{
				_criteria.IsHeroMix = false;
				_criteria.IsHeroEvolution = true;
			}
		}
	}

	//--------------------------------------------------------
	// -. 카드 선택 상태
	//--------------------------------------------------------
	private bool IsSelectCard(int uid) {
		// Linear scan; a uid of 0 or less never matches, non-positive entries are skipped, and a
		// null or empty selection gives false.
		bool ret = false;
		if (uid > 0 && _selectCards != null && _selectCards.Length > 0) {
			for (int i = 0; i < _selectCards.Length; i++) {
				if (_selectCards[i] > 0 && _selectCards[i] == uid) {
					ret = true;
				}
			}
		}

		return ret;
	}

	//--------------------------------------------------------
	// UI 스크롤이 필요한 경우
	//--------------------------------------------------------
	public void ShowScrollCamera() {
		// Enables the scroll camera only when it is cached and currently disabled.
		if (_camScroll != null && _camScroll.enabled == false) {
			_camScroll.enabled = true;
		}
	}
	//--------------------------------------------------------
	// UI 스크롤이 필요없는 경우
	//--------------------------------------------------------
	public void HideScrollCamera() {
		if (_camScroll != null && _camScroll.enabled == true) {
			_camScroll.enabled = false;
		}
	}


	//--------------------------------------------------------
	// -. 조건 범주 확장 클래스
	//--------------------------------------------------------
	public class HeroListCriteria : HeroManageCriteria {
		/// <summary>
		/// Adds to HeroManageCriteria the card type, the excluded uids and the hero kind used to
		/// mark skill-up cards.
		/// </summary>
		private ManageHeroCard.HeroCardType _heroListType;

		private int[]	_removeUID;
		private int		_baseHeroGroup = 0;

		//ctor
		public HeroListCriteria() {

		}

		public ManageHeroCard.HeroCardType HeroListCardType {
			get { return _heroListType; }
			set { _heroListType = value; }
		}

		/// <summary>
		/// Stores the array and looks up the first uid in HeroInven: its table HeroKind becomes
		/// BaseHeroGroup, while a null or empty array, a non-positive first uid or a failed lookup
		/// gives 0. Later entries never affect it.
		/// </summary>
		public int[] RemoveUID {
			set {
				_removeUID = value;
				if (value != null && value.Length > 0 && value[0] > 0) {
					HeroInfo info = HeroInven.Instance.GetHeroInfo(value[0]);
					if (info != null && info.tableData != null) {
						_baseHeroGroup = info.tableData.HeroKind;
					}
					else {
						_baseHeroGroup = 0;
					}
				}
				else {
					_baseHeroGroup = 0;
				}
			}
			get { return _removeUID; }
		}

		//강화 조건 체크를 위해서 영웅 종류
		public int BaseHeroGroup {
			// 0 when no base hero is known; enchant-list cards are compared against this.
			get{ return _baseHeroGroup; }
		}
	}
}
