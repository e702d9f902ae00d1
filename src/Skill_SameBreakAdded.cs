/*
 * Gives an enemy unit added power equal to its ship's break count. At property init, a zero-valued
 * added-power entry is loaded whose function reads the live or preview break count, matching the
 * preview state.
 */
using UnityEngine;
using UnityEngine.Events;
public class Skill_SameBreakAdded : ShipUnitSkill
{
    BreakSystem breakSystem;
    int cur;
    PowerData powerData;
    public override void OnInitProperty(bool upgrade = false)
    {
        base.OnInitProperty(upgrade);
        // The cast needs an EnemyShipController. On any other ship, `as` yields null and reading
        // breakSystem throws.
        breakSystem = (shipController as EnemyShipController).breakSystem;
        powerData = new PowerData(PowerDataType.PowerAdded, 0);
        powerData.powerAddedFunc = Func;
        shipUnitController.LoadPower(powerData, false);
    }

    int Func(PowerData powerData)
    {
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            if (breakSystem.breakCount.Value > 0)
            {
                cur = breakSystem.breakCount.Value;
                return cur;
            }

        }
        else
        {
            if (breakSystem.breakCountPreview.Value > 0)
            {
                cur = breakSystem.breakCountPreview.Value;
                return cur;
            }
        }
        // A break count of zero or below gives 0.
        cur = 0;

        return 0;
    }
}
