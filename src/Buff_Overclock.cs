/*
 * Runs a skill's overclock handler when power loaded onto the owning ship unit is large enough,
 * and asks for confirmation before a load that would not be. The InitData overrides read a
 * threshold into count from a skill property, clamp it to at least 1, and bind action to the
 * skill's handler. otherInit and otherInitPreview let a container swap in its own setup through
 * InitDataByOther. Each trigger method tests the power against count, or against purple color when
 * overclockPurple is on. On a pass it stores the data, calls action and raises the overclock
 * event. Battle and preview paths are kept apart with their own counts, handlers, stored data and
 * event names.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buff_Overclock : Buff, IPowerLoadedAfterOver, ITryLoadPowerAfter
{
    /// <summary>
    /// When set, InitData runs this instead of its default setup. Buff_OverclockTwo uses it to
    /// point each inner buff at InitDataByOther with its own property and handler.
    /// </summary>
    public System.Action otherInit;

    public System.Action otherInitPreview;

    public System.Action<PowerData> action;

    public System.Action<PowerData> actionPreview;

    /// <summary>
    /// Holds the last power data that passed in Trigger or TriggerByOther. TriggerTwice tests it
    /// again and fires again with it.
    /// </summary>
    public PowerData triggeredPowerData;

    private PowerData triggeredPowerDataPreview;

    public bool hasNoOverclockEffect;

    /// <summary>
    /// Scratch list that OnTryLoadPowerAfter reuses. GetLimits fills it and it is cleared before
    /// each check.
    /// </summary>
    private List<int> limits = new List<int>();

    /// <summary>
    /// Holds the unit whose confirmation panel is open. While it matches, OnTryLoadPowerAfter
    /// returns early for that unit. The confirm and cancel callbacks both set it back to null.
    /// </summary>
    private ShipUnitController noOverClockCheckTemp;

    private bool check;

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/Overclock";
        CreateExhibitController();
        SetNum();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/Overclock";
        CreateExhibitController();
        SetNumPreview();
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfter, OnTryLoadPowerAfter);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfter, OnTryLoadPowerAfter);
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_overclock"));
    }

    protected override void InitData()
    {
        // The custom setup replaces the whole default path, base.InitData included, so the
        // delegate must do that work itself, as InitDataByOther does.
        if (otherInit != null)
        {
            otherInit();
            return;
        }
        base.InitData();
        // The limit callback maps any value of 0 or below to 1, so a threshold of -3 is stored as
        // 1 and a load of power 0 never passes on amount alone.
        count.setLimitCallback = (val) => val <= 0 ? 1 : val;
        count.Value = GetProperty("OC");
        // The cast needs the skill to implement IOverclock; any other skill throws
        // InvalidCastException here.
        action = ((IOverclock)shipUnitController.skill).OnOverclock;
    }

    /// <summary>
    /// Does the same setup as the default path, but the caller picks the property name and the
    /// handler. It skips the otherInit check, so it can be called from inside otherInit without
    /// recursing.
    /// </summary>
    public void InitDataByOther(string property, System.Action<PowerData> overclockAction)
    {
        base.InitData();
        count.setLimitCallback = (val) => val <= 0 ? 1 : val;
        count.Value = GetProperty(property);
        action = overclockAction;
    }

    protected override void InitDataPreview()
    {
        if (otherInitPreview != null)
        {
            otherInitPreview();
            return;
        }
        base.InitDataPreview();
        countPreview.setLimitCallback = (val) => val <= 0 ? 1 : val;
        countPreview.Value = GetProperty("OC");
        actionPreview = ((IOverclock)shipUnitController.skill).OnOverclockPreview;
    }

    public void InitDataPreviewByOther(string property, System.Action<PowerData> overclockAction)
    {
        // This uses InitDataPreview, like the default preview setup.
        base.InitDataPreview();
        countPreview.setLimitCallback = (val) => val <= 0 ? 1 : val;
        countPreview.Value = GetProperty(property);
        actionPreview = overclockAction;
    }

    /// <summary>
    /// Appends instead of replacing, so a composite can gather several thresholds into one list.
    /// The caller must clear the list first.
    /// </summary>
    public virtual void GetLimits(ref List<int> result)
    {
        result.Add(count.Value);
    }

    public virtual void GetLimitsPreview(ref List<int> result)
    {
        result.Add(countPreview.Value);
    }

    /// <summary>
    /// Re-runs the threshold test on the stored data and leaves triggeredPowerData unchanged. It
    /// relies on Trigger or TriggerByOther having stored data earlier.
    /// </summary>
    public virtual void TriggerTwice()
    {
        if (triggeredPowerData.power >= count.Value || (Define.defineValue.overclockPurple && triggeredPowerData.GetFromPowerColors().HasColor(PowerColor.Purple)))
        {
            action(triggeredPowerData);
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.overclock, shipUnitController);
        }
    }

    public virtual void TriggerTwicePreview()
    {
        if (triggeredPowerDataPreview.power >= countPreview.Value || (Define.defineValue.overclockPurple && triggeredPowerDataPreview.GetFromPowerColors().HasColor(PowerColor.Purple)))
        {
            actionPreview(triggeredPowerDataPreview);
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.overclockPreview, shipUnitController);
        }
    }

    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        // Only power loaded onto this buff's own unit is considered.
        if (powerData.shipUnitController == shipUnitController)
        {
            Trigger(powerData);
        }
    }

    public void Trigger(PowerData powerData)
    {
        // Example with count 3: power 3 passes; power 2 passes only if overclockPurple is on and
        // the source colors include purple.
        if (powerData.power >= count.Value || (Define.defineValue.overclockPurple && powerData.GetFromPowerColors().HasColor(PowerColor.Purple)))
        {
            triggeredPowerData = powerData;
            action(powerData);
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.overclock, shipUnitController);
        }
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (powerData.shipUnitController == shipUnitController)
        {
            TriggerPreview(powerData);
        }
    }

    public void TriggerPreview(PowerData powerData)
    {
        if (powerData.power >= countPreview.Value || (Define.defineValue.overclockPurple && powerData.GetFromPowerColors().HasColor(PowerColor.Purple)))
        {
            triggeredPowerDataPreview = powerData;
            actionPreview(powerData);
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.overclockPreview, shipUnitController);
        }
    }

    /// <summary>
    /// Same test as Trigger, but virtual so that Buff_OverclockTwo can fan it out to its inner
    /// buffs.
    /// </summary>
    public virtual void TriggerByOther(PowerData powerData)
    {
        if (powerData.power >= count.Value || (Define.defineValue.overclockPurple && powerData.GetFromPowerColors().HasColor(PowerColor.Purple)))
        {
            triggeredPowerData = powerData;
            action(powerData);
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.overclock, shipUnitController);
        }
    }

    public virtual void TriggerByOtherPreview(PowerData powerData)
    {
        if (powerData.power >= countPreview.Value || (Define.defineValue.overclockPurple && powerData.GetFromPowerColors().HasColor(PowerColor.Purple)))
        {
            triggeredPowerDataPreview = powerData;
            actionPreview(powerData);
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.overclockPreview, shipUnitController);
        }
    }

    /// <summary>
    /// The guards run in order: wrong unit, effect switched off, no power controller, load already
    /// refused, or this unit's panel already open. Any one of them lets the load go ahead without a
    /// prompt.
    /// </summary>
    public void OnTryLoadPowerAfter(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (this.shipUnitController != shipUnitController)
        {
            return;
        }
        if (hasNoOverclockEffect)
        {
            return;
        }
        if (energyData.powerController == null)
        {
            return;
        }
        if (!energyData.energyDataLoadInfo.loadable)
        {
            return;
        }
        if (shipUnitController == noOverClockCheckTemp)
        {
            return;
        }
        // The prompt is skipped when the save's totalLV is at least 55.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV >= 55)
        {
            return;
        }
        // The list is cleared before GetLimits because GetLimits only appends.
        limits.Clear();
        GetLimits(ref limits);
        check = false;
        // One met threshold is enough. With limits [3, 5], power 4 lets the load through, while
        // power 2 meets none and the load is blocked.
        foreach (int i in limits)
        {
            if (energyData.power >= i)
            {
                check = true;
                break;
            }
        }
        if (check)
        {
            return;
        }
        // The load is refused and the unit recorded before the panel opens, so another try for the
        // same unit does not open a second panel.
        energyData.energyDataLoadInfo.loadable = false;
        noOverClockCheckTemp = shipUnitController;
        Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) => panel.Init(Lean.Localization.LeanLocalization.GetTranslationText("CheckConfirm/LoadNoEffectNoticeOverclock"), () =>
        {
            // On confirm, the same power controller loads directly. noOverClockCheckTemp still
            // holds this unit during that call, so a try-load check for it returns early. The
            // marker is cleared only afterwards.
            energyData.powerController.PowerLoad(shipUnitController);
            noOverClockCheckTemp = null;
        }, true, () =>
        {
            // Cancel only clears the marker, and the refused load stays refused.
            noOverClockCheckTemp = null;
        }));
    }

    public void OnTryLoadPowerAfterPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
    }

    /// <summary>
    /// The offset still passes through the limit callback, so 1 plus -5 is stored as 1.
    /// </summary>
    public virtual void SetCountOffset(int val)
    {
        count.Value += val;
    }

    /// <summary>
    /// With the flag set, OnTryLoadPowerAfter no longer prompts.
    /// </summary>
    public virtual void SetHasNoOverclockEffect(bool val = true)
    {
        hasNoOverclockEffect = val;
    }
}
