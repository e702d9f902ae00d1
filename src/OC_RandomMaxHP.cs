/*
 * Changes max HP by a random amount between args[0] and args[1]. Both ends must keep max HP above
 * zero.
 */
using UnityEngine;

public class OC_RandomMaxHP : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP + args[0] <= 0
            || Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP + args[1] <= 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // Rolls with args[1] + 1 as the upper bound; the rolled value is shown in the next
        // description.
        int random = Utils.UtilsClass.RandomRange(args[0], args[1] + 1, "key_" + GetType().Name);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(random);

        AddNextDesTranslatedRalace(random.ToString());
    }
}
