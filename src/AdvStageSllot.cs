/*
 * Drives one adventure stage slot in the quest lobby. SetData fills it from an AdvStageTableData
 * row and the user's saved progress: labels, boss icon, drop-type ribbon, earned stars, the
 * new-stage marker and an adventure-gold event badge. It then calls SetStageOpen, which decides
 * the lock state and stores it in _isOpen. OnCliCkQuestButton checks _isOpen, then requests the
 * item inventory from the server. The WaitUntilRecvData coroutine polls until ItemInven reports an
 * update, then swaps the quest UI for the ready screen of the stored stage, so SetData must run
 * before any click.
 */
using UnityEngine;
using System.Collections;

//모험 레벨 슬롯 담는 클래스
public class AdvStageSllot : MonoBehaviour
{
	/// <summary>
	/// When adv_clear_index equals this value, SetStageOpen unlocks only stage 101001 and locks
	/// every other slot.
	/// </summary>
	private const int _firstUserAreaIndex = 101000;
	/// <summary>
	/// When adv_clear_index equals this value, SetStageOpen unlocks the slot without consulting the
	/// stage table.
	/// </summary>
	private const int _listStageId = 306010;

    public UILabel static_label_join;
    public UILabel lable_stage_name;                // 스테이지 이름            
	public UILabel label_stage_lock;
    public UISprite sprite_boss_icon;               // 보스 아이콘              
	public UISprite[] sprite_star_icon;             // 별 아이콘 (3개)           
    public UISprite sprite_new_icon;                // 신규 표시 아이콘            
    public UISprite sprite_clear_icon;              // 클리어 아이콘             
	public UISprite sprite_lock;

    public GameObject obj_drop_type;
    public UISprite  sprite_drop_type;
    public UILabel label_drop_type;
    public GameObject obj_event;
    public GameObject obj_event_tooltip;
    public UILabel label_event_tooltip_label;

	/// <summary>
	/// Row set by SetData; read through Stage_Data and by WaitUntilRecvData to open the ready UI
	/// for this stage.
	/// </summary>
	private AdvStageTableData _stage_data;
	private UIDragCamera _drag_camera;
	/// <summary>
	/// Written only by SetStageOpen, and only when sprite_lock is assigned; otherwise it stays
	/// false and clicks are ignored.
	/// </summary>
	private bool _isOpen;                       //클릭가능여부

    public AdvStageTableData Stage_Data
    {
        get
        {
            return _stage_data;
        }
    }




    // Use this for initialization
    void Awake()
    {
        // SetDragCamera writes through this reference, so a UIDragCamera must sit on the same
        // GameObject.
        _drag_camera = this.GetComponent<UIDragCamera>();
        if (static_label_join != null)
        {
            static_label_join.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_PvpMode_PvpTeamJoin");
        }

        if(obj_drop_type != null)
        {
           // The ribbon sprite is taken from the drop-type object itself, replacing any value set
           // in the inspector.
           sprite_drop_type = obj_drop_type.GetComponent<UISprite>();
        }
    }

    public void SetDragCamera ( UIDraggableCamera camera )
    {
        _drag_camera.draggableCamera = camera;
    }

