/// <summary>
/// Passive counterpart of Skill that adds no members of its own.
/// </summary>
public class PassiveSkill : Skill {

}
