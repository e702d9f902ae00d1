/*
 * Drops HP to 1 and also clears all star coins.
 */
using UnityEngine;

public class OC_LoseHpToOneAndLoseAllCoin : OptionContent
{
    /// <summary>
    /// Computed once in OnOptionInit as currentHP - 1, or left at 0 when HP is at most 1. Do reuses
    /// this value without recomputing it.
    /// </summary>
    int damage;

    public override void OnOptionInit(ref string des)
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP > 1)
        {
            damage = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP - 1;
        }

        ReplayceIndex(0, ref des, damage.ToString());
    }

    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(-damage);
        Singleton<WantedManager>.Instance().wantedProcess.ClearCoin();
    }
}
