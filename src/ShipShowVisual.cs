/*
 * Builds a shown ship's cells, creating an initialised cell object for empty cells, a unit for
 * equipped ones, and nothing for None.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShipShowVisual : ShipBaseVisual
{
    /// <summary>
    /// Static, so every ShipShowVisual instance shares one dragged cell and event.
    /// </summary>
    public static ShipCell draggingShipCell;
    public static BaseEventData eventData;

    public ShipShowVisual(ShipShowController shipController, ShipData shipData) : base(shipController, shipData)
    {
    }

    protected override void LoadShipCell(ShipCell shipCell)
    {
        switch (shipCell.shipCellStatus)
        {
            case ShipCellStatus.None:
                break;
            case ShipCellStatus.Empty:
                GameObject gameObject = CreateCell(shipCell);
                // Init needs a ShipCellVisual component on the created object.
                gameObject.GetComponent<ShipCellVisual>().Init(shipController, shipCell, shipController.playerflag);
                break;
            case ShipCellStatus.Equipped:
                CreateUnit(shipCell);
                break;
        }
    }
}
