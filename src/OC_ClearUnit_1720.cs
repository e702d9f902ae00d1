/*
 * When the option is taken, calls RemoveDicListValueGlobal with key 1720 and argument 0, with no
 * check of its own.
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


public class OC_ClearUnit_1720 : OptionContent
{
    public override void Do()
    {
        RemoveDicListValueGlobal(1720, 0);
    }
}
