/*
 * Charges an HP cost that doubles each time this option is taken. The count is kept in the global
 * dictionary under key 520.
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
/// 支付的代价, 每改造一台后增加
/// </summary>
public class OC_HP_520 : OptionContent
{
    private int cost;

    private int times;

    public override void OnOptionInit(ref string des)
    {
        times = this.GetDicValueGlobal(520);
        // -1 means no count is stored, so it is set to 0.
        if (times == -1)
        {
            times = 0;
            SetDicValueGlobal(520, times);
        }

        cost = args[0];
        // cost = args[0] * 2^times: args[0] = 3 and times = 2 give 12.
        for (int i = 0; i < times; i++)
        {
            cost *= 2;
        }

        ReplayceIndex(0, ref des, cost.ToString());
    }

    public override bool Check()
    {
        if (!ShipDatasManager.Instance().currentPlayerShipData.CheckNormalHP(-cost))
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // The count is stored before the HP is paid, so the next init shows twice the cost.
        times += 1;
        SetDicValueGlobal(520, times);
        ShipDatasManager.Instance().currentPlayerShipData.SetHP_Normal(-cost);
    }
}
