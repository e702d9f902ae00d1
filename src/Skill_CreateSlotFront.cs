/*
 * At battle start, gives every unit to the right of this one two slots, with the values args[0]
 * and args[1]. The skill text then floats once, even if no unit is there.
 */
using UnityEngine;
public class Skill_CreateSlotFront : ShipUnitSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        OnRangeEffectUnit(unit =>
        {
            unit.AddSlotInBattle(args[0]);
            unit.AddSlotInBattle(args[1]);
        });
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            action(unit);
        }, ShipUnitTag.NoLimit, Vector2Int.right);
    }
}
