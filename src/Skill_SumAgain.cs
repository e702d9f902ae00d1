/*
 * Re-fires the sum buffs in this unit's column when the tri-color trigger runs. The range
 * highlight marks units in the same column whose skill implements ISum. The trigger itself acts on
 * any unit there that carries a Buff_Sum, calling TriggerWithOver or its preview counterpart.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_SumAgain : ShipUnitSkill, IRangeEffectUnit, ITriColor
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        List<ShipUnitController> shipUnitControllers = GetShipUnitsByCol(shipUnitController.coor.x);
        foreach (var cannon in shipUnitControllers)
        {
            if (cannon.skill as ISum != null)
            {
                action(cannon);
            }
        }
    }

    public void OnTriColor()
    {
        List<ShipUnitController> shipUnitControllers = GetShipUnitsByCol(shipUnitController.coor.x);
        foreach (var cannon in shipUnitControllers)
        {
            // Units without a Buff_Sum are skipped, so a column with none only shows the skill
            // text.
            Buff_Sum buff_Sum = cannon.GetBuff<Buff_Sum>();
            if (buff_Sum != null)
            {
                buff_Sum.TriggerWithOver();
            }
        }
        SkillTextFlow();
    }

    public void OnTriColorPreview()
    {
        List<ShipUnitController> shipUnitControllers = GetShipUnitsByCol(shipUnitController.coor.x);
        foreach (var cannon in shipUnitControllers)
        {
            Buff_Sum buff_Sum = cannon.GetBuff<Buff_Sum>();
            if (buff_Sum != null)
            {
                buff_Sum.TriggerWithOverPreview();
            }
        }
    }
}
