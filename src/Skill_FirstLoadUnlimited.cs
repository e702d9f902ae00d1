/*
 * Turns up to args[0] power loads per turn, into each same-side unit to the left of this one, into
 * empty-slot loads, counting the uses per unit in signCount. CheckleftUnit compares those counts
 * with the limit. It fires the animator's Trigger each time the all-used state changes, which tri
 * tracks. The preview works on signCountPreview, a copy taken at preview start, so previews never
 * change the real counts.
 */
using System.Collections.Generic;
using UnityEngine;


public class Skill_FirstLoadUnlimited : ShipUnitSkill, IPlayerTurnInit, ITryLoadPower, IRangeEffectUnit, IPreviewStart, IExchange, IClearLoadEnd
{
    /// <summary>
    /// Per-unit count of loads already changed this turn; emptied at each player turn start.
    /// </summary>
    private Dictionary<ShipUnitController, int> signCount = new Dictionary<ShipUnitController, int>();
    private Dictionary<ShipUnitController, int> signCountPreview = new Dictionary<ShipUnitController, int>();
    /// <summary>
    /// tri records whether every left unit had reached the limit at the last check; check is
    /// scratch that the lambdas set.
    /// </summary>
    private bool check = true;
    private bool tri = false;
    private Animator animator;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // The animator may be missing, so each use checks it for null.
        animator = FindModPartComponentByName<Animator>();
    }

    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        CheckleftUnit();
    }

    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
    }

    public void OnPlayerTurnInit()
    {
        signCount.Clear();
    }
    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        signCountPreview.Clear();
        // Copies the real counts so a preview starts from the loads already used this turn.
        foreach (var kv in signCount)
        {
            signCountPreview.Add(kv.Key, kv.Value);
        }
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((ShipUnitController unit) =>
        {
            action.Invoke(unit);
        }, ShipUnitTag.NoLimit, Vector2Int.left);
    }

    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;
        if (!IsDir(shipUnitController, Vector2Int.left))
            return;
        // Example with args[0] = 2: the first two loads into one left unit reach counts 1 and 2
        // and are marked emptySlot, and the third finds 2 and is left as is.
        if (signCount.ContainsKey(shipUnitController) && signCount[shipUnitController] >= args[0])
            return;
        if (signCount.ContainsKey(shipUnitController))
        {
            signCount[shipUnitController]++;
        }
        else
        {
            signCount.Add(shipUnitController, 1);
        }
        energyData.energyDataLoadInfo.emptySlot = true;
        CheckleftUnit();
        SkillTextFlow();
    }
    private void CheckleftUnit()
    {
        // When not triggered, tri flips on only if every left unit has reached the limit. With no
        // left units, check stays true, so it flips on. When triggered, tri flips back if any left
        // unit is under the limit.
        if (!tri)
        {
            check = true;
            GetDirUnitsAction((ShipUnitController unit) =>
            {
                if (!signCount.ContainsKey(unit) || (signCount.ContainsKey(unit) && signCount[unit] < args[0]))
                {
                    check = false;
                }
            }, ShipUnitTag.NoLimit, Vector2Int.left);
            if (check)
            {
                tri = !tri;
                if (animator != null)
                    animator.SetTrigger("Trigger");
            }
        }
        else
        {
            check = false;
            GetDirUnitsAction((ShipUnitController unit) =>
            {
                if (!signCount.ContainsKey(unit) || (signCount.ContainsKey(unit) && signCount[unit] < args[0]))
                {
                    check = true;
                }
            }, ShipUnitTag.NoLimit, Vector2Int.left);
            if (check)
            {
                tri = !tri;
                if (animator != null)
                    animator.SetTrigger("Trigger");
            }
        }
    }
    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;
        if (!IsDir(shipUnitController, Vector2Int.left))
            return;
        if (signCountPreview.ContainsKey(shipUnitController) && signCountPreview[shipUnitController] >= args[0])
            return;
        if (signCountPreview.ContainsKey(shipUnitController))
        {
            signCountPreview[shipUnitController]++;
        }
        else
        {
            signCountPreview.Add(shipUnitController, 1);
        }
        energyData.energyDataLoadInfo.emptySlot = true;
    }

    public void OnClearLoadEnd()
    {
        CheckleftUnit();
    }
}
