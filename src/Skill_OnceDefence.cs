/*
 * Holds two skills. Skill_OnceDefence registers a damaged-replace function that returns 1 for any
 * input on its line's power container for as long as the unit exists. When it loses, it removes
 * its own unit and sets num to 1 on each Skill_RevengeCannon in the same line.
 * Skill_OneWaveSurrender makes the enemy AI surrender on its fourth player-turn start. On
 * countdown it loads extra power of args[0] into every cannon of its ship.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Skill_OnceDefence : ShipUnitSkill, ILose, IDestroyUnit
{
    public void OnDestroyUnit(ShipUnitController target)
    {
        if (target != shipUnitController)
            return;
        // Uses the same line y as the registration in OnInitController; if coor.y had changed, the
        // removal would target a different container.
        GetPowerDataLineContainer(shipUnitController.coor.y).RemoveDamagedReplaces(Damaged);
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
    }

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        GetPowerDataLineContainer(shipUnitController.coor.y).AddDamagedReplaces(Damaged);
        CreateMaterial();
    }

    /// <summary>
    /// The input is ignored: the result is 1 whatever the incoming value.
    /// </summary>
    int Damaged(PowerDataLineContainer powerDataLineContainer, int input)
    {
        return 1;
    }

    public void OnLose(DamageMaker damageMaker)
    {
        shipController.RemoveUnit(shipUnitController);
        // This loop variable shadows the field; it stands for each unit on the removed unit's
        // line.
        foreach (var shipUnitController in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            if (shipUnitController.skill is Skill_RevengeCannon)
            {
                shipUnitController.skill.num.Value = 1;
            }
        }
        SkillTextFlow();
    }
}

public class Skill_OneWaveSurrender : ShipUnitSkill, ICountDown, IPlayerTurnPre, IRangeEffectUnit
{
    /// <summary>
    /// Counts player-turn starts from 1. Calls one to three only increment it. The fourth sets
    /// surrender and moves it to 5, and later calls do nothing.
    /// </summary>
    [CopyThis]
    int turnCount = 1;
    Animator animator;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        animator = FindModPartComponentByName<Animator>();
    }

    public void OnCountDown()
    {
        foreach (var shipUnitController in GetShipCannons())
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra,args[0]));
        }
        SkillTextFlowSpecial();
        if (animator != null)
        {
            animator.SetTrigger("Tri");
        }
    }

    public void OnPlayerTurnPre()
    {
        if (turnCount == 1)
        {
            turnCount++;
            return;
        }
        if (turnCount == 2)
        {
            turnCount++;
            return;
        }
        if (turnCount == 3)
        {
            turnCount++;
            return;
        }
        if (turnCount == 4)
        {
            turnCount++;
            (shipController as EnemyShipController).AIController.surrender = true;
            return;
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnitController in GetShipCannons())
        {
            action.Invoke(shipUnitController);
        }
    }
}
