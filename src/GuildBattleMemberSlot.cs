/*
 * Fills one member row of the guild battle member list and opens that member's hero view on
 * request. SetData keeps the row's entry, which VisitButtonClick later reads.
 */
using UnityEngine;

public class GuildBattleMemberSlot : MonoBehaviour 
{
    private UIDragCamera _dragCamera = null;

    public UISprite sp_guild_grade = null; 
	public UISprite sp_hero_icon = null; 
	public UISprite[] sp_grade_stars = null;
    public UILabel label_nickname = null; 
	public UILabel label_connect_time = null;
	public UILabel label_fight_count = null; 
    public UILabel label_get_star = null; 
    public UITable gradeTable = null;

    private Guild_Member_List_Slot _data = null;

    void Awake()
    {
        // Read in Awake so that SetDraggableCamera, called right after the row is instantiated,
        // has a component to set; the slot prefab needs a UIDragCamera.
        _dragCamera = gameObject.GetComponent<UIDragCamera>();
    }

    public void SetDraggableCamera(UIDraggableCamera dragCamera)
    {
        _dragCamera.draggableCamera = dragCamera;
    }

	public void SetData(Guild_Member_List_Slot data)
	{
        _data = data;
        
		if(label_nickname != null)
		{
			label_nickname.text 										= data.nickname; 
		}
        if (label_connect_time != null)
        {
            label_connect_time.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), GameUtil.GetTimeString(data.last_connect_time));
        }
        // The number of stars shown equals the representative hero's grade, e.g. grade 4 lights
        // the first four. gradeTable is then repositioned to lay out the changed stars.
        for (int i = 0; i < sp_grade_stars.Length; ++i)
        {
            sp_grade_stars[i].gameObject.SetActive(i < Table<HeroTableData>.GetProperty(data.rep_chr_table_id).Grade);
        }

        gradeTable.Reposition();

        if (sp_hero_icon != null)
        {
            sp_hero_icon.spriteName = Table<HeroTableData>.GetProperty(data.rep_chr_table_id).IconID;
        }

        if (label_fight_count != null)
        {
            // Shows this member's attack count against the GuildAttackCount limit from the global
            // table.
            label_fight_count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamPlayPoint"), data.my_attack_count, Table<GlobalTableData>.GetProperty("GuildAttackCount").Note);
        }
        
        if(sp_guild_grade != null)
		{
			// Grades 2 and 1 get their own crest sprites; 0 and any other value share the regular
			// one.
			switch (_data.guild_myGrade)
			{
                case 2:
                    sp_guild_grade.spriteName = "Guild_CrewGrade_04";
                    break;
                case 1:
                    sp_guild_grade.spriteName = "Guild_CrewGrade_03";
                    break;
                case 0:
                    sp_guild_grade.spriteName = "Guild_CrewGrade_01"; //일반 길드원
                    break;
                default:
                    sp_guild_grade.spriteName = "Guild_CrewGrade_01"; //일반 길드원
                    break;
			}
		}

        if (label_get_star != null)
        {
            label_get_star.text = data.my_star_count.ToString();
        }
	}

	public void VisitButtonClick()
	{
		// The hero view request goes out only with a non-empty uid and nickname.
		if(SomeoneUI.Instance != null && !string.IsNullOrEmpty(_data.user_uid) && !string.IsNullOrEmpty(_data.nickname))
		{
			SomeoneUI.Instance.Send_C2S_Someone_Hero(_data.user_uid, _data.nickname);
		}
	}



}
