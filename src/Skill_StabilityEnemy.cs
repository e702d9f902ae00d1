/// <summary>
/// Whenever a power entry is loaded onto this unit, live or preview, its power is overwritten with
/// the fixed args[0].
/// </summary>
public class Skill_StabilityEnemy : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }


        powerData.power = args[0];

    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }


        powerData.power = args[0];

    }
}
