/*
 * Allows the jump when the random pick finds a ship unit under a slot comparison chosen by
 * args[0]: 0 uses Less, 1 uses Equal, and 2 uses Greater.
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


public class OC_Jump_CheckShipUnitByLimit : OptionContent
{
    //这里的0 1 2 不是改造槽数 而是对应 数量小于 等于 大于玩家槽数
    public override bool Check()
    {
        if (args[0] == 0)
        {
            // A non-null list from the pick counts as success.
            var list = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(1, CompareTag.Less,
                RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, null);
            if (list != null)
            {
                return true;
            }
        }
        else if (args[0] == 1)
        {
            // This branch also passes 1 instead of 0 as the fifth argument.
            var list = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(1, CompareTag.Equal,
                RandomRareLimit.Null, RandomUnitLimit.Null, 1, null, null);
            if (list != null)
            {
                return true;
            }
        }
        else if (args[0] == 2)
        {
            var list = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(1, CompareTag.Greater,
                RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, null);
            if (list != null)
            {
                return true;
            }
        }

        // Reached when no pick succeeded or args[0] is outside 0 to 2.
        return false;
    }
}