    //연결 데이터셋팅
    public void SetData(AdvStageTableData data, int areaIdx )
    {
        // Kept for Stage_Data and for the coroutine started by a later click.
        _stage_data = data;

        if (lable_stage_name != null)
            lable_stage_name.text = data.StageName;

		if (label_stage_lock != null)
            label_stage_lock.text = data.OpenStageText;

        if (sprite_boss_icon != null)
            sprite_boss_icon.spriteName = Table<MonsterTableData>.GetProperty(data.MonsterInfo_Boss).IconID;

		if (sprite_clear_icon != null)
		{
			sprite_clear_icon.gameObject.SetActive(false);

		}
        if (obj_drop_type != null)
        {

            // DropMark 0 hides the drop badge; values 1 to 5 each pick a localized label here and
            // a ribbon sprite below; any other nonzero value shows the object but leaves the
            // previous text.
            if (data.DropMark != 0)
            {
                obj_drop_type.gameObject.SetActive(true);

                if( label_drop_type != null )
                {
                	switch( data.DropMark )
                    {
                    	case 1:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Gold");
                     		break;
                     case 2:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Exp");
                     		break;
                     case 3:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Hero");
                     		break;
                     case 4:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Equip");
                     		break;
                     case 5:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Monster");
                     		break;


                    }

                }

            }

			else
			{
				obj_drop_type.gameObject.SetActive(false);
			}


        }

        // Same DropMark mapping applied to the ribbon sprite, e.g. DropMark 3 selects
        // deco_ribbon_03.
        if (sprite_drop_type != null)
        {
            if (data.DropMark != 0)
            {
                obj_drop_type.gameObject.SetActive(true);

                switch (data.DropMark)
                {
                    case 1:
                            sprite_drop_type.spriteName = "deco_ribbon_01";
                    		break;
					case 2:
                            sprite_drop_type.spriteName = "deco_ribbon_02";
							break;

					case 3:
                            sprite_drop_type.spriteName = "deco_ribbon_03";
                     		break;
                    case 4:
                            sprite_drop_type.spriteName = "deco_ribbon_04";
                            break;
                    case 5:
                            sprite_drop_type.spriteName = "deco_ribbon_05";
                     		break;

				}
            }
			else
			{
				obj_drop_type.gameObject.SetActive(false);
			}
                
        }


        if (sprite_new_icon != null)
        {
            sprite_new_icon.gameObject.SetActive(false);
        }
            

        // Every star is hidden first so a reused slot does not keep stars from an earlier stage.
        for (int i = 0; i < sprite_star_icon.Length; i++)
        {
            if (sprite_star_icon[i] != null)
                sprite_star_icon[i].gameObject.SetActive(false);
        }

        // Stars come from the user's per-area, per-difficulty map keyed by stage ID; areaIdx is
        // 1-based, so area 1 reads adv_area_info[0]. A stage with no entry shows zero stars.
        int star_point = 0;
        if (UserInfo.Instance.UserInfoData.adv_area_info[areaIdx-1].levelGetStarCount[data.DifficultyGrade].ContainsKey(data.ID))
        {
            star_point = UserInfo.Instance.UserInfoData.adv_area_info[areaIdx-1].levelGetStarCount[data.DifficultyGrade][data.ID];
        }

        if (star_point > 0)
        {
            // Lights the first star_point icons in order, e.g. 2 stars turns on elements 0 and 1.
            for (int i = 0; i < star_point; i++)
            {
                if (sprite_star_icon[i] != null)
                    sprite_star_icon[i].gameObject.SetActive(true);
            }
        }

        // While adv_clear_index is below the table's first stage ID, only the first stage gets the
        // new marker; otherwise it goes to the stage named as NextStage in the cleared stage's
        // row.
        if (UserInfo.Instance.UserInfoData.adv_clear_index < AdvStageTable.GetStageFirstID())
        {
            if (AdvStageTable.GetStageFirstID() == data.ID)
            {
                if (sprite_new_icon != null)
                    sprite_new_icon.gameObject.SetActive(true);
            }
        }
        else
        {
            if (Table<AdvStageTableData>.GetProperty(UserInfo.Instance.UserInfoData.adv_clear_index).NextStage == data.ID)
            {
                if (sprite_new_icon != null)
                    sprite_new_icon.gameObject.SetActive(true);
            }
        }
        // The gold event badge is hidden by default and shown only when kAdventureGold is active
        // and a positive rate exists for this stage ID.
        obj_event.SetActive(false);
        if (UserInfo.Instance.IsActiveEvent(EventID.kAdventureGold) == true &&
            UserInfo.Instance._eventList.adv_gold_up_rate != null &&
            UserInfo.Instance._eventList.adv_gold_up_rate.ContainsKey(data.ID))
        {
            int percent = UserInfo.Instance._eventList.adv_gold_up_rate[data.ID];
            if( percent > 0 )
            {
                obj_event.SetActive(true);
                label_event_tooltip_label.text = string.Format("골드 획득 x {0}%", percent);
            }
        }
        
		// Lock state is computed last and depends only on the stage ID and adv_clear_index.
		SetStageOpen(data.ID);
	}

	/// <summary>
	/// Does nothing when sprite_lock is unassigned. Otherwise a stage is open when its ID is at
	/// most the NextStage of the cleared stage's row; with NextStage 105, stage 105 is open and 106
	/// stays locked.
	/// </summary>
	public void SetStageOpen( int stageId )
	{
		if (sprite_lock != null)
		{
			if( UserInfo.Instance.UserInfoData.adv_clear_index == _firstUserAreaIndex )
			{
				if ( stageId == 101001)
				{
					_isOpen = true;
					sprite_lock.gameObject.SetActive( false );
				}
				else
				{
					_isOpen = false;
					sprite_lock.gameObject.SetActive( true );
				}
			}
			else if ( UserInfo.Instance.UserInfoData.adv_clear_index == _listStageId )
			{
				_isOpen = true;
				sprite_lock.gameObject.SetActive( false );
			}
			else
			{
				if (Table<AdvStageTableData>.GetProperty(UserInfo.Instance.UserInfoData.adv_clear_index).NextStage >= stageId)
				{
					_isOpen = true;
					sprite_lock.gameObject.SetActive( false );
				}
				else
				{
					_isOpen = false;
					sprite_lock.gameObject.SetActive( true );
				}
			}
		}
	}

    /// <summary>
    /// Ignored while locked. Restarting the wait coroutine by name leaves only one waiter running
    /// after repeated clicks.
    /// </summary>
    public void OnCliCkQuestButton()
    {
		if( _isOpen == true )
		{
	        if (ItemInven.Instance != null)
	        {
	            ItemInven.Instance.Send_C2S_Item_Inven();
	
	            StopCoroutine("WaitUntilRecvData");
	            StartCoroutine("WaitUntilRecvData");
	        }
		}
    }

    /// <summary>
    /// Polls ItemInven.IsUpdate every 0.1 seconds. Then it hides the quest list, opens the ready UI
    /// for this slot's stage, switches the top bar to the adventure hero state, and hides the main
    /// and quest lobbies.
    /// </summary>
    private IEnumerator WaitUntilRecvData()
    {
        while (!ItemInven.Instance.IsUpdate)
            yield return new WaitForSeconds(0.1f);

        AdvQuestUI.Instance.HideQuestUI();
        AdvQuestUI.Instance.ShowAdvReadyUI(_stage_data.ID);

        if (TopInfoUI.Instance != null)
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdv);

        if (MainLobbyUI.Instance != null)
            MainLobbyUI.Instance.Hide();

        QuestLobbyUI.Instance.Hide();
    }

    /// <summary>
    /// Toggles the event tooltip object; an unassigned tooltip is ignored here and in
    /// HideEventTooltip.
    /// </summary>
    public void ShowEventToolTip()
    {
        if (obj_event_tooltip != null)
        {
            obj_event_tooltip.SetActive(true);
        }
    }

    public void HideEventTooltip()
    {
        if (obj_event_tooltip != null)
        {
            obj_event_tooltip.SetActive(false);
        }
    }

}
