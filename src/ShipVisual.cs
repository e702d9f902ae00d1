/*
 * Concrete ship visual with no own behavior; its constructor only forwards both arguments to
 * ShipBaseVisual.
 */
using UnityEngine;

public class ShipVisual : ShipBaseVisual
{
    public ShipVisual(ShipController shipController, ShipData shipData) : base(shipController, shipData)
    {
    }
}
