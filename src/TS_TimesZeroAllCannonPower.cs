/*
 * When a same-side unit fires a times trigger while its Buff_Times count is zero, loads args[0]
 * extra power into each ship cannon. The preview path reads countPreview and uses
 * LoadPowerPreview, which keeps display state apart from real power.
 */
using UnityEngine;

public class TS_TimesZeroAllCannonPower : TreasureSkill, ITimesListener
{
    public void OnTimesListener(ShipUnitController shipUnitController, System.Action action)
    {
        if (!IsSameFlag(shipUnitController))
            return;

        // The GetBuff result is used directly, so the triggering unit must carry Buff_Times.
        if (shipUnitController.GetBuff<Buff_Times>().count.Value == 0)
        {
            foreach (var unit in GetShipCannons())
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            }
            Blink();
        }
    }
    public void OnTimesListenerPreview(ShipUnitController shipUnitController, System.Action action)
    {
        if (!IsSameFlag(shipUnitController))
            return;

        if (shipUnitController.GetBuff<Buff_Times>().countPreview.Value == 0)
        {
            foreach (var unit in GetShipCannons())
            {
                unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            Blink();
        }
    }
}
