
/// <summary>
/// When this treasure is added, passes args[0] to SetMaxMove on the current player ship data.
/// </summary>
public class TS_ExtraMovePoint : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(args[0]);
        }
    }
}
