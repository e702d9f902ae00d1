/*
 * At the start of each player turn, lowers the rare value of one slot on each unit to the right
 * that has slots. This happens once at level 1 and twice at other levels. Each lowering picks one
 * slot per unit and never takes its value below 1.
 */
using System;
using UnityEngine;

public class Skill_LowerRightUnitSlot : ShipUnitSkill, IPlayerTurnStart, IRangeEffectUnit
{
    public void OnPlayerTurnStart()
    {
        if (shipUnitController.unitData.lv == 1)
        {
            Lower();
            SkillTextFlow();
        }
        else
        {
            Lower();
            Lower();
            SkillTextFlow();
        }
    }

    void Lower()
    {
        OnRangeEffectUnit(unit =>
       {
           // Finds the last slot whose rare equals the first slot's rare. For example, rares
           // 3,3,2,3 select index 3. The chosen slot is lowered only if its value is above 1.
           int index = 0;
           for (int i = 0; i < unit.unitSlots.Count; i++)
           {
               if (unit.unitSlots[i].rare == unit.unitSlots[index].rare)
               {
                   index = i;
               }
           }
           if (unit.unitSlots[index].rare > 1)
           {
               unit.unitSlots[index].SetRare(unit.unitSlots[index].rare - 1);
           }
       });

    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            if (unit.unitSlots.Count>0)
            {
                action.Invoke(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.right);
    }
}
