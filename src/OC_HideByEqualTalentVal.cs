/*
 * Shows the option only when the global talent table has the key args[0] and that key's value
 * equals args[1].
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


public class OC_HideByEqualTalentVal : OptionContent
{
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        // A missing key hides the option without comparing values.
        if (!Define.defineValue.talentGlobal.ContainsKey(args[0].ToString()))
        {
            option.isHide = true;
            return;
        }
        
        if (Define.defineValue.talentGlobal[args[0].ToString()] == args[1])
        {
            option.isHide = false;
        }
        else
        {
            option.isHide = true;
        }
    }
}
