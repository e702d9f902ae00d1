/*
 * Copies the most recently added treasure whose rare equals args[0]. Check finds it and keeps it
 * in target, and Do adds one more of it.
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


public class OC_CopyLastTreasureByRare : OptionContent
{
    private DataTreasure target;

    public override bool Check()
    {
        var list = ItemManager.Instance().treasures;
        if (list.Count == 0)
        {
            return false;
        }
        
        target = null;
        // Walks from the end so the latest matching treasure wins; target is reset first so an
        // earlier search cannot leak through.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].dataTreasure.Rare == args[0])
            {
                target = list[i].dataTreasure;
                break;
            }
        }

        if (target == null)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        if (target != null)
        {
            ItemManager.Instance().AddTreasure(target, 1);
        }
    }
}
