
/// <summary>
/// When this treasure is added, passes args[0] to SetMaxExchange_Normal on the current player ship
/// data.
/// </summary>
public class TS_ExtraMove : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxExchange_Normal(args[0]);
        }
    }
}
