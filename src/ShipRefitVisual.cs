/// <summary>
/// Builds the refit-screen visuals for a player ship: InitShipVisual stores the controller, runs
/// every grid cell through LoadShipCell, then applies the ship's mod data. Empty cells get a cell
/// visual; equipped cells get a unit visual wired for clicks and drag events.
/// </summary>
public class ShipRefitVisual : ShipBaseVisual
{
    public ShipRefitVisual(ShipRefitController shipController, ShipData shipData) : base(shipController, shipData)
    {
    }

    public override void InitShipVisual(ShipBaseController shipController)
    {
        // Set before the traversal because LoadShipCell reads shipController for each cell.
        this.shipController = shipController;

        this.shipData.grid.TraversalGridContent(this.LoadShipCell);

        // The cast expects PlayerShipData; any other type gives null here and reading dataShip
        // throws.
        Tool.Database.DataShip Database = (shipData as PlayerShipData).dataShip;
        SetMod(Database.ModPath, true, Database.modID, Database.Image);
    }

    protected override void LoadShipCell(ShipCell shipCell)
    {
        // Cells in any status other than these two get no visual.
        switch (shipCell.shipCellStatus)
        {
            case ShipCellStatus.Empty:
                UnityEngine.GameObject go = CreateCell(shipCell);
                go.GetComponent<ShipCellVisual>().Init(this.shipController, shipCell, shipController.playerflag);
                break;

            case ShipCellStatus.Equipped:
                UnityEngine.GameObject go1 = CreateUnit(shipCell);

                var unitObj = shipCell.shipUnitController;
                var shipUnitVisual = go1.GetComponent<ShipUnitVisual>();
                shipUnitVisual.InitClick();
                // Registers the begin and end drag handlers on the unit's drag trigger.
                Utils.UtilsClass.SetEventTrigger(UnityEngine.EventSystems.EventTriggerType.BeginDrag, shipUnitVisual.eventDragTrigger, shipUnitVisual.OnBeginDrag);
                Utils.UtilsClass.SetEventTrigger(UnityEngine.EventSystems.EventTriggerType.EndDrag, shipUnitVisual.eventDragTrigger, shipUnitVisual.OnEndDrag);
                break;
        }
    }
}
