/*
 * Handles hero-card drops and clicks on one formation slot and turns each into a team edit sent to
 * the server. The slot's own type is held in _dragDropType. NameParsing reads a dropped object's
 * name to get the incoming card's type and hero UID. From that pair, OnDrop picks a branch for the
 * adventure team, plunder main and support rows, defence places or team battle. Each branch edits
 * the affected slot array and calls a HeroInven change method with an OnAfterChange callback that
 * refreshes FormationManageUI. UpdateCard creates the slot's child card on first use and shows the
 * hero staged through UpdateCard(int).
 */
using UnityEngine;

/// <summary>
/// Card types are compared as plain integers throughout: 2–4 adventure team, 30–39 support row,
/// 40–52 defence places and 70–75 team battle, each turned into an array index by subtracting its
/// block's first type.
/// </summary>
public class FormationManageEvent : MonoBehaviour {

	/// <summary>
	/// First card type of the plunder support row: types 30 to 39 map to plunder_party[1] indices 0
	/// to 9 by subtracting this value.
	/// </summary>
	private const int plunderSupportTeamInterval = 30;
	/// <summary>
	/// Index of the card-type part after a dropped object's name is split on '@'.
	/// </summary>
	private const int NAME_PARSE_CARD_TYPE = 0;
	/// <summary>
	/// Index of the hero UID part after the same split.
	/// </summary>
	private const int NAME_PARSE_HERO_UID = 1;
	/// <summary>
	/// Card picked by a click before a slot is clicked. Being static, it is shared by every
	/// instance, and OnClickEvent consumes and clears it.
	/// </summary>
	public static GameObject FormationClickEventCard;

	/// <summary>
	/// Type of this slot. NameParsing rejects a dropped card of the same type, so a drop between
	/// two slots of one type does nothing.
	/// </summary>
	public ManageHeroCard.HeroCardType _dragDropType;
	/// <summary>
	/// Type of the card dropped on this slot. It is set only when NameParsing succeeds and
	/// otherwise keeps the value from the last accepted drop.
	/// </summary>
	private ManageHeroCard.HeroCardType _dropCardType;
	/// <summary>
	/// Incoming hero: parsed from the last dropped card or passed to UpdateCard(int). _currentUID
	/// is the hero this slot shows, and swaps write that one back to the source slot.
	/// </summary>
	private int _tempUID = 0;
	/// <summary>
	/// Set only when UpdateCard finds _tempUID in HeroInven.Instance.InfoLists, and reset to 0 by
	/// UpdateCard(int) with a non-positive uid.
	/// </summary>
	private int _currentUID = 0;
	private int _currentTID = 0;
	public GameObject _heroCardRoot;
	public GameObject _heroCardPrefab;
	private ManageHeroCard _heroCard;
	/// <summary>
	/// Defence place chosen by the list-removal branch. As a field it keeps its value between
	/// drops, including when SelectDefencePlaceNum matches no case.
	/// </summary>
	private HeroInven.PlacementEnum placeIdx = HeroInven.PlacementEnum.kNone;

	public int GetUID { get { return _currentUID; } }

	/// <summary>
	/// Returns 0 until UpdateCard has created the child card.
	/// </summary>
	public int GetTID { get { return _heroCard != null ? _heroCard.Tid : 0; } }

	/// <summary>
	/// Click-to-place path: a card picked earlier is applied to this slot as if dropped.
	/// TempSelectUID is cleared only after OnDrop, so the swap branches, which need it to equal the
	/// dropped UID, still see it.
	/// </summary>
	public void OnClickEvent()
	{
		if (FormationClickEventCard != null) 
		{
			OnDrop( FormationClickEventCard );
			FormationClickEventCard = null;
			ManageHeroCard.TempSelectUID = 0;
		}
	}

	/// <summary>
	/// Null-guarded way into OnDrop, which reads dropObj.name without a check.
	/// </summary>
	public void SendOnDrop( GameObject dropObj )
	{
		if( dropObj != null )
		{
			OnDrop( dropObj );
		}
	}

