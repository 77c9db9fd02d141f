/// <summary>
/// The heroes a member keeps sent out; callers fill a fresh DispatchData[] in place, so it is a
/// struct.
/// </summary>
public class C2S_Guild_Support_Dispatch
{
    public struct DispatchData
    {
        public string target_userid;
        public int dispatch_hero_uid;
    }

    public string member_uid;
    public DispatchData[] dispatch_datas;
}
