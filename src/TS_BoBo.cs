/// <summary>
/// Adds no behavior of its own; all of it comes from TreasureSkill.
/// </summary>
public class TS_BoBo : TreasureSkill {

}