	/// <summary>
	/// Nothing changes unless NameParsing accepts the name, which also loads _dropCardType and
	/// _tempUID. The outer branch is chosen by this slot's type and the inner one by the dropped
	/// card's type. Each branch writes one or two slots and sends the result with a callback that
	/// refreshes the screen.
	/// </summary>
	public void OnDrop( GameObject dropObj )
	{
		if( NameParsing(dropObj.name, ManageHeroCard.TempSelectUID) )
		{

			//리스트 일때
			if (_dragDropType == ManageHeroCard.HeroCardType.kFormationList) 
			{
				// Dragging an adventure member back to the list removes it: card types 2 to 4 are
				// team indices 0 to 2, and that slot is set to 0 before the team is sent.
				if( (int)_dropCardType >= 2 && (int)_dropCardType <= 4)
				{
					HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
					int[] battlePartys;
					if( FormationManageUI.Instance.GetAdvTeamMembers !=null)
					{
						battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;
						
						battlePartys[((int)(_dropCardType))-2] = 0;
						
						// 파티를 서버에 전송한다.
						HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
					}
				}
				else if(_dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember1 
				      	|| _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember2
				        || _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember3)
				{
					int[][] plunderPartys;
					if( HeroInven.Instance.HeroInvenData.plunder_party != null)
					{
						plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;
						// Plunder main members are row 0 of plunder_party, indexed by the card
						// type minus 21.
						plunderPartys[0][((int)(_dropCardType))-21] = 0;

						HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
					}
				}
				else if( (int)_dropCardType >= plunderSupportTeamInterval 
				       	&& (int)_dropCardType <= 39)
				{
					int[][] supportPartys;
					if( HeroInven.Instance.HeroInvenData.plunder_party != null)
					{
						supportPartys = HeroInven.Instance.HeroInvenData.plunder_party;
						// Support slots are row 1; for example a type 33 card clears
						// plunder_party[1][3].
						supportPartys[1][((int)(_dropCardType))-plunderSupportTeamInterval] = 0;
						
						HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, supportPartys);
					}
				}
				else if(FormationManageUI.Instance.FormationNum == 3 )
				{
					#region Defence Enable
					// Reached only on formation screen 3. Because this test comes before the 70–75
					// check, a team-battle card dropped on the list while FormationNum is 3 lands
					// here instead.
					int[] defencePartys;
					int rawTeamMember = 0;

					// SelectDefencePlaceNum 1 to 6 picks the place to read, and rawTeamMember
					// becomes that place's first card type, matching GetPlaceAdjustNumber. Any
					// other number gives an empty three-slot array and leaves rawTeamMember at 0.
					switch( FormationManageUI.Instance.SelectDefencePlaceNum)
					{
						case 6:
						{
							defencePartys = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kCastle );
							placeIdx = HeroInven.PlacementEnum.kCastle;
							rawTeamMember = 40;
						}
						break;
						
						case 5:
						{
							defencePartys = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kSmith );
							placeIdx = HeroInven.PlacementEnum.kSmith;
							rawTeamMember = 43;
						}
						break;
						
						case 4:
						{
							defencePartys = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kElixir );
							placeIdx = HeroInven.PlacementEnum.kElixir;
							rawTeamMember = 45;
						}
						break;
						
						case 3:
						{
							defencePartys = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kLeather );
							placeIdx = HeroInven.PlacementEnum.kLeather;
							rawTeamMember = 47;
						}
						break;
						
