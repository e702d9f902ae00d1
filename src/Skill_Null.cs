/// <summary>
/// Skill with no behaviour of its own beyond what ShipUnitSkill provides.
/// </summary>
public class Skill_Null : ShipUnitSkill
{
}
