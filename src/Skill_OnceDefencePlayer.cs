/*
 * When the skill is bound, hooks a damage-replacement callback into every line container of the
 * ship, and unhooks it when the battle skill is removed. While this unit is not queued for
 * removal, damage on its own row's container is replaced by 1, and other rows keep their result.
 * When this unit takes a loss event, it removes itself from the ship.
 */
using System;
using UnityEngine;

/// <summary>
/// 搭载五
/// 当船体受到伤害时，把伤害阻挡这一次，并扣除自身1点 耐久
/// </summary>
public class Skill_OnceDefencePlayer : ShipUnitSkill, ILose
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        foreach (var pair in shipController.powerDataLineContainers)
        {
            pair.Value.AddDamagedReplaces(DamagedReplace);
        }

        // The material is only created outside preview.
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            CreateMaterial();
        }
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // With no ship there are no containers to unhook.
        if (shipController==null)
        {
            return ;
        }
        foreach (var pair in shipController.powerDataLineContainers)
        {
            pair.Value.RemoveDamagedReplaces(DamagedReplace);
        }
    }

    int DamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
    {
        // A unit queued for removal no longer changes the damage.
        if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            return result;
        }
        // For example, a hit of 5 on this unit's row becomes 1, while the same hit on another row
        // stays 5.
        if (powerDataLineContainer == GetPowerDataLineContainer(shipUnitController.coor.y))
        {
            return 1;
        }
        return result;
    }

    public void OnLose(DamageMaker damageMaker)
    {
        this.shipController.RemoveUnit(shipUnitController);
        SkillTextFlow();
    }
}
