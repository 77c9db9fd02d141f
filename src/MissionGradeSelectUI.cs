/*
 * Lets the player pick a castle mission grade from a fixed row of entries. The unlocked index
 * comes from the town's grade_table_id through PlunderMissionGradeTable.gradeIdToIdx. Entries
 * above that index show a lock and ignore clicks. A click on an unlocked entry highlights it and
 * stores the matching table row's ID in SelectMissionGrade. OK sends that ID to the server, and
 * the reply handler registered in Awake shows a message and hides the panel; on success it also
 * refreshes the castle mission info and UI.
 */
using UnityEngine;

public class MissionGradeSelectUI : MonoBehaviour
{
	// content 
	[SerializeField]
	private int _selectMissionGrade = 0;
	/// <summary>
	/// Holds the grade ID that OK sends. Until an entry is clicked, it keeps the serialized value.
	/// </summary>
	public int SelectMissionGrade
	{
		set{ _selectMissionGrade = value; }
		get{ return _selectMissionGrade; }
	}

	[System.Serializable]
	public class MissionGrade
	{
		public UISprite sp_grade_icon = null;
		public UISprite sp_select_icon = null;
		public UISprite sp_select_bg = null;
		public UISprite sp_lock = null;
		public UILabel label_grade_name= null;		
	}
	public MissionGrade[] missionGrades = null;
	
	// instance
	public static MissionGradeSelectUI Instance;
	
	// str table stati 
	public UILabel static_label_title = null;
	public UILabel static_label_exit = null;
	public UILabel static_label_ok = null;
	
	public UILabel static_label_explain01 = null;
	public UILabel static_lable_explain02 = null;
	
	private bool _isFirstShow = true;


	private void Awake()
	{
		// The instance is overwritten with no duplicate check. The reply handler is registered
		// here, so it is in place even though the panel starts hidden.
		Instance = this;
		gameObject.SetActive(false);
		
		PacketManager.Instance.AddPacket (PacketType.Castle_Mission_Grade_Select, new EventHandler (Recv_S2C_Gradse_Select));	
	}
	private void Start() 
	{ 
		
	}
	// str visible 
	public void Localization()
	{
		if( static_label_title != null )	static_label_title.text = InGameMessageTable.GetPropertyFromLanguage( "static_label_Mission_select_title" );
		if( static_label_explain01 != null )	static_label_explain01.text = InGameMessageTable.GetPropertyFromLanguage( "static_label_Mission_select_explain01" );
		if( static_lable_explain02 != null )	static_lable_explain02.text = InGameMessageTable.GetPropertyFromLanguage( "static_label_Mission_select_explain02" );
		if( static_label_exit != null )	static_label_exit.text = InGameMessageTable.GetPropertyFromLanguage( "static_label_Mission_select_exit" );
		if( static_label_ok != null )	static_label_ok.text = InGameMessageTable.GetPropertyFromLanguage( "static_label_Mission_select_ok" );

		for( int i = 0; i < missionGrades.Length; i ++)
		{
			// Label keys are built from the index: i=0 gives "PvpTeamRankGrade01" and i=8 gives
			// "PvpTeamRankGrade09". The last entry is then overwritten with "PvpTeamRankGrade10",
			// since this pattern would produce "010" for it.
			if(missionGrades[i].label_grade_name != null) missionGrades[i].label_grade_name.text = InGameMessageTable.GetPropertyFromLanguage(string.Format("PvpTeamRankGrade0{0}", i+1)); 
			if(i == missionGrades.Length - 1) missionGrades[i].label_grade_name.text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade10"); 
			
		}
	}
	
	public void Show()
	{
		
		if( _isFirstShow )
		{
			this.Localization();
			_isFirstShow = false;
		}
		gameObject.SetActive( true );
		PrcUI();
	}	
	/// <summary>
	/// Hiding restores the top bar and, if present, the target building marker.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive( false );
		// back 
		TopInfoUI.Instance.Show();
		
