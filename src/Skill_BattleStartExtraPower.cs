/// <summary>
/// At battle start, creates args[0] powers of the colour given by args[1].
/// </summary>
public class Skill_BattleStartExtraPower : ShipUnitSkill,IBattleStart
{
    public void OnBattleStart()
    {
        for (int i = 0; i < args[0]; i++)
        {
            CreatePower((PowerColor)args[1]);
        }
        SkillTextFlow();
    }
}
