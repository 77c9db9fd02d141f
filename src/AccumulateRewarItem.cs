using UnityEngine;

/// <summary>
/// Reward item for a number of accumulated adventure stars, shown with its icon, name and a
/// received mark.
/// </summary>
public class AccumulateRewarItem : MonoBehaviour 
{
	// 보상 아이템 아이콘
	public UISprite _itemIcon;

	// 보상 아이템 이름
	public UILabel _itemName;

	// 보상 아이템 별 갯수
	public UILabel _starCount;

    public GameObject _staticReceiveObj;
    public UILabel _staticlabel_Receive;

	public void Start()
	{
		//"이미 받음" 라벨
        _staticlabel_Receive.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxTitle");
	}

	public void SetRewarItem( AdvClearPointRewardTableData data, bool isReceive )
	{
		if( data != null )
		{
			// 보상타입에 따른 아이템ID를 이용하여 아이콘 이미지를 가져온다
			string strIcon = string.Empty;

			// 보상 타입에 따른 아이템 이름 가져온다
			string strName = string.Empty;

			// The hero reward type uses the hero atlas and all other types use the item atlas; a
			// missing table row leaves the icon and name empty.
			switch ((QuestLobbyUI.StarRewardType)data.RewardType)
			{
				// 보상타입이 영웅일 경우
				case QuestLobbyUI.StarRewardType.HERO:
				{
						_itemIcon.atlas = LinkObjects.Instance.HeroAtlas;
						HeroTableData hero_data = Table<HeroTableData>.GetProperty(data.RewardID);
						if( hero_data != null )
						{
							strIcon = hero_data.IconID;
							strName = hero_data.Name;
						}
					}
					break;

				// 보상타입이 장비아이템일 경우
				case QuestLobbyUI.StarRewardType.EQUIP_ITEM:
				{
						_itemIcon.atlas = LinkObjects.Instance.ItemAtlas;
						EquipItemTableData equip_data = Table<EquipItemTableData>.GetProperty(data.RewardID);
						if( equip_data != null )
						{
							strIcon = equip_data.Icon_Name;
							strName = equip_data.Name;
						}
					}
					break;

				// 보상타입이 일반아이템일 경우
				case QuestLobbyUI.StarRewardType.ITEM:
				{
						_itemIcon.atlas = LinkObjects.Instance.ItemAtlas;
						ItemTableData item_data = Table<ItemTableData>.GetProperty(data.RewardID);
						if( item_data != null )
						{
							strIcon = item_data.IconID;
							strName = item_data.Name;
						}
					}
					break;

				default:
					_itemIcon.atlas = LinkObjects.Instance.ItemAtlas;
					break;

			}

			_itemIcon.spriteName = strIcon;
			_itemName.text = strName;

			// 누적 별 갯수 셋팅
			_starCount.text = data.ConditionAccrueClearPoint.ToString();
            // The received mark is set on every call, so reused items do not keep an old state.
            _staticReceiveObj.SetActive(isReceive);
		}

	}
}
