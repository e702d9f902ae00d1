/*
 * Holds one slot of a ship grid: its coordinate, equipped unit data and status, plus runtime links
 * to the ship, unit controller, asset and game object that are marked JsonIgnore. Equipping is
 * checked against the ship's load budget: GetShipUnitsEquiptLimits gives the current total,
 * shipLoadLimit the cap, and a swap counts only the difference between incoming and outgoing unit
 * costs. After a change, TriggerGridObjectChanged is raised for the cell's coordinates, which the
 * ship visual listens for to rebuild the cell, and an equiptUnit event follows. Outside battle,
 * CheckLimitOver returns units to items until the total fits.
 */
using Tool.Database;
using UnityEngine;
using LitJson.Extensions;

public class ShipCell
{
    public Vector2Int coor;
    public UnitData unitData;
    public ShipCellStatus shipCellStatus;
    /// <summary>
    /// Runtime links skipped by JSON; after creation through the parameterless constructor, Init
    /// must restore shipData before GetGrid or any equip check is used.
    /// </summary>
    [JsonIgnore]
    public ShipData shipData;
    [JsonIgnore]
    public ShipUnitController shipUnitController;
    [JsonIgnore]
    public ShipCellAsset shipCellAsset;

    [JsonIgnore]
    public GameObject obj;

    public ShadowDir shadowDir;


    /// <summary>
    /// Leaves every field at its default, including a null shipData.
    /// </summary>
    public ShipCell()
    {

    }
    public ShipCell(ShipData shipData, Vector2Int coor, ShipCellAsset shipCellAsset, ShipCellStatus shipCellStatus)
    {
        this.shipData = shipData;
        this.coor = coor;
        this.shipCellStatus = shipCellStatus;
        this.shipCellAsset = shipCellAsset;
        shadowDir = shipCellAsset.shadowDir;
        // Only a positive unitID pre-fills a unit; zero or less leaves unitData null whatever
        // status was passed in.
        if (shipCellAsset.unitID > 0)
        {
            this.unitData = new UnitData(shipCellAsset.unitID, shipCellAsset.unitLv);
        }
    }

    public void Init(ShipData shipData)
    {
        this.shipData = shipData;
    }

    public GridMap<ShipCell> GetGrid()
    {
        return shipData.grid;
    }

