/*
 * Gives a skill that implements IOverclockTwo two separate overclock thresholds by holding two
 * inner Buff_Overclock instances. Init fills the owner fields directly and creates the inner
 * buffs. Their otherInit hooks read properties OC1 and OC2 and bind OnOverclock and
 * OnOverclockTwo. Limits, triggers, removal, offsets, number refresh and copying all pass through
 * to the inner buffs in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buff_OverclockTwo : Buff_Overclock
{
    public List<Buff_Overclock> buff_Overclocks = new List<Buff_Overclock>();

    public override void Init(ShipUnitController shipUnitController)
    {
        // Owner fields are set by hand instead of calling base.Init. Apart from the keyword, the
        // wrapper sets up no count or icon of its own.
        this.shipUnitController = shipUnitController;
        this.shipData = shipUnitController.shipController.shipData;
        this.shipController = shipUnitController.shipController as ShipController;
        isPlayer = shipUnitController.shipController.playerflag;
        // Switches off the wrapper's own try-load prompt. Each inner buff keeps its own flag.
        hasNoOverclockEffect = true;
        for (int i = 0; i < 2; i++)
        {
            Buff_Overclock unit = new Buff_Overclock();
            // Each closure gets its own copy of the index. Without it, both lambdas would share
            // the loop variable, which ends at 2, and would index past the list.
            int temp = i;
            unit.otherInit = () =>
            {
                // Index 0 reads OC1 with OnOverclock; index 1 reads OC2 with OnOverclockTwo.
                buff_Overclocks[temp].InitDataByOther("OC" + (temp + 1), GetAction(temp));
            };
            unit.otherInitPreview = () =>
            {
                buff_Overclocks[temp].InitDataPreviewByOther("OC" + (temp + 1), GetActionPreview(temp));
            };
            // The unit is added before unit.Init, so buff_Overclocks[temp] already exists if
            // otherInit runs during that call.
            buff_Overclocks.Add(unit);
            unit.Init(shipUnitController);
        }
        this.keyWordString = "KeyWord/Overclock";
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/Overclock";
        CreateExhibitController();
    }

    /// <summary>
    /// Left empty, so the wrapper has no icon; the inner buffs create their own.
    /// </summary>
    public override void CreateExhibitController()
    {
    }

    private System.Action<PowerData> GetAction(int i)
    {
        if (i == 0)
        {
            return ((IOverclockTwo)shipUnitController.skill).OnOverclock;
        }
        else
        {
            return ((IOverclockTwo)shipUnitController.skill).OnOverclockTwo;
        }
    }

    private System.Action<PowerData> GetActionPreview(int i)
    {
        if (i == 0)
        {
            return ((IOverclockTwo)shipUnitController.skill).OnOverclockPreview;
        }
        else
        {
            return ((IOverclockTwo)shipUnitController.skill).OnOverclockTwoPreview;
        }
    }

    public override void GetLimits(ref List<int> result)
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.GetLimits(ref result);
        }
    }

    public override void GetLimitsPreview(ref List<int> result)
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.GetLimitsPreview(ref result);
        }
    }

    public override void TriggerTwice()
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.TriggerTwice();
        }
    }

    public override void TriggerTwicePreview()
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.TriggerTwicePreview();
        }
    }

    public override void TriggerByOther(PowerData powerData)
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.TriggerByOther(powerData);
        }
    }

    public override void TriggerByOtherPreview(PowerData powerData)
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.TriggerByOtherPreview(powerData);
        }
    }

    public override void Remove()
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.Remove();
        }
        base.Remove();
    }

    public override void RemovePreview()
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.RemovePreview();
        }
        base.RemovePreview();
    }

    /// <summary>
    /// Writes each inner count directly, and each value is still clamped to at least 1 by that
    /// buff's limit callback.
    /// </summary>
    public override void SetCountOffset(int val)
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.count.Value += val;
        }
    }

    public override void SetHasNoOverclockEffect(bool val = true)
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.SetHasNoOverclockEffect(val);
        }
    }

    public override void RefreshNum()
    {
        foreach (Buff_Overclock i in buff_Overclocks)
        {
            i.RefreshNum();
        }
    }

    /// <summary>
    /// Inner buffs are paired by index. src must be a Buff_OverclockTwo with at least as many inner
    /// buffs, or the cast or the index throws. base.CopyValue is not called.
    /// </summary>
    public override void CopyValue(Buff src)
    {
        for (int i = 0; i < buff_Overclocks.Count; i++)
        {
            buff_Overclocks[i].CopyValue(((Buff_OverclockTwo)src).buff_Overclocks[i]);
        }
    }
}
