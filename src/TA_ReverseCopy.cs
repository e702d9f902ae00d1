/// <summary>
/// Talent skill with no members of its own beyond TalentSkill.
/// </summary>
public class TA_ReverseCopy : TalentSkill
{
}
