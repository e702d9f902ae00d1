/*
 * When a cannon that passes IsSameFlag loads power of at least args[0], this unit loads energy
 * with the same power and colors. Cannons sharing this unit's unitData.id are ignored. The text
 * flow plays only if LoadEnergy reports success.
 */
using UnityEngine;

public class Skill_CopyHigherCannonLoad : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.power < args[0])
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        // Compares unitData.id rather than the controller, so any unit with this id is skipped,
        // not just this one.
        if (powerData.shipUnitController.unitData.id == shipUnitController.unitData.id)
            return;
        if (shipUnitController.LoadEnergy(new EnergyData(powerData.power, powerData.GetFromPowerColors())))
            SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.power < args[0])
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        if (powerData.shipUnitController.unitData.id == shipUnitController.unitData.id)
            return;
        shipUnitController.LoadEnergyPreview(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
    }
}
