/*
 * Option that stands in for one child picked by weight. Init builds the children from args, read
 * as pairs of ID and weight. Each round, SetPlayerAndEnemyTarget copies them into a working
 * dictionary and Check zeroes the weight of children failing their own Check. OnOptionInit then
 * drops zero weights, draws one child and takes over its title, description and items. Do and both
 * range queries pass through to that child, or do nothing when none was drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using Tool.Database;
using UnityEngine;
using Utils;

/// <summary>
/// 加权随机抽取一个选项
/// </summary>
public class BCO_CombineRandom : BattleChoiceOption, IRangeEffectCell, IRangeEffectUnit
{
    /// <summary>
    /// Built children with their configured weights, kept for the whole battle.
    /// </summary>
    Dictionary<BattleChoiceOption, int> _optionsAndWeight=new Dictionary<BattleChoiceOption, int>();
    /// <summary>
    /// Per-round copy whose weights Check may zero; OnOptionInit replaces it with a filtered
    /// dictionary.
    /// </summary>
    Dictionary<BattleChoiceOption, int> optionsAndWeight = new Dictionary<BattleChoiceOption, int>();

    BattleChoiceOption targetOption;

    List<BattleChoiceOption> temp = new List<BattleChoiceOption>();

    public override void Init(BattleChoiceGroup group, DataBattleChoiceOption data)
    {
        base.Init(group, data);
        for (int i = 0; i < args.Length; i++)
        {
            // Even indexes hold option IDs, and the following entry holds that option's weight.
            // For example, args {5, 30, 8, 70} gives option 5 weight 30 and option 8 weight 70.
            if (i % 2 == 0) {
                DataBattleChoiceOption dataBattleChoiceOption = DataBattleChoiceOptionManager.Instance().GetDataByID(args[i]);
                if (dataBattleChoiceOption != null)
                {
                    var classType = AccessTools.TypeByName(FilePath.GetNameWithPath(dataBattleChoiceOption.OptionScript));
                    if (classType == null)
                    {
                        Debug.LogWarning(FilePath.GetNameWithPath(dataBattleChoiceOption.OptionScript) + " Path is Invalid");
                        continue;
                    }
                    var instance = Activator.CreateInstance(classType) as BattleChoiceOption;
                    instance.Init(group, dataBattleChoiceOption);

                    _optionsAndWeight.Add(instance, args[i+1]);
                }
            }
        }
    }

    public override void SetPlayerAndEnemyTarget()
    {
        base.SetPlayerAndEnemyTarget();
        optionsAndWeight.Clear();
        foreach (var item in _optionsAndWeight)
        {
            optionsAndWeight.Add(item.Key,item.Value);
        }

        foreach (var item in optionsAndWeight)
        {
            if(item.Key!=null)
                item.Key.SetPlayerAndEnemyTarget();
        }
    }

    public override bool Check()
    {
        temp.Clear();
        // Becomes true as soon as one child passes. Failing children stay in the dictionary with
        // weight 0 until OnOptionInit filters them out.
        bool canSelect=false;
        foreach (var item in optionsAndWeight.Keys)
        {
            if (!item.Check())
                temp.Add(item);
            else
                canSelect = true;
        }
        foreach (var item in temp)
        {
            optionsAndWeight[item]=0;
        }

        //存在可用选项
        return canSelect;
    }

    public override void OnOptionInit()
    {
        base.OnOptionInit();
        // This also removes children configured with weight 0, so they are never drawn.
        optionsAndWeight = optionsAndWeight.Where(pair => pair.Value != 0).ToDictionary(pair => pair.Key, pair => pair.Value);
        if (optionsAndWeight.Count == 0)
        {
            //不触发任何东西
            return;
        }
        // The draw is made with a key built from this class's name.
        targetOption = UtilsClass.CaculateWeight(optionsAndWeight, "key_" + GetType().Name);
        targetOption.OnOptionInit();
        // Copying the text and items makes the drawn child's content appear in place of this
        // wrapper.
        this.title = targetOption.title;
        this.des = targetOption.des;
        this.items = targetOption.items;
    }

    public override void Do()
    {
        if(targetOption==null)
            return;

        targetOption.Do();
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        if (targetOption == null)
            return;

        if (targetOption is IRangeEffectCell)
        {
            (targetOption as IRangeEffectCell).OnRangeEffectCell(action);
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (targetOption == null)
            return;

        if (targetOption is IRangeEffectUnit)
        {
            (targetOption as IRangeEffectUnit).OnRangeEffectUnit(action);
        }
    }
}
