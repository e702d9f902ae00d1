/*
 * Damage counter for an enemy ship, with the opposite settings to Skill_TransferAttack. Damage to
 * units on this ship's side adds to currentDamage, shown as current/max in part "Text1". Once the
 * total reaches args[0] a switch is marked. At the next clear-load end, transfer attack resumes,
 * the ship mod goes to state 0, this unit becomes unit 92019, and cannons 91010 and 91003 get the
 * ghost sprite or their Trigger animation. Player turns yell one of two lines.
 */
using System;
using TMPro;
using UnityEngine;

public class Skill_TransferCharge : ShipUnitSkill, IClearLoadEnd,ITurnCaculate_Damaged,IPlayerTurn
{
    [CopyThis]
    bool isTransfer = false;
    [CopyThis]
    DynamicValue<int> currentDamage = new DynamicValue<int>(0);
    [CopyThis]
    DynamicValue<int> maxDamage = new DynamicValue<int>(0);

    Sprite baseCannonSprite;
    TextMeshPro text;
  

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        isTransfer = false;
        extraArgs.Add(currentDamage);
        extraArgs.Add(maxDamage);
        maxDamage.Value = args[0];
        currentDamage.callback+= UpdateSpecial;
        // The value is set after the callback is attached, but the text part is found later, so
        // InitControllerAfter is what first shows 0/max.
        currentDamage.Value = 0;

        SkillTextFlowSpecial();
        baseCannonSprite= ResourcesManager.Instance().Load<Sprite>("Sprites/Units/cannon_basic_ghost");
        text = FindModPartComponentByName<TextMeshPro>("Text1");
    }


    public override void InitControllerAfter()
    {
        UpdateSpecial();
    }

    private void UpdateSpecial()
    {
        var display = string.Format("{0}/{1}", currentDamage.Value,maxDamage.Value);

        if (text != null)
        {
            text.text = display;
        }
    }

    public void OnClearLoadEnd()
    {
        if(shipController.isDead)
        {
            return;
        }
        // Only a switch marked by OnTurnCaculate_Damaged starts the swap, and the swap waits for
        // clear-load end instead of happening mid-damage.
        if (isTransfer)
        {
            ((shipController as EnemyShipController).AIController as TransferAIC).transferAttcak = true;
            SkillTextFlow();
            shipController.shipVisual.shipMod.GetComponent<ShipModChangeController>().Change(0);
            (shipController as EnemyShipController).ReplaceUnit(92019, shipUnitController.unitData.lv, shipUnitController.coor, null);


            //所有炮换回去
            foreach (var unit in GetShipCannons())
            {
                if (unit.unitData.id == 91010)
                {
                    ChangeSprite(unit, baseCannonSprite);
                }
                else if (unit.unitData.id == 91003)
                {
                    var anim = unit.shipUnitVisual.shipUnitMod.GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.SetTrigger("Trigger");
                    }
                }
            }

        }

    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        if (IsSameFlag(damageMaker.target))
        {
            // This adds damageMaker.damage, not the damage parameter. With args[0] = 10, hits of
            // 4, 4 and 3 mark the switch on the third hit, when the total reaches 11.
            currentDamage.Value+= damageMaker.damage;
            //触发换位
            if (currentDamage.Value >= args[0])
            {
                isTransfer = true;
            }
        }
    }

    /// <summary>
    /// Each player turn, yells one of two lines.
    /// </summary>
    public void OnPlayerTurn()
    {
        Yell(new String[] {"CustomYell/602_4", 
                            "CustomYell/602_5"});
    }
}
