/*
 * Changes max move by args[0]. A result of exactly zero is allowed; only a negative result is
 * refused.
 */
using UnityEngine;

public class OC_MaxMove : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxMove + args[0] < 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(args[0]);
    }
}
