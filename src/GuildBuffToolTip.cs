using UnityEngine;

/// <summary>
/// Lists the guild skills that help in the running battle, one line each with the skill's buff
/// icon and text: hero attack, defence and HP in any battle, and in a town battle the building
/// skills too.
/// </summary>
public class GuildBuffToolTip : MonoBehaviour
{
	public enum BattleType
	{
		kAdv,
		kTown
	}

	public UISprite[] _sprite_Icon;
	public UILabel[] _label_Name;

	public void SetPotionBuff(BattleType type)
	{
		gameObject.SetActive(true);

		int count = 0;
		GuildBuff[] buffs = UserInfo.Instance.Guild_Skill != null ? UserInfo.Instance.Guild_Skill.guildBuff : null;
		if (buffs != null && !string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
		{
			for (int i = 0; i < buffs.Length && count < _label_Name.Length; i++)
			{
				GuildSkillData data = buffs[i].Data;
				if (data == null || buffs[i].persent <= 0 || !IsBattleBuff(data.OptionType, type))
					continue;

				_sprite_Icon[count].spriteName = data.Buff_Icon;
				_label_Name[count].text = string.Format("{0} +{1}%", data.Name, buffs[i].persent / 100f);
				_sprite_Icon[count].gameObject.SetActive(true);
				_label_Name[count].gameObject.SetActive(true);
				count++;
			}
		}

		for (int i = count; i < _label_Name.Length; i++)
		{
			_sprite_Icon[i].gameObject.SetActive(false);
			_label_Name[i].gameObject.SetActive(false);
		}
	}

	static bool IsBattleBuff(OptionTypeEnum option, BattleType type)
	{
		switch (option)
		{
		case OptionTypeEnum.kGUILD_ATTACK_PLUS:
		case OptionTypeEnum.kGUILD_ATTACK_RATE:
		case OptionTypeEnum.kGUILD_DEFENCE_PLUS:
		case OptionTypeEnum.kGUILD_DEFENCE_RATE:
		case OptionTypeEnum.kGUILD_MAX_HP_PLUS:
		case OptionTypeEnum.kGUILD_MAX_HP_RATE:
			return true;
		case OptionTypeEnum.kGUILD_BUILD_DEFENCE_RATE:
		case OptionTypeEnum.kGUILD_BUILD_MAXHP_RATE:
			return type == BattleType.kTown;
		default:
			return false;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
