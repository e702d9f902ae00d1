/*
 * Sums the damage this ship takes to HP and shield in num, or in numPreview while previewing, and
 * adds that sum as extra power whenever power is loaded into this unit. num is zeroed at the start
 * of turn calculation. OnUpdater shows the live or preview sum on the part's Text label and
 * rewrites it only when the shown value changes.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 加湿炮：增阻：每当受到伤害，额外获得相应阻力伤害的炮弹数值进入禁行历
/// </summary>
public class Skill_ShieldOffsetPower : ShipUnitSkill, ITurnCaculatePre, IPowerLoaded, IUpdater, IHPDamaged, IShieldDamaged
{
    public void OnHPDamaged(ShipData shipData, DynamicValue<int> value)
    {
        // Only damage to this unit's own ship counts, and HP and shield damage add into the same
        // counter.
        if(shipData == this.shipData)
        {
            num.Value += value.Value;
        }
    }

    public void OnHPDamagedPreview(ShipData shipData, DynamicValue<int> value)
    {
        if (shipData == this.shipData)
        {
            numPreview.Value += value.Value;
        }
    }

    public void OnShieldDamaged(ShipData shipData, int value)
    {
        if (shipData == this.shipData)
        {
            num.Value += value;
        }
    }

    public void OnShieldDamagedPreview(ShipData shipData, int value)
    {
        if (shipData == this.shipData)
        {
            numPreview.Value += value;
        }
    }

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        // Appends num to the base class's extraArgs list.
        extraArgs.Add(num);
    }

    /// <summary>
    /// Holds the last value written to the label; starting at -1 makes the first update write the
    /// label even when the sum is 0.
    /// </summary>
    private int show = -1;

    private TextMeshPro text;
    public override void InitControllerAfter()
    {
        base.InitControllerAfter();

        text = this.FindModPartComponentByName<TextMeshPro>("Text");
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        // A zero sum adds nothing, so loads in an undamaged turn are left unchanged.
        if (num.Value > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, num.Value));

            SkillTextFlow();
        }

    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (numPreview.Value > 0)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, numPreview.Value));

        }
    }

    public void OnTurnCaculatePre()
    {
        // Clears only the live sum; numPreview is not reset here.
        num.Value = 0;
    }

    public void OnUpdater()
    {
        if (Singleton<PreviewManager>.Instance().isPreviewing == false)
        {
            if (show != num.Value)
            {
                show = num.Value;

                if (text != null)
                {

                    text.text = show.ToString();
                }
            }
        }
        else
        {
            if (Singleton<PreviewManager>.Instance().isPreviewing && show != numPreview.Value)
            {
                show = numPreview.Value;

                if (text != null)
                {

                    text.text = show.ToString();
                }
            }
        }
    }
}
