/*
 * Changes max exchange by a random amount drawn between args[0] and args[1].
 */
using UnityEngine;

public class OC_RandomExchange : OptionContent
{
    public override bool Check()
    {
        // Both ends are checked because the roll can land anywhere between them. Max 2 with
        // args[0] = -3 gives -1, so the option is refused.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxExchange + args[0] <= 0
            || Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxExchange + args[1] <= 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // args[1] + 1 is passed as the upper bound, so with an exclusive upper bound args[1]
        // itself can be drawn.
        int random = Utils.UtilsClass.RandomRange(args[0], args[1] + 1, "key_" + GetType().Name);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxExchange_Normal(random);

        AddNextDesTranslatedRalace(random.ToString());
    }
}
