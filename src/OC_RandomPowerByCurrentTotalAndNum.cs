/*
 * Rerolls the player's power weights into a new set with the same count and the same total, using
 * values from 1 to 9. On the first init for this event, every candidate set is generated into a
 * static list shared by all instances. The event is then flagged, and a candidate equal to the
 * current layout is removed. Each init picks one remaining set, removes it so other options cannot
 * show the same set, and writes it into the text as "a/b/c". Do clears the cores and adds each
 * value back as a power weight.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;

public class OC_RandomPowerByCurrentTotalAndNum : OptionContent
{
    /// <summary>
    /// Static, so sibling options share this list and each pick removes one candidate.
    /// </summary>
    static List<List<int>>
        list = new List<List<int>>(); //存储随机总和的所有组合

    private List<int> result;

    public override void OnOptionInit(ref string des)
    {
        // -1 means the per-event flag is unset, so candidates have not yet been generated for this
        // event.
        int canOnlyRunOne = GetDicValue(option.eventID); //是否只能执行一次

        int total = 0;
        int num = 0;
        // For example, powers 3 and 5 give total 8 and num 2.
        foreach (var poweri in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {
            total += poweri.power;
            num++;
        }

        if (canOnlyRunOne == -1)
        {
            list.Clear();
            list = Utils.UtilsClass.RandomNumByRangeAndTotalAndNum(1, 9, total, num, 20, true,
                "poll_energypoints"); //存储随机总和的所有组合
            // Setting the flag keeps later inits from regenerating and refilling the list.
            SetDicValue(option.eventID, 1);   //标记
            
            //剔除能量波
            int tempIndex = -1;
            List<int> currentPowerList = new List<int>();
            foreach (var poweri in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
            {
                currentPowerList.Add(poweri.power);
            }

            foreach (List<int> item in list) //查找到相同的先储存，防止改变list引起item改变，出错
            {
                //遍历能量列表 和传入值比较，如果一样，则查找到相同的相同值，符合排除条件，退出循环
                for (int i = 0; i < item.Count; i++)
                {
                    if (item[i] != currentPowerList[i])
                    {
                        break;
                    }

                    //能量波完全一致，找到此时索引为排除索引条件，退出循环
                    if (i == item.Count - 1)
                    {
                        tempIndex = list.IndexOf(item);
                        break;
                    }
                }

                if (tempIndex != -1) //找到排除项跳出循环
                {
                    break;
                }
            }
            
            //删除相同的list 防止相同的能量波随出
            if (tempIndex != -1)
            {
               list.RemoveAt(tempIndex);
            }
            
        }

        // The option is hidden once no candidate remains.
        if (list.Count == 0)
        {
            option.isHide = true;
            return;
        }


        result = Utils.UtilsClass.GetRandom(list, "key_" + GetType().Name);

        if (result.Count == 0)
        {
            option.isHide = true;
            return;
        }

        // Removing the pick keeps later options from offering the same set.
        list.Remove(result);

        string poweri2s = null;

        // Joins the values with "/"; [2,6] becomes "2/6". Appending to the initial null acts like
        // starting from an empty string.
        for (int i = 0; i < result.Count; i++)
        {
            if (i != result.Count - 1)
            {
                poweri2s = poweri2s + result[i] + "/";
            }
            else
            {
                poweri2s = poweri2s + result[i];
            }
        }

        ReplayceOrder(ref des, poweri2s);
    }

    public override void Do()
    {
        if (result.Count == 0)
        {
            return;
        }

        // All existing cores are cleared before the new values are added, so the new set replaces
        // the old one.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.ClearCore();


        foreach (int item in result)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(item);
            Singleton<UIManager>.Instance().CreateCoreInfo(
                string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), item));
        }
    }
}
