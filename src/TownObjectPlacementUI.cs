/*
 * Runs the screen for rearranging town buildings among placement slots. Show records each
 * building's uid and place index in _svaePlacement, fills the name and stored-point labels for
 * each type from kTree up to kCastle, and applies the current toggle selection. The toggles pick a
 * building, and the position buttons ask CastleLobbyUI to move it there. Save hands the layout to
 * CastleLobbyUI to send, while cancel or Escape requests town info again and returns to the lobby.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownObjectPlacementUI : MonoBehaviour 
{
	public static TownObjectPlacementUI Instance;
	
	public GameObject _uiObj;
	
	public UIToggle[] _toggle;
	
	public GameObject _placementArrowObj;

	public UISprite[] _arrows;

	private int _selectedIdx;
	private bool _isFirstShow = true;

	public UILabel _txtExplain;
	public UILabel _txtBtnCancle;
	public UILabel _txtBtnOk;
	public UILabel[] _txtMaterials;
	public UILabel[] _txtMaterialsOn;
	public UILabel[] _materiels;

	/// <summary>
	/// Keyed by building uid; Add throws if two town objects share a uid.
	/// </summary>
	Dictionary<int, int> _svaePlacement = new Dictionary<int, int>();
	
	void Awake()
	{
		Instance = this;
		
		gameObject.SetActive(false);
	}
	
	void Start()
	{
		_uiObj.SetActive(true);
	}

	void Localization()
	{
		string localizeMessage = "";
		
		localizeMessage = InGameMessageTable.GetPropertyFromLanguage("TxtTownObjPlacementExplain");
		if(_txtExplain != null && !string.IsNullOrEmpty(localizeMessage))
			_txtExplain.text = localizeMessage;
		
		localizeMessage = InGameMessageTable.GetPropertyFromLanguage("Cancel");
		if(_txtBtnCancle != null && !string.IsNullOrEmpty(localizeMessage))
			_txtBtnCancle.text = localizeMessage;
		
		localizeMessage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_MaxGrade");
		if(_txtBtnOk != null && !string.IsNullOrEmpty(localizeMessage))
			_txtBtnOk.text = localizeMessage;
	}
	
	/// <summary>
	/// With no toggle on, GetToggleIdx returns -1 and the arrow object and placement effect are
	/// left as they were.
	/// </summary>
	public void OnToggleClick()
	{
		_selectedIdx = GetToggleIdx();
		
		if(_selectedIdx!=-1)
		{
			_placementArrowObj.SetActive(true);
			CastleLobbyUI.Instance.UpdatePlacementEffect(_selectedIdx);
		}
	}

	/// <summary>
	/// Enables every arrow, then disables the one at idx, which must be a valid index.
	/// </summary>
	public void SetArrowColor(int idx)
	{
		for(int i=0; i<_arrows.Length; ++i)
		{
			_arrows[i].enabled = true;
		}

		_arrows[idx].enabled = false;
	}
	
	void OnEnable()
	{
		
	}
	
	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		gameObject.SetActive(true);
		
		
		_svaePlacement.Clear();
		for(int i=0; i< TownInfo.Instance.TownInfoData.town_objects.Length; ++i)
		{
			_svaePlacement.Add(TownInfo.Instance.TownInfoData.town_objects[i].uid, TownInfo.Instance.TownInfoData.town_objects[i].town_place_index );	
		}
		
		TownObjectInfo onwer;
		
		// Each type fills the three label arrays at its enum value minus 1.
		for(TownObjectTypeEnum i=TownObjectTypeEnum.kTree; i<TownObjectTypeEnum.kCastle; ++i)
		{
			onwer = TownInfo.Instance.GetTownObjectFromType(i);
			
			_txtMaterials[(int)i-1].text = onwer.tableData.Name;	
			_txtMaterialsOn[(int)i-1].text = onwer.tableData.Name;	
			_materiels[(int)i-1].text = onwer.save_point.ToString("#,##0");
		}
		
		OnToggleClick();
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
		
		CastleLobbyUI.Instance.Show();
		
		CastleLobbyUI.Instance.DestroyTownObject();
		
		TownInfo.Instance.Send_C2S_Town_Object_Update();

		TopInfoUI.Instance.Show();
	}
	
	public void OnCancelButtonClick()
	{
		TownInfo.Instance.Send_C2S_TownInfo();
		
		Hide();
		
	}
	
	int GetToggleIdx()
	{
		for (int i=0; i<_toggle.Length; ++i)
		{
			if (_toggle[i].value)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// The selected toggle index is passed plus 1 as the building argument, and idx is the target
	/// position 0 to 4 from the handlers below.
	/// </summary>
	public void ChangePosition(int idx)
	{
		CastleLobbyUI.Instance.ChangeTownObjectPlacement(_selectedIdx+1, idx);

		CastleLobbyUI.Instance.UpdatePlacementEffect(_selectedIdx);
	}
	
	public void OnClickPosition0()
	{
		ChangePosition(0);
	}
	public void  OnClickPosition1()
	{
		ChangePosition(1);
	}

	public void  OnClickPosition2()
	{
		ChangePosition(2);
	}
	
	public void  OnClickPosition3()
	{
		ChangePosition(3);
	}

	public void  OnClickPosition4()
	{
		ChangePosition(4);
	}
	
	public void OnSaveButtonClick()
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
		
		CastleLobbyUI.Instance.SendSaveTownPlacement();
		
		TopInfoUI.Instance.Show();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Escape cancels only while no tutorial is showing.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(TutorialUI.Instance == null || TutorialUI.Instance.gameObject.activeSelf == false)
			{
				OnCancelButtonClick();
			}
		}
	}
}
