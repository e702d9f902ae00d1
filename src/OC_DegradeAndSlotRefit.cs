/*
 * Lets the player pick a unit to lower one level in exchange for slot refits. Check needs at least
 * one unit that can be lowered. Do opens the change panel with Change as its callback.
 */
using System.Linq;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Tool.Database;
using Utils;
using TMPro;
using DG.Tweening;


/// <summary>
/// 降级并且获得装备槽改造
/// </summary>
public class OC_DegradeAndSlotRefit : OptionContent
{
    public override bool Check()
    {
        if (UnitData.CheckDegradeableNum() > 0)
        {
            return true;
        }

        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;

        UIManager.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle,
            (panel) =>
            {
                panel.Init(Change, ToEventOver, ToEventCancel, option.des, 1, false);
            }, false);
    }

    private UnitData Change(UnitData unitData)
    {
        // Works on the result of UnitData.Clone, not on the unit passed in.
        var clone = UnitData.Clone(unitData);
        // If LvDown fails, null is returned instead of a changed unit.
        if (!clone.LvDown())
        {
            return null;
        }

        // Each option argument is passed in as a slot refit value.
        clone.CloneSlotRefitsAndAdd(args.ToList());
        return clone;
    }
}
