/*
 * Shows what players wrote about a hero. Send_C2S_Book_Hero_Assess_Data asks for a hero table id.
 * The reply handler registered in Awake then activates the page and fills in the average score and
 * one line per entry. Hide closes the page and turns PictureBookUI's hero info objects back on.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// The picture book's page of what players write about a hero kind: the average score and the
/// lines with their recommendations; _isHaveHero says whether the player owns that hero.
/// </summary>
public class AssessmentUI : MonoBehaviour
{
    public static AssessmentUI Instance = null;

    public UILabel _label_Score;
    public UILabel _label_AssessList;

    public bool _isHaveHero = false;

    void Awake()
    {
        Instance = this;
        PacketManager.Instance.AddPacket(PacketType.Book_Hero_Assess_Data, Recv_S2C_Book_Hero_Assess_Data);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void Send_C2S_Book_Hero_Assess_Data(int heroTableID)
    {
        C2S_Book_Hero_Assess_Data send = new C2S_Book_Hero_Assess_Data();
        send.hero_table_id = heroTableID;
        CPacket packet = new CPacket();
        packet.AddBsonPacket(send, PacketType.Book_Hero_Assess_Data);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    void Recv_S2C_Book_Hero_Assess_Data(CPacket packet)
    {
        S2C_Book_Hero_Assess_Data recv = packet.GetBsonPacket<S2C_Book_Hero_Assess_Data>();
        // The reply itself makes the page visible, so the page opens only once data has arrived.
        gameObject.SetActive(true);

        // The score shows one decimal place; for example, 4.27 prints as 4.3.
        _label_Score.text = recv.score.ToString("0.0");

        StringBuilder lines = new StringBuilder();
        if (recv.assess_list != null)
        {
            for (int i = 0; i < recv.assess_list.Length; ++i)
                lines.AppendLine(string.Format("{0} : {1} ({2})", recv.assess_list[i].nickname, recv.assess_list[i].text, recv.assess_list[i].recommend));
        }
        _label_AssessList.text = lines.ToString();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        foreach (GameObject info in PictureBookUI.Instance._heroInfoObjects)
            info.SetActive(true);
    }
}
