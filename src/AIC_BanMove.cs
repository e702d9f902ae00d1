/*
 * Plays one of two yell lines, picked at random, when a ship for which IsSameFlag is false moves.
 * Move previews do nothing.
 */
using UnityEngine;

public class AIC_BanMove : AIController, IMove
{
    public void OnMove(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController))
        {
            return;
        }
        Yell("CustomYell/407_1", "CustomYell/407_2");
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
    }
}
