/// <summary>
/// The account's level, its experience within the level and the level's bounds, and the hero and
/// equipment inventory sizes with how many extensions were bought.
/// </summary>
public class AccountInfo
{
    public int level;
    public int exp;
    public int prevLevelExp;
    public int nextLevelExp;
    public int heroInvenCount;
    public int HeroInvenBuyCount;
    public int EquipInvenCount;
    public int EquipInvenBuyCount;

    int _invenCountBefore;

    /// <summary>How many equipment items the account holds now.</summary>
    public int nowEquipInvenCount
    {
        get { return EquipInven.Instance != null ? EquipInven.Instance.InfoLists.Count : 0; }
    }

    /// <summary>Remembers the equipment count before a battle hands out items.</summary>
    public void UpdateInvenCountBefore()
    {
        _invenCountBefore = nowEquipInvenCount;
    }
}
