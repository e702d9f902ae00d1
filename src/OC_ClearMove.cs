/*
 * Empties the player ship's current move. It passes the negative of the current value to
 * SetMove_Normal, so a setter that adds its argument ends at zero.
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


//清空当前行动力
public class OC_ClearMove : OptionContent
{
    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetMove_Normal
            (-ShipDatasManager.Instance().currentPlayerShipData.currentMove);
    }
}
