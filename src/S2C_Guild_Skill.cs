/// <summary>
/// The guild skills in force for the user's guild.
/// </summary>
public class S2C_Guild_Skill
{
    public int result;
    public GuildBuff[] guildBuff;
}
