/*
 * Sets up a display-only ship whose overlay canvas is hidden and stores it in a static field. On
 * destroy, it stops any transform tweens and clears the grid's listeners.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShipShowController: ShipBaseController
{
    public static ShipShowController shipController;
    public ShipShowVisual shipVisual;
    public override void InitController(ShipData shipData)
    {
        base.InitController(shipData);
        shipVisual = new ShipShowVisual(this, shipData);
        shipController = this;
        
        shipCanvas.gameObject.SetActive(false);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        transform.DOKill();
        shipData.grid.ClearListener();
    }
}
