/*
 * Moves this unit along its own column to face a unit on the opposing ship that receives power.
 * This happens only when that unit sits args[0] columns from its ship's center. The real path
 * swaps cells with Exchange. The preview path teleports the unit instead: OnPreviewStart saves the
 * starting coordinate, and OnPreviewEnd teleports the unit back there.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Tramcar : ShipUnitSkill, IPowerLoadedAfter, IPreviewEnd, IPreviewStart, IRangeEffectSelfCell
{
    Vector2Int initCoor;
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // Example: an opposing center x of 5 and a loaded unit at x 3 give a distance of 2, which
        // must equal args[0].
        if (powerData.shipUnitController.shipData.shipCenter.x - powerData.shipUnitController.coor.x != args[0])
        {
            return;
        }
        // The target row comes from the opposing unit. If this unit's column has no cell at that
        // row, the move is cancelled.
        int coorY = GetCoorYByOppositeController(powerData.shipUnitController);

        ShipCell shipCell = GetShipCell(shipUnitController.coor.x, coorY);
        if (shipCell == null)
        {
            return;
        }
        shipController.Exchange(shipUnitController.coor, shipCell.coor);
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {

        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if(powerData.shipUnitController.shipData.shipCenter.x - powerData.shipUnitController.coor.x != args[0])
        {
            return;
        }
        int coorY = GetCoorYByOppositeController(powerData.shipUnitController);

        ShipCell shipCell = GetShipCell(shipUnitController.coor.x, coorY);
        if(shipCell == null)
        {
            return;
        }
        (shipController as EnemyShipController).StartTeleportForce(shipUnitController.coor, shipCell.coor);
    }

    public void OnPreviewEnd()
    {
        (shipController as EnemyShipController).StartTeleportForce(shipUnitController.coor, initCoor);
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        initCoor = this.shipUnitController.coor;
    }

    public void OnRangeEffectSelfCell(System.Action<ShipCell> action)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
        {
            return;
        }
        ShipData shipData = OppositeShip().shipData;
        // Highlights every cell of the opposing ship in the watched column, which matches the test
        // in the power handlers.
        List<ShipCell> shipCells = shipData.GetShipCellsByVerticle(shipData.shipCenter.x - args[0]);
        foreach (var cell in shipCells)
        {
            action(cell);
        }
    }
}
