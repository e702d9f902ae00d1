/*
 * Counts power loads on same-side units in num. Every args[0] loads, it gives each surrounding
 * Cannon-tagged unit PowerAdded of args[1]. A TextMeshPro part named "Text" shows the running
 * count. numPreview follows the same rule for previews, so previews never move num.
 */
using System;
using TMPro;
using UnityEngine;

public class Skill_AddedAroundByLoadPower : ShipUnitSkill,IPowerLoaded,IRangeEffectUnit
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // num joins extraArgs here, and InitControllerAfter writes its starting value to the text
        // once that part has been found.
        extraArgs.Add(num);
        text = FindModPartComponentByName<TextMeshPro>("Text");
    }

    public override void InitControllerAfter()
    {
        if (text != null)
        {
            text.text = num.Value.ToString();
        }
    }

    TextMeshPro text;

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        num.Value++;
        if (num.Value >= args[0])
        {
            // Subtracting instead of resetting keeps the cycle exact: with args[0] = 3, the third
            // load takes num to 3, fires the bonus and brings num back to 0.
            num.Value -= args[0];
            GetAroundUnitsAction(
                (unit) =>
                {
                    unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[1]), false);
                }
                , ShipUnitTag.Cannon);
        }

        // The text refreshes after every counted load, including the load that reaches the
        // threshold.
        if (text != null)
        {
            text.text = num.Value.ToString();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        numPreview.Value ++;
        if (numPreview.Value >= args[0])
        {
            numPreview.Value-=args[0];
            GetAroundUnitsAction(
                (unit) =>
                {
                    unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[1]));
                }
                , ShipUnitTag.Cannon);
        }

    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(
                (unit) =>
                {
                    action.Invoke( unit);
                }
                , ShipUnitTag.Cannon);
    }
}
