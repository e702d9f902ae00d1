/*
 * On click, deals args[0] damage with this ship as both source and target, then calls CreatePower.
 * The preview registers args[0] as pending damage and calls CreatePowerPreview.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Utils;

public class Skill_SelfDamageGenerateCore : ShipUnitSkill , IUse , IClick
{
    public void OnClick()
    {
        var damageMaker = new DamageMaker(shipController,shipController,args[0]);
        damageMaker.Damage(true);
        CreatePower();
        SkillTextFlow();
    }

    public void OnClickPreview()
    {
        shipController.SignDamagePreview(args[0]);
        CreatePowerPreview();
    }
}
