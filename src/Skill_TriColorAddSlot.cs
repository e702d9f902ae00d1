/*
 * When the tri-color trigger runs, adds args[0] in-battle slots to every other unit in this unit's
 * column that already has slots. The preview and the range highlight use the same filter.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_TriColorAddSlot : ShipUnitSkill, ITriColor, IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        List<ShipUnitController> shipUnitControllers = GetShipUnitsByCol(shipUnitController.coor.x);
        foreach (var unit in shipUnitControllers)
        {
            // Units without slots and the skill's own unit are left out, so slots are only added
            // where some already exist.
            if(unit.unitSlots.Count > 0 && unit != shipUnitController)
            {
                action(unit);
            }
        }
    }

    public void OnTriColor()
    {
        List<ShipUnitController> shipUnitControllers = GetShipUnitsByCol(shipUnitController.coor.x);
        foreach (var unit in shipUnitControllers)
        {
            if (unit.unitSlots.Count > 0 && unit != shipUnitController)
            {
                unit.AddSlotInBattle(args[0]);
            }
        }
        SkillTextFlow();
    }

    public void OnTriColorPreview()
    {
        List<ShipUnitController> shipUnitControllers = GetShipUnitsByCol(shipUnitController.coor.x);
        foreach (var unit in shipUnitControllers)
        {
            if (unit.unitSlots.Count > 0 && unit != shipUnitController)
            {
                unit.AddSlotInBattlePreview(args[0]);
            }
        }
    }
}
