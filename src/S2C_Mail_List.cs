/// <summary>
/// The player's mailbox. A mail holds count of table_id from the table named by table_type
/// (MailUI.TableType); send_time is when it came and expire_time the seconds it still stays.
/// </summary>
public class S2C_Mail_List
{
    public class Mail
    {
        public int uid;
        public int table_type;
        public int table_id;
        public int count;
        public string sender;
        public long send_time;
        public int expire_time;
    }

    public int result;
    public Mail[] mail_list;
}
