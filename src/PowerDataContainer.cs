/*
 * Tracks one ship unit's power contributions as a committed list plus a preview overlay of pending
 * adds and removes, and reports totals from whichever view PreviewManager says is active.
 * TotalPower sums base, extra and added power and applies a buff multiplier. It also caches the
 * result in cur or previewCur for Updater, which runs every frame once InitListener has registered
 * it. Updater raises shipUnitTotalPowerChange when the committed total rises. On the clearLoad
 * event, entries listed in clearDatas leave the committed list, except ones flagged endTurn, which
 * are kept for one more clear. Adding or removing PowerAdded-type entries raises powerAddedChange
 * with that entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerDataContainer
{
  
    /// <summary>
    /// Committed entries. The preview view is this list minus powerDatasPreviewRemove plus
    /// powerDatasPreviewAdd; the overlay lists never change this one.
    /// </summary>
    public List<PowerData> powerDatas = new List<PowerData>();
    public List<PowerData> powerDatasPreviewAdd = new List<PowerData>();
    public List<PowerData> powerDatasPreviewRemove = new List<PowerData>();

    /// <summary>
    /// Entries that OnClear removes from powerDatas; an entry may stay here across one clear when
    /// its endTurn flag is set.
    /// </summary>
    public List<PowerData> clearDatas = new List<PowerData>();
    public List<PowerData> clearDatasPreview = new List<PowerData>();
    /// <summary>
    /// Scratch lists used only inside OnClear and emptied at its start.
    /// </summary>
    List<PowerData> clearAdds = new List<PowerData>();
    List<PowerData> endTurnRemoves = new List<PowerData>();
    public ShipUnitController shipUnitController;

    /// <summary>
    /// Working sums rewritten by TotalPower and GetUnitPowerAddedTotal on every call; they hold no
    /// state between calls.
    /// </summary>
    int powerTotal, powerExtraTotal, powerTotalPreview, powerExtraTotalPreview, powerAddedTotal, powerAddedTotalPreview;
    /// <summary>
    /// Last committed total, written only while not previewing, so a preview never changes the
    /// value reported outside preview.
    /// </summary>
    int _totalPowerLast;


    public PowerDataContainer(ShipUnitController shipUnitController)
    {
        this.shipUnitController = shipUnitController;
    }

    /// <summary>
    /// Lets the finalizer unregister only when InitListener ran and RemoveListener did not.
    /// </summary>
    bool listenerAdded;

    public void InitListener()
    {
        EventCenter.Instance().AddEventListener(EventName.clearLoad, OnClear);
        MonoManager.Instance().AddUpdateListener(Updater);
        listenerAdded = true;
    }
    public void RemoveListener()
    {
        listenerAdded = false;
        EventCenter.Instance().RemoveEventListener(EventName.clearLoad, OnClear);
        MonoManager.Instance().RemoveUpdateListener(Updater);
    }
    ~PowerDataContainer()
    {
        if (listenerAdded)
            RemoveListener();
    }

    /// <summary>
    /// 增加电力数据
    /// </summary>
    /// <param name="powerData"></param>
    public void AddPowerData(PowerData powerData)
    {
        // Duplicate adds are ignored. The owner is set before the entry joins the list, so later
        // calculations can reach the unit through the entry.
        if (!powerDatas.Contains(powerData))
        {
            powerData.shipUnitController = shipUnitController;

            powerDatas.Add(powerData);

            if (powerData.powerDataType == PowerDataType.PowerAdded)
            {
                EventCenter.Instance().EventTrigger(EventName.powerAddedChange, powerData);
            }
        }

    }
    /// <summary>
    /// 增加预览电力数据
    /// </summary>
    /// <param name="powerData"></param>
    public void AddPowerDataPreview(PowerData powerData)
    {
        // Pending add for the preview view only; powerDatas is untouched until the preview is
        // committed elsewhere.
        if (!powerDatasPreviewAdd.Contains(powerData))
        {
            powerData.shipUnitController = shipUnitController;
            powerDatasPreviewAdd.Add(powerData);
            if (powerData.powerDataType == PowerDataType.PowerAdded)
            {
                EventCenter.Instance().EventTrigger(EventName.powerAddedChange, powerData);
            }
        }

    }

    /// <summary>
    /// 清楚预览增加移除的数据
    /// </summary>
    public void ClearPreview()
    {
        // Drops every pending preview change, so the preview view matches the committed list
        // again.
        powerDatasPreviewAdd.Clear();
        powerDatasPreviewRemove.Clear();
        clearDatasPreview.Clear();

    }

    /// <summary>
    /// 获取电力信息
    /// </summary>
    /// <returns></returns>
    public List<PowerData> GetPowerDatas()
    {
        // While previewing, a fresh list is built, e.g. committed {A,B}, remove {B}, add {C} gives
        // {A,C}. Outside preview the live list is returned, so changes a caller makes to it change
        // this container.
        if (PreviewManager.Instance().isPreviewing)
        {

            List<PowerData> result = new List<PowerData>();

            foreach (PowerData powerData in powerDatas)
            {
                if (!powerDatasPreviewRemove.Contains(powerData))
                {
                    result.Add(powerData);
                }
            }

            foreach (PowerData powerData in powerDatasPreviewAdd)
            {
                result.Add(powerData);
            }
            return result;
        }
        else
        {
            return powerDatas;
        }
    }
    /// <summary>
    /// 移除电力信息
    /// </summary>
    /// <param name="powerData"></param>
    /// <returns></returns>
    public bool RemovePowerData(PowerData powerData)
    {
        if (RemoveDataOne(powerData))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    bool RemoveDataOne(PowerData powerData)
    {
        // Removes from the committed list only; pending preview adds are not searched here.
        if (powerDatas.Contains(powerData))
        {
            powerDatas.Remove(powerData);
            if (powerData.powerDataType == PowerDataType.PowerAdded)
            {
                EventCenter.Instance().EventTrigger(EventName.powerAddedChange, powerData);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool RemovePowerDataPreview(PowerData powerData)
    {

        // A committed entry is only marked for removal and stays in powerDatas. An entry that
        // exists only as a pending add is dropped from that list, and no event is raised.
        if (powerDatas.Contains(powerData))
        {
            powerDatasPreviewRemove.Add(powerData);
                if(powerData.powerDataType == PowerDataType.PowerAdded)
                {
                    EventCenter.Instance().EventTrigger(EventName.powerAddedChange, powerData);
                }
            return true;
        }
        else if (powerDatasPreviewAdd.Contains(powerData))
        {
            powerDatasPreviewAdd.Remove(powerData);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 清空电力数据
    /// </summary>
    public void ClearPowerData()
    {
        // Raises no powerAddedChange events and leaves the preview overlay as it is.
        powerDatas.Clear();
    }

    /// <summary>
    /// 清空预览电力数据
    /// </summary>
    public void ClearPowerDataPreview()
    {
        // Marks every committed entry for removal and discards pending adds, so the preview view
        // becomes empty.
        foreach (PowerData data in powerDatas)
        {
            powerDatasPreviewRemove.Add(data);
        }
        powerDatasPreviewAdd.Clear();
    }
    /// <summary>
    /// Computes both sums and returns the one for the current mode. For example, committed A(added
    /// 2) and B(3), B marked for removal, and C(1) pending: the committed sum is 5 and the preview
    /// sum is 3.
    /// </summary>
    public int GetUnitPowerAddedTotal()
    {
        powerAddedTotal = 0;
        powerAddedTotalPreview = 0;
        foreach (PowerData powerData in powerDatas)
        {
            powerAddedTotal += powerData.powerAdded;
            if (!powerDatasPreviewRemove.Contains(powerData))
            {
                powerAddedTotalPreview += powerData.powerAdded;
            }
        }

        foreach (PowerData powerData in powerDatasPreviewAdd)
        {
            powerAddedTotalPreview += powerData.powerAdded;
        }


        if (PreviewManager.Instance().isPreviewing)
        {
            return powerAddedTotalPreview;
        }
        else
        {
            return powerAddedTotal;
        }
    }

    /// <summary>
    /// 总电力计算方法
    /// </summary>
    /// <returns></returns>
    public int TotalPower()
    {
        if ((shipUnitController is EnemyShipUnitController))
        {
            // For enemy units, a zero break count means no power. In preview the preview count is
            // tested first, and the committed count is tested in both modes. Like the inactive
            // check below, these early returns leave cur and previewCur unchanged.
            if (PreviewManager.Instance().isPreviewing && (shipUnitController.shipController as EnemyShipController).breakSystem.breakCountPreview.Value == 0)
            {
                return 0;
            }
            if ((shipUnitController.shipController as EnemyShipController).breakSystem.breakCount.Value == 0)
            {
                return 0;
            }
        }

        if (!shipUnitController.shipUnitActive)
        {
            return 0;
        }

        powerTotal = 0;
        powerExtraTotal = 0;

        powerAddedTotal = 0;

        powerTotalPreview = 0;
        powerExtraTotalPreview = 0;

        powerAddedTotalPreview = 0;

        foreach (PowerData powerData in powerDatas)
        {
            powerAddedTotal += powerData.powerAdded;
            if (!powerDatasPreviewRemove.Contains(powerData))
            {
                powerAddedTotalPreview += powerData.powerAdded;
            }
        }
        foreach (PowerData powerData in powerDatasPreviewAdd)
        {
            powerAddedTotalPreview += powerData.powerAdded;
        }

        // Set when any entry in the preview view has a slot. It gates added power for the
        // committed total as well.
        bool flag = false;

        foreach (PowerData powerData in powerDatas)
        {
            powerTotal += powerData.power;
            powerExtraTotal += powerData.powerExtra;
            if (!powerDatasPreviewRemove.Contains(powerData))
            {
                if (powerData.slot != null)
                {
                    flag = true;
                }
                powerTotalPreview += powerData.power;
                powerExtraTotalPreview += powerData.powerExtra;
            }
        }

        foreach (PowerData powerData in powerDatasPreviewAdd)
        {
            powerTotalPreview += powerData.power;
            if (powerData.slot != null)
            {
                flag = true;
            }
            powerExtraTotalPreview += powerData.powerExtra;
        }
        // && binds tighter than ||, so added power counts when flag is set, or when all three
        // player conditions hold.
        if (flag || (shipUnitController is PlayerShipUnitController) && shipUnitController.shipController.playerflag && Define.defineValue.autoPower)
        {
            // Clamps negative added sums to zero so they cannot lower the base total.
            if (Define.defineValue.addedNegaNoSub)
            {
                if (powerAddedTotal < 0)
                {
                    powerAddedTotal = 0;
                }
                if (powerAddedTotalPreview < 0)
                {
                    powerAddedTotalPreview = 0;
                }
            }
            powerTotal += powerAddedTotal;
            powerTotalPreview += powerAddedTotalPreview;
        }

        // The multiplier is 2 with a Buff_PowerRate and 1 without. For example, power 4, extra 1,
        // added 3 and the gate open: (4+3+1)*2 = 16. A negative result is clamped to 0.
        int _totalPower = (powerTotal + powerExtraTotal) * (1 + (shipUnitController.GetBuff<Buff_PowerRate>() == null ? 0 : 1));

        if (_totalPower < 0)
        {
            _totalPower = 0;
        }

        int _totalPowerPreview = (powerTotalPreview + powerExtraTotalPreview) * (1 + (shipUnitController.GetBuff<Buff_PowerRate>() == null ? 0 : 1));

        if (_totalPowerPreview < 0)
        {
            _totalPowerPreview = 0;
        }
        if (_totalPowerLast != _totalPower && !PreviewManager.Instance().isPreviewing)
        {
            _totalPowerLast = _totalPower;
        }
        // Stores the value Updater compares against: previewCur in preview, cur otherwise.
        if (PreviewManager.Instance().isPreviewing)
        {
            previewCur = _totalPowerPreview;
            return _totalPowerPreview;
        }
        else
        {
            cur = _totalPowerLast;
            return _totalPowerLast;
        }
    }




    /// <summary>
    /// Runs the change check at once instead of waiting for the next frame's update callback.
    /// </summary>
    public void UpdaterOnce()
    {
        Updater();
    }

    /// <summary>
    /// cur is the last committed total computed by TotalPower; pre is the last value Updater has
    /// acknowledged.
    /// </summary>
    int pre;
    int cur;

    int previewPre;
    int previewCur;
    void Updater()
    {
        // During turn calculation nothing is acknowledged, so a rise builds up and is reported as
        // one change afterwards.
        if (BattleManager.Instance().turnStatus == TurnStatus.TurnCaculate)
        {
            return;
        }
        // Only increases raise an event, e.g. pre 3 and cur 5 sends 2. Decreases and preview
        // changes are acknowledged silently.
        if (pre < cur)
        {
            EventCenter.Instance().EventTrigger(EventName.shipUnitTotalPowerChange, shipUnitController, cur - pre);
            pre = cur;
            return;
        }
        else if (pre != cur || previewPre != previewCur)
        {
            pre = cur;
            previewPre = previewCur;
        }
    }

    /// <summary>
    /// Registers the copy's listeners and points the new unit's powerDataContainer at it. Only
    /// entries with no slot and not from an aura are cloned, clearDatas membership carries over to
    /// the clones, and preview lists are not copied.
    /// </summary>
    public PowerDataContainer Clone(ShipUnitController shipUnitController)
    {
        PowerDataContainer powerDataContainer = new PowerDataContainer(shipUnitController);
        powerDataContainer.shipUnitController.powerDataContainer = powerDataContainer;
        powerDataContainer.InitListener();
        foreach (PowerData powerData in powerDatas)
        {
            if (powerData.slot == null && !powerData.isFromAuraEffect)
            {
                PowerData newPowerData = (PowerData)powerData.Clone();
                newPowerData.shipUnitController = shipUnitController;
                powerDataContainer.powerDatas.Add(newPowerData);
                if (clearDatas.Contains(powerData))
                {
                    powerDataContainer.clearDatas.Add(newPowerData);
                }
            }
        }
        return powerDataContainer;
    }

    /// <summary>
    /// Handler for clearLoad. Entries no longer in powerDatas simply fall out of clearDatas. An
    /// endTurn entry has its flag reset and is put back into clearDatas, so the next clear removes
    /// it.
    /// </summary>
    void OnClear()
    {
        clearAdds.Clear();
        endTurnRemoves.Clear();

        foreach (PowerData _powerData in clearDatas)
        {

            if (powerDatas.Contains(_powerData))
            {
                if (_powerData.endTurn)
                {
                    _powerData.endTurn = false;
                    endTurnRemoves.Add(_powerData);
                }
                else
                {
                    powerDatas.Remove(_powerData);
                    if (_powerData.powerDataType == PowerDataType.PowerAdded)
                    {
                        clearAdds.Add(_powerData);
                    }
                }
            }
        }
        // Events fire after every removal is done, so listeners see the final list.
        foreach (PowerData data in clearAdds)
        {
            EventCenter.Instance().EventTrigger(EventName.powerAddedChange, data);
        }
        clearAdds.Clear();
        clearDatas.Clear();
        foreach (PowerData data in endTurnRemoves)
        {
            clearDatas.Add(data);
        }
    }

    /// <summary>
    /// Uses the same gate as TotalPower to report whether added power currently counts toward the
    /// total.
    /// </summary>
    public bool IsAddedActive()
    {
        bool flag = false;

        foreach (PowerData powerData in powerDatas)
        {
            if (!powerDatasPreviewRemove.Contains(powerData))
            {
                if (powerData.slot != null)
                {
                    flag = true;
                }
            }
        }
        foreach (PowerData powerData in powerDatasPreviewAdd)
        {
            if (powerData.slot != null)
            {
                flag = true;
            }
        }
        if (flag || (shipUnitController is PlayerShipUnitController) && shipUnitController.shipController.playerflag && Define.defineValue.autoPower)
        {
            return true;
        }

        return false;
    }
}
