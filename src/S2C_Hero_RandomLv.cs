public class S2C_Hero_RandomLv
{
    /// <summary>The hero's values before the roll, filled in by the client for the result screen.</summary>
    public class BeforeHeroData
    {
        public int grade;
        public int level;
        public int exp;
        public int Attack;
        public int Defense;
        public int HP;
    }

    public int result;
    public int uid;
    public int level;
    public int exp;
    public BeforeHeroData BeforeData;
}
