/*
 * When the tri-color trigger runs, adds a Buff_PowerRate to every cannon in this unit's column.
 * The preview adds it as preview, and the range highlight marks the same cannons.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_TriColorLineUp : ShipUnitSkill, ITriColor, IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        List<ShipUnitController> shipUnitControllers = GetShipCannonsByCol(shipUnitController.coor.x);
        foreach (var unit in shipUnitControllers)
        {
            action(unit);
        }
    }

    public void OnTriColor()
    {
        List<ShipUnitController> shipUnitControllers = GetShipCannonsByCol(shipUnitController.coor.x);
        foreach (var unit in shipUnitControllers)
        {
            // One buff is added to each cannon every time the trigger runs.
            unit.AddBuff<Buff_PowerRate>();
        }
        SkillTextFlow();
    }

    public void OnTriColorPreview()
    {
        List<ShipUnitController> shipUnitControllers = GetShipCannonsByCol(shipUnitController.coor.x);
        foreach (var unit in shipUnitControllers)
        {
            unit.AddBuffPreview<Buff_PowerRate>();
        }
    }

}
