/*
 * Shows a chain counter on the UI top layer that tallies power loaded by the player's units. Once
 * the tally reaches args[0], every energy in hand is locked, and every energy created afterwards
 * is locked as it appears. Do builds the slider, resets the counters and subscribes to the events.
 * RemoveListener unsubscribes and hides the slider. During a preview, numPreview runs ahead of the
 * committed total num and is reset to it at preview start and end. A clearLoad event ends the
 * option through OnBattleClear.
 */
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class BCO_Lock : BattleChoiceOption, ILoadPower, ICreatePower, IPreviewStart, IClearPower,IPreviewEnd
{
    Slider lockSlider;
    TextMeshProUGUI textLock;
    /// <summary>
    /// Committed power total from real loads. It only grows between resets in Do.
    /// </summary>
    private DynamicValue<int> num = new();
    /// <summary>
    /// Preview total, starting from num at preview start.
    /// </summary>
    private DynamicValue<int> numPreview = new();
    /// <summary>
    /// Set once the threshold is reached. Only Do resets it, so later energies stay locked for the
    /// rest of the option.
    /// </summary>
    bool isOver;
    /// <summary>
    /// Fill and text color at or above args[0]. Yellow is used below it.
    /// </summary>
    Color red = UtilsClass.GetColor255(255, 76, 76);
    Color yellow = UtilsClass.GetColor255(244, 255, 153);

    public override void Do()
    {
        // Any slider left from an earlier Do is destroyed first, so only one exists. The null
        // check that follows then always passes.
        if (lockSlider != null)
        {
            Object.Destroy(lockSlider.gameObject);
            lockSlider = null;
        }
        if (lockSlider == null)
        {
            lockSlider = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectUnit + "UI_SumLockerChain", Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.Top).transform).GetComponent<Slider>();
            lockSlider.transform.localScale = Vector3.one;
            textLock = lockSlider.GetComponentInChildren<TextMeshProUGUI>();
            this.num.Value = 0;
            numPreview.Value = 0;
            isOver = false;
            lockSlider.value = 0;
            // Setting maxValue to args[0] makes the bar full exactly at the threshold. Example:
            // with args[0]=10 and num=6, the bar is 60% full and yellow.
            lockSlider.maxValue = args[0];
            Refresh(num.Value);
        }

        // Subscribing comes after the slider and textLock exist, because every handler writes to
        // them.
        AddListener();
    }

    public override void AddListener()
    {
        base.AddListener();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.clearLoad, OnClearPower);
        Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPower, OnLoadPower);
        Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPowerPreview, OnLoadPowerPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData>(EventName.createPower, OnCreatePower);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, OnPreviewEnd);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.clearLoad, OnClearPower);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPower, OnLoadPower);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPowerPreview, OnLoadPowerPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData>(EventName.createPower, OnCreatePower);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, OnPreviewEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
        // The handlers are removed before the slider is hidden and destroyed, so no event touches
        // it afterwards.
        if (lockSlider != null)
        {
            lockSlider.GetComponent<UIAAHideController>().HideAndDestroy();
        }
    }
    public void OnClearPower()
    {
        OnBattleClear();
    }
    /// <summary>
    /// Writes val and args[0] into the localized label and switches color at the threshold.
    /// Example: with args[0]=5, val=4 is yellow and val=5 is red.
    /// </summary>
    void Refresh(int val)
    {
        textLock.text = string.Format(LeanLocalization.GetTranslationText("ExtraDes/92017_1"), val, args[0]);
        if (val >= args[0])
        {
            lockSlider.fillRect.GetComponent<Image>().color = red;
            lockSlider.value = val;
            textLock.color = red;
        }
        else
        {
            lockSlider.fillRect.GetComponent<Image>().color = yellow;
            lockSlider.value = val;
            textLock.color = yellow;
        }
    }

    public void OnLoadPower(PowerData powerData)
    {
        // Only loads on the player's own units count toward the lock.
        if (powerData.shipUnitController.shipController.playerflag)
        {
            num.Value += powerData.power;
            textLock.text = string.Format(LeanLocalization.GetTranslationText("ExtraDes/92017_1"), num.Value, args[0]);
            // Energies already in hand are locked here, and isOver makes OnCreatePower lock later
            // ones. Each further load while at or above the threshold locks the hand again.
            if (num.Value >= args[0])
            {
                List<EnergyData> list = Singleton<PowerManager>.Instance().GetHandPowers();
                if (list.Count > 0)
                {
                    foreach (EnergyData item in list)
                    {
                        item.powerController.locked = true;
                    }
                }
                isOver = true;

            }
            Refresh(num.Value);
        }
    }
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController.shipController.playerflag)
        {
            // A previewed load changes only numPreview. The bar shows num plus the previewed
            // amount, e.g. num=3 plus a preview of 2 shows 5, while num stays 3.
            numPreview.Value += powerData.power;
            Refresh(numPreview.Value);
        }
    }

    public void OnCreatePower(EnergyData energyData)
    {
        if (isOver)
        {
            energyData.powerController.locked = true;
        }
    }
    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {

    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        // Resets without redrawing, so the bar updates on the first previewed load.
        numPreview.Value = num.Value;
    }

    public void OnPreviewEnd()
    {
        // Discards the previewed amount and redraws the committed total.
        numPreview.Value = num.Value;
        Refresh(num.Value);
    }

    



}
