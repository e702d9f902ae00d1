/*
 * Listens for the live and preview break events, and on each one adds power equal to the unit's
 * current added-power total. In effect the added power doubles: a total of 3 brings another 3
 * added power. The two listeners are added in InitBattleSkill and removed in RemoveBattleSkill.
 */
using UnityEngine;
using UnityEngine.Events;

public class Skill_BreakPowerUp : ShipUnitSkill,IBreaked
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        EventCenter.Instance().AddEventListener(EventName.breakTriggered, OnBreaked);
        EventCenter.Instance().AddEventListener(EventName.breakTriggeredPreview, OnBreakedPreview);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        EventCenter.Instance().RemoveEventListener(EventName.breakTriggered, OnBreaked);
        EventCenter.Instance().RemoveEventListener(EventName.breakTriggeredPreview, OnBreakedPreview);
    }

    public void OnBreaked()
    {
        int powerUnitAdded = shipUnitController.GetUnitPowerAddedTotal();
        // A total of zero or below loads nothing and shows no skill text.
        if (powerUnitAdded > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, powerUnitAdded));
            SkillTextFlow();
        }
    }

    public void OnBreakedPreview()
    {
        int powerUnitAdded = shipUnitController.GetUnitPowerAddedTotal();
        if (powerUnitAdded > 0)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, powerUnitAdded));
        }
    }
}
