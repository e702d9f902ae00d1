/*
 * Plays one of two yell lines, picked at random, whenever a ship failing IsSameFlag moves. Move
 * previews are ignored.
 */
using UnityEngine;

public class AIC_Long : AIController, IMove
{
    public void OnMove(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController))
        {
            return;
        }
        Yell("CustomYell/108_1", "CustomYell/108_2");
    }

    public void OnMovePreview(ShipController shipController, int y)
    { 
    }
}
