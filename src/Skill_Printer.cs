/*
 * Lets the player copy the first NoLimit unit that GetDirUnitsAction finds in the Vector2Int.right
 * direction into an empty cell around this unit. OnTwoStepClick gathers the surrounding empty
 * cells. When there is at least one such cell and a source unit, it opens ShipDirPanel with Do as
 * the confirm callback and OnClickPreview as the preview callback. Do clones the source into the
 * chosen cell and hides the panel, and the cell preview does the same through CloneUnitToPreview.
 * OnRangeEffectCell exposes the candidate cells and OnRangeEffectSelfUnit exposes the copy source.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using Tool.Database;
using Utils;

public class Skill_Printer : ShipUnitSkill , ITwoStepTimes , ITwoStepClick , IClick , ITimes , IRangeEffectCell , IRangeEffectSelfUnit
{
    public bool OnTwoStepClick()
    {
        // For a controller that is not a PlayerShipUnitController no panel opens, yet the method
        // still returns true.
        if(shipUnitController is PlayerShipUnitController)
        {
            List<ShipCell> list = new List<ShipCell>();
            foreach (var item in GetAroundEmptyCells())
            {
                list.Add(item);
            }
            if(list.Count == 0)
            {
                return false;
            }
            // Both checks must pass before the panel opens: an empty cell list or no NoLimit unit
            // in the right direction returns false.
            if(GetDirUnitsByTag(ShipUnitTag.NoLimit,Vector2Int.right).Count==0)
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
    public void OnClickPreview(ShipCell target)
    {
        OnClickTriggerPreview();
        ShipUnitController copyTarget = null;
        GetDirUnitsAction(unit=>
        {
            // GetDirUnitsAction can report several units, and the copyTarget guard keeps only the
            // first, so at most one clone is made per click.
            if(copyTarget!=null)return;
            copyTarget = unit;
            (shipController as PlayerShipController).CloneUnitToPreview(copyTarget , target.coor);
        },ShipUnitTag.NoLimit,Vector2Int.right);
    }

    public void OnClickPreview(ShipUnitController target)
    {
    }

    public void OnClickPreview()
    {
    }

    private void Do(ShipCell target)
    {
        OnClickTrigger();
        ShipUnitController copyTarget = null;
        GetDirUnitsAction(unit=>
        {
            if(copyTarget!=null)return;
            copyTarget = unit;
            (shipController as PlayerShipController).CloneUnitTo(copyTarget , target.coor);
        },ShipUnitTag.NoLimit,Vector2Int.right);

        Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel);
    }

    public void OnRangeEffectCell(Action<ShipCell> action)
    {
        foreach (var cell in GetAroundEmptyCells())
        {
            action(cell);
        }
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit=>
        {
            action(unit);
        },ShipUnitTag.NoLimit,Vector2Int.right);
    }
}
