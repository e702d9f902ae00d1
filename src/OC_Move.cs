/*
 * Changes current move by args[0]. Zero is allowed, a negative result is refused.
 */
using UnityEngine;

public class OC_Move : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentMove + args[0] < 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(args[0]);
    }
}