    /// <summary>
    /// A null target returns true, and so does a unit already equipped on this ship, since moving
    /// it leaves the total unchanged. Otherwise only the cost difference counts: total 8, cap 10,
    /// current unit cost 3 and target cost 4 gives 8 + 4 - 3 = 9, which fits; into an empty cell
    /// the same target gives 12, which is refused.
    /// </summary>
    public bool CheckEquipable(UnitData target)
    {
        if (target != null)
        {
            if (shipData.CheckUnitIsEquipted(target))
            {
                return true;
            }
            int loadNumber = shipData.GetShipUnitsEquiptLimits();
            if (unitData == null)
            {
                if (loadNumber + target.GetEquiptLimit() <= shipData.shipLoadLimit)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                int loadNumberTemp = unitData.GetEquiptLimit();
                int loadNumberTarget = target.GetEquiptLimit();
                if (loadNumber + loadNumberTarget - loadNumberTemp <= shipData.shipLoadLimit)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Same test as CheckEquipable, but a refusal also fires equiptUnitFail and deselects this
    /// cell's unit for touch input.
    /// </summary>
    public bool CheckEquipableByRealEquip(UnitData target)
    {
        bool flag = CheckEquipable(target);
        if (!flag)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
            if (shipUnitController != null)
            {
                shipUnitController.TouchscreenDeselect();
            }
        }
        return flag;


    }

    /// <summary>
    /// Tells whether the total would fit once this cell's unit goes back to items: total minus its
    /// cost, or the plain total for an empty cell. Example: total 12, cap 10, unit cost 3 gives 9,
    /// so true.
    /// </summary>
    public bool CheckEquitedToItem()
    {

        int loadNumber = shipData.GetShipUnitsEquiptLimits();
        if (unitData != null)
        {
            if (loadNumber - unitData.GetEquiptLimit() <= shipData.shipLoadLimit)
            {
                return true;
            }
        }
        else
        {
            if (loadNumber <= shipData.shipLoadLimit)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets or clears the unit with no load check; the grid notification and equiptUnit event fire
    /// only when the ship has a grid.
    /// </summary>
    public void EquipShipUnitIgnoreLimit(UnitData target)
    {

        if (target != null)
        {
            if (unitData == null)
            {
                shipCellStatus = ShipCellStatus.Equipped;
                unitData = target;
            }
            else
            {
                shipCellStatus = ShipCellStatus.Equipped;
                unitData = target;
            }
        }
        else
        {
            shipCellStatus = ShipCellStatus.Empty;
            unitData = null;
        }
        if (shipData.grid != null)
        {
            shipData.grid.TriggerGridObjectChanged(coor.x, coor.y);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnit);
        }


    }

    /// <summary>
    /// Does nothing in battle. While the total exceeds the cap, it empties the first equipped cell
    /// of the current player ship whose unit has a positive cost, returns that unit to items and
    /// recurses; each round removes one such unit, and recursion stops once the total fits or no
    /// such cell is left.
    /// </summary>
    private void CheckLimitOver()
    {
        if (Singleton<BattleManager>.Instance().inBattle)
        {
            return;
        }
        if (shipData.GetShipUnitsEquiptLimits() > shipData.shipLoadLimit)
        {
            ShipCell shipCell = null;
            foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
            {
                if (item.unitData != null)
                {
                    if (item.unitData.GetEquiptLimit() > 0)
                    {
                        shipCell = item;
                        break;
                    }
                }
            }
            if (shipCell != null)
            {
                shipCell.shipCellStatus = ShipCellStatus.Empty;
                Singleton<ItemManager>.Instance().ToItem(shipCell.unitData);
                shipCell.unitData = null;
                Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
                if (shipData.grid != null)
                {
                    shipData.grid.TriggerGridObjectChanged(shipCell.coor.x, shipCell.coor.y);
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnit);
                }
                CheckLimitOver();
            }

        }

    }

    /// <summary>
    /// update only controls the grid change notification, while the equiptUnit event still fires
    /// whenever a grid exists; checkover controls the follow-up CheckLimitOver.
    /// </summary>
    public void EquipShipUnit(UnitData target, bool update = true, bool checkover = true)
    {

        if (target != null)
        {
            int loadNumber = shipData.GetShipUnitsEquiptLimits();
            //The limit is over - check if this unit is the current one
            if (target == unitData && loadNumber > shipData.shipLoadLimit)
            {
                // The held unit is sent back to items instead of being re-equipped, then
                // CheckLimitOver may trim further units.
                shipCellStatus = ShipCellStatus.Empty;
                Singleton<ItemManager>.Instance().ToItem(unitData);
                unitData = null;
                Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
                if (shipData.grid != null)
                {
                    if (update)
                    {
                        shipData.grid.TriggerGridObjectChanged(coor.x, coor.y);
                    }
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnit);
                }
                if (checkover)
                {
                    CheckLimitOver();
                }
                return;
            }

            // Empty cell: the target's full cost must fit under the cap.
            if (unitData == null)
            {
                if (loadNumber + target.GetEquiptLimit() <= shipData.shipLoadLimit)
                {
                    shipCellStatus = ShipCellStatus.Equipped;
                    unitData = target;
                }
                else
                {
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
                    return;
                }
            }

            else if (UnitData.IsEquipted(target))
            {
                // A target that UnitData.IsEquipted reports as equipped is placed without a cost
                // check.
                shipCellStatus = ShipCellStatus.Equipped;
                unitData = target;
            }
            else
            {
                // Swap example: total 9, cap 10, outgoing cost 2, incoming cost 3 gives 10,
                // accepted because the test is <=.
                if (loadNumber + target.GetEquiptLimit() - unitData.GetEquiptLimit() <= shipData.shipLoadLimit)
                {
                    shipCellStatus = ShipCellStatus.Equipped;
                    unitData = target;
                }
                else
                {
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
                    return;
                }
            }

        }
        else
        {
            // Clearing always succeeds and may then let CheckLimitOver remove further units.
            shipCellStatus = ShipCellStatus.Empty;
            unitData = null;
            if (checkover)
            {
                CheckLimitOver();
            }

        }
        // Refused equips return earlier, so this point is reached only after the cell actually
        // changed.
        if (shipData.grid != null)
        {
            if (update)
            {
                shipData.grid.TriggerGridObjectChanged(coor.x, coor.y);
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnit);
        }


    }

    /// <summary>
    /// Resets the cell without notifying the grid or firing events, so no visual rebuild follows.
    /// </summary>
    public void RemoveShipUnitController()
    {
        shipCellStatus = ShipCellStatus.Empty;
        unitData = null;
        shipUnitController = null;
    }

    /// <summary>
    /// Shallow copy: the clone shares unitData, shipData, the controller and obj with this cell.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }

    /// <summary>
    /// Returns quietly if the controller, its visual or the visual's model is missing, so it can be
    /// called before the unit model exists.
    /// </summary>
    public void RefreshUnitShadow()
    {
        if (shipUnitController == null)
        {
            return;
        }
        if (shipUnitController.shipUnitVisual == null)
        {
            return;
        }
        if (shipUnitController.shipUnitVisual.shipUnitMod == null)
        {
            return;
        }
        shipUnitController.shipUnitVisual.shipUnitMod.SetShadowAndPos(shadowDir);
    }
}
