/*
 * On countdown, loads args[0] of extra power into every unit on its row. The unit removes itself
 * once the damage it has lost reaches args[1]. The tally and the maximum are added to extraArgs,
 * and a Text part shows them as current/max.
 */
using System;
using TMPro;

public class Skill_DamageDestroySelfTurnPowerLine : ShipUnitSkill, ILose, ICountDown, IRangeEffectUnit
{
    [CopyThis] private DynamicValue<int> currentDamage = new DynamicValue<int>(0);
    [CopyThis] private DynamicValue<int> maxDamage = new DynamicValue<int>(0);

    private TextMeshPro text;
    
    public void OnCountDown()
    {
        foreach (var shipUnit in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            shipUnit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);    
        }
        SkillTextFlow();
    }

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(currentDamage);
        extraArgs.Add(maxDamage);
        maxDamage.Value = args[1];
        // The callback keeps the text in step with each change. text stays null until
        // InitControllerAfter, which then does the first update.
        currentDamage.callback += UpdateSpecial;
        currentDamage.Value = 0;
    }

    public override void InitControllerAfter()
    {
        text = FindModPartComponentByName<TextMeshPro>("Text");
        UpdateSpecial();
    }

    public void OnLose(DamageMaker damageMaker)
    {
        // Damage adds up across hits. For example, with args[1] = 10, hits of 4 and then 6 remove
        // the unit on the second hit.
        currentDamage.Value += damageMaker.damage;
        if (currentDamage.Value >= args[1])
        {
            shipController.RemoveUnit(shipUnitController);
        }
    }

    /// <summary>
    /// The range marks only cannons on this unit's row, while OnCountDown loads into every unit on
    /// it.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            if (shipUnit.shipUnitTag == ShipUnitTag.Cannon)
            {
                action.Invoke(shipUnit);
            }
        }
    }

    private void UpdateSpecial()
    {
        if (text != null)
        {
            text.text = string.Format("{0}/{1}", currentDamage.Value, maxDamage.Value);
        }
    }
}
