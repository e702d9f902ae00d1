/*
 * Changes max HP by args[0], but refuses any change that would leave it at zero or below.
 */
using UnityEngine;

public class OC_MaxHP : OptionContent
{
    public override bool Check()
    {
        // For example, max HP 10 with args[0] = -10 gives 0, so the option is refused.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP + args[0] <= 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[0]);
    }
}
