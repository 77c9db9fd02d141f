/*
 * Shows one deployed castle in the guild battle view and, when an enemy castle is tapped, starts
 * choosing heroes for an attack on it. SetDate stores the slot and fills the label and stars.
 * OnClickCastle reads that stored slot, so SetDate must run first.
 */
using UnityEngine;

public class GuildBattleCastleUI : MonoBehaviour 
{
	public UILabel label_nickname;
	public UISprite[] sp_stars;
	public Guild_Deploy_List_Slot _data;


	public void SetDate(Guild_Deploy_List_Slot data)
	{
		_data = data;
        
		if(label_nickname != null)
		{
			// Enemy names are red and own names white; any other deploy state keeps the label's
			// current color.
			if(GuildBattleUI.Instance._deployState == GuildBattleUIDeployState.kEnemyGuild)
			{
				label_nickname.color = new Color32(255, 90, 90, 255);
			}
			else if (GuildBattleUI.Instance._deployState == GuildBattleUIDeployState.kMyGuild)
			{
				label_nickname.color = new Color32(255, 255, 255, 255);
			}

            // For index 3 and a town object grade of 5 the text reads "3.<nickname> (LV 5)"; the
            // grade comes from the TownObjectTableData row keyed by hero_night_level.
            label_nickname.text = string.Format("{0}.{1} (LV {2})", data.index.ToString(), data.nickname, Table<TownObjectTableData>.GetProperty(data.hero_night_level).Grade); 
		}

		for(int i = 0; i < sp_stars.Length; ++i)
		{
			if(sp_stars[i] != null)
			{
				// The first star_count sprites are shown: star_count 2 with three sprites lights
				// the first two.
				if(i < data.star_count)
				{
					sp_stars[i].gameObject.SetActive(true);
				}
				else
				{
					sp_stars[i].gameObject.SetActive(false);
				}
			}
		}
	}



	public void OnClickCastle()
    {
        if (GuildBattleUI.Instance == null)
            return;

        if (GuildBattleUI.Instance._state == GuildBattleState.kViewMode)
            return;

        if (GuildBattleUI.Instance._deployState == GuildBattleUIDeployState.kMyGuild)
            return;

        // Once my_battle_count reaches the GuildAttackCount limit from the global table, a message
        // box is shown instead of the hero screen.
        if (GuildBattleUI.Instance != null && GuildBattleUI.Instance.GuildBattleTownInfo != null
            && GuildBattleUI.Instance.GuildBattleTownInfo.my_battle_count >= Table<GlobalTableData>.GetProperty("GuildAttackCount").Note)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildWarCountOver"));
            return;
        }

		if(HeroUIManager.Instance != null)
		{
			HeroUIManager.Instance.Show(HeroUIConst.ContentType.kGuildBattle);
		}

		// 밤 도시 타겟 지정
		if(TownBattleManager.Instance != null)
		{
			TownBattleManager.Instance.guildBattleEnemyUID = _data.user_uid;
			TownBattleManager.Instance.guildBattleEnemyGID = _data.guild_id;
		}
	}
}
