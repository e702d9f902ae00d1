/*
 * While active, the unit gains args[0] added power each player-turn pre-after phase. Damage taken
 * while active piles up in currentDamage. Reaching args[1] strips every added-power entry, resets
 * the count and sets lose. On the next player turn, lose adds args[2] to the sleep count and greys
 * the laser arm; otherwise the arm's own gradient is restored. Both counters go to extraArgs and
 * show as "current/max" text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
public class Skill_TakeDamageSleep : ShipUnitSkill, IPlayerTurnPreAfter, ILose, IPlayerTurn, IBattleStart
{
    [CopyThis]
    bool lose;

    [CopyThis]
    DynamicValue<int> currentDamage = new DynamicValue<int>(0);

    [CopyThis]
    DynamicValue<int> maxDamage = new DynamicValue<int>(0);

    TextMeshPro text;

    LineRenderer lineRenderer;
    Gradient gradient;
    Gradient grey;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(currentDamage);
        extraArgs.Add(maxDamage);
        maxDamage.Value = args[1];
        // The callback refreshes the text on every change. UpdateSpecial skips the text while it
        // has not been found yet.
        currentDamage.callback += UpdateSpecial;

        currentDamage.Value = 0;
    }
    public override void InitControllerAfter()
    {
        text = this.FindModPartComponentByName<TextMeshPro>("Text");
        UpdateSpecial();
    }

    void UpdateSpecial()
    {
        string s = string.Format("{0}/{1}", currentDamage.Value, maxDamage.Value);
        if (text != null)
            text.text = s;
    }

    public void OnLose(DamageMaker damageMaker)
    {
        if (shipUnitController.shipUnitActive)
        {
            currentDamage.Value += damageMaker.damage;

            // Example: args[1] 10 and current 7 hit for 4 reach 11, which strips the added power
            // and resets to 0, dropping the excess.
            if (currentDamage.Value >= args[1])
            {
                currentDamage.Value = 0;
                // Entries are gathered first and removed afterwards, so removal does not happen
                // while the container's entries are being enumerated.
                List<PowerData> powerData_Removes = new List<PowerData>();
                foreach (var VARIABLE in shipUnitController.powerDataContainer.GetPowerDatas())
                {
                    if (VARIABLE.powerDataType == PowerDataType.PowerAdded)
                    {
                        powerData_Removes.Add(VARIABLE);
                    }
                }
                foreach (var VARIABLE in powerData_Removes)
                {
                    shipUnitController.powerDataContainer.RemovePowerData(VARIABLE);
                }
                SkillTextFlow();
                // The sleep is deferred to the next player turn through this flag.
                lose = true;
            }
        }
    }

    public void OnPlayerTurnPreAfter()
    {
        if (shipUnitController.shipUnitActive)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }
    public void OnPlayerTurn()
    {
        if (lose)
        {
            lose = false;
            AddBuff<Buff_Sleep>().count.Value += args[2];
            lineRenderer.colorGradient = grey;
            Yell("CustomYell/302_1", "CustomYell/302_2");

        }
        else
        {
            lineRenderer.colorGradient = gradient;
        }
    }
    public void OnBattleStart()
    {
        if (lineRenderer == null)
        {
            // A unit in row 2 uses the first laser arm; any other row uses the second.
            if (shipUnitController.coor.y == 2)
            {
                lineRenderer = this.FindShipControllerModParticlePartByName<LineRenderer>("LaserArm");
            }
            else
            {
                lineRenderer = this.FindShipControllerModParticlePartByName<LineRenderer>("LaserArm (1)");
            }
            // If no arm is found, the gradients stay unset and setup is tried again next battle
            // start.
            if (lineRenderer == null) return;
            gradient = lineRenderer.colorGradient;
            // Grey keeps the arm's colours but holds alpha at 0.1 across the whole range.
            grey = new Gradient();
            grey.colorKeys = gradient.colorKeys;
            GradientAlphaKey[] gradientAlphaKeys = new GradientAlphaKey[2];
            gradientAlphaKeys[0] = new GradientAlphaKey(0.1f, 0);
            gradientAlphaKeys[1] = new GradientAlphaKey(0.1f, 1);
            grey.alphaKeys = gradientAlphaKeys;

        }



    }
}
