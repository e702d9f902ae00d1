/*
 * OnLoadFull loads args[0] extra power, and LoadFullCheck decides when it is due by testing
 * whether this unit's slot values form a run of consecutive integers. The check gathers the power
 * of each filled slot and of every non-null emptyDatas entry, sorts the values, and requires each
 * neighbour to differ by exactly 1. The preview check also reads powerDataPreview for slots with
 * no live power and adds emptyDatasPreview.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 增琴炮：渐变：当1排炮灰呈现连续自然数时，触发：力量+xx
/// </summary>
public class Skill_StraightPowerUp : ShipUnitSkill, ILoadFull
{
    public void OnLoadFull()
    {
        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }

    public override bool LoadFullCheck()
    {
        List<int> values = new List<int>();

        foreach (var item in shipUnitController.unitSlots)
        {
            if (item.powerData != null)
            {
                values.Add(item.powerData.power);
            }

            if (item.emptyDatas.Count > 0)
            {
                foreach (var data in item.emptyDatas)
                {
                    if (data != null)
                    {
                        values.Add(data.power);
                    }
                }
            }

        }

        // Sorting makes the order in the row irrelevant: 3,1,2 sorts to 1,2,3 and passes, while
        // 1,2,2 fails on the repeated 2 and 1,3 fails on the gap.
        values.Sort();

        bool result = true;

        // Zero values or a single value always count as consecutive.
        if (values.Count > 1)
        {
            for (int i = 0; i < values.Count - 1; i++)
            {
                if (values[i + 1] - values[i] != 1)
                {
                    result = false;
                }
            }
        }
        else
        {
            result = true;
        }

        return result;
    }

    public void OnLoadFullPreview()
    {
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }


    public override bool LoadFullCheckPreview()
    {
        List<int> values = new List<int>();

        foreach (var item in shipUnitController.unitSlots)
        {
            // Live power wins over preview power in the same slot, so each slot adds at most one
            // of the two.
            if (item.powerData != null)
            {
                values.Add(item.powerData.power);
            }
            else if (item.powerDataPreview != null)
            {
                values.Add(item.powerDataPreview.power);
            }

            if (item.emptyDatas.Count > 0)
            {
                foreach (var data in item.emptyDatas)
                {
                    if (data != null)
                    {
                        values.Add(data.power);
                    }
                }
            }

            // Preview empty entries are added on top of the live ones, not in place of them.
            if (item.emptyDatasPreview.Count > 0)
            {
                foreach (var data in item.emptyDatasPreview)
                {
                    if (data != null)
                    {
                        values.Add(data.power);
                    }
                }
            }

        }

        values.Sort();

        bool result = true;

        if (values.Count > 1)
        {
            for (int i = 0; i < values.Count - 1; i++)
            {
                if (values[i + 1] - values[i] != 1)
                {
                    result = false;
                }
            }
        }
        else
        {
            result = true;
        }

        return result;
    }

}
