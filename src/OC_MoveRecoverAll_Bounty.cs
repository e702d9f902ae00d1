/*
 * Passes the full max move to SetMove_Normal as the change, then marks the bounty finished.
 */
using UnityEngine;

public class OC_MoveRecoverAll_Bounty : OptionContent
{
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData
            .SetMove_Normal(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxMove);
        SetBountyFinished();
    }
}
