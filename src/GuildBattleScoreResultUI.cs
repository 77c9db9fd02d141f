/*
 * Shows a guild's end-of-battle record and rewards. Start localizes the static titles when the
 * panel is first activated, and Show only activates it. SetResultData writes the
 * S2C_Guild_Battle_Town_Reward fields into the labels. Show and SetResultData are independent, so
 * callers supply the data themselves.
 */
using UnityEngine;

public class GuildBattleScoreResultUI : MonoBehaviour 
{
	
	public static GuildBattleScoreResultUI Instance;

	public GameObject _uiObj;
	public UILabel static_label_title;
	public UILabel static_label_record;
	public UILabel static_label_reward;

	public UILabel label_guild_name;
	public UILabel label_win_count;
	public UILabel label_lose_count;
	public UILabel label_draw_count;
	public UILabel label_win_persent;
	public UILabel label_guild_coin;
	public UILabel label_guild_point;
	public UILabel label_guild_battle_result;

	public UISprite sp_battle_result;

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			// The first instance becomes Instance and starts hidden, so Start runs on the first
			// Show.
			gameObject.SetActive(false);
		}
		
	}

	// Use this for initialization
	void Start () 
	{
		// Activates the inner _uiObj, which Show itself never touches.
		_uiObj.SetActive(true);
		if(static_label_title != null)
		{
			static_label_title.text = InGameMessageTable.GetPropertyFromLanguage("GuildBattleResultTitle");
		}
		if (static_label_record != null)
		{
			static_label_record.text = InGameMessageTable.GetPropertyFromLanguage("GuildBattleResultRecord");
		}
		if (static_label_reward != null)
		{
			static_label_reward.text = InGameMessageTable.GetPropertyFromLanguage("GuildBattleResultReward");
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);

	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetResultData(S2C_Guild_Battle_Town_Reward data)
	{
		// A null packet leaves every label as it was.
		if(data == null)
		{
			return;
		}

		if(label_guild_name != null)
		{
			label_guild_name.text = data.guild_name;
		}


		// battle_result is cast to GuildBattleResultState. Win, lose and draw each set their own
		// color and text, and any other value leaves the label unchanged.
		switch((GuildBattleResultState)data.battle_result)
		{
			case GuildBattleResultState.kWin:
				if(label_guild_battle_result != null)
				{
					label_guild_battle_result.color = new Color32(212, 255, 0, 255);
					label_guild_battle_result.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Result_Win");
				}
				break;

			case GuildBattleResultState.kLose:
				if(label_guild_battle_result != null)
				{
					label_guild_battle_result.color = new Color32(255, 128, 0, 255);
					label_guild_battle_result.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Result_Lose");
				}
				break;

			case GuildBattleResultState.kDraw:
				if(label_guild_battle_result != null)
				{
					label_guild_battle_result.color = new Color32(0, 97, 255, 255);
					label_guild_battle_result.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Result_Draw");
				}
				break;

			default:
				break;
		}

		if(label_win_count != null)
		{
			// Each count goes into argument 0 of its own localized template.
			label_win_count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("GuildBattleResultWinCount"), data.win_count);
		}

		if(label_lose_count != null)
		{
			label_lose_count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("GuildBattleResultLoseCount"), data.lose_count);
		}

		if(label_draw_count != null)
		{
			label_draw_count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("GuildBattleResultDrawCount"), data.draw_count);
		}

		if(label_win_persent != null)
		{
			// win_percent is written as sent, e.g. 60 gives "(60%)".
			label_win_persent.text = string.Format("({0}%)", data.win_percent);
		}

		if(label_guild_coin != null)
		{
			// Coin and point rewards are shown as plain numbers.
			label_guild_coin.text = data.guild_coin.ToString();
		}

		if(label_guild_point != null)
		{
			label_guild_point.text = data.guild_point.ToString();
		}
	}
}
