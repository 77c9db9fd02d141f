/*
 * Lists guild members for the guild battle from a fixed pool of LISTSLOTCOUNT slots built once in
 * Awake. Show activates the panel and refills the slots from
 * GuildBattleUI.Instance.GuildBattleTownMemberList. The player's own entry, found by nickname, is
 * also shown in the separate listMyData slot.
 */
using UnityEngine;
using System.Collections.Generic;


public class GuildBattleMemberListUI : MonoBehaviour 
{
	private const int LISTSLOTCOUNT = 20;

	public static GuildBattleMemberListUI Instance;

	public GameObject listRoot;
	public GameObject listSlot;	
	public GuildBattleMemberSlot listMyData;
	public UIDraggableCamera memberListDragCamera;
	public Transform viewportLeftTop;

	private UITable memberListTable;
	private List<GuildBattleMemberSlot> memberSlotList = new List<GuildBattleMemberSlot>();
	

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			gameObject.SetActive(false);
		}

		// Runs for every instance, not just the one registered as Instance, so each copy builds
		// its own pool.
		CreateListSlot();
	}

	void Start () 
	{
		
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		
		SetListSlotData();
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void CreateListSlot()
	{
		if(listRoot != null)
		{
			for(int i = 0; i < LISTSLOTCOUNT; ++i)
			{
				// Each clone of listSlot is hooked to the member list's drag camera. Clones
				// without a GuildBattleMemberSlot stay under listRoot but are not kept in
				// memberSlotList.
				GameObject newSlot = NGUITools.AddChild(listRoot, listSlot);
				if(newSlot)
				{
					GuildBattleMemberSlot memberSlot = newSlot.GetComponent<GuildBattleMemberSlot>();
					if(memberSlot)
					{
						memberSlot.SetDraggableCamera(memberListDragCamera);
						memberSlotList.Add(memberSlot);
					}
				}
			}
			
			// listRoot must carry a UITable, which lays out the new children.
			memberListTable = listRoot.GetComponent<UITable>();
			memberListTable.Reposition();
		}
	}
	
	public void SetListSlotData()
	{
		if(listMyData != null)
		{
			listMyData.gameObject.SetActive(false);
		}

		if(memberSlotList.Count > 0)
		{
			// Every slot is hidden first so entries from a previous, longer list do not stay
			// visible.
			for(int i = 0; i < memberSlotList.Count; ++i)
			{
				memberSlotList[i].gameObject.SetActive(false);
			}
			
			if(GuildBattleUI.Instance.GuildBattleTownMemberList.guild_member_list_slot.Length > 0)
			{
				for(int i = 0; i < GuildBattleUI.Instance.GuildBattleTownMemberList.guild_member_list_slot.Length; ++i)
				{
					if(GuildBattleUI.Instance.GuildBattleTownMemberList.guild_member_list_slot[i].nickname == UserInfo.Instance.UserInfoData.nickname && listMyData != null)
					{
						//최상위에 보이게하기 위한 포지션 조절
						if(viewportLeftTop != null)
						{
							viewportLeftTop.localPosition = new Vector3(-588.0f, 157.0f, 0.0f);
						}

						listMyData.gameObject.SetActive(true);
						listMyData.SetData(GuildBattleUI.Instance.GuildBattleTownMemberList.guild_member_list_slot[i]);
						
						break;
					}
				}

				// Entry i fills slot i, the player's own entry included; the pool holds
				// LISTSLOTCOUNT slots.
				for(int i = 0; i < GuildBattleUI.Instance.GuildBattleTownMemberList.guild_member_list_slot.Length; ++i)
				{
					memberSlotList[i].gameObject.SetActive(true);
					memberSlotList[i].SetData(GuildBattleUI.Instance.GuildBattleTownMemberList.guild_member_list_slot[i]);
				}
			}
		}
	}

}
