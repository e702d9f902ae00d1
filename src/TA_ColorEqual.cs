/*
 * At process init, adds two powers at start and two per turn, sets noColorNotice, and removes two
 * treasures from the pool. In battle, it answers the color-check events: a power passes only if
 * one of its colors matches the slot's rare value read as a PowerColor. The same rule runs for the
 * real load, the preview and the slot visual. A failed color pass adds notice 20 to the load-fail
 * list.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;

public class TA_ColorEqual : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        // These are increments on shared Define values, so they add to whatever those values
        // already hold.
        Define.defineValue.powerInitNum += 2;
        Define.defineValue.powerNumEveryTurn += 2;
        Define.defineValue.noColorNotice = true;

        //超频气泡和诈胜无符号
        WantedManager.Instance().wantedProcess.RemoveTreasurePool(
            DataTreasureManager.Instance().GetDataByID(2015));
        WantedManager.Instance().wantedProcess.RemoveTreasurePool(
            DataTreasureManager.Instance().GetDataByID(611));
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // Each registration here is paired with a removal in RemoveBattleSkill that uses the same
        // signature and handler; changing one requires changing the other.
        EventCenter.Instance().AddEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(
            EventName.loadColorCheck, LoadColorCheck);
        EventCenter.Instance().AddEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(
            EventName.loadColorCheckPreview, LoadColorCheckPreview);
        EventCenter.Instance()
            .AddEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(
                EventName.loadColorCheckSlotVisual, LoadColorCheckPowerVisual);
        EventCenter.Instance().AddEventListener<EnergyData, List<int>>(EventName.loadFailNotice, NoticeOrder);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        EventCenter.Instance().RemoveEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(
            EventName.loadColorCheck, LoadColorCheck);
        EventCenter.Instance().RemoveEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(
            EventName.loadColorCheckPreview, LoadColorCheckPreview);
        EventCenter.Instance()
            .RemoveEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>(
                EventName.loadColorCheckSlotVisual, LoadColorCheckPowerVisual);
        EventCenter.Instance().RemoveEventListener<EnergyData, List<int>>(EventName.loadFailNotice, NoticeOrder);
    }

    private void NoticeOrder(EnergyData energyData, List<int> noticeOrder)
    {
        // Only colorPass is consulted, and 20 is appended whenever it is false.
        if (!energyData.energyDataLoadInfo.colorPass) noticeOrder.Add(20);
    }

    private void LoadColorCheck(EnergyData energyData, ShipUnitController shipUnitController,
        DynamicValue<bool> loadColorCheck, ShipUnitSlot targetSlot)
    {
        // Powers without a controller leave the check value as it was.
        if (energyData.powerController == null) return;

        // Units of the other side are judged only when enemyLoadable is set; otherwise the value
        // is left untouched.
        if (!IsSameFlag(shipUnitController) && shipUnitController.enemyLoadable == false)
            return;

        // Overwrites the shared result in both directions. Example: a slot with rare 2 accepts the
        // power only if HasColor((PowerColor)2) is true.
        if (energyData.powerColors.HasColor((PowerColor)targetSlot.rare))
            loadColorCheck.Value = true;
        else
            loadColorCheck.Value = false;
    }

    private void LoadColorCheckPreview(EnergyData energyData, ShipUnitController shipUnitController,
        DynamicValue<bool> loadColorCheckPreview, ShipUnitSlot targetSlot)
    {
        if (energyData.powerController == null) return;

        if (!IsSameFlag(shipUnitController) && shipUnitController.enemyLoadable == false)
            return;

        // Same rule as LoadColorCheck, written to the preview result.
        if (energyData.powerColors.HasColor((PowerColor)targetSlot.rare))
            loadColorCheckPreview.Value = true;
        else
            loadColorCheckPreview.Value = false;
    }

    private void LoadColorCheckPowerVisual(EnergyData energyData, ShipUnitController shipUnitController,
        DynamicValue<bool> loadColorCheck, ShipUnitSlot targetSlot)
    {
        if (energyData.powerController == null) return;

        if (!IsSameFlag(shipUnitController) && shipUnitController.enemyLoadable == false)
            return;

        // Same rule again, for the slot's visual check.
        if (energyData.powerColors.HasColor((PowerColor)targetSlot.rare))
            loadColorCheck.Value = true;
        else
            loadColorCheck.Value = false;
    }
}
