using UnityEngine;

public class AIC_Triangle : AIController, IMove
{
    public void OnMove(ShipController shipController, int y)
    {
        // Yells only when an opposing ship moves with y equal to 1.
        if (IsSameFlag(shipController)) return; if (y != 1) return;
        Yell("CustomYell/809_1", "CustomYell/809_2");
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
    }
}
