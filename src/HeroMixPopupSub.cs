/*
 * Shows one hero's card in the mix popup: emblem, grade stars, name, skill slots, leader skill and
 * a 3D model under _heroRoot. Setup fills the card from a static hero table row looked up by tid.
 * SetupEvolution fills it from an owned hero's inventory record and then marks one newly gained
 * skill. Both paths hide every new-skill label and the tooltip, then build the model, keeping the
 * current instance when its prefab name already matches. ShowToolTip takes a skill id and a slot
 * number, where 0 means the leader slot, and places the shared tooltip at that slot's screen
 * point.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroMixPopupSub : MonoBehaviour
{
	public UISprite _imgEmblem;
	
	public UITable _grade_table;
	public UISprite[] sprite_grade_star;
	public UISprite[] sprite_grade_star_BG;
	
	public UILabel _lblName;
	public UILabel[] _txtNewSkills;
	
	public GameObject _heroRoot;
	
	private GameObject _objHeroModel;

	public SkillInfoSlot _leaderSkillSlot;
	public SkillInfoSlot[] _skillInfoSlots;

	public UILabel _lblSkillTooltip;

	HeroTableData _heroData;
	/// <summary>
	/// The ids are held as SecureInt values, assigned from plain ints in Setup and read back
	/// through the UID and TID casts.
	/// </summary>
	SecureInt _uid = new SecureInt();
	SecureInt _tid = new SecureInt();

	public int UID
	{
		get { return (int)_uid; }
	}

	public int TID
	{
		get { return (int)_tid; }
	}

	#region Unity Sys
	void Start()
	{
		
	}

	void Update()
	{

	}
	#endregion

	#region Public Interface
	/// <summary>
	/// Both ids must be positive, or nothing is stored or shown. Only tid is used for the table
	/// lookup; uid is just kept for the owning popup to read through UID.
	/// </summary>
	public bool Setup(int uid, int tid)
	{
		bool ret = false;
		if(uid > 0 && tid > 0)
		{
			_uid = uid;
			_tid = tid;

			_heroData = Table<HeroTableData>.GetProperty(tid);
			if(_heroData != null)
			{
				UpdateHeroTable(ref _heroData);
			}

			// The row is held only while the card refreshes, so the component keeps no reference
			// to it afterwards.
			_heroData = null;
		}

		return ret;
	}

	/// <summary>
	/// The hero is resolved through HeroInven by uid. UpdateHeroInfo hides all new-skill labels
	/// first, so the one turned on here is the only one visible. The label index is the position of
	/// newSkillID in tableData.SkillID, and the loop stops at the first match. An index past the
	/// label array is skipped.
	/// </summary>
	public void SetupEvolution(int uid, int newSkillID)
	{
		if(uid > 0)
		{
			_uid = uid;

			HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(uid);
			if(heroInfo != null)
			{
				UpdateHeroInfo(heroInfo);

				if(newSkillID > 0)
				{
					for(int i=0; i<heroInfo.tableData.SkillCount; ++i)
					{
						if(heroInfo.tableData.SkillID[i] == newSkillID)
						{
							if(_txtNewSkills != null &&
							   _txtNewSkills.Length > i &&
							   _txtNewSkills[i] != null)
							{
								_txtNewSkills[i].gameObject.SetActive(true);
							}
							break;
						}
					}	
				}

				heroInfo = null;
			}
		}
	}

	void UpdateHeroInfo(HeroInfo heroInfo)
	{
		if(heroInfo != null)
		{
			if(_imgEmblem != null)
			{
				_imgEmblem.spriteName = heroInfo.tableData.HeroTypeToIconID;
			}

			if(sprite_grade_star_BG != null)
			{
				// The two star arrays are walked in parallel. Background star i shows when
				// MaxGrade > i, and filled star i shows when Grade > i. For example, MaxGrade 6
				// and Grade 4 give six backgrounds and four filled stars. The table is laid out
				// again after the visibility changes.
				for(int i=0; i<sprite_grade_star_BG.Length; ++i)
				{
					sprite_grade_star_BG[i].gameObject.SetActive(
						heroInfo.tableData.MaxGrade > i);
					
					sprite_grade_star[i].gameObject.SetActive(heroInfo.tableData.Grade > i);
				}
			}

			if(_grade_table != null)
			{
				_grade_table.Reposition();
			}

			if(_lblName != null)
			{
				_lblName.text = heroInfo.tableData.Name;
			}

			if(_skillInfoSlots != null)
			{			
				// Slot i gets the i-th key of skill_enchant_list in enumeration order, and slots
				// past the key count are cleared. If the dictionary is null, the slots are left
				// untouched.
				List<int> openSkillIdList = new List<int>();
				if(heroInfo.skill_enchant_list != null)
				{
					foreach(int key in heroInfo.skill_enchant_list.Keys)
					{
						openSkillIdList.Add(key);
					}

					for(int i=0; i<_skillInfoSlots.Length; ++i)
					{
						if(i < openSkillIdList.Count)
						{
							SkillInfoTableData skillInfo =
								Table<SkillInfoTableData>.GetProperty(openSkillIdList[i]);
							// A key with no skill table row leaves that slot showing its previous
							// content.
							if(skillInfo != null)
							{
								_skillInfoSlots[i].SetSkillInfo(skillInfo);
							}
						}
						else
						{
							_skillInfoSlots[i].SetEmpty();
						}
					}
				}
			}

			if(_leaderSkillSlot != null)
			{
				SkillInfoTableData skillInfo =
					Table<SkillInfoTableData>.GetProperty(heroInfo.tableData.LeaderSkillID);
				if(skillInfo != null)
				{
					_leaderSkillSlot.SetSkillInfo(skillInfo);
				}
				else
				{
					_leaderSkillSlot.SetEmpty();
				}
			}

			if(_txtNewSkills != null)
			{
				for(int i=0; i<_txtNewSkills.Length; ++i)
				{
					if(_txtNewSkills[i] != null)
					{
						_txtNewSkills[i].gameObject.SetActive(false);
					}
				}
			}

			if(_lblSkillTooltip != null)
			{
				_lblSkillTooltip.gameObject.SetActive(false);
			}

			CreateEvolHeroModel(heroInfo.tableData.DataCode, heroInfo.tableData.UIScale);
		}
	}

	/// <summary>
	/// Builds the same layout as UpdateHeroInfo from a table row. Skills come from the inventory's
	/// skill order list for heroData.id when inventory data is loaded and the list has entries.
	/// Otherwise they come from the row's SkillID array.
	/// </summary>
	void UpdateHeroTable(ref HeroTableData heroData)
	{
		if(heroData != null)
		{
			if(_imgEmblem != null)
			{
				_imgEmblem.spriteName = heroData.HeroTypeToIconID;
			}

			if(sprite_grade_star_BG != null)
			{
				for(int i=0; i<sprite_grade_star_BG.Length; ++i)
				{
					sprite_grade_star_BG[i].gameObject.SetActive(
						heroData.MaxGrade > i);
					
					sprite_grade_star[i].gameObject.SetActive(heroData.Grade > i);
				}
			}

			if(_grade_table != null)
			{
				_grade_table.Reposition();
			}

			if(_lblName != null)
			{
				_lblName.text = heroData.Name;
			}

			if(_skillInfoSlots != null)
			{
				if(HeroInven.Instance && HeroInven.Instance.HeroInvenData != null && HeroInven.Instance.HeroInvenData.hero != null)
				{
					SkillOrderList sl = HeroInven.Instance.HeroSkillList.GetSkillOrderList(heroData.id);
					if(sl != null && sl.Count > 0)
					{
						for(int i=0; i<_skillInfoSlots.Length; ++i)
						{
							if(_skillInfoSlots[i] != null)
							{
								if(sl.Count > i)
								{
									// GetSkillInfoFromIdx is 1-based, so slot i reads entry i + 1.
									// The continue skips the SetEmpty below, so any failed lookup
									// falls through and clears the slot.
									SkillOrderInfo skillOrderInfo = sl.GetSkillInfoFromIdx(i + 1);
									if(skillOrderInfo != null && skillOrderInfo.skill_id > 0)
									{							
										SkillInfoTableData skillInfo =
											Table<SkillInfoTableData>.GetProperty(skillOrderInfo.skill_id);
										if(skillInfo != null)
										{
											_skillInfoSlots[i].SetSkillInfo(skillInfo);
											continue;
										}
									}
								}
								
								_skillInfoSlots[i].SetEmpty();
							}
						}
					}
					else
					{
						for(int i=0; i<_skillInfoSlots.Length; ++i)
						{
							if(_skillInfoSlots[i] != null)
							{
								// SkillID is read at every slot index, so it needs at least as
								// many entries as _skillInfoSlots.
								if(heroData.SkillID[i] > 0)
								{							
									SkillInfoTableData skillInfo =
										Table<SkillInfoTableData>.GetProperty(heroData.SkillID[i]);
									if(skillInfo != null)
									{
										_skillInfoSlots[i].SetSkillInfo(skillInfo);
									}
									else
									{
										_skillInfoSlots[i].SetEmpty();
									}
								}
								else
								{
									_skillInfoSlots[i].SetEmpty();
								}
							}
						}
					}
				}
				else
				{
					for(int i=0; i<_skillInfoSlots.Length; ++i)
					{
						if(_skillInfoSlots[i] != null)
						{
							if(heroData.SkillID[i] > 0)
							{							
								SkillInfoTableData skillInfo =
									Table<SkillInfoTableData>.GetProperty(heroData.SkillID[i]);
								if(skillInfo != null)
								{
									_skillInfoSlots[i].SetSkillInfo(skillInfo);
								}
								else
								{
									_skillInfoSlots[i].SetEmpty();
								}
							}
							else
							{
								_skillInfoSlots[i].SetEmpty();
							}
						}
					}
				}

				if(_leaderSkillSlot != null)
				{
					SkillInfoTableData skillInfo =
						Table<SkillInfoTableData>.GetProperty(heroData.LeaderSkillID);
					if(skillInfo != null)
					{
						_leaderSkillSlot.SetSkillInfo(skillInfo);
					}
					else
					{
						_leaderSkillSlot.SetEmpty();
					}
				}

				if(_txtNewSkills != null)
				{
					for(int i=0; i<_txtNewSkills.Length; ++i)
					{
						if(_txtNewSkills[i] != null)
						{
							_txtNewSkills[i].gameObject.SetActive(false);
						}
					}
				}

				if(_lblSkillTooltip != null)
				{
					_lblSkillTooltip.gameObject.SetActive(false);
				}

				CreateEvolHeroModel(heroData.DataCode, heroData.UIScale);
			}
		}
	}

	/// <summary>
	/// Loads the prefab at CharacterPath() plus DataCode. A current model with the same base name
	/// is kept as it is; any other model is destroyed and replaced. The new instance is scaled to
	/// 200, turned 180 degrees around y and put on the Character layer. It is made inactive while
	/// UICharacter is added and set up, then activated again.
	/// </summary>
	void CreateHeroModel(string DataCode)
	{
		int zoom = 200;
		string objPath = ResourceManager.CharacterPath() + DataCode;
		GameObject objCharacter =
			ResourceManager.Instance.RetrieveObject<GameObject>(objPath);
		if(objCharacter != null)
		{
			if(_objHeroModel != null)
			{
				// Instantiated objects get "(Clone)" appended to their name. Stripping it lets the
				// name be compared with DataCode.
				if(_objHeroModel.name.Replace("(Clone)", string.Empty) == DataCode)
				{
					return;	
				}
				else
				{
					Destroy(_objHeroModel);
				}
			}
			
			_objHeroModel = NGUITools.AddChild(_heroRoot, objCharacter);
			_objHeroModel.transform.localPosition = new Vector3(0f, 0f, 0f);
			_objHeroModel.transform.localScale = new Vector3(zoom, zoom, zoom);
			_objHeroModel.transform.Rotate(new Vector3(0f, 180f, 0f));
			_objHeroModel.SetActive(false);
			UICharacter uic = _objHeroModel.AddComponent<UICharacter>();
			uic._showShadow = false;
			uic._enableNavmesh = false;
			uic.collider.enabled = false;
			_objHeroModel.SetActive(true);
			uic.SetLayerName("Character");
			uic.SetParticleScale(zoom);
		}
	}
	
	/// <summary>
	/// Works like CreateHeroModel but treats uiScale as a percentage of the base 200. For example,
	/// 100 gives 200 and 150 gives 300, and the particle scale uses the same factor. The model uses
	/// the Popup layer. The reuse check compares only DataCode, so the same hero with a new uiScale
	/// keeps its old scale.
	/// </summary>
	void CreateEvolHeroModel(string DataCode, float uiScale = 100f)
	{
		int zoom = 200;
		string objPath = ResourceManager.CharacterPath() + DataCode;
		GameObject objCharacter =
			ResourceManager.Instance.RetrieveObject<GameObject>(objPath);
		if(objCharacter != null)
		{
			if(_objHeroModel != null)
			{
				if(_objHeroModel.name.Replace("(Clone)", string.Empty) == DataCode)
				{
					return;	
				}
				else
				{
					Destroy(_objHeroModel);
				}
			}
			
			_objHeroModel = NGUITools.AddChild(_heroRoot, objCharacter);
			_objHeroModel.transform.localPosition = new Vector3(0f, 0f, 0f);
			_objHeroModel.transform.localScale = new Vector3(zoom, zoom, zoom) * (uiScale * 0.01f);
			_objHeroModel.transform.Rotate(new Vector3(0f, 180f, 0f));
			_objHeroModel.SetActive(false);
			UICharacter uic = _objHeroModel.AddComponent<UICharacter>();
			uic._showShadow = false;
			uic._enableNavmesh = false;
			if(uic.collider != null) uic.collider.enabled = false;
			_objHeroModel.SetActive(true);
			uic.SetLayerName("Popup");
			uic.SetParticleScale(zoom * (uiScale * 0.01f));
		}
	}
	
	/// <summary>
	/// The camera is found by the name "UI Camera2" on the first tooltip request and then cached.
	/// </summary>
	[HeaderAttribute("SkillToolTip")]
	Camera _mainCamera;

	/// <summary>
	/// A skillNum of 0 anchors at the leader slot, and n ≥ 1 anchors at _skillInfoSlots[n - 1].
	/// Non-leader tooltips add the cooldown, CoolTime * 0.01, to txtSkillReuseTime, so 1500 shows
	/// as 15. Nothing appears if the id is ≤ 0, the camera or skill row is missing, or CommonUI is
	/// absent.
	/// </summary>
	public void ShowToolTip(int skillInfoId, int skillNum)
	{
		string txtSkillReuseTime =
			InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime");
		string reuseTime =
			InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");

		if(_mainCamera == null)
		{
			_mainCamera =
				System.Array.Find(Camera.allCameras,
				                  (Camera cam) => {
										return cam.name == "UI Camera2";
									});
		}

		if(skillInfoId > 0 && _mainCamera != null)
		{
			SkillInfoTableData skillInfo =
				Table<SkillInfoTableData>.GetProperty(skillInfoId);
			
			if(skillInfo != null && CommonUI.Instance != null)
			{
				if(skillNum.Equals(0))
				{
					CommonUI.Instance.ToolTip(skillInfo.Name,
					                          skillInfo.SkillDescription,
					                          _mainCamera.name,
					                          _mainCamera.WorldToScreenPoint(_leaderSkillSlot.transform.position));
				}
				else
				{
					CommonUI.Instance.ToolTip(skillInfo.Name,
					                          skillInfo.SkillDescription + "\n\n" +
					                          reuseTime + "  " +
					                          string.Format(txtSkillReuseTime,
					              (skillInfo.CoolTime * 0.01)),
					              _mainCamera.name,
					              _mainCamera.WorldToScreenPoint(_skillInfoSlots[skillNum - 1].transform.position));
				}
			}
		}
	}
	#endregion
}
