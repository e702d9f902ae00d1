using System;
using UnityEngine;

/// <summary>
/// Charge of an ICharge unit. Power loaded into the unit adds to count; whenever count reaches
/// countLimit (the "CH" property) the skill's charge effect fires and countLimit is taken off
/// count, so any excess carries over. Charge is kept from turn to turn.
/// </summary>
public class Buff_Charge : Buff, IPowerLoadedAfterOver
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        keyWordString = "KeyWord/Charge";
        CreateExhibitController();
        SetNum();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        keyWordString = "KeyWord/Charge";
        CreateExhibitController();
        SetNumPreview();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_charge"));
    }

    protected override void InitData()
    {
        base.InitData();
        count.Value = 0;
        // A limit of 0 or below would fire forever; it is kept at 1 or more.
        countLimit.setLimitCallback = (val) => val <= 0 ? 1 : val;
        countLimit.Value = GetProperty("CH");
        count.callback += ChargeHandler;
    }

    protected override void InitDataPreview()
    {
        base.InitDataPreview();
        countPreview.Value = 0;
        countLimitPreview.setLimitCallback = (val) => val <= 0 ? 1 : val;
        countLimitPreview.Value = GetProperty("CH");
        countPreview.callback += ChargeHandlerPreview;
    }

    /// <summary>
    /// Taking the limit off re-enters this handler, so a count of two limits or more fires once
    /// for each.
    /// </summary>
    private void ChargeHandler()
    {
        if (count.Value >= countLimit.Value)
        {
            count.Value -= countLimit.Value;
            (shipUnitController.skill as ICharge).OnCharge();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.chargeTrigger, shipUnitController);
        }
    }

    private void ChargeHandlerPreview()
    {
        if (countPreview.Value >= countLimitPreview.Value)
        {
            countPreview.Value -= countLimitPreview.Value;
            (shipUnitController.skill as ICharge).OnChargePreview();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.chargeTriggerPreview, shipUnitController);
        }
    }

    /// <summary>
    /// The charge listeners may change the amount before it is added.
    /// </summary>
    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        DynamicValue<int> chargeNum = new DynamicValue<int>(powerData.power);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.charge, shipUnitController, powerData, chargeNum);
        count.Value += chargeNum.Value;
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        DynamicValue<int> chargeNum = new DynamicValue<int>(powerData.power);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.chargePreview, shipUnitController, powerData, chargeNum);
        countPreview.Value += chargeNum.Value;
    }
}
