/*
 * Allows the jump only when at least two normally obtainable treasures match the rare values in
 * args.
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


public class OC_Jump_CheckTreasureByRareTwo : OptionContent
{
    public override bool Check()
    {
        int num = 0;
        if (args.Length == 1)
        {
            num = RandomTypes.GetGainTypeNormalDataTreasureCountByRare(args[0]);
        }
        else if (args.Length == 2)
        {
            num = RandomTypes.GetGainTypeNormalDataTreasureCountByRare(args[0], args[1]);
        }
        else if (args.Length == 3)
        {
            num = RandomTypes.GetGainTypeNormalDataTreasureCountByRare(args[0], args[1], args[2]);
        }
        
        // Both no args and more than three leave num at 0, which fails here.
        if (num < 2)
        {
            return false;
        }
        
        return true;
    }
}
