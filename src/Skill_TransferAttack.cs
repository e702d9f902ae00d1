/*
 * Turn counter for an enemy ship. currentTurn starts at 1 and rises at each clear-load end. A part
 * named "Text" shows it as current/max, where max is args[0]. On reaching args[0] + 1, transfer
 * attack is turned off, the ship mod switches to state 1, this unit becomes unit 92020 at the same
 * level and coordinate, and cannons 91010 and 91003 get the basic blue sprite or their Trigger
 * animation.
 */
using System;
using TMPro;
using UnityEngine;

public class Skill_TransferAttack : ShipUnitSkill, IClearLoadEnd, IPlayerTurn
{
    [CopyThis]
    DynamicValue<int> currentTurn = new DynamicValue<int>(1);
    [CopyThis]
    DynamicValue<int> maxTurn = new DynamicValue<int>(0);

    Sprite baseCannonSprite;
    TextMeshPro text;
  
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(currentTurn);
        extraArgs.Add(maxTurn);
        maxTurn.Value = args[0];
        // The callback is attached before the value is set. The text part is looked up only
        // afterwards, so this first update has no text to write and InitControllerAfter shows the
        // start value.
        currentTurn.callback+= UpdateSpecial;
        currentTurn.Value = 1;

        SkillTextFlowSpecial();
        baseCannonSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/cannon_basic_blue");
        text = FindModPartComponentByName<TextMeshPro>("Text");
    }

    public override void InitControllerAfter()
    {
        UpdateSpecial();
    }

    private void UpdateSpecial()
    {
        var display = string.Format("{0}/{1}", currentTurn.Value,
            maxTurn.Value);

        if (text != null)
        {
            text.text = display;
        }
    }


    public void OnClearLoadEnd()
    {
        if (shipController.isDead)
        {
            return;
        }
        currentTurn.Value++;

        // Fires once, on the step past the limit: with args[0] = 3 it fires when currentTurn goes
        // from 3 to 4.
        if(currentTurn.Value == args[0] + 1)
        {
            ((shipController as EnemyShipController).AIController as TransferAIC).transferAttcak = false;
            shipController.shipVisual.shipMod.GetComponent<ShipModChangeController>().Change(1);



            (shipController as EnemyShipController).ReplaceUnit(92020, shipUnitController.unitData.lv, shipUnitController.coor, null);

            foreach (var unit in GetShipCannons())
            {
                if(unit.unitData.id == 91010)
                {
                    ChangeSprite(unit, baseCannonSprite);
                }
                else if(unit.unitData.id == 91003)
                {
                    var anim= unit.shipUnitVisual.shipUnitMod.GetComponent<Animator>();
                    if (anim!= null)
                    {
                        anim.SetTrigger("Trigger");
                    }
                }
            }

        }

    }

    /// <summary>
    /// Each player turn, yells one of three lines.
    /// </summary>
    public void OnPlayerTurn()
    {
        Yell(new String[] {"CustomYell/602_1", 
                            "CustomYell/602_2", 
                            "CustomYell/602_3" });
    }
}
