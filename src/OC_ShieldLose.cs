/// <summary>
/// Lowers max shield by args[0], refused when the result would drop below zero, as with max 3 and
/// args[0] 4.
/// </summary>
public class OC_ShieldLose : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxShield-args[0]<0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(-args[0]);
    }
}
