/*
 * Changes max shield by a random amount between args[0] and args[1]. Both ends are checked, and a
 * result of zero is allowed.
 */
using UnityEngine;

public class OC_RandomShield : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxShield + args[0] < 0
            || Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxShield + args[1] < 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // Rolls with args[1] + 1 as the upper bound, then shows the rolled value in the next
        // description.
        int random = Utils.UtilsClass.RandomRange(args[0], args[1] + 1, "key_" + GetType().Name);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(random);

        AddNextDesTranslatedRalace(random.ToString());
    }
}
