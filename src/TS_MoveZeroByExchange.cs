/*
 * Lets a same-flag ship with no moves left but at least one exchange move anyway, paying one
 * exchange. OnMoveCheck sets ShipMoveCell.freeMove and trigger when currentMove is 0 and
 * currentExchange is above 0. The following OnMove spends one exchange and clears trigger, but
 * only when the move at y counts as free and trigger is set.
 */
using Tool.Database;
using UnityEngine;

public class TS_MoveZeroByExchange : TreasureSkill, IMoveCheck, IMove
{
    /// <summary>
    /// Static, so every instance of this skill shares the flag, and the real and preview paths
    /// share it too.
    /// </summary>
    private static bool trigger = false;
    
    public void OnMove(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController)) return;

        if (ShipMoveCell.IsFreeMove(y) && trigger)
        {
            shipController.shipData.SetExchange_Battle(-1);
            trigger = false;
            Blink();
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController)) return;

        if (ShipMoveCell.IsFreeMove(y) && trigger)
        {
            shipController.shipData.SetExchange_BattlePreview(ref shipController.previewCurrentExchange, -1);
            trigger = false;
            BlinkPreview();
        }
    }

    public void OnMoveCheck(ShipController shipController)
    {
        if (!IsSameFlag(shipController)) { return; }

        // Reset first so a trigger from an earlier check does not carry over; for example,
        // currentMove 1 with currentExchange 2 leaves it false.
        trigger = false;
        if (shipController.shipData.currentMove == 0 && shipController.shipData.currentExchange > 0)
        {
            ShipMoveCell.freeMove = true;
            trigger = true;
        }
    }

    public void OnMoveCheckPreview(ShipController shipController)
    {
        if (!IsSameFlag(shipController)) { return; }

        trigger = false;
        // The preview reads previewCurrentMove but the real currentExchange.
        if (shipController.previewCurrentMove == 0 && shipController.shipData.currentExchange > 0)
        {
            ShipMoveCell.freeMove = true;
            trigger = true;
        }
    }
}
