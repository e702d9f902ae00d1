/*
 * Runs the same deadCheck revive as Skill_Revive, up to args[0] times, with no panels: it clears
 * isDead, uses one revive and restores full HP, and the sprite changes only when the last revive
 * is spent.
 */
using UnityEngine;

public class Skill_ReviveFinal : ShipUnitSkill
{
    Sprite sprite;
    [CopyThis]
    public DynamicValue<int> times = new DynamicValue<int>(0);

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        times.Value = args[0];
        extraArgs.Add(times);
        sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_one_soul_stone_2");
    }
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<ShipController, ShipData>(EventName.deadCheck, DeadCheck);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipController, ShipData>(EventName.deadCheck, DeadCheck);

    }

    #region 实现

    void DeadCheck(ShipController shipController, ShipData shipData)
    {
        if (!shipController.isDead)
        {
            return;
        }
        if (shipData != this.shipData)
        {
            return;
        }
        if (times.Value <= 0)
        {
            return;
        }
        if (shipData.currentHP > 0)
        {
            return;
        }
        // Reached only for this skill's own ship when it is dead with HP at or below 0 and revives
        // remain.
        shipController.isDead = false;
        times.Value--;
        shipData.SetHP_Battle(shipData.maxHP);
        if (times.Value == 0)
        {
            ChangeSprite(sprite);
        }
        SkillTextFlow();
    }

    #endregion
}
