/// <summary>
/// For enemy ships, runs the base unit setup and then registers this unit in the owning
/// EnemyShipController's AI sequence. The entry is an AIProcess built from the cell asset's AI
/// powers, AI order and loadPreview. Cells without an asset get no AI entry.
/// </summary>
public class EnemyShipUnitController : ShipUnitController
{
    public override void InitShipUnit(ShipBaseController shipController, ShipCell shipCell)
    {
        base.InitShipUnit(shipController, shipCell);

        if (shipCell.shipCellAsset != null)
        {
            ((shipController as EnemyShipController).AISequence).AddAISequence(this,
                new AIProcess((shipCell.shipCellAsset as EnemyShipCellAsset).AIPowers, (shipCell.shipCellAsset as EnemyShipCellAsset).AIOrder,
                (shipCell.shipCellAsset as EnemyShipCellAsset).loadPreview));
        }
        
    }
}
