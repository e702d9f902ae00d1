/*
 * Allows the jump only when at least one normally obtainable ship unit of the genera in args[0]
 * exists.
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
/// 要求生成一个对应系别(由args[0]决定）的舰装，满足条件则允许跳转
/// </summary>
public class OC_Jump_CheckShipUnitByGenera : OptionContent
{
    public override bool Check()
    {
        if (RandomTypes.GetGainTypeNormalDataShipUnitCountByGenera(args[0]) == 0)
        {
            return false;
        }
        
        return true;
    }
}
