/*
 * Gives args[0] extra power to a same-side cannon whenever power of exactly 9 loads into it.
 * OnTryLoadPower records 9-power energy aimed at a cannon, so the matching OnPowerLoaded also
 * accepts power whose source is that energy. The preview path keeps its own record list.
 */
using System.Collections.Generic;

public class Skill_GodNine : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit, ITryLoadPower
{
    /// <summary>
    /// Energy seen at try-load time with power 9 headed for a same-side cannon; OnPowerLoaded
    /// checks powerData.from against this list.
    /// </summary>
    private List<EnergyData> energyDatas = new List<EnergyData>();
    private List<EnergyData> energyDatasPreview = new List<EnergyData>();
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // The range covers every cannon of the ship.
        var cannons = GetShipCannons();
        foreach (var cannon in cannons)
        {
            action.Invoke(cannon);
        }
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        // Passes when the power is 9 or its source energy was recorded; only when both fail does
        // it stop.
        if (powerData.power != 9 && !energyDatas.Contains(powerData.from))
            return;
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        if (powerData.power != 9 && !energyDatasPreview.Contains(powerData.from))
            return;
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }
    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;
        if (energyData.power == 9 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatas.Add(energyData);
        }
    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;
        if (energyData.power == 9 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatasPreview.Add(energyData);
        }
    }
}
