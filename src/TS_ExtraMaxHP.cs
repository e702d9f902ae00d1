
/// <summary>
/// When this treasure is added, passes args[0] to SetMaxHP_Normal on the current player ship data.
/// </summary>
public class TS_ExtraMaxHP : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[0]);
        }
    }
}
