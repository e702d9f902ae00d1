/*
 * Strips the entire max shield by passing its negative to SetMaxShield.
 */
using UnityEngine;

public class OC_LoseAllShield : OptionContent
{
    public override void Do()
    {
        int shield = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxShield;
        // With a max shield of zero or less, nothing is called.
        if (shield > 0)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(-(shield));
        }
    }
}
