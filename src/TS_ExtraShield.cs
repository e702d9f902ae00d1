
/// <summary>
/// When this treasure is added, passes args[0] to SetMaxShield on the current player ship data.
/// </summary>
public class TS_ExtraShield : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(args[0]);
        }
    }
}
