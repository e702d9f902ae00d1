/*
 * Copies a unit the player selects. Do hangs the option and opens the selection panel. The panel
 * calls Copy with the selection, then ToEventOver or ToEventCancel.
 */
using System;
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Tool.Database;
using Utils;
using TMPro;
using DG.Tweening;
using Random = UnityEngine.Random;
using SRandom = System.Random;
using Febucci.UI;


/// <summary>
/// 复制一个装备
/// </summary>
public class OC_CopyUnit : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(null, Copy, ToEventOver, ToEventCancel, option.des, 1, true); 
        }, false);
    }

    /// <summary>
    /// Adds a clone of each selected unit; an empty list adds nothing.
    /// </summary>
    private void Copy(List<UnitData> unitDatas)
    {
        foreach (var unitData in unitDatas)
        {
            var o = (UnitData)unitData.Clone();
            ItemManager.Instance().AddItem(o);
        }
    }
}
