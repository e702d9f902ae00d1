/*
 * Starts every battle asleep with no end and with a power entry of 0 loaded on its unit. SetActive
 * wakes it and sets that entry to args[0], which was stored at battle start. After each clear-load
 * end it sleeps again and the entry goes back to 0.
 */
using UnityEngine;

public class Skill_OrderCannon : ShipUnitSkill, IBattleStart, IClearLoadEnd
{
    private int powerNum;
    /// <summary>
    /// Loaded once at battle start. After that, only its power field is changed.
    /// </summary>
    private PowerData selfPower = new PowerData(PowerDataType.Power, 0);
    private Animator animator;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        this.animator = FindModPartComponentByName<Animator>();
    }

    public void OnBattleStart()
    {
        AddBuff<Buff_Sleep>().SetSleepInfinite();
        shipUnitController.LoadPower(selfPower);
        // powerNum is set at battle start, so a SetActive call before OnBattleStart would use 0.
        powerNum = args[0];
    }

    public void OnClearLoadEnd()
    {
        AddBuff<Buff_Sleep>().SetSleepInfinite();
        selfPower.power = 0;
        if (animator != null)
        {
            animator.SetTrigger("Sleep");
        }
    }

    public void SetActive()
    {
        // The wake animation plays only when a sleep buff was actually removed. The power is set
        // either way.
        if (RemoveBuff<Buff_Sleep>())
        {
            if (animator != null)
            {
                animator.SetTrigger("Wake");
            }
        }

        selfPower.power = powerNum;
    }
}
