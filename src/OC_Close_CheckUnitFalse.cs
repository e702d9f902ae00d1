/*
 * Shows this close option only when GetUnit finds no unit for the id in args[0]. OnOptionInit
 * caches the lookup, so it must run before Check, and Check sees the state from init time.
 */
using System;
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
/// （没有）循环外事件中生成单位的选项 arg0决定单位id, 会隐藏
/// </summary>
public class OC_Close_CheckUnitFalse : OC_Close
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        // Cached here and read only by Check.
        unitData = GetUnit(args[0]);
    }

    public override bool Check()
    {
        if (unitData != null)
        {
            option.isHide = true;
            return false;
        }

        return true;
    }
}
