/*
 * Changes a row's total power as reported through the getLineTotalPower event: it subtracts this
 * unit's total power from its own row and adds it to any other row that has a line container. The
 * listener is added in InitBattleSkill and removed in RemoveBattleSkill with the same method
 * group, so the two calls pair up.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Skill_Axe : ShipUnitSkill
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        EventCenter.Instance().AddEventListener<DynamicValue<int>,ShipController,int>(EventName.getLineTotalPower, GetLineTotalPower);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        EventCenter.Instance().RemoveEventListener<DynamicValue<int>, ShipController, int>(EventName.getLineTotalPower, GetLineTotalPower);
    }
    void GetLineTotalPower(DynamicValue<int> lineTotal, ShipController target, int y)
    {
        if (target == null)
            return;
        if (!IsSameFlag(target))
            return;
        // During preview, a unit already marked for removal contributes nothing to any row.
        if (PreviewManager.Instance().isPreviewing && shipController.shipUnitControllersRemove.Contains(shipUnitController))
            return;
        if (shipUnitController.destroying)
            return;
        // Example: the unit holds 5 power and sits at y = 2. Row 2's total drops by 5, and row 3
        // rises by 5 if powerDataLineContainers has key 3.
        if (y == shipUnitController.coor.y)
        {
            lineTotal.Value -= shipUnitController.powerDataContainer.TotalPower();
        }
        else if (y != shipUnitController.coor.y && shipController.powerDataLineContainers.ContainsKey(y))
        {
            lineTotal.Value += shipUnitController.powerDataContainer.TotalPower();
        }
    }
}
