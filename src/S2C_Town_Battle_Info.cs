/// <summary>
/// The player's standing in town battles: the grade row (PvPGradeTable and the plunder tables).
/// </summary>
public class S2C_Town_Battle_Info
{
    public int result;
    public int grade_table_id;
}
