/*
 * Sets max move to args[0] by passing the difference. For example, max 5 and target 3 pass -2.
 */
using UnityEngine;

public class OC_MaxMoveTo : OptionContent
{
    public override void Do()
    {
        int add = args[0] - Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxMove;
        if (add != 0)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(add);
        }
    }
}
