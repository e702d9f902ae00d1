/// <summary>
/// When power is loaded into this unit, creates the same amount in the source colors shifted by
/// GetNewColorDown, plus 1 power that is blue, or purple only at level 2. A level-2 unit loaded
/// with 4 creates 4 shifted power plus 1 purple.
/// </summary>
public class Skill_EnergyExtract : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power, powerData.GetFromPowerColors().GetNewColorDown());
        PowerColor color = PowerColor.Blue;
        if (shipUnitController.unitData.lv == 2)
        {
            color = PowerColor.Purple;
        }
        CreatePower(1, color);
        SkillTextFlow();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power, powerData.GetFromPowerColors().GetNewColorDown());
        PowerColor color = PowerColor.Blue;
        if (shipUnitController.unitData.lv == 2)
        {
            color = PowerColor.Purple;
        }
        CreatePowerPreview(1, color);
    }
}
