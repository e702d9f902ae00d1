/*
 * Changes current move by args[0] and marks the bounty finished. A negative result is refused.
 */
using UnityEngine;

public class OC_Move_Bounty : OptionContent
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
        SetBountyFinished();
    }
}
