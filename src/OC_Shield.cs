/// <summary>
/// Raises or lowers max shield by args[0], refusing any change that would leave it below zero.
/// SetMaxShield is given the change itself, so max 5 with args[0] -7 would give -2 and is refused.
/// </summary>
public class OC_Shield : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxShield +args[0]<0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(args[0]);
    }
}
