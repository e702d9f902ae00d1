/*
 * Fires the event named pilotmono_ plus 10037 with -1.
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
/// 用于还钱铁匠和储蓄铁匠, 直接关闭界面
/// </summary>
public class OC_LiarClose : OptionContent
{
    public override void Do()
    {
        EventCenter.Instance().EventTrigger<int>(EventName.pilotmono_ + 10037, -1);
    }
}
