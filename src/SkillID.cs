/// <summary>
/// Identifiers of the five skills, Skill_1 through Skill_5.
/// </summary>
public enum SkillID
{
    Skill_1,
    Skill_2,
    Skill_3,
    Skill_4,
    Skill_5
}
