/*
 * When power loads into a same-side unit to the right of this one and came through a power
 * controller, loads args[0] extra energy of the source's colors into that unit. The preview does
 * the same through LoadEnergyPreview.
 */
using UnityEngine;


public class Skill_FontLoadExtraLoadSameColor : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectUnit
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsDir(powerData.shipUnitController, Vector2Int.right))
            return;
        // Power whose source has no power controller gets no extra load.
        if (powerData.from.powerController == null)
            return;
        powerData.shipUnitController.LoadEnergy(new EnergyData(args[0], powerData.GetFromPowerColors()));
        SkillTextFlow();
    }
    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsDir(powerData.shipUnitController, Vector2Int.right))
            return;
        if (powerData.from.powerController == null)
            return;
        powerData.shipUnitController.LoadEnergyPreview(new EnergyData(args[0], powerData.GetFromPowerColors()), null);
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((ShipUnitController unit) =>
        {
            // Only units with slots are reported.
            if (unit.unitSlots.Count > 0)
            {
                action.Invoke(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.right);
    }
}
