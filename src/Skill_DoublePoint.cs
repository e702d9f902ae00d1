/*
 * When power is loaded into this unit, creates twice that amount in the source colors, so a load
 * of 3 creates 6; there is no SkillTextFlow call.
 */
using Tool;

public class Skill_DoublePoint : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (shipUnitController != powerData.shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power * 2, powerData.GetFromPowerColors());
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (shipUnitController != powerData.shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power * 2, powerData.GetFromPowerColors());
    }
}
