using System;
using UnityEngine;

/// <summary>
/// Countdown of an ICountDown unit. count holds the turns left, starting at countLimit (the "CD"
/// property), and drops by one on each of the side's turn counts. At zero the skill's countdown
/// effect fires, num counts it and count starts again from countLimit.
/// </summary>
public class Buff_CountDown : Buff, ITurnCount
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        keyWordString = "KeyWord/CountDown";
        CreateExhibitController();
        SetNum();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        keyWordString = "KeyWord/CountDown";
        CreateExhibitController();
        SetNumPreview();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_countdown"));
    }

    protected override void InitData()
    {
        base.InitData();
        countLimit.setLimitCallback = (val) => val <= 0 ? 1 : val;
        countLimit.Value = GetProperty("CD");
        count.Value = countLimit.Value;
    }

    protected override void InitDataPreview()
    {
        base.InitDataPreview();
        countLimitPreview.setLimitCallback = (val) => val <= 0 ? 1 : val;
        countLimitPreview.Value = GetProperty("CD");
        countPreview.Value = countLimitPreview.Value;
    }

    /// <summary>
    /// The countdown trigger passes the effect on, so its listeners can run it again.
    /// </summary>
    public void OnTurnCount()
    {
        count.Value -= 1;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.countDown, shipUnitController);
        if (count.Value > 0)
        {
            return;
        }
        count.Value = countLimit.Value;
        num.Value += 1;
        ICountDown countDown = shipUnitController.skill as ICountDown;
        countDown.OnCountDown();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.countDownTrigger, shipUnitController, new Action(countDown.OnCountDown));
    }
}
