/// <summary>
/// Holds only an array of PictureBookHeroData records, with no behavior.
/// </summary>
public class S2C_Book_Hero_Info
{
    public PictureBookHeroData[] hero_data;
}
