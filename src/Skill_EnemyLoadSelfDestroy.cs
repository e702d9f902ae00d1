/*
 * Adds a Permission buff on init. When power sent by a power controller lands on this very unit,
 * it removes the surrounding units of its ship, or previews that removal.
 */
using UnityEngine;

public class Skill_EnemyLoadSelfDestroy : ShipUnitSkill, IPowerLoaded
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        AddBuff<Buff_Permission>();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        // Only loads aimed at this unit itself count.
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        // Power with no source, or whose source has no power controller, does not trigger the
        // removal.
        if (powerData.from != null)
        {
            if (powerData.from.powerController != null)
            {
                GetAroundUnitsAction(unit => { shipController.RemoveUnit(unit); }, ShipUnitTag.NoLimit);
            }
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (powerData.from != null)
        {
            if (powerData.from.powerController != null)
            {
                GetAroundUnitsAction(unit => { shipController.RemoveUnitPreview(unit); }, ShipUnitTag.NoLimit);
            }
        }
    }
}
