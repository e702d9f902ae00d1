/*
 * Lets the player pick another ship unit and rebuild it in place. OnTwoStepClick lists every unit
 * whose id differs from this one and opens ShipDirPanel with Do and OnClickPreview as callbacks.
 * Do saves the target's unitData and coor, removes the target, asks PlayerShipController to
 * ReplaceUnit with that data at the same coordinate, then hides the panel. The preview uses the
 * preview variants of the same calls. OnRangeEffectUnit reports the same candidate set.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using Tool.Database;
using Utils;

public class Skill_ReEquipt : ShipUnitSkill , ITwoStepTimes , ITwoStepClick , IClick , ITimes , IRangeEffectUnit
{
    public bool OnTwoStepClick()
    {
        if(shipUnitController is PlayerShipUnitController)
        {
            List<ShipUnitController> list = new List<ShipUnitController>();
            foreach (var item in GetShipUnits())
            {
                // Comparing unit ids leaves out this unit and also every other unit that shares
                // its id.
                if(item.unitData.id != shipUnitController.unitData.id)
                {
                    list.Add(item);
                }
            }
            if(list.Count == 0)
            {
                return false;
            }
            Singleton<UIManager>.Instance().ShowPanel<ShipDirPanel>(FilePath.shipDirPanel , UI_Layer.Middle,panel => 
            {
                panel.Init(list , Do ,OnClickPreview);
            });
        }
        return true;
    }
    public void OnClick()
    {
        SkillTextFlow();
    }
    public void OnClickPreview(ShipUnitController target)
    {
        OnClickTriggerPreview();
        var unitData = target.unitData;
        // The data and coordinate are saved before removal so the replacement can be placed where
        // the target stood.
        var coor = target.coor;

        shipController.RemoveUnitPreview(target);
        (shipController as PlayerShipController).ReplaceUnitPreview(unitData , coor , true);
    }

    public void OnClickPreview()
    {
    }

    private void Do(ShipUnitController target)
    {
        OnClickTrigger();
        var unitData = target.unitData;
        var coor = target.coor;

        shipController.RemoveUnit(target);
        (shipController as PlayerShipController).ReplaceUnit(unitData , coor , true);

        Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel);
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if(unit.unitData.id != shipUnitController.unitData.id)
            {
                action(unit);
            }
        }
    }
}
