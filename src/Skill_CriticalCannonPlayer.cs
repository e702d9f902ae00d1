/*
 * Countdown adds a public Buff_PowerRate source and switches the cannon to its active crit sprite,
 * and clearing loads switches it back. InitControllerAfter picks the sprite from isCrit, so both
 * handlers call it after changing the flag.
 */
using UnityEngine;

public class Skill_CriticalCannonPlayer : ShipUnitSkill, ICountDown, IClearLoadEnd
{
    [CopyThis]
    private bool isCrit = false;

    public override void InitControllerAfter()
    {
        if (isCrit)
        {
            ChangeSprite("Sprites/Units/cannon_crit_active");
            return;
        }
        ChangeSprite("Sprites/Units/cannon_crit");
    }

    public void OnClearLoadEnd()
    {
        this.isCrit = false;
        InitControllerAfter();
    }

    public void OnCountDown()
    {
        shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
        this.isCrit = true;
        InitControllerAfter();
        SkillTextFlow();
    }
}
