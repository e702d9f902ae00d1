/*
 * Keeps an aura power entry on the unit whose value is worked out on demand: the unit's total
 * added power times one less than a count of slotted power. The entry is loaded at controller
 * init, into preview or live depending on the preview state. It is removed when listeners are
 * removed.
 */
using UnityEngine;
using UnityEngine.Events;
public class Skill_AddedEveryOne : ShipUnitSkill
{
    [CopyThis]
    int load;


    PowerData p;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        p = new PowerData(PowerDataType.Power, 0);
        p.isFromAuraEffect = true;
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            shipUnitController.LoadPowerPreview(p);
        }
        else
        {
            shipUnitController.LoadPower(p);
        }
        // The value function is attached after loading. Until then the entry only carries its
        // initial 0.
        p.powerFunc = PowerFunc;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        shipUnitController.RemovePower(p);
    }
    /// <summary>
    /// With autoPower, load starts at the slot count, and each entry sitting in its own slot's
    /// empty list adds one. In preview, the preview empty list counts too. Without autoPower, every
    /// slotted entry adds one. Example without autoPower: two slotted entries give load 2, so an
    /// added total of 3 returns 3 × 1 = 3.
    /// </summary>
    int PowerFunc(PowerData powerData)
    {
        if (Define.defineValue.autoPower)
            load = shipUnitController.unitSlots.Count;
        else
            load = 0;
        foreach (var VARIABLE in shipUnitController.powerDataContainer.GetPowerDatas())
        {
            if (VARIABLE.slot != null)
            {

                if (Define.defineValue.autoPower)
                {
                    if (Singleton<PreviewManager>.Instance().isPreviewing)
                    {
                        if (VARIABLE.slot.emptyDatas.Contains(VARIABLE) ||VARIABLE.slot.emptyDatasPreview.Contains(VARIABLE))
                        {
                            load += 1;
                        }
                    }
                    else
                    {
                        if (VARIABLE.slot.emptyDatas.Contains(VARIABLE))
                        {
                            load += 1;
                        }
                    }

                }
                else
                {
                    load += 1;
                }
            }
        }
        // A load of 0 or 1 contributes nothing.
        if (load > 1)
        {

            int add = shipUnitController.GetUnitPowerAddedTotal();
            // A negative added total returns 0 when addedNegaNoSub is set, rather than being
            // multiplied up.
            if (add < 0 && Define.defineValue.addedNegaNoSub)
            {
                return 0;
            }
            return add * (load - 1);
        }
        else
        {
            return 0;
        }

    }
}
