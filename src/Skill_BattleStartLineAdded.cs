/*
 * At battle start, loads PowerAdded of args[0] into every ship cannon in this unit's column
 * (coor.x). The range lists that same column.
 */
using System;

public class Skill_BattleStartLineAdded : ShipUnitSkill,IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (var unit in GetShipCannonsByCol(shipUnitController.coor.x))
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        }
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannonsByCol(shipUnitController.coor.x))
        {
            action.Invoke(unit);
        }
    }
}
