/*
 * Makes move checks free once a same-flag ship has moved in the player turn. OnMove sets num to 1,
 * OnMoveCheck then sets ShipMoveCell.freeMove, and OnPlayerTurnInit resets num to 0 at each player
 * turn.
 */
using Tool.Database;
using UnityEngine;
public class TS_MoveTwiceFree : TreasureSkill, IMoveCheck, IMove, IPlayerTurnInit
{
    public void OnMove(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController)) return;
        num.Value = 1;
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController)) return;
        // The preview uses its own counter, so previewing a move does not arm the real free move.
        numPreview.Value = 1;
    }

    public void OnMoveCheck(ShipController shipController)
    {
        if (!IsSameFlag(shipController)) return;

        if (num.Value == 1)
        {
            ShipMoveCell.freeMove = true;
        }
    }

    public void OnMoveCheckPreview(ShipController shipController)
    {
        if (!IsSameFlag(shipController)) return;

        if (numPreview.Value == 1)
        {
            ShipMoveCell.freeMove = true;
        }
    }

    public void OnPlayerTurnInit()
    {
        num.Value = 0;
    }
}
