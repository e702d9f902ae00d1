/*
 * Makes a unit taunt. While it is present, power loads onto other units of the same side that lack
 * Taunt are refused through the shared load-check flag, and the taunted particle shows whenever
 * power is being dragged. The buff removes itself the first time power loads onto its own unit.
 * The listeners are registered in InitBattleSkill and removed in RemoveBattleSkill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Buff_Taunt : Buff, IPowerLoading
{
    /// <summary>
    /// Static, so it is shared by every Taunt instance. It remembers the energy whose load was last
    /// refused by LoadCheck, so NoticeOrder can tag the matching failure notice.
    /// </summary>
    static EnergyData targetEnergy;

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/Taunt";
        showNum = false;

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/Taunt";
        showNum = false;

        CreateExhibitController();
    }

    public override void Remove()
    {
        shipUnitController.DisablePartical(FilePath.taunted);
        base.Remove();
    }

    public override void RemovePreview()
    {
        shipUnitController.DisablePartical(FilePath.taunted);
        base.RemovePreview();
    }

    public override void CreateExhibitController()
    {
        var sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_taunt");
        CreateExhibitControllerHandle(sprite);
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>
            (EventName.loadCheckEvent, LoadCheck);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>
            (EventName.loadCheckEventPreview, LoadCheckPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>
            (EventName.loadCheckEventVisual, LoadCheckVisual);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, List<int>>(EventName.loadFailNotice, NoticeOrder);
        Singleton<MonoManager>.Instance().AddUpdateListener(Update);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>
            (EventName.loadCheckEvent, LoadCheck);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>
            (EventName.loadCheckEventPreview, LoadCheckPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController, DynamicValue<bool>, ShipUnitSlot>
            (EventName.loadCheckEventVisual, LoadCheckVisual);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, List<int>>(EventName.loadFailNotice, NoticeOrder);
        Singleton<MonoManager>.Instance().RemoveUpdateListener(Update);
    }

    /// <summary>
    /// Runs every frame from MonoManager and switches the taunted particle to match whether any
    /// power is being dragged.
    /// </summary>
    void Update()
    {
        if(PowerController.draggingPowerController != null)
        {
            shipUnitController.ActivePartical(FilePath.taunted);
        }
        else
        {
            shipUnitController.DisablePartical(FilePath.taunted);
        }
    }

    /// <summary>
    /// Acts only for the energy last refused. It adds 50 to the order list and clears the stored
    /// energy, so the tag is added only once.
    /// </summary>
    void NoticeOrder(EnergyData energyData, List<int> noticeOrder)
    {
        if((object)targetEnergy == (object)energyData)
        {
            noticeOrder.Add(50);
            targetEnergy = null;
        }
    }

    /// <summary>
    /// Only refuses loads onto a same-side unit without Taunt, and only for energy with a power
    /// controller. A flag already false is left alone, so targetEnergy is recorded only when this
    /// buff made the refusal.
    /// </summary>
    void LoadCheck(EnergyData energyData, ShipUnitController target, DynamicValue<bool> val, ShipUnitSlot slot)
    {
        if (!IsSameFlag(target))
        {
            return;
        }

        if (energyData.powerController == null)
        {
            return;
        }
        if (!val.Value)
        {
            return;
        }
        if (target.GetBuff<Buff_Taunt>() == null)
        {
            val.Value = false;
            targetEnergy = energyData;
        }
    }

    /// <summary>
    /// Same refusal as LoadCheck, but targetEnergy is not recorded, so preview checks never tag a
    /// failure notice.
    /// </summary>
    void LoadCheckPreview(EnergyData energyData, ShipUnitController target, DynamicValue<bool> val, ShipUnitSlot slot)
    {
        if (!IsSameFlag(target))
        {
            return;
        }

        if (energyData.powerController == null)
        {
            return;
        }
        if (!val.Value)
        {
            return;
        }
        if (target.GetBuff<Buff_Taunt>() == null)
        {
            val.Value = false;
        }
    }

    void LoadCheckVisual(EnergyData energyData, ShipUnitController target, DynamicValue<bool> val, ShipUnitSlot slot)
    {
        if (!IsSameFlag(target))
        {
            return;
        }

        if (energyData.powerController == null)
        {
            return;
        }
        if (!val.Value)
        {
            return;
        }
        if (target.GetBuff<Buff_Taunt>() == null)
        {
            val.Value = false;
        }
    }

    /// <summary>
    /// Only loads onto this unit count. num is set to 1 before Remove, so a second call during
    /// removal returns early and removal does not run twice.
    /// </summary>
    public void OnPowerLoading(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if(num.Value == 1)
        {
            return;
        }
        num.Value = 1;
        Remove();
    }

    public void OnPowerLoadingPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (numPreview.Value == 1)
        {
            return;
        }
        numPreview.Value = 1;
        RemovePreview();
    }
}
