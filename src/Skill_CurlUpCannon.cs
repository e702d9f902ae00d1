/// <summary>
/// When this unit is lost, loads args[0] of added power into itself and shows text.
/// </summary>
public class Skill_CurlUpCannon : ShipUnitSkill, ILose
{
    public void OnLose(DamageMaker damageMaker)
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        SkillTextFlow();
    }
}
