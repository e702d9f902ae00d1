/*
 * Keeps a counter d, taken from dynamicValues["DY"] and paired with dPreview through
 * SignInDynamicValuePair. The counter is shown on an optional TextMeshPro named Text. Each power
 * load into this unit adds args[0] to the counter. In OnPlayerTurnAfter, each cannon found in the
 * Vector2Int.left direction gets PowerExtra equal to the counter. For example, with args[0] at 2
 * and d at 0, two loads raise d to 4, so the next call grants 4.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Utils;
using TMPro;

public class Skill_PowerBackAndByLoad : ShipUnitSkill , IPlayerTurnAfter, IPowerLoaded , IRangeEffectUnit
{
    [CopyThis]
    DynamicValue<int> d;
    [CopyThis]
    DynamicValue<int> dPreview = new DynamicValue<int>();
    TextMeshPro text;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        d = dynamicValues["DY"];
        SignInDynamicValuePair(d,dPreview);
        text = FindModPartComponentByName<TextMeshPro>("Text");
    }

    public override void InitControllerAfter()
    {
        if(text!=null)
        {
            text.text = d.Value.ToString();
        }
    }

    public void OnPlayerTurnAfter()
    {
        OnRangeEffectUnit(unit=>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra,d.Value));
        });
        SkillTextFlow();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        d.Value += args[0];

        if(text!=null)
        {
            text.text = d.Value.ToString();
        }
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;
        // Only dPreview changes here, so the label keeps showing the real counter during preview.
        dPreview.Value += args[0];
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit=> 
        {
            action(unit);
        },ShipUnitTag.Cannon,Vector2Int.left);
    }
}
