/// <summary>
/// Sets max shield to args[0] by passing SetMaxShield the difference, so a target of 8 from 5
/// passes 3. An equal value skips the call.
/// </summary>
public class OC_ShieldTo : OptionContent
{
    public override void Do()
    {
        int value = args[0] -Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxShield;
        if (value!=0)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(value);
        }
    }
}
