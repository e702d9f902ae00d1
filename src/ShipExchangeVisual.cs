/*
 * Builds the exchange-mode visuals of a ship. For each cell passed to LoadShipCell, it creates an
 * empty-cell or equipped-unit object through the base class and prepares it for exchange.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;  // For TextMeshPro components
using Febucci.UI;

public class ShipExchangeVisual : ShipVisual
{
    public ShipExchangeVisual(ShipController shipController, ShipData shipData) : base(shipController, shipData)
    {

    }
    
    /// <summary>
    /// 根据格子状态创建对应的可视对象
    /// </summary>
    /// <param name="shipCell"></param>
    protected override void LoadShipCell(ShipCell shipCell)
    {
        switch (shipCell.shipCellStatus)
        {
            case ShipCellStatus.Empty:
            {
                ShipCellVisual shipCellVisual = CreateCell(shipCell).GetComponent<ShipCellVisual>();
                // Empty cells also receive the controller's player flag.
                shipCellVisual.InitExchange(shipController, shipCell, shipController.playerflag);
                break;
            }
            case ShipCellStatus.Equipped:
            {
                ShipUnitVisual shipUnitVisual = CreateUnit(shipCell).GetComponent<ShipUnitVisual>();
                shipUnitVisual.InitExchange();
                // targetShipCell is a static field shared by every unit visual, so the unit on the
                // currently targeted cell starts selected.
                if (ShipUnitVisual.targetShipCell == shipCell)
                {
                    shipUnitVisual.buttonExtension.Select();
                }
                break;
            }
            // Cells with status None get no visual object.
            case ShipCellStatus.None:
                break;
        }
    }
}
