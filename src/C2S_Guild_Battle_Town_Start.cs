public class C2S_Guild_Battle_Town_Start
{
    public string user_id;
}
