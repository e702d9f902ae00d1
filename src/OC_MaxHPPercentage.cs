/*
 * Changes max HP by args[0] percent of its current value.
 */
using UnityEngine;

public class OC_MaxHPPercentage : OptionContent
{
    int hp;

    public override void OnOptionInit(ref string des)
    {
        // The int cast drops the fraction, so 15% of 70 gives 10.5, which becomes 10. Check and Do
        // reuse this value from init.
        hp = (int)((args[0] * Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP) / 100.0f);
        ReplayceOrder(ref des, hp.ToString());
    }

    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP + hp <= 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(hp);
    }
}
