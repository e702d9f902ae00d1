/*
 * At battle start, adds args[0] PowerAdded power to each Cannon-tagged unit to the right of this
 * one, showing the skill text once per unit.
 */
using UnityEngine;

public class Skill_FrontAddedPowerBattleStart : ShipUnitSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        OnRangeEffectUnit((ShipUnitController unit) =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            SkillTextFlow();
        });
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((ShipUnitController unit) =>
        {
            action.Invoke(unit);
        }, ShipUnitTag.Cannon, Vector2Int.right);
    }
}
