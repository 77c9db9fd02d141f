/// <summary>
/// The picked castle: its owner and the owner's guild.
/// </summary>
public class C2S_Guild_Battle_Town_Start
{
    public string user_id;
    public string guild_id;
}
