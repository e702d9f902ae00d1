/*
 * Each move by a ship with this skill's flag creates one white power and blinks; the preview
 * method does the same through the preview calls.
 */
using Tool.Database;
using UnityEngine;
public class TS_MoveCreateOne : TreasureSkill, IMove
{
    public void OnMove(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController))
        {
            CreatePower(1,PowerColor.White);
            Blink();
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController))
        {
            CreatePowerPreview(1, PowerColor.White);
            BlinkPreview();
        }
    }
}
