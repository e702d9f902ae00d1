/*
 * Grants a random set of args[1] power values from 1 to 9 whose sum is args[0]. Candidate sets are
 * cached per total in a static dictionary shared by all instances.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;

public class OC_RandomPowerByTotalAndNum : OptionContent
{
    static Dictionary<int, List<List<int>>>
        dic = new Dictionary<int, List<List<int>>>(); //存储随机到的不同总和的list,索引为总和,值为随机的组合

    private List<int> result;

    public override void OnOptionInit(ref string des)
    {
        // The first init flagged under key 1700 clears the whole cache and generates it again.
        // After that, other totals are generated only when first requested.
        if (GetDicValue(1700) == -1)
        {
            dic.Clear();
            List<List<int>> temp = Utils.UtilsClass.RandomNumByRangeAndTotalAndNum(1, 9, args[0], args[1], 20, true,
                "poll_energypoints"); //存储随机总和的所有组合
            dic.Add(args[0], temp);
            SetDicValue(1700, 1);
        }
        else if (!dic.ContainsKey(args[0]))
        {
            dic.Add(args[0], Utils.UtilsClass.RandomNumByRangeAndTotalAndNum(1, 9, args[0], args[1], 20, true,
                "poll_energypoints"));
        }

        result = Utils.UtilsClass.GetRandom(dic[args[0]], "key_" + GetType().Name);
        // The pick is removed from the cache so sibling options with the same total show a
        // different set.
        dic[args[0]].Remove(result);


        // Each value fills its own numbered placeholder: result[0] goes to index 0, and so on.
        for (int i = 0; i < result.Count; i++)
        {
            ReplayceIndex(i, ref des, result[i].ToString());
        }
    }

    public override void Do()
    {
        foreach (int item in result)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(item);
            Singleton<UIManager>.Instance().CreateCoreInfo(
                string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), item));
        }
    }
}
