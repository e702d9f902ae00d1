/*
 * Implements a click-to-use ability with a cooldown in turns. The count starts at the "US"
 * property. OnTurnCount lowers it by one while once is true, and the buff becomes clickable when
 * useable is true and the count reaches zero. Triggering calls the skill's IUse.OnClick, resets
 * the count to its limit, raises the use event with the click action, and plays a sound. The
 * preview methods mirror this on the preview values without sound.
 */
using UnityEngine;

public class Buff_Use : Buff_Click,ITurnCount
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        keyWordString = "KeyWord/Use";
        CreateExhibitController();
    }
    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        keyWordString = "KeyWord/Use";
        CreateExhibitController();
    }
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_use"));
    }

    protected override void InitData()
    {
        base.InitData();
        count.Value = GetProperty("US");
        countLimit.Value = GetProperty("US");
        // The limit callback clamps the count at zero, so OnTurnCount never drives it negative and
        // the ==0 check in CheckClickable stays reachable. Example: US of 2 gives counts of 1,
        // then 0, then 0 again.
        count.setLimitCallback = (value) =>
        {
            return value < 0 ? 0 : value;
        };
    }
    protected override void InitDataPreview()
    {
        base.InitDataPreview();
        countPreview.Value = GetProperty("US");
        countLimitPreview.Value = GetProperty("US");
        countPreview.setLimitCallback = (value) =>
        {
            return value < 0 ? 0 : value;
        };
    }
    public override bool OnTrigger()
    {
        // Does nothing and reports false while once is false.
        if(!once.Value)
        {
            return false;
        }

        (shipUnitController.skill as IUse).OnClick();
        // The cooldown restarts from countLimit right after the skill runs.
        count.Value = countLimit.Value;

        // The event carries the skill's OnClick delegate, so a listener receives the same click
        // action alongside the unit.
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController,System.Action>(EventName.use, shipUnitController, (shipUnitController.skill as IUse).OnClick);

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Select_3");
        return true;
    }
    public override bool OnTriggerPreview()
    {
        if (!oncePreview.Value)
        {
            return false;
        }
        (shipUnitController.skill as IUse).OnClickPreview();
        // Here the preview event is raised before the count reset, while the live path resets
        // first.
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, System.Action>(EventName.usePreview, shipUnitController, (shipUnitController.skill as IUse).OnClickPreview);
        countPreview.Value = countLimitPreview.Value;
        return true;
    }
    public void OnTurnCount()
    {
        if (!once.Value)
        {
            return;
        }
        // The clamp set in InitData stops this decrement at zero.
        count.Value--;
    }

    public override bool CheckClickable()
    {
        // The buff is clickable only when the cooldown has fully run out; any count above zero
        // blocks it.
        if (useable && count.Value==0)
        {
            return true;
        }
        return false;
    }
    public override bool CheckClickablePreview()
    {
        if (useable && countPreview.Value == 0)
        {
            return true;
        }
        return false;
    }
}
