/*
 * When two cells are swapped, each cell that holds a cannon passing IsSameFlag gets a PowerExtra
 * of args[0]. The preview hook applies the same check with LoadPowerPreview, so the shown power
 * matches. The range hook reports every own cannon.
 */
using System;
using static Define;

/// <summary>
/// 相同旗帜的技能，在炮台附近交换，则增强X点，仅攻击伤害
/// </summary>
public class BE_ExchangePower : BattleEventSkill, IExchangePre, IRangeEffectUnit
{
    public void OnExchangePre(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        //需要相邻炮台且旗帜相同
        if (shipCell_1.shipUnitController != null && shipCell_1.shipUnitController.shipUnitTag == ShipUnitTag.Cannon && IsSameFlag(shipCell_1.shipUnitController))
        {
            // The two cells are checked independently, so swapping two qualifying cannons gives
            // both the bonus. For example, args[0] = 2 adds 2 to each.
            shipCell_1.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
        if (shipCell_2.shipUnitController != null && shipCell_2.shipUnitController.shipUnitTag == ShipUnitTag.Cannon && IsSameFlag(shipCell_2.shipUnitController))
        {
            shipCell_2.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    /// <summary>
    /// This must keep the same conditions as OnExchangePre, or the preview would disagree with the
    /// actual exchange.
    /// </summary>
    public void OnExchangePrePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (shipCell_1.shipUnitController != null && shipCell_1.shipUnitController.shipUnitTag == ShipUnitTag.Cannon && IsSameFlag(shipCell_1.shipUnitController))
        {
            shipCell_1.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
        if (shipCell_2.shipUnitController != null && shipCell_2.shipUnitController.shipUnitTag == ShipUnitTag.Cannon && IsSameFlag(shipCell_2.shipUnitController))
        {
            shipCell_2.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach(ShipUnitController suc in GetShipCannons())
        {
            action(suc);
        }
    }
}
