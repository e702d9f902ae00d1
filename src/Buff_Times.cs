/*
 * A clickable ability with a fixed number of uses and a per-turn cap. count holds the uses left,
 * taken from property TI and kept at 0 or above. countLimit is used here to count uses this turn
 * and is reset at each player turn start. A click runs the skill's ITimes.OnClick, uses one
 * charge, raises the times event with a replay action and plays a sound. Preview members mirror
 * this on separate values and play no sound.
 */
using UnityEngine;
using System;

public class Buff_Times : Buff_Click, IPlayerTurnInit
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/Times";
        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/Times";
        CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        var sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_consume");
        CreateExhibitControllerHandle(sprite);
    }

    protected override void InitData()
    {
        base.InitData();
        count.Value = GetProperty("TI");
        countLimit.Value = 0;
        // Keeps the remaining uses from going below 0.
        count.setLimitCallback = (value) => { return (value < 0 ? 0 : value); };
    }

    protected override void InitDataPreview()
    {
        base.InitDataPreview();
        countPreview.Value = GetProperty("TI");
        countLimitPreview.Value = 0;
        countPreview.setLimitCallback = (value) => { return (value < 0 ? 0 : value); };
    }

    /// <summary>
    /// Only checks the per-turn cap; remaining uses are checked by CheckClickable, which callers
    /// are expected to consult first.
    /// </summary>
    public override bool OnTrigger()
    {
        if (countLimit.Value >= Define.defineValue.timesPerTurnLimit)
        {
            return false;
        }
        (shipUnitController.skill as ITimes).OnClick();

        count.Value -= 1;
        countLimit.Value += 1;

        // Passes OnClick as an Action so listeners can repeat the effect.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.times, shipUnitController,
            new Action((shipUnitController.skill as ITimes).OnClick));
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Select_3", false, null, true);

        return true;
    }

    public override bool OnTriggerPreview()
    {
        if (countLimitPreview.Value >= Define.defineValue.timesPerTurnLimit)
        {
            return false;
        }
        (shipUnitController.skill as ITimes).OnClickPreview();

        countPreview.Value -= 1;
        countLimitPreview.Value += 1;

        Singleton<EventCenter>.Instance().EventTrigger(EventName.timesPreview, shipUnitController,
            new Action((shipUnitController.skill as ITimes).OnClickPreview));

        return true;
    }

    /// <summary>
    /// Runs the click effect, event and sound without spending a use or counting toward the
    /// per-turn cap.
    /// </summary>
    public void OnTriggerEffectByOther()
    {
        (shipUnitController.skill as ITimes).OnClick();

        Singleton<EventCenter>.Instance().EventTrigger(EventName.times, shipUnitController,
            new Action((shipUnitController.skill as ITimes).OnClick));
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Select_3", false, null, true);
    }

    public void OnTriggerEffectByOtherPreview()
    {
        (shipUnitController.skill as ITimes).OnClickPreview();

        Singleton<EventCenter>.Instance().EventTrigger(EventName.timesPreview, shipUnitController,
            new Action((shipUnitController.skill as ITimes).OnClickPreview));
    }

    /// <summary>
    /// Clickable only when usable, with uses left and under the cap. For example, with TI 5 and a
    /// cap of 2, two clicks leave count 3 and countLimit 2, so it becomes false until
    /// OnPlayerTurnInit.
    /// </summary>
    public override bool CheckClickable()
    {
        if(useable && count.Value > 0 && countLimit.Value < Define.defineValue.timesPerTurnLimit)
        {
            return true;
        }
        return false;
    }

    public override bool CheckClickablePreview()
    {
        if (useable && countPreview.Value > 0 && countLimitPreview.Value < Define.defineValue.timesPerTurnLimit)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets only the real per-turn counter; countLimitPreview is not touched.
    /// </summary>
    public void OnPlayerTurnInit()
    {
        countLimit.Value = 0;
    }
}
