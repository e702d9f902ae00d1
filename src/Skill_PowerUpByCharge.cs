/*
 * Each charge loads args[0] extra power on this unit and fires the part animator's "Tri" trigger
 * the first time. When the load is cleared, Tri fires a second time and the flag resets, so the
 * next charge can fire it again.
 */
using UnityEngine;

/// <summary>
/// 超前炮，充能X：该炮灰X数值+1
/// </summary>
public class Skill_PowerUpByCharge : ShipUnitSkill, ICharge, IClearLoadEnd
{
    Animator animator;
    [CopyThis]
    bool trigger;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        animator = this.FindModPartComponentByName<Animator>();
        trigger = false;
    }

    public void OnCharge()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));

        SkillTextFlow();

        // The flag keeps repeated charges from firing Tri more than once before the next clear.
        if (animator != null && trigger == false)
        {
            animator.SetTrigger("Tri");
            trigger = true;
        }
    }

    public void OnChargePreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    public void OnClearLoadEnd()
    {
        if (trigger)
        {
            if (animator != null)
            {
                animator.SetTrigger("Tri");
            }
            
            trigger = false;
        }
    }
}
