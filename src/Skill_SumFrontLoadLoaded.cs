/*
 * When the sum trigger runs, each unit with slots in the left direction gets two separate loads of
 * tri-color energy worth args[0]. GetDirUnitsAction walks those units with no tag filter. The
 * range highlight uses the same walk and the same slot test.
 */
using UnityEngine;

public class Skill_SumFrontLoadLoaded : ShipUnitSkill, ISum, IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {

        GetDirUnitsAction((unit) =>
        {
            if (unit.unitSlots.Count > 0)
            {
                action(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.left);
    }

    public void OnSum()
    {

        GetDirUnitsAction((unit) =>
        {
            // The skill's own unit never receives energy from its own trigger.
            if(unit == shipUnitController)
            {
                return;
            }
            if (unit.unitSlots.Count > 0)
            {
                // Two loads are made, so with args[0] of 3 a unit gets two separate 3-point loads
                // rather than one 6-point load.
                unit.LoadEnergy(new EnergyData(args[0], new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White)));
                unit.LoadEnergy(new EnergyData(args[0], new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White)));
            }
        }, ShipUnitTag.NoLimit, Vector2Int.left);
        
        SkillTextFlow();
    }

    public void OnSumPreview()
    {
        GetDirUnitsAction((unit) =>
        {
            if(unit == shipUnitController)
            {
                return;
            }
            if (unit.unitSlots.Count > 0)
            {
                unit.LoadEnergyPreview(new EnergyData(args[0], new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White)));
                unit.LoadEnergyPreview(new EnergyData(args[0], new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White)));
            }
        }, ShipUnitTag.NoLimit, Vector2Int.left);
    }
}
