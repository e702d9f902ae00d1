/*
 * While num is 0, caps damage on this unit's row at 1 through a replace hook registered on every
 * power data line container of the ship. A positive battle-line hit on this ship switches the
 * skill off: num becomes 1, the sprite and description change, and triggerTurn marks the turn of
 * the hit. The first player turn start after that only clears triggerTurn, and the next one
 * switches the skill back on.
 */
using UnityEngine;

public class Skill_GhostPlayer : ShipUnitSkill, ITurnCaculate_Damaged, IPlayerTurnInit
{
    private Sprite normalSprite;
    [CopyThis]
    public bool triggerTurn = false;
    private Sprite activeSprite;
    [CopyThis]
    private DynamicValue<string> activeDesc = new DynamicValue<string>("SkillTextFlow/Enable");

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(activeDesc);
        foreach (var powerDataLineContainer in shipController.powerDataLineContainers)
        {
            powerDataLineContainer.Value.AddDamagedReplaces(ActiveDamagedReplace);
        }
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_ghost");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_ghost_inactive");
        num.Value = 0;
    }

    /// <summary>
    /// Picks the sprite from activeDesc so the image matches the stored on or off state.
    /// </summary>
    public override void InitControllerAfter()
    {
        if (activeDesc.Value == "SkillTextFlow/Disable")
        {
            ChangeSprite(activeSprite);
        }
        else
        {
            ChangeSprite(normalSprite);
        }
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // Without a ship controller there are no containers to unhook from.
        if (shipController == null)
        {
            return;
        }
        foreach (var powerDataLineContainer in shipController.powerDataLineContainers)
        {
            powerDataLineContainer.Value.RemoveDamagedReplaces(ActiveDamagedReplace);
        }
    }
    /// <summary>
    /// Returns 1 in place of the computed result only for the container of this unit's row, and
    /// only while num is 0 and the unit is not listed in shipUnitControllersRemove. In every other
    /// case, result is returned unchanged.
    /// </summary>
    int ActiveDamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
    {
        if (num.Value == 1)
        {
            return result;
        }
        else
        {
            if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
            {
                return result;
            }
            else
            {
                if (powerDataLineContainer == GetPowerDataLineContainer(shipUnitController.coor.y))
                {
                    return 1;
                }
                return result;
            }
        }
    }
    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        // Zero damage, hits without battle info and hits on other ships do not switch the skill
        // off.
        if (num.Value == 0 &&
                    !triggerTurn &&
                    damageMaker.battleResultInfo != null &&
                    damageMaker.target == this.shipController &&
                    IsBattleInfoLine(damageMaker.battleResultInfo) &&
                    damage > 0)
        {
            activeDesc.Value = "SkillTextFlow/Disable";
            SkillTextFlow("SkillTextFlow/Disable");
            ChangeSprite(activeSprite);
            num.Value = 1;
            triggerTurn = true;
        }
    }

    public void OnPlayerTurnInit()
    {
        // When num is 1, the first call after the hit only clears triggerTurn, so the skill stays
        // off for at least one full player turn before being re-enabled.
        if (num.Value == 1)
        {
            if (triggerTurn)
            {
                triggerTurn = false;
            }
            else
            {
                ChangeSprite(normalSprite);
                num.Value = 0;
                activeDesc.Value = "SkillTextFlow/Enable";
                SkillTextFlowSpecial("SkillTextFlow/Enable");
            }
        }
    }
}
