/// <summary>
/// When power is loaded into this unit itself, creates two batches of 5 purple power and then
/// removes this unit from the ship; the preview handler repeats this with preview calls and no
/// skill text.
/// </summary>
public class Skill_DestroyHandToNum : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(5, PowerColor.Purple);
        CreatePower(5, PowerColor.Purple);
        SkillTextFlow();
        shipController.RemoveUnit(shipUnitController);
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(5, PowerColor.Purple);
        CreatePowerPreview(5, PowerColor.Purple);
        shipController.RemoveUnitPreview(shipUnitController);
    }
}
