/*
 * Gives cannons at the ship's center extra power at battle start, and can move a unit into the
 * center cell. The range hooks report every center unit, and every center cell without a cannon as
 * an error cell. OnShipShowAfter does the move, and it also runs after process init when the
 * wanted process is not yet inited.
 */
using System;
using UnityEngine;
using Utils;

public class TA_CenterAdded : TalentSkill, IBattleStart, IRangeEffectUnit, IRangeEffectErrorCell, IProcessInitedAfter
{
    public void OnBattleStart()
    {
        foreach (var shipUnitController in GetShipCenterUnit())
            if (shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                // Each center cannon receives PowerAdded of args[0], and the slot blinks once per
                // cannon.
                shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
                Blink();
            }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnitController in GetShipCenterUnit()) action(shipUnitController);
    }

    public void OnRangeEffectErrorCell(Action<ShipCell> action)
    {
        foreach (var shipCell in GetShipCenterCell())
            if (shipCell.shipUnitController == null || shipCell.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
                action(shipCell);
    }

    public void OnProcessInitedAfter()
    {
        if (!WantedManager.Instance().wantedProcess.inited) OnShipShowAfter(shipData);
    }

    public override bool OnShipShowAfter(ShipData shipData)
    {
        // The source is the cell one step along +x from shipCenter; when that cell or its unit is
        // missing, nothing moves.
        var facingCell = shipData.grid.GetContent(shipData.shipCenter.x + 1, shipData.shipCenter.y);
        if (facingCell == null || facingCell.unitData == null) return false;

        var center = shipData.GetShipCenter();
        var shipCell = shipData.grid.GetContent(center.x, center.y);
        // The target is read through GetShipCenter, and the move goes ahead only if that cell is
        // empty.
        if (shipCell.shipCellStatus != ShipCellStatus.Empty) return false;

        // Swapping the array slots moves the cell objects. Their coor and shadowDir are then
        // swapped so each object matches its new slot before its shadow is refreshed.
        Utils.UtilsClass.Swap(ref shipData.grid.gridArray[shipData.grid.GetIndex(center.x + 1, center.y)],
            ref shipData.grid.gridArray[shipData.grid.GetIndex(center.x, center.y)]);

        Utils.UtilsClass.Swap(ref facingCell.coor, ref shipCell.coor);
        Utils.UtilsClass.Swap(ref facingCell.shadowDir, ref shipCell.shadowDir);

        facingCell.RefreshUnitShadow();
        shipCell.RefreshUnitShadow();

        return true;
    }
}
