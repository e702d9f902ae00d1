/*
 * While num is 0, a damaged-replace callback on every line container turns the result for this
 * unit's row into 1. The first qualifying damage against this ship on this unit's battle line
 * spends it. That sets num to 1, switches the sprite and description to disabled, and marks
 * triggerTurn. The next player-turn init only clears triggerTurn; the one after sets num back to 0
 * and restores the enabled look. The callbacks are removed when the battle skill is removed.
 */
using UnityEngine;

public class Skill_Ghost : ShipUnitSkill, ITurnCaculate_Damaged,IPlayerTurnInit
{
    /// <summary>
    /// Exposed through extraArgs, and InitControllerAfter reads it to choose between the two
    /// sprites.
    /// </summary>
    [CopyThis]private DynamicValue<string> activeDesc = new DynamicValue<string>("SkillTextFlow/Enable");

    /// <summary>
    /// True from the moment the skill is spent until the next player-turn init, which delays
    /// re-enabling by one init.
    /// </summary>
    [CopyThis]public bool triggerTurn;
    private Sprite normalSprite;
    private Sprite activeSprite;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        this.extraArgs.Add(activeDesc);
        foreach (var item in shipController.powerDataLineContainers)
        {
            item.Value.AddDamagedReplaces(ActiveDamagedReplace);
        }
        normalSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/device_ghost");
        activeSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/device_ghost_inactive");
        // num 0 means ready and 1 means spent.
        num.Value = 0;
    }

    public override void InitControllerAfter()
    {
        if (activeDesc.Value == "SkillTextFlow/Disable")
        {
            ChangeSprite(activeSprite, 0);
        }
        else
        {
            ChangeSprite(normalSprite, 0);
        }
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        if (shipController == null)
        {
            return;
        }
        foreach (var item in shipController.powerDataLineContainers)
        {
            item.Value.RemoveDamagedReplaces(ActiveDamagedReplace);
        }
    }

    /// <summary>
    /// Returns result unchanged when spent, when this unit is in the removed list, or for other
    /// rows. Otherwise, a result of 5 on this unit's row becomes 1.
    /// </summary>
    private int ActiveDamagedReplace(PowerDataLineContainer powerDataLineContainer,int result)
    {
        if (num.Value == 1)
        {
            return result;
        }
        if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            return result;
        }
        if (powerDataLineContainer == this.GetPowerDataLineContainer(this.shipUnitController.coor.y))
        {
            return 1;
        }
        return result;
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        // Every condition must hold: the skill is ready and not triggered this turn, the damage
        // carries battle info and targets this ship on this unit's line, and the damage is above
        // 0.
        if(num.Value == 0 && !triggerTurn && damageMaker.battleResultInfo != null && damageMaker.target == this.shipController && this.IsBattleInfoLine(damageMaker.battleResultInfo) && damage > 0)
        {
            activeDesc.Value = "SkillTextFlow/Disable";
            this.SkillTextFlow("SkillTextFlow/Disable");
            ChangeSprite(activeSprite, 0);
            num.Value = 1;
            triggerTurn = true;
        }
    }

    public void OnPlayerTurnInit()
    {
        if(num.Value == 1)
        {
            // Example: spent during some turn, the first init after that only clears triggerTurn,
            // and the second init re-enables the skill.
            if (triggerTurn)
            {
                triggerTurn = false;
            }
            else
            {
                ChangeSprite(normalSprite, 0);
                num.Value = 0;
                activeDesc.Value = "SkillTextFlow/Enable";
                this.SkillTextFlowSpecial("SkillTextFlow/Enable");
            }
        }
    }
}
