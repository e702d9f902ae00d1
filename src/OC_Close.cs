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
/// 关闭事件, 用于一定情况下直接关闭事件界面
/// </summary>
public class OC_Close : OptionContent
{
}
