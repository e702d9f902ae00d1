using UnityEngine;

/// <summary>
/// Lowers current move by the positive amount args[0], refusing when that would go below zero.
/// </summary>
public class OC_MoveLose : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentMove - args[0] < 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(-args[0]);
    }
}
