/*
 * Once charged, creates a power whenever the hand is empty during the player turn. num.Value works
 * as an on/off flag: charging sets it to 1, OnClearLoadEnd resets it to 0, and each switch fires
 * the animator trigger. Check runs again after charging, after a power core is destroyed and after
 * a power load. It creates power only when the flag is 1, it is the player turn and the hand count
 * is 0. The preview methods repeat this logic with numPreview and the preview hand count.
 */
using UnityEngine;
public class Skill_ChargeNoHandCreatePower : ShipUnitSkill,ICharge, IDestroyPowerCore, IPowerLoadedAfter,IClearLoadEnd
{
    private Animator animator;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // May be null when no mod part has an Animator, which is why each trigger is guarded.
        animator = FindModPartComponentByName<Animator>();
    }

    public void OnCharge()
    {
        // The trigger fires only on a real change, so repeated charges do not replay the
        // animation.
        if (num.Value!=1)
        {
            num.Value = 1;
            if (animator!=null)
            {
                animator.SetTrigger("Tri");
            }
        }
        SkillTextFlow();
        Check();
    }

    public void OnChargePreview()
    {
        if (numPreview.Value != 1)
        {
            numPreview.Value = 1;
        }
        CheckPreview();
    }

    public void OnDestroyPowerCore(EnergyData energyData)
    {
        Check();
    }

    public void OnDestroyPowerCorePreview(EnergyDataPreview energyData)
    {
        CheckPreview();
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        Check();
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        CheckPreview();
    }

    void Check()
    {
        if (num.Value != 1)
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return;
        }
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() != 0)
        {
            return;
        }
        CreatePower();
    }
    void CheckPreview()
    {
        if (numPreview.Value != 1)
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return;
        }
        if (Singleton<PowerManager>.Instance().GetHandPowersNumPreview() != 0)
        {
            return;
        }
        CreatePowerPreview();
    }

    public void OnClearLoadEnd()
    {
        if (num.Value == 1)
        {
            // Resetting here stops new power from being created until the unit is charged again.
            num.Value = 0;
            if (animator != null)
            {
                animator.SetTrigger("Tri");
            }
        }
    }
}
