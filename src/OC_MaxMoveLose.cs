/*
 * Lowers max move by the positive amount args[0], refusing only a negative result.
 */
using UnityEngine;

public class OC_MaxMoveLose : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxMove - args[0] < 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(-args[0]);
    }
}