						case 2:
						{
							defencePartys = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kMine );
							placeIdx = HeroInven.PlacementEnum.kMine;
							rawTeamMember = 49;
						}
						break;
						
						case 1:
						{
							defencePartys = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kAttribute );
							placeIdx = HeroInven.PlacementEnum.kAttribute;
							rawTeamMember = 51;
						}
						break;

						default:
						{
							defencePartys = new int[3] ;
						}
						break;
					}
					
					if( defencePartys != null)
					{
						// Castle cards are always indexed from base 40 and sent for the castle
						// place, whatever place is selected, so types 40–42 clear indices 0–2.
						if( _dropCardType == ManageHeroCard.HeroCardType.kDefenceCastleTeam1
						   || _dropCardType == ManageHeroCard.HeroCardType.kDefenceCastleTeam2
						   || _dropCardType == ManageHeroCard.HeroCardType.kDefenceCastleTeam3 )
						{
							defencePartys = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kCastle );
							rawTeamMember = 40;
							defencePartys[((int)(_dropCardType))-rawTeamMember] = 0;

							HeroInven.Instance.ChangeDefenceTeamMember(OnAfterChangeDefenceMember,
							                                           HeroInven.PlacementEnum.kCastle,
							                                           defencePartys);
						}
						else 
						{
							// Other places use the selected place's base; for example type 44 with
							// place 5 (base 43) clears index 1.
							defencePartys[((int)(_dropCardType))-rawTeamMember] = 0;
							HeroInven.Instance.ChangeDefenceTeamMember(OnAfterChangeDefenceMember, 
							                                       placeIdx,
							                                       defencePartys);
						}
					}
					#endregion
				}
				else if((int)_dropCardType >= 70 
				       && (int)_dropCardType <= 75)
				{
					// Team-battle slots are types 70 to 75, which become indices 0 to 5.
					int rawTeamMember = 70;

					int[] pvpTeamBattlePartys;
					if (HeroInven.Instance.HeroInvenData.teamBattle_party != null 
						&& HeroInven.Instance.HeroInvenData.teamBattle_party.Length > 0)
					{
						// The stored team is copied element by element into a new array, so the
						// edit is made on that copy. With no stored team, a six-slot empty array
						// is used.
						pvpTeamBattlePartys = new int[HeroInven.Instance.HeroInvenData.teamBattle_party.Length];
						for (int i = 0; i < pvpTeamBattlePartys.Length; i++)
							pvpTeamBattlePartys[i] = HeroInven.Instance.HeroInvenData.teamBattle_party[i];
					}
					else
					{
						pvpTeamBattlePartys = new int[6];
					}

					if( pvpTeamBattlePartys != null)
					{
						pvpTeamBattlePartys[((int)(_dropCardType))-rawTeamMember] = 0;
						HeroInven.Instance.ChangeTeamBattleMember(OnAfterChangePvpTeamBattleMember,
						                                           pvpTeamBattlePartys);
					}
				}

			}
			else if (_dragDropType == ManageHeroCard.HeroCardType.kFormationAdvTeamMember1) 
			{
				// This slot is the adventure leader at index 0. A card from the list, or from
				// member 2 or 3, is written here.
				if( _dropCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
					int[] battlePartys;
					if( FormationManageUI.Instance.GetAdvTeamMembers !=null)
					{
						battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;
						
						// A hero not yet in the team is simply placed in this slot. A hero already
						// in the team is moved only if it is the click-selected one; it then swaps
						// with this slot's hero. If neither holds, nothing is sent.
						if( !System.Array.Exists(battlePartys, member => member == _tempUID))
						{
							battlePartys[((int)(_dragDropType))-2] = _tempUID;
							HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
						}
						else if (ManageHeroCard.TempSelectUID > 0 && ManageHeroCard.TempSelectUID == _tempUID)
						{
							// FindIndex runs before the writes. For example, team [11,12,13] with
							// this slot showing 11 and hero 13 dropped gives adjustIndex 2 and
							// ends as [13,12,11].
							int adjustIndex = System.Array.FindIndex(battlePartys,member=>member == _tempUID);
						                   
							battlePartys[((int)(_dragDropType))-2] = _tempUID;
							battlePartys[adjustIndex] = _currentUID;
							HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
						}
					}
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kFormationAdvTeamMember2)
				{
					// Member 2 dropped on the leader: the two trade places, with index 1 taking
					// this slot's hero.
					HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
					int[] battlePartys;
					if( FormationManageUI.Instance.GetAdvTeamMembers !=null)
					{
						battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;
						
						battlePartys[((int)(_dragDropType))-2] = _tempUID;
						battlePartys[1] = _currentUID;
						
						HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
					}
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kFormationAdvTeamMember3)
				{
					HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
					int[] battlePartys;
					if( FormationManageUI.Instance.GetAdvTeamMembers !=null)
					{
						battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;
						
						battlePartys[((int)(_dragDropType))-2] = _tempUID;
						battlePartys[2] = _currentUID;
						
						HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
					}
				}
			}
			else if(_dragDropType == ManageHeroCard.HeroCardType.kFormationAdvTeamMember2)
			{
				if( _dropCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
					int[] battlePartys;
					// Members 2 and 3 can be filled from the list only while the leader slot,
					// index 0, holds a hero.
					if( FormationManageUI.Instance.GetAdvTeamMembers !=null 
					   && FormationManageUI.Instance.GetAdvTeamMembers[0] > 0)
					{
						battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;
						if( !System.Array.Exists(battlePartys, member => member == _tempUID))
						{
							battlePartys[((int)(_dragDropType))-2] = _tempUID;
							HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
						}
						else if (ManageHeroCard.TempSelectUID > 0 && ManageHeroCard.TempSelectUID == _tempUID)
						{
							int adjustIndex = System.Array.FindIndex(battlePartys,member=>member == _tempUID);
							
							battlePartys[((int)(_dragDropType))-2] = _tempUID;
							battlePartys[adjustIndex] = _currentUID;
							HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
						}
					}
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kFormationAdvTeamMember1)
				{
					// The leader moves into this slot only when this slot has a hero to send back,
					// so the swap never leaves index 0 at 0.
					if( _currentUID > 0)
					{
						HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
						int[] battlePartys;
						if( FormationManageUI.Instance.GetAdvTeamMembers != null)
						{
							battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;
							
							// 선두는 0!!
							battlePartys[((int)(_dragDropType))-2] = _tempUID;
							battlePartys[0] = _currentUID;
							
							HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
						}
					}
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kFormationAdvTeamMember3)
				{
					HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
					int[] battlePartys;
					if( FormationManageUI.Instance.GetAdvTeamMembers !=null)
					{
						battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;
						
						battlePartys[((int)(_dragDropType))-2] = _tempUID;
						battlePartys[2] = _currentUID;
						
						HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
					}
				}
			}
			else if(_dragDropType == ManageHeroCard.HeroCardType.kFormationAdvTeamMember3)
			{
				if( _dropCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
					int[] battlePartys;
					if( FormationManageUI.Instance.GetAdvTeamMembers !=null 
					   && FormationManageUI.Instance.GetAdvTeamMembers[0] > 0)
					{
						battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;

						
						if( !System.Array.Exists(battlePartys, member => member == _tempUID))
						{
							battlePartys[((int)(_dragDropType))-2] = _tempUID;
							HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
						}
						else if (ManageHeroCard.TempSelectUID > 0 && ManageHeroCard.TempSelectUID == _tempUID)
						{
							int adjustIndex = System.Array.FindIndex(battlePartys,member=>member == _tempUID);
							
							battlePartys[((int)(_dragDropType))-2] = _tempUID;
							battlePartys[adjustIndex] = _currentUID;
							HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
						}
					}
				}
				else if ( _dropCardType == ManageHeroCard.HeroCardType.kFormationAdvTeamMember1) 
				{
					if( _currentUID > 0)
					{
						HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
						int[] battlePartys;
						if( FormationManageUI.Instance.GetAdvTeamMembers != null)
						{
							battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;
							
							// 선두는 0!!
							battlePartys[((int)(_dragDropType))-2] = _tempUID;
							battlePartys[0] = _currentUID;
							
							HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
						}
					}
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kFormationAdvTeamMember2)
				{
					HeroEnum.Position iPosition = FormationManageUI.Instance.GetAdvTeam;
					int[] battlePartys;
					if( FormationManageUI.Instance.GetAdvTeamMembers !=null)
					{
						battlePartys = FormationManageUI.Instance.GetAdvTeamMembers;
						
						battlePartys[((int)(_dragDropType))-2] = _tempUID;
						battlePartys[1] = _currentUID;
						
						HeroInven.Instance.ChangeTeamMember(OnAfterChangeTeamMember, iPosition, battlePartys);
					}
				}
			}
			else if( _dragDropType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember1)
			{
				// Plunder main slot 1 writes plunder_party[0][0]. Its duplicate-and-swap rule
				// checks row 0 only.
				if( _dropCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					int[][] plunderPartys;
					if( HeroInven.Instance.HeroInvenData.plunder_party != null)
					{
						plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;
						
						if( !System.Array.Exists(plunderPartys[0], member => member == _tempUID))
						{
							plunderPartys[0][0] = _tempUID;
							HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
						}
						else if (ManageHeroCard.TempSelectUID > 0 && ManageHeroCard.TempSelectUID == _tempUID)
						{
							int adjustIndex = System.Array.FindIndex(plunderPartys[0],member=>member == _tempUID);
							
							plunderPartys[0][0] = _tempUID;
							plunderPartys[0][adjustIndex] = _currentUID;
							
							HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
						}
					}
				}
				else if ( _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember2)
				{
					int[][] plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;

					plunderPartys[0][0] = _tempUID;
					plunderPartys[0][1] = _currentUID;

					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember3)
				{
					int[][] plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;

					plunderPartys[0][0] = _tempUID;
					plunderPartys[0][2] = _currentUID;

					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
				else if( (int)_dropCardType >= plunderSupportTeamInterval 
				        && (int)_dropCardType <= 39)
				{
					// A main member and a support slot trade heroes across the two rows. For
					// instance, a type 35 card dropped here sends this slot's hero to
					// plunder_party[1][5].
					int[][] plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;

					plunderPartys[0][0] = _tempUID;
					plunderPartys[1][((int)(_dropCardType))-plunderSupportTeamInterval] = _currentUID;

					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
			}
			else if ( _dragDropType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember2)
			{
				if( _dropCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					int[][] plunderPartys;
					if( HeroInven.Instance.HeroInvenData.plunder_party != null)
					{
						plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;
						
						if( !System.Array.Exists(plunderPartys[0], member => member == _tempUID))
						{
							plunderPartys[0][1] = _tempUID;
							HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
						}
						else if (ManageHeroCard.TempSelectUID > 0 && ManageHeroCard.TempSelectUID == _tempUID)
						{
							int adjustIndex = System.Array.FindIndex(plunderPartys[0],member=>member == _tempUID);
							
							plunderPartys[0][1] = _tempUID;
							plunderPartys[0][adjustIndex] = _currentUID;
							
							HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
						}
					}
				}
				else if ( _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember1)
				{
					int[][] plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;
					
					plunderPartys[0][1] = _tempUID;
					plunderPartys[0][0] = _currentUID;
					
					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember3)
				{
					int[][] plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;
					
					plunderPartys[0][1] = _tempUID;
					plunderPartys[0][2] = _currentUID;
					
					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
				else if( (int)_dropCardType >= plunderSupportTeamInterval 
				        && (int)_dropCardType <= 39)
				{
					int[][] plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;
					
					plunderPartys[0][1] = _tempUID;
					plunderPartys[1][((int)(_dropCardType))-plunderSupportTeamInterval] = _currentUID;

					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
			}
			else if( _dragDropType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember3)
			{
				// Read once for all branches below; only the list case tests it for null.
				int[][] plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;
				
				if( _dropCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					if( plunderPartys != null)
					{
						if( !System.Array.Exists(plunderPartys[0], member => member == _tempUID))
						{
							plunderPartys[0][2] = _tempUID;
							HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
						}
						else if (ManageHeroCard.TempSelectUID > 0 && ManageHeroCard.TempSelectUID == _tempUID)
						{
							int adjustIndex = System.Array.FindIndex(plunderPartys[0],member=>member == _tempUID);
							
							plunderPartys[0][2] = _tempUID;
							plunderPartys[0][adjustIndex] = _currentUID;
							
							HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
						}
					}
				}
				else if ( _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember1)
				{
					plunderPartys[0][2] = _tempUID;
					plunderPartys[0][0] = _currentUID;
					
					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember2)
				{
					plunderPartys[0][2] = _tempUID;
					plunderPartys[0][1] = _currentUID;
					
					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
				else if( (int)_dropCardType >= plunderSupportTeamInterval 
				        && (int)_dropCardType <= 39)
				{
					int[][] partys = HeroInven.Instance.HeroInvenData.plunder_party;

					partys[0][2] = _tempUID;
					partys[1][((int)(_dropCardType))-plunderSupportTeamInterval] = _currentUID;

					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, partys);
				}
			}
			else if( (int)_dragDropType >= plunderSupportTeamInterval 
					&& (int)_dragDropType <= 39)
			{
				int[][] plunderPartys = HeroInven.Instance.HeroInvenData.plunder_party;

				if( _dropCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					if( plunderPartys != null)
					{
						// For support slots the duplicate test covers row 1 only, so a hero
						// already in a main slot can still be added here.
						if( !System.Array.Exists(plunderPartys[1], member => member == _tempUID))
						{
							plunderPartys[1][((int)(_dragDropType))-plunderSupportTeamInterval] = _tempUID;
							HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
						}
						else if (ManageHeroCard.TempSelectUID > 0 && ManageHeroCard.TempSelectUID == _tempUID)
						{
							int adjustIndex = System.Array.FindIndex(plunderPartys[1],member=>member == _tempUID);

							plunderPartys[1][((int)(_dragDropType))-plunderSupportTeamInterval] = _tempUID;
							plunderPartys[1][adjustIndex] = _currentUID;

							HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
						}
					}
				}
				else if ( _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember1)
				{
					plunderPartys[1][((int)(_dragDropType))-plunderSupportTeamInterval] = _tempUID;
					plunderPartys[0][0] = _currentUID;
					
					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember2)
				{
					plunderPartys[1][((int)(_dragDropType))-plunderSupportTeamInterval] = _tempUID;
					plunderPartys[0][1] = _currentUID;
					
					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
				else if( _dropCardType == ManageHeroCard.HeroCardType.kPlunderMainTeamMember3)
				{
					int[][] partys = HeroInven.Instance.HeroInvenData.plunder_party;
					
					partys[1][((int)(_dragDropType))-plunderSupportTeamInterval] = _tempUID;
					partys[0][2] = _currentUID;
					
					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, partys);
				}
				else if( plunderPartys != null)
				{
					// Any other dropped type, while plunder_party exists, is treated as another
					// support slot and swapped within row 1.
					plunderPartys[1][((int)(_dragDropType))-plunderSupportTeamInterval] = _tempUID;
					plunderPartys[1][((int)(_dropCardType))-plunderSupportTeamInterval] = _currentUID;
					
					HeroInven.Instance.ChangePlunderTeamMember(OnAfterChangePlunderMember, plunderPartys);
				}
				
				plunderPartys = null;
			}
			else if(FormationManageUI.Instance.FormationNum == 3)
			{
				#region Defence Change
				// Defence moves between slots, reached on screen 3 when this slot's type is in
				// none of the ranges above. GetPlaceEnum maps both card types to places, and the
				// result selects one of four cases.
				int[] defencePartys, conversionPartys, placeTeam; 
				int rawTeamMember = 0;
				int rawConversionTeamMember = 0;
				HeroInven.PlacementEnum draggingState = HeroInven.PlacementEnum.kNone;
				HeroInven.PlacementEnum dropState = HeroInven.PlacementEnum.kNone;
				
				draggingState = GetPlaceEnum(_dragDropType);
				dropState = GetPlaceEnum(_dropCardType);
				
				// Two slots of one place swap heroes, each index being its type minus the place's
				// base. For example, a type 44 card on slot 43 in the smith place puts the
				// incoming hero at index 0 and this slot's hero at index 1.
				if( draggingState == HeroInven.PlacementEnum.kCastle && dropState == HeroInven.PlacementEnum.kCastle )
				{
					defencePartys = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kCastle );
					
					defencePartys[((int)(_dragDropType))-GetPlaceAdjustNumber(draggingState)] = _tempUID;
					defencePartys[((int)(_dropCardType))-GetPlaceAdjustNumber(draggingState)] = _currentUID;
					
					HeroInven.Instance.ChangeDefenceTeamMember(OnAfterChangeDefenceMember, 
					                                           HeroInven.PlacementEnum.kCastle, 
					                                           defencePartys);
				}
				
				else if( draggingState == dropState )
				{
					defencePartys = HeroInven.Instance.GetPlaceHerosFromType( draggingState );
					
					defencePartys[((int)(_dragDropType))-GetPlaceAdjustNumber(draggingState)] = _tempUID;
					defencePartys[((int)(_dropCardType))-GetPlaceAdjustNumber(draggingState)] = _currentUID;
					
					HeroInven.Instance.ChangeDefenceTeamMember(OnAfterChangeDefenceMember, 
					                                           draggingState, 
					                                           defencePartys);
				}
				
				else if( _dropCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					// From the list, the hero is written into this slot with no duplicate test,
					// unlike the other teams.
					defencePartys = HeroInven.Instance.GetPlaceHerosFromType( draggingState );
					defencePartys[((int)(_dragDropType))-GetPlaceAdjustNumber(draggingState)] = _tempUID;
					
					HeroInven.Instance.ChangeDefenceTeamMember(OnAfterChangeDefenceMember, 
					                                           draggingState, 
					                                           defencePartys);
				}
				else 
				{
					// Across two places, all six places are gathered so both changed teams go out
					// in one Send_Hero_Place call. The fixed order puts attribute at 0 and castle
					// at 5, and the writes at (int)state-1 depend on the place enum's values
					// following that order.
					int[][] allPlacePartys = new int[6][];
					allPlacePartys[5] = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kCastle );
					allPlacePartys[4] = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kSmith );
					allPlacePartys[3] = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kElixir );
					allPlacePartys[2] = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kLeather );
					allPlacePartys[1] = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kMine );
					allPlacePartys[0] = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kAttribute );
					
					conversionPartys = GetPlaceTeamMember( draggingState ); 
					placeTeam = GetPlaceTeamMember( dropState );
					
					conversionPartys[((int)(_dragDropType))-GetPlaceAdjustNumber(draggingState)] = _tempUID;
					placeTeam[((int)(_dropCardType))-GetPlaceAdjustNumber(dropState)] = _currentUID;
					
					allPlacePartys[(int)draggingState-1] = conversionPartys;
					allPlacePartys[(int)dropState-1] = placeTeam;
					
					HeroInven.Instance.Send_Hero_Place( allPlacePartys );
				}
				#endregion
			}
			else if((int)_dragDropType >= 70
				&& (int)_dragDropType <= 75)
			{
				// Copies the stored team as the list branch does, or uses a six-slot empty array.
				int rawTeamMember = 70;
				int[] pvpTeamBattlePartys;

				if (HeroInven.Instance.HeroInvenData.teamBattle_party != null 
					&& HeroInven.Instance.HeroInvenData.teamBattle_party.Length > 0)
				{
					pvpTeamBattlePartys = new int[HeroInven.Instance.HeroInvenData.teamBattle_party.Length];
					for (int i = 0; i < pvpTeamBattlePartys.Length; i++)
						pvpTeamBattlePartys[i] = HeroInven.Instance.HeroInvenData.teamBattle_party[i];
				}
				else
				{
					pvpTeamBattlePartys = new int[6];
				}
						       
				if (_dropCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					// Same add-or-swap rule as the adventure team: a new hero fills this slot, and
					// one already placed moves only when it is the click-selected hero.
					if( !System.Array.Exists(pvpTeamBattlePartys, member => member == _tempUID))
					{
						pvpTeamBattlePartys[((int)(_dragDropType))-rawTeamMember] = _tempUID;

						HeroInven.Instance.ChangeTeamBattleMember(OnAfterChangePvpTeamBattleMember,
						                                          pvpTeamBattlePartys);
					}
					else if (ManageHeroCard.TempSelectUID > 0 && ManageHeroCard.TempSelectUID == _tempUID)
					{
						int adjustIndex = System.Array.FindIndex(pvpTeamBattlePartys,member=>member == _tempUID);
						
						pvpTeamBattlePartys[((int)(_dragDropType))-rawTeamMember] = _tempUID;
						pvpTeamBattlePartys[adjustIndex] = _currentUID;

						HeroInven.Instance.ChangeTeamBattleMember(OnAfterChangePvpTeamBattleMember,
						                                          pvpTeamBattlePartys);
					}
				}
				else 
				{
					// A card from another team-battle slot swaps with this one; for example card
					// 73 on slot 70 writes index 0 and index 3.
					pvpTeamBattlePartys[((int)(_dragDropType))-rawTeamMember] = _tempUID;
					pvpTeamBattlePartys[((int)(_dropCardType))-rawTeamMember] = _currentUID;
					
					HeroInven.Instance.ChangeTeamBattleMember(OnAfterChangePvpTeamBattleMember,
					                                          pvpTeamBattlePartys);
				}
			}
		}
	}

	/// <summary>
	/// Maps a defence card type to its place by fixed ranges: 40–42 castle, 43–44 smith, 45–46
	/// elixir, 47–48 leather, 49–50 mine, 51–52 attribute. Anything else gives kNone.
	/// </summary>
	private HeroInven.PlacementEnum GetPlaceEnum( ManageHeroCard.HeroCardType cardType )
	{
		HeroInven.PlacementEnum placeState = HeroInven.PlacementEnum.kNone;

		if( (int)cardType >= 40 && (int)cardType <= 42 ) { return HeroInven.PlacementEnum.kCastle;}

		else if ( (int)cardType >= 43 && (int)cardType <= 44 ) { return HeroInven.PlacementEnum.kSmith;}
		
		else if ( (int)cardType >= 45 && (int)cardType <= 46 ) { return HeroInven.PlacementEnum.kElixir;}
		
		else if ( (int)cardType >= 47 && (int)cardType <= 48 ) { return HeroInven.PlacementEnum.kLeather;}
		
		else if ( (int)cardType >= 49 && (int)cardType <= 50 ) { return HeroInven.PlacementEnum.kMine;}
		
		else if ( (int)cardType >= 51 && (int)cardType <= 52 ) { return HeroInven.PlacementEnum.kAttribute;}

		return placeState;
	}


	/// <summary>
	/// Fetches a place's current slots from HeroInven, or returns a new empty three-slot array for
	/// kNone or any unlisted place.
	/// </summary>
	private int[] GetPlaceTeamMember( HeroInven.PlacementEnum placeState)
	{
		int[] placeTeamMember;
		switch( placeState )
		{
			case HeroInven.PlacementEnum.kCastle:
			{
				placeTeamMember = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kCastle);
			}
			break;
			
			case HeroInven.PlacementEnum.kSmith:
			{
				placeTeamMember = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kSmith);
			}
			break;
			
			case HeroInven.PlacementEnum.kLeather:
			{
				placeTeamMember = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kLeather);
			}
			break;
			
			case HeroInven.PlacementEnum.kElixir:
			{
				placeTeamMember = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kElixir);
			}
			break;
			
			case HeroInven.PlacementEnum.kMine:
			{
				placeTeamMember = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kMine);
			}
			break;
			
			case HeroInven.PlacementEnum.kAttribute:
			{
				placeTeamMember = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kAttribute);
			}
			break;
			
			default:
			{
				placeTeamMember = new int[3] ;
			}
			break;
		}
		return placeTeamMember;
	}

		

	/// <summary>
	/// First card type of each place, subtracted from a card type to get its slot index. The values
	/// match the ranges in GetPlaceEnum, and any other place gives -1.
	/// </summary>
	private int GetPlaceAdjustNumber( HeroInven.PlacementEnum placeState)
	{
		int adjustNumber;
		switch( placeState)
		{
			case HeroInven.PlacementEnum.kCastle:
			{
				adjustNumber = 40;
			}
			break;
			
			case HeroInven.PlacementEnum.kSmith:
			{
				adjustNumber = 43;
			}
			break;
			
			case HeroInven.PlacementEnum.kElixir:
			{
				adjustNumber = 45;
			}
			break;
			
			case HeroInven.PlacementEnum.kLeather:
			{
				adjustNumber = 47;
			}
			break;
			
			case HeroInven.PlacementEnum.kMine:
			{
				adjustNumber = 49;
			}
			break;
			
			case HeroInven.PlacementEnum.kAttribute:
			{
				adjustNumber = 51;
			}
			break;
			
			default:
			{
				adjustNumber = -1;
			}
			break;
		}
		
		return adjustNumber;
	}

	/// <summary>
	/// Server reply for an adventure team change. A null result refreshes nothing, and the refresh
	/// runs only while the formation screen is the current management view.
	/// </summary>
	private void OnAfterChangeTeamMember(object result)
	{
		if( result!= null)
		{
			// The cast throws InvalidCastException if the reply is of another type.
			S2C_Hero_Team iBattleResult = (S2C_Hero_Team)result;
			
			if(ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kFormationManageUI)
			{
				FormationManageUI.Instance.RefreshHeroList();
				FormationManageUI.Instance.RefreshAdvToggle();
			}
			
		}
	}

	/// <summary>
	/// Same pattern for plunder changes, refreshing the plunder toggles.
	/// </summary>
	private void OnAfterChangePlunderMember(object result)
	{
		if( result!= null)
		{
			if(ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kFormationManageUI)
			{
				FormationManageUI.Instance.RefreshHeroList();
				FormationManageUI.Instance.RefreshPlunderToggle();
			}
		}
	}

	/// <summary>
	/// Same pattern for defence changes, refreshing the defence toggles.
	/// </summary>
	private void OnAfterChangeDefenceMember( object result)
	{
		if( result!= null)
		{
			if(ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kFormationManageUI)
			{
				FormationManageUI.Instance.RefreshHeroList();
				FormationManageUI.Instance.RefreshDefenceToggle();
			}
		}
	}

	/// <summary>
	/// Same pattern for team-battle changes, refreshing the team-battle toggles.
	/// </summary>
	private void OnAfterChangePvpTeamBattleMember( object result)
	{
		if( result!= null)
		{
			if(ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kFormationManageUI)
			{
				FormationManageUI.Instance.RefreshHeroList();
				FormationManageUI.Instance.RefreshPvpTeamBattleToggle();
			}
		}
	}
	
	/// <summary>
	/// Splits a dropped object's name of the form type@uid after removing spaces and "(Clone)", so
	/// a name carrying Unity's clone suffix still parses. For example, "21@1234 (Clone)" gives type
	/// 21 and UID 1234. It stores both and returns true only when the type differs from this
	/// slot's. A non-numeric or empty part makes the parse throw FormatException.
	/// </summary>
	private bool NameParsing(string name, int uid)
	{
		bool checkdragableNum = false;
		
		if (!string.IsNullOrEmpty(name) && true == name.Contains("@"))
		{
			name = name.Replace(" ", string.Empty);
			name = name.Replace("(Clone)", string.Empty);
			
			ManageHeroCard.HeroCardType cardType;
			string[] splitString = name.Split('@');
			
			cardType = (ManageHeroCard.HeroCardType)(System.Convert.ToInt32(splitString[NAME_PARSE_CARD_TYPE]));
			
			if (cardType != _dragDropType)
			{
				_dropCardType = cardType;
				_tempUID = int.Parse(splitString[NAME_PARSE_HERO_UID]);
				checkdragableNum = true;
			}
		}
		
		return checkdragableNum;
	}
	
	/// <summary>
	/// Creates the child card from _heroCardPrefab under _heroCardRoot on first use: it sets the
	/// card's type from this slot, sizes it, makes it draggable and starts it hidden. It then shows
	/// the hero in _tempUID only if HeroInven knows that UID, committing it to _currentUID.
	/// Otherwise the card is hidden and _currentUID keeps its old value.
	/// </summary>
	void UpdateCard()
	{
		if (_heroCard == null && _heroCardPrefab != null && _heroCardRoot != null)
		{
			GameObject cardObj = NGUITools.AddChild(_heroCardRoot, _heroCardPrefab);
			_heroCard = cardObj.GetComponent<ManageHeroCard>();
			_heroCard._heroCardType = _dragDropType;

			// 미니카드로 생성되는 경우
			if( (int)_dragDropType >= plunderSupportTeamInterval && (int)_dragDropType <= 39 )
			{
				// Support slots 30–39 are drawn at 0.6 scale and defence types 43–52 at 0.7;
				// castle types 40–42 and all others keep the prefab's scale.
				_heroCard.gameObject.transform.localScale = new Vector3( 0.6f, 0.6f , 0.6f );
			}
			// 방어자 카드로 생성되는 경우
			else if( (int)_dragDropType >= 43 && (int)_dragDropType <= 52 )
			{
				_heroCard.gameObject.transform.localScale = new Vector3( 0.7f, 0.7f , 0.7f ); 
			}
			
			UIDragDropItem dragItem = cardObj.AddComponent<UIDragDropItem>();
			dragItem.restriction = UIDragDropItem.Restriction.None;
			// With cloneOnDrag, a copy is dragged while this card stays in place; NameParsing
			// reads that copy's name on drop.
			dragItem.cloneOnDrag = true;
			_heroCard.Hide();

		}

		if (_heroCard != null)
		{
			if( _tempUID > 0)
			{
				if( HeroInven.Instance.InfoLists.ContainsKey(_tempUID))
				{
					 _currentUID = _tempUID;
					 _heroCard.UpdateCard(_currentUID);
					 _heroCard.Show();
				}
				else
				{
					_heroCard.Hide();
				}
			}
			else
			{
				_heroCard.Hide();
			}
		}
	}
	/// <summary>
	/// A positive uid is staged in _tempUID and shown by UpdateCard. Zero or less clears
	/// _currentUID and the card but leaves _tempUID unchanged.
	/// </summary>
	public void UpdateCard(int uid)
	{
		if( uid > 0)
		{
			_tempUID = uid;
			UpdateCard();
		}
		else
		{
			_currentUID = 0;
			if (_heroCard != null)
			{
				_heroCard.ClearUID();
				_heroCard.Hide();
			}
		}
	}

	 
}
