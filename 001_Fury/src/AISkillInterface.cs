/// <summary>
/// An ability the AI can cast by itself, at a target agent or without one.
/// </summary>
public interface AISkillInterface
{
    void aiExecute(KYAgent caster, KYAgent target);
    void aiExecute(KYAgent caster);
}
