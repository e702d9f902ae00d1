/*
 * Models one power slot of a ship unit and keeps its state twice, a real copy and a preview copy,
 * with the rare property choosing between them through PreviewManager.isPreviewing. The
 * constructor registers the slot with EventCenter for preview start and end, and with MonoManager
 * for per-frame updates. Preview start copies the real rarity and disturbance into the preview
 * fields, and preview end copies them back. Load and LoadPreview run the colour, disturbance and
 * event checks in that order, and event listeners can veto each one through a shared DynamicValue.
 * After that they raise the try-load events, whose listeners settle loadable, while rarity and
 * disturbance changes push refreshes to slotVisual and the owning controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class ShipUnitSlot : ICloneable,IUpdater{
    /// <summary>
    /// Reads and writes the preview field while a preview runs and the real field otherwise; a
    /// write above 3 is stored as 3 (setting 5 stores 3), and there is no lower clamp here.
    /// </summary>
    public int rare
    {
        get
        {
            if (Singleton<PreviewManager>.Instance().isPreviewing)
            {
                return rarePreview;
            }
            else
            {
                return rare_;
            }
        }
        private set
        {
            if (Singleton<PreviewManager>.Instance().isPreviewing)
            {
                if(value > 3)
                {
                    rarePreview = 3;
                }
                else
                {
                    rarePreview = value;
                }
            }
            else
            {
                if (value > 3)
                {
                    rare_ = 3;
                }
                else
                {
                    rare_ = value;
                }   
            }
        }
    }
    public int rarePreview;
    private int rare_;
    public PowerData powerData;
    public PowerData powerDataPreview;
    /// <summary>
    /// These lists are read here only by OnUpdater, which copies their counts into emptyPreCount
    /// and emptyPreCountPreview every frame.
    /// </summary>
    public List<PowerData> emptyDatas = new List<PowerData>();
    public List<PowerData> emptyDatasPreview = new List<PowerData>();
    public int emptyPreCount;
    public int emptyPreCountPreview;
    /// <summary>
    /// One instance is shared by every LoadCheck method: each check resets it, hands it to event
    /// listeners that may overwrite Value, then reads it back, so its value belongs only to the
    /// check that ran last.
    /// </summary>
    private DynamicValue<bool> loadColorCheck = new DynamicValue<bool>(false);
    public ShipUnitSlotVisual slotVisual;
    public ShipUnitController shipUnitController;
    public bool isDisturbed;
    public bool isDisturbedPreview;
    /// <summary>
    /// Seeds both rarity fields directly instead of through rare, so the starting value is not
    /// clamped to 3, and registers listeners that stay until RemoveListener is called.
    /// </summary>
    public ShipUnitSlot(int rare,ShipUnitController shipUnitController)
    {
        this.shipUnitController = shipUnitController;
        rare_ = rare;
        rarePreview = rare;
        AddListener();
    }
    /// <summary>
    /// Listeners are removed where the slot is discarded (its unit gone or rebuilt, the slot
    /// removed); until then the singletons keep referencing the slot, so this finalizer cannot.
    /// </summary>
    ~ShipUnitSlot()
    {
        if (listenerAdded)
            RemoveListener();
    }
    /// <summary>
    /// Set by AddListener and cleared by RemoveListener, so the finalizer only unregisters a slot
    /// that is still registered.
    /// </summary>
    bool listenerAdded;

    public void AddListener()
    {
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, PreviewEnd);
        Singleton<MonoManager>.Instance().AddUpdateListener(OnUpdater);
        listenerAdded = true;
    }
    /// <summary>
    /// Every preview starts from the real state, whichever controller is targeted; the target
    /// argument is not used.
    /// </summary>
    void PreviewStart(ShipUnitController target)
    {
        rarePreview = rare_;
        isDisturbedPreview = isDisturbed;
    }
    /// <summary>
    /// Drops the preview rarity, and refreshes the colour and the controller's descending state
    /// only when the preview changed it: real 2 with preview 3 refreshes, while equal values do
    /// not.
    /// </summary>
    void PreviewEnd()
    {
        if (rarePreview != rare_)
        {
            rarePreview = rare_;
            if (slotVisual != null)
            {
                slotVisual.SetColor();
            }
            SetDescendingAndVisual();
        }
        if(isDisturbedPreview != isDisturbed)
        {
            isDisturbedPreview = isDisturbed;
        }
    }
    /// <summary>
    /// Only an empty slot is considered, and shipUnitSlot is set to this slot as soon as that
    /// holds, even if a check then fails. The &amp;&amp; chain stops at the first failing check, so
    /// later checks and their events are skipped.
    /// </summary>
    public bool Load(EnergyData energyData,ref ShipUnitSlot shipUnitSlot)
    {
        if (powerData == null)
        {
            shipUnitSlot = this;
            if (LoadCheckColor(energyData) && LoadCheckDisturb(energyData) && LoadCheckEvent(energyData))
            {
                // Listeners of these two events decide the outcome by writing
                // energyDataLoadInfo.loadable, which is read right after them.
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPower, energyData, shipUnitController);
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfter, energyData, shipUnitController);
                if (energyData.energyDataLoadInfo.loadable == false)
                {
                    // Raised only for energy that passed all three checks but was then refused by
                    // the try-load listeners.
                    Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfterFalse, energyData, shipUnitController);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool LoadPreview(EnergyData energyData, ref ShipUnitSlot shipUnitSlot)
    {
        // A preview load also needs the real slot to be empty, so energy that is really loaded
        // blocks the slot during a preview too.
        if (powerData == null && powerDataPreview == null)
        {
            shipUnitSlot = this;
            if (LoadCheckColorPreview(energyData) && LoadCheckDisturbPreview(energyData) && LoadCheckEventPreview(energyData))
            {
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPowerPreview, energyData, shipUnitController);
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfterPreview, energyData, shipUnitController);
                if (energyData.energyDataLoadInfo.loadable == false)
                {
                    Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfterFalsePreview, energyData, shipUnitController);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Passes when the numeric value of the energy's highest colour is at least the slot's rarity;
    /// rarity 2 accepts a highest colour whose enum value is 2 or more. Listeners of loadColorCheck
    /// can overturn the result either way, and the final result is stored as colorPass when load
    /// info exists.
    /// </summary>
    public bool LoadCheckColor(EnergyData energyData)
    {
        loadColorCheck.Value = false;
        if ((int)energyData.powerColors.GetHighestColor() >= rare)
        {
            loadColorCheck.Value = true;
        }
        Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadColorCheck, energyData, shipUnitController, loadColorCheck, this);
        if (energyData.energyDataLoadInfo != null)
        {
            energyData.energyDataLoadInfo.colorPass = loadColorCheck.Value;
        }
        return loadColorCheck.Value;
    }
    public bool LoadCheckColorPreview(EnergyData energyData)
    {
        loadColorCheck.Value = false;
        if ((int)energyData.powerColors.GetHighestColor() >= rare)
        {
            loadColorCheck.Value = true;
        }
        Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadColorCheckPreview, energyData, shipUnitController, loadColorCheck, this);
        // Writes colorPass without a null guard, so callers of the preview check must supply load
        // info.
        energyData.energyDataLoadInfo.colorPass = loadColorCheck.Value;
        return loadColorCheck.Value;
    }
    /// <summary>
    /// Same rarity test for display: it raises the slot-visual event and leaves the energy's load
    /// info untouched.
    /// </summary>
    public bool LoadCheckColorPowerVisual(EnergyData energyData)
    {
        loadColorCheck.Value = false;
        if ((int)energyData.powerColors.GetHighestColor() >= rare)
        {
            loadColorCheck.Value = true;
        }
        Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadColorCheckSlotVisual, energyData, shipUnitController, loadColorCheck, this);
        return loadColorCheck.Value;
    }
    /// <summary>
    /// Starts from a pass and lets loadCheckEvent listeners veto, so the check passes unless a
    /// listener changes the value.
    /// </summary>
    public bool LoadCheckEvent(EnergyData energyData)
    {
        loadColorCheck.Value = true;
        Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadCheckEvent, energyData, shipUnitController, loadColorCheck, this);
        return loadColorCheck.Value;
    }
    public bool LoadCheckEventPreview(EnergyData energyData)
    {
        loadColorCheck.Value = true;
        Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadCheckEventPreview, energyData, shipUnitController, loadColorCheck, this);
        return loadColorCheck.Value;
    }
    /// <summary>
    /// Raises its own event name, so listeners can tell display queries apart from real loads.
    /// </summary>
    public bool LoadCheckEventVisual(EnergyData energyData)
    {
        loadColorCheck.Value = true;
        Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(EventName.loadCheckEventVisual, energyData, shipUnitController, loadColorCheck, this);
        return loadColorCheck.Value;
    }
    /// <summary>
    /// Passes when the energy has no powerController or the slot is not disturbed, and records true
    /// in disturbPass. Otherwise it writes nothing and returns whatever disturbPass already holds.
    /// </summary>
    public bool LoadCheckDisturb(EnergyData energyData)
    {
        if(energyData.powerController == null)
        {
            energyData.energyDataLoadInfo.disturbPass = true;
        }
        if (!isDisturbed)
        {
            energyData.energyDataLoadInfo.disturbPass = true;
        }
        return energyData.energyDataLoadInfo.disturbPass;
    }
    /// <summary>
    /// Same rule without load info: it fails only for energy with a powerController on a disturbed
    /// slot.
    /// </summary>
    public bool LoadCheckDisturbVisual(EnergyData energyData)
    {
        if (energyData.powerController == null)
        {
            return true;
        }
        if (!isDisturbed)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Preview form of LoadCheckDisturb, reading isDisturbedPreview.
    /// </summary>
    public bool LoadCheckDisturbPreview(EnergyData energyData)
    {
        if (energyData.powerController == null)
        {
            energyData.energyDataLoadInfo.disturbPass = true;
        }
        if (!isDisturbedPreview)
        {
            energyData.energyDataLoadInfo.disturbPass = true;
        }
        return energyData.energyDataLoadInfo.disturbPass;
    }
    /// <summary>
    /// Clears the visual using the highest colour the stored power came from, and skips that once
    /// the ship is dead; powerData is dereferenced while the ship lives, so it must be set then.
    /// </summary>
    public void Empty()
    {
        if (!shipUnitController.shipController.isDead)
        {
            slotVisual.OnClear(powerData.GetFromPowerColors().GetHighestColor());
        }
        powerData = null;
    }
    /// <summary>
    /// The preview form guards against a missing preview power, so it can be called on an empty
    /// slot.
    /// </summary>
    public void EmptyPreview()
    {
        if (!shipUnitController.shipController.isDead && powerDataPreview != null)
        {
            slotVisual.OnClear(powerDataPreview.GetFromPowerColors().GetHighestColor());
        }
        powerDataPreview = null;
    }
    /// <summary>
    /// Ignores unchanged values and values below 1, then writes through rare, so the value is
    /// clamped to 3 and goes to the preview field while a preview runs. Afterwards it refreshes the
    /// slot colour, the controller's descending state and the unit's slot display, in that order.
    /// </summary>
    public void SetRare(int num)
    {
        if(rare == num)
        {
            return;
        }
        if(num < 1)
        {
            return;
        }
        rare = num;
        slotVisual.SetColor();       
        SetDescendingAndVisual();
        shipUnitController.shipUnitVisual.RefreshSlots();
    }
    /// <summary>
    /// Same body as SetRare; which rarity field gets written depends only on isPreviewing at the
    /// time of the call.
    /// </summary>
    public void SetRarePreview(int num)
    {
        if (rare == num)
        {
            return;
        }
        if (num < 1)
        {
            return;
        }
        rare = num;
        slotVisual.SetColor();
        SetDescendingAndVisual();
        shipUnitController.shipUnitVisual.RefreshSlots();
    }
    void SetDescendingAndVisual()
    {
        if (shipUnitController != null)
        {
            shipUnitController.SetDescendingAndVisual();
        }
    }
    /// <summary>
    /// Clears the flag first, then unregisters the same three delegates that AddListener added.
    /// </summary>
    public void RemoveListener()
    {
        listenerAdded = false;
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, PreviewEnd);
        Singleton<MonoManager>.Instance().RemoveUpdateListener(OnUpdater);
    }
    /// <summary>
    /// MemberwiseClone shares the lists and references with the original. The delegates were
    /// registered for the original, so the clone's flag is cleared to keep its finalizer from
    /// unregistering them, and a clone needs its own AddListener call to follow previews.
    /// </summary>
    public object Clone()
    {
        ShipUnitSlot clone = (ShipUnitSlot)this.MemberwiseClone();
        clone.listenerAdded = false;
        return clone;
    }

    /// <summary>
    /// Runs every frame through MonoManager, so the counts are a per-frame snapshot of the lists.
    /// </summary>
    public void OnUpdater()
    {
        emptyPreCount = emptyDatas.Count;
        emptyPreCountPreview = emptyDatasPreview.Count;
    }
    /// <summary>
    /// Returns null when nothing changed and this slot when it did, so callers can tell real
    /// changes apart. The disturbSlot event fires only when the slot becomes disturbed, not when it
    /// is cleared.
    /// </summary>
    public ShipUnitSlot SetDisturb(bool disturb)
    {
        if(isDisturbed == disturb)
        {
            return null;
        }
        isDisturbed = disturb;
        slotVisual.RefreshDisturb();
        if(isDisturbed)
        {
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitSlot>(EventName.disturbSlot, this);
        }
        return this;
    }
    /// <summary>
    /// Preview form with its own event; it refreshes the same slot visual.
    /// </summary>
    public ShipUnitSlot SetDisturbPreview(bool disturb)
    {
        if (isDisturbedPreview == disturb)
        {
            return null;
        }
        isDisturbedPreview = disturb;
        slotVisual.RefreshDisturb();
        if (isDisturbedPreview)
        {
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitSlot>(EventName.disturbSlotPreview, this);
        }
        return this;
    }
}
