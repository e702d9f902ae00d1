/// <summary>
/// On countdown, loads args[0] of added power into this unit and shows skill text.
/// </summary>
public class Skill_CountDownSelfPowerUp : ShipUnitSkill, ICountDown
{
    public void OnCountDown()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        SkillTextFlow();
    }
}
