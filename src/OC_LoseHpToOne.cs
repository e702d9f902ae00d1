/*
 * Deals just enough damage to bring current HP down to 1.
 */
using UnityEngine;

public class OC_LoseHpToOne : OptionContent
{
    /// <summary>
    /// Stays 0 when HP is already 1 or lower, so Do then deals no damage.
    /// </summary>
    int damage;
    /// <summary>
    /// Records whether placeholder 0 was found in the text.
    /// </summary>
    bool indexShow = true;

    public override void OnOptionInit(ref string des)
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP > 1)
        {
            damage = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP - 1;
        }

        indexShow = ReplayceIndex(0, ref des, damage.ToString());
    }

    public override void Do()
    {
        // When the amount was never shown, it is worked out again from HP at choice time. For
        // example, 30 HP gives -29 passed to SetHP_Normal.
        if (!indexShow)
        {
            if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP > 1)
            {
                damage = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP - 1;
            }
        }

        if (damage != 0)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(-damage);
        }
    }
}
