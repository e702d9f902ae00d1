/// <summary>
/// Adds no members of its own to TreasureSkill.
/// </summary>
public class TS_WhiteRoot : TreasureSkill
{
}
