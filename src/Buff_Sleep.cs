/*
 * Deactivates the owner unit while count is positive and reactivates it when the buff goes.
 * OnClearLoadEnd counts down by one. The count callback sets num to 1 or removes the buff. The num
 * callback switches shipUnitActive, the off particle and the sleep or wake event. With infinite
 * set there is no cap, no countdown and no number text. Preview mirrors all of this with
 * countPreview, numPreview and the preview events.
 */
using UnityEngine;

public class Buff_Sleep : Buff, IClearLoadEnd
{
    public bool infinite;

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/Sleep";
        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/Sleep";
        CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_sleep"));
    }

    protected override void InitData()
    {
        base.InitData();
        // Count is capped at 99 unless infinite is set, so 120 is stored as 99.
        count.setLimitCallback = (val) =>
        {
            if (infinite)
            {
                return val;
            }
            if (val > 99)
            {
                val = 99;
            }
            return val;
        };
        count.callback += () =>
        {
            // A count of 2 keeps num at 1, while a count of 0 removes the buff unless it is
            // infinite.
            if (count.Value > 0 || infinite)
            {
                num.Value = 1;
            }
            else
            {
                Remove();
            }
        };
        num.callback += () =>
        {
            if (num.Value == 1)
            {
                // The early return on an already inactive unit prevents a repeated particle and
                // sleep event.
                if (!shipUnitController.shipUnitActive) return;
                shipUnitController.shipUnitActive = false;
                shipUnitController.ActivePartical(FilePath.activeOff);
                Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.sleep, shipUnitController);
            }
            else
            {
                // Waking only happens if the unit is inactive, for the same reason.
                if (shipUnitController.shipUnitActive) return;
                shipUnitController.shipUnitActive = true;
                shipUnitController.DisablePartical(FilePath.activeOff);
                Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.wake, shipUnitController);
            }
        };
    }

    protected override void InitDataPreview()
    {
        base.InitDataPreview();
        countPreview.setLimitCallback = (val) =>
        {
            if (infinite)
            {
                return val;
            }
            if (val > 99)
            {
                val = 99;
            }
            return val;
        };
        countPreview.callback += () =>
        {
            if (countPreview.Value > 0 || infinite)
            {
                numPreview.Value = 1;
            }
            else
            {
                RemovePreview();
            }
        };
        numPreview.callback += () =>
        {
            if (numPreview.Value == 1)
            {
                if (!shipUnitController.shipUnitActive) return;
                shipUnitController.shipUnitActive = false;
                shipUnitController.ActivePartical(FilePath.activeOff);
                Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.sleepPreview, shipUnitController);
            }
            else
            {
                if (shipUnitController.shipUnitActive) return;
                shipUnitController.shipUnitActive = true;
                shipUnitController.DisablePartical(FilePath.activeOff);
                Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.wakePreview, shipUnitController);
            }
        };
    }

    public override void Remove()
    {
        // num and numPreview are set to 0 before base.Remove, so their callbacks can run the wake
        // branch while the buff is still set up.
        num.Value = 0;
        numPreview.Value = 0;
        base.Remove();
    }

    public override void RemovePreview()
    {
        numPreview.Value = 0;
        base.RemovePreview();
    }

    protected override void SetNum()
    {
        base.SetNum();
        if (infinite)
        {
            // An infinite sleep shows no number.
            exhibitController.SetText("");
        }
    }

    protected override void SetNumPreview()
    {
        base.SetNumPreview();
        if (infinite)
        {
            exhibitController.SetText("");
        }
    }

    public void SetSleepInfinite()
    {
        // The flag is set before the count, so 99 skips the cap and the count callback sees
        // infinite.
        infinite = true;
        count.Value = 99;
    }

    public void OnClearLoadEnd()
    {
        // An infinite sleep never counts down.
        if (!infinite)
        {
            count.Value -= 1;
        }
    }

    public override void CopyValue(Buff src)
    {
        base.CopyValue(src);
        // The infinite flag is copied only from another Buff_Sleep.
        if (src is Buff_Sleep)
        {
            infinite = ((Buff_Sleep)src).infinite;
        }
    }
}
