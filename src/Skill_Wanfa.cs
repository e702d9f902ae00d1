/*
 * Whenever a same-side Cannon unit loads power of at least args[0], loads args[1] extra power into
 * this unit. With args of 5 and 2, a cannon loading 6 gives this unit 2 extra, and a cannon
 * loading 4 gives nothing.
 */
using UnityEngine;
public class Skill_Wanfa : ShipUnitSkill,IPowerLoaded {
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        if (powerData.power >= args[0])
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra,args[1]));
            SkillTextFlow();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        if (powerData.power >= args[0])
        {
            // The preview form shows no skill text.
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[1]));
        }
    }
}
