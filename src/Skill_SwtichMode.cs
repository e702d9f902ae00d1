/*
 * Switches an enemy ship between two modes on break. OnBreak marks a pending switch, fires the
 * ship_moon animator trigger and flips transferAttack. The next OnClearLoadEnd yells, flips the
 * TransferAIC transferAttcak flag and clears the mark.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using static ResourcesManager;
using static UIManager;
using UnityEngine.Rendering;
using UnityEngine.VFX;
using static PowerData;
using static PowerManager;

public class Skill_SwtichMode : ShipUnitSkill,IClearLoadEnd,IBreak
{
    [CopyThis]
    bool isTransfer=false;
    public void OnBreak()
    {
        isTransfer=true;
        var animator = FindShipControllerModPartByName<Animator>("ship_moon");
        if(animator != null)
        {
            animator.SetTrigger("Tri");
             // The laser position is set from transferAttack before it is flipped: true passes 1
             // and false passes -1.
             shipController.shipVisual.shipMod.SetLaserPos(2,transferAttack?1:-1);
        }
        transferAttack = !transferAttack;
    }

    public void OnBreakPreview()
    {
        
    }

    [CopyThis]
    bool transferAttack = true;
    public void OnClearLoadEnd()
    {
        // On a dead ship the pending mark stays set and nothing else happens.
        if (shipController.isDead)
        {
            return;
        }
        if (isTransfer)
        {
            // The yell reads the already flipped value, so 303_1 follows a switch to false and
            // 303_2 a switch to true.
            if (!transferAttack)
            {
                Yell("CustomYell/303_1");
            }
            else
            {
                Yell("CustomYell/303_2");
            }

            (((shipController as EnemyShipController).AIController) as TransferAIC).transferAttcak = !(((shipController as EnemyShipController).AIController) as TransferAIC).transferAttcak;
            SkillTextFlowSpecial();
            isTransfer = false;
        }

    }
}
