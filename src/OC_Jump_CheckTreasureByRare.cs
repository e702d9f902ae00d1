/*
 * Allows the jump when at least one normally obtainable treasure matches the rare values in args.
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


public class OC_Jump_CheckTreasureByRare : OptionContent
{
    public override bool Check()
    {
        int num = 0;
        // One to three args pick the matching overload; any other count leaves num at 0.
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
        
        if (num == 0)
        {
            return false;
        }
        
        return true;
    }
}
