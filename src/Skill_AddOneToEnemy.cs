/// <summary>
/// When this unit is lost, adds one to the power core's weight and shows the special skill text.
/// </summary>
public class Skill_AddOneToEnemy : ShipUnitSkill, ILose
{
    public void OnLose(DamageMaker damageMaker)
    {
        Singleton<PowerManager>.Instance()
            .powerCore.AddWeight(1);
        SkillTextFlowSpecial();
    }
}
