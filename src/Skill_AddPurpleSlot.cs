/*
 * At battle start, calls AddSlotInBattle(args[0]) on each Cannon-tagged unit from
 * GetAroundUnitsAction, using OnRangeEffectUnit so the units shown in range and the units changed
 * are the same set.
 */
using System;

public class Skill_AddPurpleSlot : ShipUnitSkill,IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        OnRangeEffectUnit((unit) =>
            {
                unit.AddSlotInBattle(args[0]);
            }
        );
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(
        (unit) =>
        {
            action.Invoke(unit);
        }
        , ShipUnitTag.Cannon);
    }
}
