/*
 * Gives an own unit an extra PowerAdded of args[0] when its added power changes while above zero.
 * This happens once per unit, since unitList is cleared only on controller init. The preview
 * tracks units in unitListPreview, which is copied from unitList at each preview start, so units
 * already boosted stay excluded.
 */
using System;
using System.Collections.Generic;
//船内1炮台核心增幅段位+1。核心改造有效时
public class TS_ExtraPowerUp : TreasureSkill, IPowerAddedAdd, IPreviewStart, IRangeEffectUnit
{
    List<ShipUnitController> unitList = new List<ShipUnitController>();
    List<ShipUnitController> unitListPreview = new List<ShipUnitController>();
    public override void OnInitController(ShipController shipController)
    {
        base.OnInitController(shipController);
        unitList.Clear();
        unitListPreview.Clear();
    }
    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        // Returns early for units on other sides, units already boosted, or a powerAdded of 0 or
        // less.
        if (!IsSameFlag(powerData.shipUnitController) || unitList.Contains(powerData.shipUnitController) || powerData.powerAdded <= 0)
        {
            return;
        }
        unitList.Add(powerData.shipUnitController);
        // The unit is listed before the load, so any re-entry for the same unit returns at the
        // check above.
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        Blink();
    }
    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController) || unitListPreview.Contains(powerData.shipUnitController) || powerData.powerAdded <= 0)
        {
            return;
        }
        unitListPreview.Add(powerData.shipUnitController);
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        BlinkPreview();
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        // Restarting from the real list lets each preview run boost a unit at most once.
        unitListPreview.Clear();
        foreach (var item in unitList)
        {
            unitListPreview.Add(item);
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}