		if(CastleMissionUI.Instance != null)
		{
			if(CastleMissionUI.Instance.target_building_position != null)
			{
				CastleMissionUI.Instance.target_building_position.gameObject.SetActive(true);	// target building show
			}
		}
	}

	/// <summary>
	/// Clears every highlight and lock, then re-locks entries above the unlocked index. Each grade
	/// click calls this first, so only one entry is highlighted at a time.
	/// </summary>
	public void PrcUI()
	{
		
		for( int i = 0; i < missionGrades.Length; i ++)
		{
			missionGrades[i].sp_lock.gameObject.SetActive(false);
			missionGrades[i].sp_select_icon.gameObject.SetActive(false);
			missionGrades[i].sp_select_bg.gameObject.SetActive(false);

			// For example, with unlocked index 3, entries 4 to 9 show the lock.
			if(i > PlunderMissionGradeTable.gradeIdToIdx(TownInfo.Instance.TownBattleInfoData.grade_table_id))
			{
				missionGrades[i].sp_lock.gameObject.SetActive(true);
			}
		}
	}


	public void OnClickExit()
	{
		Hide();
	}
	public void OnClickOk()
	{
		Send_C2S_Grade_Select();
	}

	public void PrcClickGradeIdx(int idx)
	{
		if(PlunderMissionGradeTable.gradeIdToIdx(TownInfo.Instance.TownBattleInfoData.grade_table_id) >= idx)
		{
			missionGrades[idx].sp_select_bg.gameObject.SetActive(true);
			missionGrades[idx].sp_select_icon.gameObject.SetActive(true);
			// The entry index is used directly as a row index into the table's list, so the
			// on-screen order must match the table order.
			SelectMissionGrade = Table<PlunderMissionGradeTableData>.DataList[idx].ID;
		}
	}

	public void OnClickGrade1()
	{
		PrcUI();
		PrcClickGradeIdx(0);
	}
	public void OnClickGrade2()
	{
		PrcUI();
		PrcClickGradeIdx(1);
	}
	public void OnClickGrade3()
	{
		PrcUI();
		PrcClickGradeIdx(2);
	}
	public void OnClickGrade4()
	{
		PrcUI();
		PrcClickGradeIdx(3);
	}
	public void OnClickGrade5()
	{
		PrcUI();
		PrcClickGradeIdx(4);
	}
	public void OnClickGrade6()
	{
		PrcUI();
		PrcClickGradeIdx(5);
	}
	public void OnClickGrade7()
	{
		PrcUI();
		PrcClickGradeIdx(6);
	}
	public void OnClickGrade8()
	{
		PrcUI();
		PrcClickGradeIdx(7);
	}
	public void OnClickGrade9()
	{
		PrcUI();
		PrcClickGradeIdx(8);
	}
	public void OnClickGrade10()
	{
		PrcUI();
		PrcClickGradeIdx(9);
	}

	public void Send_C2S_Grade_Select()
	{
		CPacket msg = new CPacket();
		C2S_Castle_Mission_Grade_Select packet = new C2S_Castle_Mission_Grade_Select() ;
		
		// Sends whatever SelectMissionGrade holds, including the serialized default if nothing was
		// clicked.
		packet.grade_id = SelectMissionGrade;
		msg.AddBsonPacket( packet, PacketType.Castle_Mission_Grade_Select );	
		
		ClientSocket.Instance.SendPacketWaitRequest( msg );	
	}	
	
	public void   Recv_S2C_Gradse_Select(CPacket packet)
	{
		if( packet == null ) return;
		
		S2C_Castle_Mission_Grade_Select recv = packet.GetBsonPacket<S2C_Castle_Mission_Grade_Select>();
		if( recv == null )	return;

		// Result 0 means success and 1 means failure. Any other value shows nothing and leaves the
		// panel open.
		if(recv.result ==0)
		{
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "Msg_Mission_Grade_Select_OK" ) );
			Hide();
			// After a success, castle mission info is requested again and the mission UI is
			// redrawn.
			CastleLobbyUI.Instance.Send_C2S_Castle_Mission_Info();
			CastleMissionUI.Instance.UpdateUI();
		}
		else if(recv.result ==1)
		{
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "Msg_Mission_Grade_Select_Fail" ) );
			Hide();
		}
	}
}
