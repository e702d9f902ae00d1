/*
 * Lowers max HP by args[0], refusing when the result would be zero or below.
 */
using UnityEngine;

public class OC_MaxHPLose : OptionContent
{
    public override bool Check()
    {
        // args[0] is a positive amount here; it is subtracted, and negated before SetMaxHP_Normal.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP - args[0] <= 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(-args[0]);
    }
}
