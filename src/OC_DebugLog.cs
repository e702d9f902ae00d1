/*
 * Writes each option argument to the debug log, one call per argument.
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


public class OC_DebugLog : OptionContent
{
    public override void Do()
    {
        foreach (var arg in args)
        {
            DebugLog.Log(arg);
        }
    }
}
