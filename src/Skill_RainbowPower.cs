/*
 * Builds a counter from colored power. Each power load accepted by IsSameFlag adds its number of
 * source colors to num. Once num reaches args[0], args[0] is subtracted and every cannon in this
 * unit's column gets PowerExtra of args[1]. Preview works on numPreview and shows it on the
 * optional Text label, and OnPreviewEndOver puts the real num back on the label. OnRangeEffectUnit
 * lists the same column cannons.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Utils;
using TMPro;

public class Skill_RainbowPower : ShipUnitSkill, IPowerLoaded , IRangeEffectUnit , IPreviewEndOver
{
    TextMeshPro text;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
    }

    public override void InitControllerAfter()
    {
        text = FindModPartComponentByName<TextMeshPro>("Text");
        if(text!=null)
        {
            text.text = num.Value.ToString();
        }
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if(!IsSameFlag(powerData.shipUnitController))return;

        num.Value += powerData.GetFromPowerColors().colorList.Count;

        // At most one payout happens per load: with args[0] at 5 and num at 4, a three-color load
        // makes 7, pays once and leaves 2.
        if(num.Value >= args[0])
        {
            num.Value-=args[0];

            foreach (var cannon in GetShipCannonsByCol(shipUnitController.coor.x))
            {
                cannon.LoadPower(new PowerData(PowerDataType.PowerExtra,args[1]));
            }

            SkillTextFlow();
        }

        if(text!=null)
        {
            text.text = num.Value.ToString();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if(!IsSameFlag(powerData.shipUnitController))return;

        numPreview.Value += powerData.GetFromPowerColors().colorList.Count;

        if(numPreview.Value >= args[0])
        {
            numPreview.Value-=args[0];

            foreach (var cannon in GetShipCannonsByCol(shipUnitController.coor.x))
            {
                cannon.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra,args[1]));
            }
        }

        if(text!=null)
        {
            text.text = numPreview.Value.ToString();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannonsByCol(shipUnitController.coor.x))
        {
            action(item);
        }
    }

    public void OnPreviewEndOver()
    {
        if(text!=null)
        {
            text.text = num.Value.ToString();
        }
    }
}
