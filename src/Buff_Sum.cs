/*
 * Runs a "sum" counter on a ship unit. Power loaded onto the unit is added to a count, and the
 * count is checked against a limit read from a ship property. Hitting the limit fires the skill's
 * sum effect. Going past it resets the count to zero. Every real-state member has a preview twin
 * that works on separate countPreview/countLimitPreview values and raises the preview event names,
 * so the two states never touch each other. Another buff can take over setup by filling
 * otherInit/otherInitPreview and then calling InitDataByOther, which swaps in its own limit
 * property and trigger action.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class Buff_Sum : Buff, IPowerLoadedAfterOver, IClearLoadEnd
{
    /// <summary>
    /// When set, InitData runs this instead of its own setup, so the owner must call
    /// InitDataByOther from inside it to get any counting at all.
    /// </summary>
    public Action otherInit;
    public Action otherInitPreview;
    /// <summary>
    /// Action run in place of the skill's OnSum when the counter was set up through
    /// InitDataByOther; it stays null on the default path, which TriggerWithOver uses to choose the
    /// route.
    /// </summary>
    Action otherTrigger;
    Action otherTriggerPreview;

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/Sum";

        CreateExhibitController();

        SetNum();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/Sum";

        CreateExhibitController();

        SetNumPreview();
    }

    public override void CreateExhibitController()
    {
        var sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_sum");
        CreateExhibitControllerHandle(sprite);
    }

    /// <summary>
    /// Displays the remaining amount, limit minus count. For example, limit 5 and count 3 shows 2.
    /// A count past the limit gives a negative number and adds a red "!" marker.
    /// </summary>
    protected override void SetNum()
    {
        if (exhibitController != null)
        {
            var num = countLimit.Value - count.Value;
            exhibitController.SetNum(num);
            if(num < 0)
            {
                exhibitController.SetText(RareColor.GetColorForm("FF4D4D", "!"));
            }
        }
    }

    protected override void SetNumPreview()
    {
        if (exhibitController != null)
        {
            var num = countLimitPreview.Value - countPreview.Value;
            exhibitController.SetNumPreview(num);
            if (num < 0)
            {
                exhibitController.SetText(RareColor.GetColorForm("FF4D4D", "!"));
            }
        }
    }

    /// <summary>
    /// Returns right after otherInit, so base setup, the SU limit and the SumHandler hook are all
    /// left to the delegate.
    /// </summary>
    protected override void InitData()
    {
        if(otherInit != null)
        {
            otherInit();
            return;
        }

        base.InitData();

        count.Value = 0;
        // Limit rule that turns 0 or any negative value into 1, so an absent or zero SU property
        // still gives a reachable target of 1.
        countLimit.setLimitCallback = (val) => { return val <= 0 ? 1 : val; };
        countLimit.Value = GetProperty("SU");
        // Every change to count goes through SumHandler, including the resets to 0 done by the
        // trigger methods.
        count.callback += SumHandler;
    }

    /// <summary>
    /// Same setup as the default InitData, but the limit comes from the named property and a
    /// reached limit runs action through SumHandlerByOther instead of the skill's OnSum.
    /// </summary>
    public void InitDataByOther(string property, Action action)
    {
        base.InitData();

        count.Value = 0;
        countLimit.setLimitCallback = (val) => { return val <= 0 ? 1 : val; };
        countLimit.Value = GetProperty(property);
        otherTrigger = action;
        count.callback += SumHandlerByOther;
    }

    protected override void InitDataPreview()
    {
        if (otherInitPreview != null)
        {
            otherInitPreview();
            return;
        }

        base.InitDataPreview();

        countPreview.Value = 0;
        countLimitPreview.setLimitCallback = (val) => { return val <= 0 ? 1 : val; };
        countLimitPreview.Value = GetProperty("SU");
        countPreview.callback += SumHandlerPreview;
    }

    public void InitDataPreviewByOther(string property, Action action)
    {
        // This uses InitDataPreview, like the default preview setup.
        base.InitDataPreview();

        countPreview.Value = 0;
        countLimitPreview.setLimitCallback = (val) => { return val <= 0 ? 1 : val; };
        countLimitPreview.Value = GetProperty(property);
        otherTriggerPreview = action;
        countPreview.callback += SumHandlerByOtherPreview;
    }

    /// <summary>
    /// Checks run in order: exact match triggers, then the optional near-miss rule, then overshoot
    /// fails. Trace with limit 5: reaching 5 triggers; 6 triggers only with sumCareless, otherwise
    /// it fails and resets to 0; 4 triggers only with sumCareless; 3 does nothing.
    /// </summary>
    void SumHandler()
    {
        if (count.Value == countLimit.Value)
        {
            Trigger(this);
            return;
        }
        // Count 0 is excluded so that a reset to 0 with a limit of 1 (difference -1) is not taken
        // as another near-miss sum.
        if (Define.defineValue.sumCareless && count.Value != 0)
        {
            if (count.Value - countLimit.Value == 1 || count.Value - countLimit.Value == -1)
            {
                Trigger(this);
                return;
            }
        }
        if (count.Value > countLimit.Value)
        {
            TriggerFail();
        }
    }

    /// <summary>
    /// Follows the same rules as SumHandler but runs otherTrigger and raises sumTrigger directly,
    /// and an overshoot only zeroes the count without calling TriggerFail. It does nothing while
    /// otherTrigger is null.
    /// </summary>
    void SumHandlerByOther()
    {
        if (otherTrigger == null) return;

        if (count.Value == countLimit.Value)
        {
            count.Value = 0;
            otherTrigger();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.sumTrigger, shipUnitController, (object)this);
            return;
        }
        if (Define.defineValue.sumCareless && count.Value != 0)
        {
            if (count.Value - countLimit.Value == 1 || count.Value - countLimit.Value == -1)
            {
                count.Value = 0;
                otherTrigger();
                Singleton<EventCenter>.Instance().EventTrigger(EventName.sumTrigger, shipUnitController, (object)this);
                return;
            }
        }
        if (count.Value > countLimit.Value)
        {
            count.Value = 0;
        }
    }

    /// <summary>
    /// Negative while still short of the limit and positive past it; for example count 2 with limit
    /// 5 gives -3.
    /// </summary>
    public int OffsetCountToCountLimit()
    {
        return count.Value - countLimit.Value;
    }

    public int OffsetCountToCountLimitPreview()
    {
        return countPreview.Value - countLimitPreview.Value;
    }

    /// <summary>
    /// The count is zeroed before the skill effect and the event run, so anything reacting to them
    /// sees a fresh counter. The skill must implement ISum.
    /// </summary>
    public virtual void Trigger(object source)
    {
        count.Value = 0;
        (shipUnitController.skill as ISum).OnSum();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.sumTrigger, shipUnitController, source);
    }

    public virtual void TriggerFail()
    {
        count.Value = 0;
    }

    void TriggerByOther()
    {
        count.Value = 0;
        otherTrigger();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.sumTrigger, shipUnitController, (object)this);
    }

    /// <summary>
    /// Forces a sum whatever the current count, taking the owner's action when one was installed
    /// and the skill's OnSum otherwise.
    /// </summary>
    public virtual void TriggerWithOver()
    {
        if (otherTrigger == null)
        {
            Trigger(this);
        }
        else
        {
            TriggerByOther();
        }
    }

    void SumHandlerPreview()
    {
        if (countPreview.Value == countLimitPreview.Value)
        {
            TriggerPreview(this);
            return;
        }
        if (Define.defineValue.sumCareless && countPreview.Value != 0)
        {
            if (countPreview.Value - countLimitPreview.Value == 1 || countPreview.Value - countLimitPreview.Value == -1)
            {
                TriggerPreview(this);
                return;
            }
        }
        if (countPreview.Value > countLimitPreview.Value)
        {
            TriggerFailPreview();
        }
    }

    void SumHandlerByOtherPreview()
    {
        if (otherTriggerPreview == null) return;

        if (countPreview.Value == countLimitPreview.Value)
        {
            countPreview.Value = 0;
            otherTriggerPreview();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.sumTriggerPreview, shipUnitController, (object)this);
            return;
        }
        if (Define.defineValue.sumCareless && countPreview.Value != 0)
        {
            if (countPreview.Value - countLimitPreview.Value == 1 || countPreview.Value - countLimitPreview.Value == -1)
            {
                countPreview.Value = 0;
                otherTriggerPreview();
                Singleton<EventCenter>.Instance().EventTrigger(EventName.sumTriggerPreview, shipUnitController, (object)this);
                return;
            }
        }
        if (countPreview.Value > countLimitPreview.Value)
        {
            countPreview.Value = 0;
        }
    }

    public virtual void TriggerPreview(object source)
    {
        countPreview.Value = 0;
        (shipUnitController.skill as ISum).OnSumPreview();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.sumTriggerPreview, shipUnitController, source);
    }

    public virtual void TriggerFailPreview()
    {
        countPreview.Value = 0;
    }

    void TriggerByOtherPreview()
    {
        countPreview.Value = 0;
        otherTriggerPreview();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.sumTriggerPreview, shipUnitController, (object)this);
    }

    public virtual void TriggerWithOverPreview()
    {
        if (otherTriggerPreview == null)
        {
            TriggerPreview(this);
        }
        else
        {
            TriggerByOtherPreview();
        }
    }

    /// <summary>
    /// Reacts only to power loaded onto this unit. The sum event is raised before the power is
    /// added, so listeners still see the old count, and the addition then runs SumHandler.
    /// </summary>
    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        if (powerData.shipUnitController == shipUnitController)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.sum, shipUnitController, powerData);
            count.Value += powerData.power;
        }
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (powerData.shipUnitController == shipUnitController)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.sumPreview, shipUnitController, powerData);
            countPreview.Value += powerData.power;
        }
    }

    public virtual void AddCount(int count)
    {
        this.count.Value += count;
    }

    public virtual void AddCountPreview(int count)
    {
        this.countPreview.Value += count;
    }

    /// <summary>
    /// Zeroes the count without its callback, so neither a trigger nor a fail runs, and then
    /// refreshes the display by hand because no callback did it.
    /// </summary>
    public void OnClearLoadEnd()
    {
        count.SetValueNoCallBack(0);
        SetNum();
    }
}
