/*
 * Loads args[0] extra power into every enemy unit on the enemy ship's center row.
 * OnRangeEffectUnit highlights the same units.
 */
using Lean.Localization;
using UnityEngine;
using Utils;

public class BCO_Moon : BattleChoiceOption, IRangeEffectUnit
{
    public override void Do()
    {
 
        foreach (ShipUnitController item in GetEnemyLineUnits(enemy.shipData.shipCenter.y))
        {
            item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetEnemyLineUnits(enemy.shipData.shipCenter.y))
        {
            action(item);
        }
    }
}
