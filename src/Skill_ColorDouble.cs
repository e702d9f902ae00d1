/*
 * When this unit starts loading a power, gives extra power for each of that power's colors already
 * held elsewhere in the unit. For each color it finds the first slot whose power data, or one of
 * whose empty datas, has that color, and counts 1. The total is multiplied by args[0]. The preview
 * version also checks each slot's preview data and preview empty datas.
 */
using UnityEngine;

public class Skill_ColorDouble : ShipUnitSkill, IPowerLoading
{
    public void OnPowerLoading(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        // Each color adds at most 1, however many slots share it.
        var count = 0;
        // Example: an incoming red and blue power, where another slot holds red, gives count 1 and
        // therefore args[0] extra. If blue is also found, the count is 2 and the bonus is 2 *
        // args[0].
        foreach (var color in powerData.GetFromPowerColors().colorList)
        {
            foreach (var slot in shipUnitController.unitSlots)
            {
                // The incoming power is excluded so that it cannot match its own colors.
                if (slot.powerData != powerData)
                {
                    if (slot.powerData != null && slot.powerData.GetFromPowerColors().HasColor(color))
                    {
                        count++;
                        break;
                    }
                }
                if (slot.emptyDatas.Count > 0)
                {
                    var isBreak = false;
                    foreach (var item in slot.emptyDatas)
                    {
                        if (item != powerData)
                        {
                            if (item != null && item.GetFromPowerColors().HasColor(color))
                            {
                                count++;
                                isBreak = true;
                                break;
                            }
                        }
                    }
                    // Leaves the slot loop after a match in empty data, so the color is not
                    // counted twice.
                    if (isBreak)
                    {
                        break;
                    }
                }
            }
        }

        if (count > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, count * args[0]));
            SkillTextFlow();
        }
    }

    public void OnPowerLoadingPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        var count = 0;
        foreach (var color in powerData.GetFromPowerColors().colorList)
        {
            foreach (var slot in shipUnitController.unitSlots)
            {
                if (slot.powerData != powerData)
                {
                    if (slot.powerData != null && slot.powerData.GetFromPowerColors().HasColor(color))
                    {
                        count++;
                        break;
                    }
                }
                // Preview data counts like live data, so colors that are only previewed still
                // contribute.
                if (slot.powerDataPreview != powerData)
                {
                    if (slot.powerDataPreview != null && slot.powerDataPreview.GetFromPowerColors().HasColor(color))
                    {
                        count++;
                        break;
                    }
                }
                var isBreak = false;
                if (slot.emptyDatas.Count > 0)
                {
                    
                    foreach (var item in slot.emptyDatas)
                    {
                        if (item != powerData)
                        {
                            if (item != null && item.GetFromPowerColors().HasColor(color))
                            {
                                count++;
                                isBreak = true;
                                break;
                            }
                        }
                    }
                }

                if (isBreak)
                {
                    break;
                }

                // The slot's preview empty datas are checked last, and only when nothing matched
                // earlier in this slot.
                if (slot.emptyDatasPreview.Count > 0)
                {

                    foreach (var item in slot.emptyDatasPreview)
                    {
                        if (item != powerData)
                        {
                            if (item != null && item.GetFromPowerColors().HasColor(color))
                            {
                                count++;
                                isBreak = true;
                                break;
                            }
                        }
                    }
                }

                if (isBreak)
                {
                    break;
                }
            }
        }

        // A count of zero previews nothing, which matches the live path.
        if (count > 0)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, count * args[0]));
        }
    }
}
