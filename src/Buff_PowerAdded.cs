/*
 * Shows the total power added to the owner unit as the buff's count, and reports each change as an
 * event. OnPowerAddedChange keeps only the owner's changes. OnChange compares the old and new
 * totals and picks battle or preview event names from PreviewManager.isPreviewing. Refresh then
 * shows or hides the icon. The same recompute-and-refresh step runs at init and when a preview
 * ends.
 */
using UnityEngine;

public class Buff_PowerAdded : Buff, IPowerAddedChange
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/PowerAdded";
        Check();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/PowerAdded";
        Check();
    }

    public void OnPowerAddedChange(PowerData powerData)
    {
        // Null data is not filtered out, so a change with no source data still triggers a
        // recompute.
        if (powerData != null && powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        OnChange(powerData);
    }

    private void Check()
    {
        num.Value = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        Refresh();
    }

    private void OnChange(PowerData powerData)
    {
        int lastnum = num.Value;
        num.Value = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        // An unchanged total raises no event and skips Refresh.
        if (lastnum == num.Value)
        {
            return;
        }
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            // Example: a total going from 2 to 5 raises powerAddedAdd with 3, and going from 5 to
            // 1 raises powerAddedRemove with 4.
            if (lastnum < num.Value)
            {
                Singleton<EventCenter>.Instance().EventTrigger<PowerData, int>(EventName.powerAddedAdd, powerData, num.Value - lastnum);
            }
            else if (lastnum > num.Value)
            {
                Singleton<EventCenter>.Instance().EventTrigger<PowerData, int>(EventName.powerAddedRemove, powerData, lastnum - num.Value);
            }
        }
        else
        {
            if (lastnum < num.Value)
            {
                Singleton<EventCenter>.Instance().EventTrigger<PowerData, int>(EventName.powerAddedAddPreview, powerData, num.Value - lastnum);
            }
            else if (lastnum > num.Value)
            {
                Singleton<EventCenter>.Instance().EventTrigger<PowerData, int>(EventName.powerAddedRemovePreview, powerData, lastnum - num.Value);
            }
        }
        Refresh();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_poweradd"));
    }

    private void Refresh()
    {
        num.Value = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        // Before inited is set, countPreview is copied from count.
        if (!inited)
        {
            countPreview.Value = count.Value;
        }
        // The icon is created only when the total is nonzero, and count is updated only then too.
        // A zero total hides the icon and leaves count at its last value.
        if (num.Value != 0)
        {
            if (exhibitController == null)
            {
                CreateExhibitController();
            }
            count.Value = num.Value;
            exhibitController.Show();
        }
        else
        {
            if (exhibitController != null)
            {
                exhibitController.Hide();
            }
        }
    }

    /// <summary>
    /// Recomputes the total after the preview ends so the display matches battle state.
    /// </summary>
    protected override void PreviewEndOver()
    {
        base.PreviewEndOver();
        num.Value = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        Refresh();
    }
}
