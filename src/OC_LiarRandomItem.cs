/*
 * Offers one random reward: a unit from a fixed table, or coins. The roll is stored under
 * dictionary key 520, so later inits reuse it instead of rolling again. OnOptionInit turns the
 * index into a unit or a coin amount for the description. Do grants it and fires the pilotmono_
 * plus 10037 event.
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

public class OC_LiarRandomItem : OptionContent
{
    /// <summary>
    /// Built at init for indexes 0 to 18; null means the reward is coins.
    /// </summary>
    private UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        // Reset so a unit from an earlier init cannot be granted for a coin index.
        unitData = null;
        var index = GetDicValue(520);
        if (index == -1)
        {
            index = RandomIndex();
        }
        ReplaceOrderAndSignItemInfoWithIndex(index, ref des);
    }

    /// <summary>
    /// Maps a value from 0 to 100 onto the indexes by bands, then stores the index.
    /// </summary>
    private int RandomIndex()
    {
        float v = UtilsClass.RandomRange(0.0f, 100.0f, "key_" + GetType().Name);
        int index = 0;
        // Band widths set the odds: index 0 covers values below 10, index 3 covers 29 up to 31,
        // and 72.0 falls into index 9, which covers 71 up to 72.5.
        if (v < 10.0f)
        {
            index = 0;
        }
        else if (v < 20.0f)
        {
            index = 1;
        }
        else if (v < 29.0f)
        {
            index = 2;
        }
        else if (v < 31.0f)
        {
            index = 3;
        }
        else if (v < 34.0f)
        {
            index = 4;
        }
        else if (v < 45.0f)
        {
            index = 5;
        }
        else if (v < 55.0f)
        {
            index = 6;
        }
        else if (v < 65.0f)
        {
            index = 7;
        }
        else if (v < 71.0f)
        {
            index = 8;
        }
        else if (v < 72.5)
        {
            index = 9;
        }
        else if (v < 74.0f)
        {
            index = 10;
        }
        else if (v < 77.0f)
        {
            index = 11;
        }
        else if (v < 78.0f)
        {
            index = 12;
        }
        else if (v < 79.0f)
        {
            index = 13;
        }
        else if (v < 86.0f)
        {
            index = 14;
        }
        else if (v < 89.0f)
        {
            index = 15;
        }
        else if (v < 92.0f)
        {
            index = 16;
        }
        else if (v < 95.0f)
        {
            index = 17;
        }
        else if (v < 100.0f)
        {
            index = 18;
        }
        else
        {
            // Reached only when the roll is 100 or more; it gives index 25, which means 6 coins.
            int moneyIndex = 6;
            index = 19 + moneyIndex;
        }
        
        // Stored so Do and later inits read the same result.
        SetDicValue(520, index);
        return index;
    }
    
    /// <summary>
    /// Each index from 0 to 18 picks a unit type and template from the table below; other indexes
    /// leave type at 0.
    /// </summary>
    private void ReplaceOrderAndSignItemInfoWithIndex(int index, ref string des)
    {
        if (index == -1)
        {
            return;
        }
        int type = 0;
        int template = 1;
        if (index == 0)
        {
            type = 80001;
            template = 1;
        }
        else if (index == 1)
        {
            type = 80001;
            template = 2;
        }
        else if (index == 2)
        {
            type = 80811;
            template = 2;
        }
        else if (index == 3)
        {
            type = 80813;
            template = 2;
        }
        else if (index == 4)
        {
            type = 80814;
            template = 2;
        }
        else if (index == 5)
        {
            type = 80004;
            template = 1;
        }
        else if (index == 6)
        {
            type = 80005;
            template = 1;
        }
        else if (index == 7)
        {
            type = 80005;
            template = 2;
        }
        else if (index == 8)
        {
            type = 80006;
            template = 1;
        }
        else if (index == 9)
        {
            type = 80815;
            template = 1;
        }
        else if (index == 10)
        {
            type = 80816;
            template = 1;
        }
        else if (index == 11)
        {
            type = 80007;
            template = 2;
        }
        else if (index == 12)
        {
            type = 80817;
            template = 2;
        }
        else if (index == 13)
        {
            type = 80818;
            template = 1;
        }
        else if (index == 14)
        {
            type = 80008;
            template = 1;
        }
        else if (index == 15)
        {
            type = 80008;
            template = 2;
        }
        else if (index == 16)
        {
            type = 80009;
            template = 1;
        }
        else if (index == 17)
        {
            type = 80812;
            template = 2;
        }
        else if (index == 18)
        {
            type = 80820;
            template = 1;
        }

        if (type != 0)
        {
            // Both index 0 and index 1 use type 80001, with templates 1 and 2.
            unitData = new UnitData(type, template);
        }
        
        // A unit fills the order placeholder with its name and rare color; otherwise the
        // placeholder shows a price text.
        if (unitData != null)
        {
            if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
            }
        }
        else
        {
            // The coin amount is index - 19, so 25 gives 6.
            int num = index - 19;
            ReplayceOrder(ref des, string.Format(LeanLocalization.GetTranslationText("ShopPanel/Price"), num));
        }
    }

    public override void Do()
    {
        // Reads the stored index again; -1 means no roll exists and nothing is granted.
        var index = GetDicValue(520);
        if (index == -1)
        {
            return;
        }
        if (unitData != null)
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));
            ItemManager.Instance().AddItem(unitData);
            // The event receives the granted unit's id.
            EventCenter.Instance().EventTrigger<int>(EventName.pilotmono_ + 10037, unitData.id);
        }
        else
        {
            // Adds index - 19 coins and fires the event with -1, as OC_LiarClose does.
            int index2 = index - 19;
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));
            WantedManager.Instance().wantedProcess.AddCoin(index2);
            //给铁匠还原, 无论如何一定重新改造
            EventCenter.Instance().EventTrigger<int>(EventName.pilotmono_ + 10037, -1);
        }
    }
}
