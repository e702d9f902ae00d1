/*
 * Lets the player turn another support unit into a random one. OnTwoStepClick lists the ship's
 * supports without this unit and opens ShipDirPanel. Do picks a weighted random entry from the
 * default unit pool and replaces the chosen target with it, at the level of this unit's data. The
 * preview only fires the click trigger.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using Tool.Database;
using Utils;

public class Skill_ReplaceHand : ShipUnitSkill , ITwoStepUse , ITwoStepClick , IClick , IUse , IRangeEffectUnit
{
    public bool OnTwoStepClick()
    {
        if(shipUnitController is PlayerShipUnitController)
        {
            var list = GetShipSupports();
            list.Remove(shipUnitController);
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

    private void Do(ShipUnitController target)
    {
        OnClickTrigger();
        // Candidates must have Type 2, must lack 11 in Genera and must pass RandomTypes.Postcheck.
        // Each candidate weighs WeightOffset + 100, so an offset of -50 gives a weight of 50. The
        // key string is built from this class name.
        var unitData = UtilsClass.CaculateWeight(RandomTypes.GetDefaultUnitPool().Where(d=>d.Type == 2 && !d.Genera.Contains(11) && RandomTypes.Postcheck(d,null)).ToDictionary(d=>d,d=>d.WeightOffset + 100),"key_"+GetType().Name);
        (shipController as PlayerShipController).ReplaceUnit(unitData.ID,shipUnitController.unitData.GetData().Lv,target.coor,false);
        Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel);
    }

    public void OnClickPreview(ShipUnitController target)
    {
        OnClickTriggerPreview();
    }

    public void OnClickPreview()
    {
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipSupports())
        {
            action(unit);
        }
    }
}
