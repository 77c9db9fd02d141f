/// <summary>
/// Mail sort keys RECV, EXPIRE and ITEM, numbered 0 to 2.
/// </summary>
public enum MailSortType
{
	RECV,
	EXPIRE,
	ITEM
}
