/*
 * Splits one sum keyword into three independent counters. Each child Buff_Sum reads its limit from
 * SU1, SU2 or SU3 and, when its limit is reached, calls the matching OnSum1/2/3 (or preview)
 * method of the skill's ISumTri. The parent never counts by itself: it fills its unit fields by
 * hand and sends removal, forced triggers, number refresh, count changes and value copies to all
 * children.
 */
using System.Collections.Generic;

public class Buff_SumTri : Buff_Sum
{
    /// <summary>
    /// Holds the three child counters in order; a child's position decides which of OnSum1/2/3 it
    /// calls.
    /// </summary>
    public List<Buff_Sum> buff_Sums = new List<Buff_Sum>();

    /// <summary>
    /// base.Init is not called. The unit, ship data, controller and side flag are set directly, so
    /// the parent gets no counter or display of its own.
    /// </summary>
    public override void Init(ShipUnitController shipUnitController)
    {
        for (int i = 0; i < 3; i++)
        {
            var buff = new Buff_Sum();
            // Copies the loop variable so each closure keeps its own index 0, 1 or 2 instead of
            // sharing i.
            int index = i;
            // The child's default InitData is replaced: it reads "SU1", "SU2" or "SU3" as its
            // limit and routes a reached sum to SumHandler with its index.
            buff.otherInit = () => { buff_Sums[index].InitDataByOther("SU" + (index + 1).ToString(), () => {SumHandler(index);}); };
            buff.otherInitPreview = () => { buff_Sums[index].InitDataPreviewByOther("SU" + (index + 1).ToString(), () => { SumHandlerPreview(index); }); };
           
            // Added before Init so the buff_Sums[index] lookup inside the delegates finds this
            // child.
            buff_Sums.Add(buff);
            buff.Init(shipUnitController);
        }
        
        this.shipUnitController = shipUnitController;
        this.shipData = shipUnitController.shipController.shipData;
        this.shipController = shipUnitController.shipController as ShipController;
        this.isPlayer = shipUnitController.shipController.playerflag;

        keyWordString = "KeyWord/Sum";
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        for (int i = 0; i < 3; i++)
        {
            var buff = new Buff_Sum();
            int index = i;
            buff.otherInitPreview = () => { buff_Sums[index].InitDataPreviewByOther("SU" + (index + 1).ToString(), () => { SumHandlerPreview(index); }); };

            buff_Sums.Add(buff);
            buff.InitPreview(shipUnitController);
        }

        this.shipUnitController = shipUnitController;
        this.shipData = shipUnitController.shipController.shipData;
        this.shipController = shipUnitController.shipController as ShipController;
        this.isPlayer = shipUnitController.shipController.playerflag;

        keyWordString = "KeyWord/Sum";
    }

    /// <summary>
    /// Left empty so the parent shows no icon; each child makes its own.
    /// </summary>
    public override void CreateExhibitController()
    {
    }

    /// <summary>
    /// Maps a child index to the skill's matching ISumTri method. Any index other than 0, 1 or 2
    /// does nothing.
    /// </summary>
    void SumHandler(int i)
    {
        if (i == 0)
        {
            (shipUnitController.skill as ISumTri).OnSum1();
        }
        else if (i == 1)
        {
            (shipUnitController.skill as ISumTri).OnSum2();
        }
        else if (i == 2)
        {
            (shipUnitController.skill as ISumTri).OnSum3();
        }
    }

    void SumHandlerPreview(int i)
    {
        if (i == 0)
        {
            (shipUnitController.skill as ISumTri).OnSum1Preview();
        }
        else if (i == 1)
        {
            (shipUnitController.skill as ISumTri).OnSum2Preview();
        }
        else if (i == 2)
        {
            (shipUnitController.skill as ISumTri).OnSum3Preview();
        }
    }

    public override void Remove()
    {
        foreach (var item in buff_Sums)
        {
            item.Remove();
        }

        base.Remove();
    }

    public override void RemovePreview()
    {
        foreach (var item in buff_Sums)
        {
            item.RemovePreview();
        }

        base.RemovePreview();
    }

    /// <summary>
    /// Forces every child to fire. Each child has an otherTrigger, so each goes through its own
    /// OnSum1/2/3 route.
    /// </summary>
    public override void TriggerWithOver()
    {
        foreach (var item in buff_Sums)
        {
            item.TriggerWithOver();
        }
    }

    public override void TriggerWithOverPreview()
    {
        foreach (var item in buff_Sums)
        {
            item.TriggerWithOverPreview();
        }
    }

    public override void RefreshNum()
    {
        foreach (var item in buff_Sums)
        {
            item.RefreshNum();
        }
    }

    public override void AddCount(int count)
    {
        for (int i = 0; i < buff_Sums.Count; i++)
        {
            buff_Sums[i].AddCount(count);
        }
    }

    public override void AddCountPreview(int count)
    {
        for (int i = 0; i < buff_Sums.Count; i++)
        {
            buff_Sums[i].AddCountPreview(count);
        }
    }

    /// <summary>
    /// Copies child by child at matching positions; src must be a Buff_SumTri with at least as many
    /// children.
    /// </summary>
    public override void CopyValue(Buff src)
    {
        for (int i = 0; i < buff_Sums.Count; i++)
        {
            buff_Sums[i].CopyValue((src as Buff_SumTri).buff_Sums[i]);
        }
    }
}
