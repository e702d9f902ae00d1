/// <summary>
/// Adds args[0] to white energy created by any unit on the same side as this one. The preview path
/// does the same to preview energy, but only when its color is shown, and it skips SkillTextFlow.
/// </summary>
public class Skill_InTurnBlueCreateUp : ShipUnitSkill, ICreatedPowerByUnit
{
    public void OnCreatedPowerByUnit(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (energyData.powerColors.HasColor(PowerColor.White))
        {
            energyData.power += args[0];
            SkillTextFlow();
        }
    }

    public void OnCreatedPowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (energyDataPreview.showPowerColor && energyDataPreview.powerColors.HasColor(PowerColor.White))
        {
            energyDataPreview.power += args[0];
        }
    }
}
