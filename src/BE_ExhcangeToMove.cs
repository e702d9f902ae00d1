/*
 * In round 1, a swap whose first occupied cell holds a unit passing IsSameFlag grants one battle
 * move point. The preview grants the point to previewCurrentMove instead. From round 2's turn init
 * the panel closes, and the range hook reports every own unit.
 */
using System;
using static Define;

/// <summary>
/// 在炮台附近交换，增加一格移动力
/// </summary>
public class BE_ExhcangeToMove : BattleEventSkill, IExchangePre, IRangeEffectUnit , IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        if(Singleton<BattleManager>.Instance().round > 1)
        {
            SetOver();
        }
    }
    public void OnExchangePre(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (Singleton<BattleManager>.Instance().round != 1) return;

        // Cell 2 is examined only when cell 1 is empty. If cell 1 holds a unit that fails
        // IsSameFlag, a qualifying unit in cell 2 gives nothing, so one swap yields at most one
        // point.
        if (shipCell_1.shipUnitController != null)
        {
            if (IsSameFlag(shipCell_1.shipUnitController))
            {
                shipData.SetMove_Battle(1);
            }
        }
        else if (shipCell_2.shipUnitController != null)
        {
            if (IsSameFlag(shipCell_2.shipUnitController))
            {
                shipData.SetMove_Battle(1);
            }
        }
    }

    public void OnExchangePrePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (Singleton<BattleManager>.Instance().round != 1) return;

        if (shipCell_1.shipUnitController != null)
        {
            if (IsSameFlag(shipCell_1.shipUnitController))
            {
                shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove, 1);
            }
        }
        else if (shipCell_2.shipUnitController != null)
        {
            if (IsSameFlag(shipCell_2.shipUnitController))
            {
                shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove, 1);
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach(ShipUnitController suc in GetShipUnits())
        {
            action(suc);
        }
    }
}
