// The skill icon index: Skill_1 boosts with nitro, Skill_5 drops gold.
public enum SkillType
{
    Nitro = 0,
    Gold = 4
}
