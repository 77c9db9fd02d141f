/*
 * Holds the label that SetSkillName writes a skill name into.
 */
using UnityEngine;

public class SkillTextUI : MonoBehaviour 
{
    /// <summary>
    /// 스킬 이름
    /// </summary>
    public UILabel _label_SkillName;
    
    public void SetSkillName(string str)
    {
        _label_SkillName.text = str;
    }
}
