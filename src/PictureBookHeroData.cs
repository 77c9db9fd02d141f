/// <summary>
/// One collected hero of the picture book (S2C_Book_Hero_Info): its table id and when it was first
/// got, in server seconds.
/// </summary>
public class PictureBookHeroData
{
	public int id;
	public long createTime;
}
