/*
 * Offers one of sixteen weighted bundles of one or two ship units, skipping every index already
 * stored under key 530. OnOptionInit fills the shared static weight table once and resets both
 * unit fields. It then draws an index, stores it back under 530, and writes the localized,
 * rarity-coloured unit names into the option text. Do must run after OnOptionInit, because it
 * reads the units chosen there, adds them to the item manager and raises the 10037 pilot event
 * once per unit.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;

public class OC_LiarRandomItemNew : OptionContent
{
    /// <summary>
    /// Static, so every instance shares this table and only the first OnOptionInit fills it. The
    /// key is the bundle index 0–15 and the value is its weight. The weights sum to 35, so with
    /// nothing excluded bundle 2 holds 1 of the 35 weight units and bundle 1 holds 3.
    /// </summary>
    private static Dictionary<int, int>
        indexAndWeight = new Dictionary<int, int>(); //索引 权重

    private UnitData unitData_1;
    private UnitData unitData_2;

    public override void OnOptionInit(ref string des)
    {
        //初始化随机数
        if (indexAndWeight.Count == 0)
        {
            indexAndWeight.Add(0, 2); 
            indexAndWeight.Add(1, 3);
            indexAndWeight.Add(2, 1);
            indexAndWeight.Add(3, 2);
            indexAndWeight.Add(4, 1);
            indexAndWeight.Add(5, 1);
            indexAndWeight.Add(6, 3);
            indexAndWeight.Add(7, 2);
            indexAndWeight.Add(8, 2);
            indexAndWeight.Add(9, 2);
            indexAndWeight.Add(10, 2);
            indexAndWeight.Add(11, 2);
            indexAndWeight.Add(12, 3);
            indexAndWeight.Add(13, 3);
            indexAndWeight.Add(14, 3);
            indexAndWeight.Add(15, 3);
        }

        // Cleared on every init so a one-unit bundle cannot keep a second unit left from an
        // earlier draw; that leftover would wrongly send this bundle down the two-unit branches
        // here and in Do.
        unitData_1 = null;
        unitData_2 = null;

        //不可选随机到同一选项
        List<int> except_0 = GetDicListValue(530);
        // A missing list counts as no exclusions, so all sixteen bundles stay eligible.
        if (except_0 == null)
        {
            except_0 = new List<int>();
        }

        ReplaceOrderAndSignItemInfoWithIndex(except_0, ref des);
    }

    void ReplaceOrderAndSignItemInfoWithIndex(List<int> except, ref string des)
    {
        // Built fresh on each call, so excluded indices drop out without touching the shared
        // static weights.
        var dic = new Dictionary<int, int>
            (); //用于存储本次随机选项， 剔除受限索引

        //选择非受限索引的 增加到dic中
        foreach (KeyValuePair<int, int> kv in indexAndWeight)
        {
            if (!except.Contains(kv.Key))
            {
                dic.Add(kv.Key, kv.Value);
            }
        }

        //用于存储最终结果的 索引
        int index = Utils.UtilsClass.CaculateWeight(dic, "key_" + GetType().Name);
        // Stored under the same key 530 that OnOptionInit reads, which is how later inits skip
        // this bundle.
        SetDicListValue(530, index);

        // Each branch sets unitData_1, and unitData_2 for two-unit bundles. An index outside 0–15
        // leaves both null, so no text is replaced and Do gives nothing.
        if (index == 0)
        {
            unitData_1 = new UnitData(80820, 1);
        }
        else if (index == 1)
        {
            unitData_1 = new UnitData(80811, 2);
            unitData_2 = new UnitData(80006, 2);
        }
        else if (index == 2)
        {
            unitData_1 = new UnitData(80001, 1);
            unitData_2 = new UnitData(80001, 1);
        }
        else if (index == 3)
        {
            unitData_1 = new UnitData(80813, 2);
        }
        else if (index == 4)
        {
            unitData_1 = new UnitData(80817, 2);
        }
        else if (index == 5)
        {
            unitData_1 = new UnitData(80818, 1);
        }
        else if (index == 6)
        {
            unitData_1 = new UnitData(80008, 2);
            unitData_2 = new UnitData(80001, 1);
        }
        else if (index == 7)
        {
            unitData_1 = new UnitData(80009, 2);
        }
        else if (index == 8)
        {
            unitData_1 = new UnitData(80812, 2);
        }
        else if (index == 9)
        {
            unitData_1 = new UnitData(80815, 1);
            unitData_2 = new UnitData(80816, 1);
        }
        else if (index == 10)
        {
            unitData_1 = new UnitData(80814, 2);
        }
        else if (index == 11)
        {
            unitData_1 = new UnitData(80007, 2);
        }
        else if (index == 12)
        {
            unitData_1 = new UnitData(80005, 2);
            unitData_2 = new UnitData(80005, 2);
        }
        else if (index == 13)
        {
            unitData_1 = new UnitData(80811, 2);
            unitData_2 = new UnitData(80001, 2);
        }
        else if (index == 14)
        {
            unitData_1 = new UnitData(80004, 2);
            unitData_2 = new UnitData(80004, 2);
        }
        else if (index == 15)
        {
            unitData_1 = new UnitData(80006, 2);
            unitData_2 = new UnitData(80006, 2);
        }


        // Two-unit bundles share one format string with both coloured names. Item info is signed
        // only when the order placeholder was actually replaced.
        if (unitData_1 != null && unitData_2 != null)
        {
            string order2s =
                string.Format(
                    LeanLocalization.GetTranslationText("EvenOptionDes/530_2"),
                    RareColor.GetColorFormByRare(unitData_1.GetData().Rare,
                        LeanLocalization.GetTranslationText(unitData_1.GetData().Name)),
                    RareColor.GetColorFormByRare(unitData_2.GetData().Rare,
                        LeanLocalization.GetTranslationText(unitData_2.GetData().Name)));

            if (ReplayceOrder(ref des, order2s))
            {
                SignItemInfo(new ItemUnit(unitData_1, ItemType.ShipUnit));

                // A pair matching in both id and lv is signed once. Bundle 2 creates two identical
                // 80001 units, so it adds only one info entry.
                if (unitData_1.id != unitData_2.id || unitData_1.lv != unitData_2.lv)
                {
                    SignItemInfo(new ItemUnit(unitData_2,
                        ItemType.ShipUnit));
                }
            }
        }
        else if (unitData_1 != null)
        {
            // One-unit bundles pass the name and the rarity colour separately instead of a
            // preformatted string.
            if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData_1.GetData().Name),
                    RareColor.GetColorByRare(unitData_1.GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitData_1, ItemType.ShipUnit));
            }
        }
    }

    public override void Do()
    {
        // Rebuilds the text from OnOptionInit for the next description, then adds both units and
        // raises the event once per unit. Bundle 2 therefore adds two units and raises the event
        // twice with id 80001.
        if (unitData_1 != null && unitData_2 != null)
        {
            string order3s =
                string.Format(
                    LeanLocalization.GetTranslationText("EvenOptionDes/530_2"),
                    RareColor.GetColorFormByRare(unitData_1.GetData().Rare,
                        LeanLocalization.GetTranslationText(unitData_1.GetData().Name)),
                    RareColor.GetColorFormByRare(unitData_2.GetData().Rare,
                        LeanLocalization.GetTranslationText(unitData_2.GetData().Name)));
            AddNextDesTranslatedRalace(order3s, true);
            Singleton<ItemManager>.Instance().AddItem(unitData_1);
            Singleton<ItemManager>.Instance().AddItem(unitData_2);


            Singleton<EventCenter>.Instance()
                .EventTrigger<int>(EventName.pilotmono_ + 10037.ToString(),
                    unitData_1.id);
            Singleton<EventCenter>.Instance()
                .EventTrigger<int>(EventName.pilotmono_ + 10037.ToString(),
                    unitData_2.id);
        }
        else if (unitData_1 != null)
        {
            // The one-unit path shows the coloured name, adds the unit and raises the event once.
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData_1.GetData().Name),
                RareColor.GetColorByRare(unitData_1.GetData().Rare));
            Singleton<ItemManager>.Instance().AddItem(unitData_1);
            Singleton<EventCenter>.Instance()
                .EventTrigger<int>(EventName.pilotmono_ + 10037.ToString(),
                    unitData_1.id);
        }
    }
}
