/*
 * Rolls a power and a color number and stores them under keys 2330 and 2331, which the
 * OC_DiceDic*_2330 options read back.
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


public class OC_DiceDic_2330 : OptionContent
{
    public override void Do()
    {
        int rand1 = UtilsClass.RandomRange(1, 8, "key_" + GetType().Name);
        int rand2 = UtilsClass.RandomRange(1, 4, "key_" + GetType().Name);
        SetDicValue(2330, rand1);
        SetDicValue(2331, rand2);
    }
}
