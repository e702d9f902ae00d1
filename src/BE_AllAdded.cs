/*
 * At battle start, loads a PowerAdded of args[0] into every cannon on both the own and the
 * opposing ship. The range hook walks the same two cannon sets, so the highlighted units match the
 * ones that got power.
 */
using System;
using static Define;

/// <summary>
/// 战斗开始，己方增加X点威力
/// </summary>
public class BE_AllAdded : BattleEventSkill, IBattleStart , IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (ShipUnitController suc in GetShipCannons())
        {
            suc.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        foreach (ShipUnitController suc in GetOppositeShipCannons())
        {
            suc.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController suc in GetShipCannons())
        {
            action(suc);
        }
        foreach (ShipUnitController suc in GetOppositeShipCannons())
        {
            action(suc);
        }
    }
}
