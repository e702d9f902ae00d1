/*
 * Adds color slots to the player ship by passing args[1] and then args[0]; OC_ColorSlotLose reads
 * args[1] as the color and args[0] as the count.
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


public class OC_ColorSlot : OptionContent
{
    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.AddColorSlotList_Normal
            (args[1],args[0]);
    }
}
