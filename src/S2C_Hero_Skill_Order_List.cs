/// <summary>
/// Every hero's saved skill order, one entry per hero table id.
/// </summary>
public class S2C_Hero_Skill_Order_List
{
    public SkillOrderList[] hero_skill_order_list;

    public bool ExistSkillOrderList(int heroTableId)
    {
        return GetSkillOrderList(heroTableId) != null;
    }

    public SkillOrderList GetSkillOrderList(int heroTableId)
    {
        if (hero_skill_order_list == null)
            return null;
        return System.Array.Find(hero_skill_order_list, list => list != null && list.hero_table_id == heroTableId);
    }
}
