/*
 * Spends every star coin the player holds to raise max HP by args[0] and max shield by args[1].
 */
using UnityEngine;

public class OC_LoseAllCoinAddMaxHpAndShield : OptionContent
{
    public override void Do()
    {
        // The amount is read before spending, so the next description shows how many coins were
        // given up.
        int coin = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
        AddNextDesTranslatedRalace(coin.ToString());
        Singleton<WantedManager>.Instance().wantedProcess.CostCoin(coin);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[0]);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(args[1]);
    }
}
