/// <summary>
/// Talent skill that only inherits TalentSkill and declares nothing.
/// </summary>
public class TA_TalentTheft : TalentSkill
{
}
