/*
 * Option that bundles several child options, built from the IDs in args, and offers those children
 * in its own place. Each round, SetPlayerAndEnemyTarget copies the built children into a working
 * list. Check then drops the ones failing their own Check and passes the group only if two or more
 * remain. OnOptionInit hooks battleChoiceInited once to swap the offered list for the children.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using Tool.Database;
using UnityEngine;

/// <summary>
/// 由多个选项组组成的选项组
/// </summary>
public class BCO_CombineGroup : BattleChoiceOption
{
    /// <summary>
    /// Every child built in Init, kept for the whole battle.
    /// </summary>
    List<BattleChoiceOption> _options=new List<BattleChoiceOption>();
    /// <summary>
    /// Per-round copy that Check prunes. It is rebuilt in SetPlayerAndEnemyTarget, so children
    /// dropped in one round return in the next.
    /// </summary>
    List<BattleChoiceOption> options= new List<BattleChoiceOption>();
    List<BattleChoiceOption> temp = new List<BattleChoiceOption>();

    public override void Init(BattleChoiceGroup group, DataBattleChoiceOption data)
    {
        base.Init(group, data);
        for (int i = 0; i < args.Length; i++)
        {
            // IDs with no data are skipped silently, while script names that do not resolve log a
            // warning.
            DataBattleChoiceOption dataBattleChoiceOption = DataBattleChoiceOptionManager.Instance().GetDataByID(args[i]);
            if(dataBattleChoiceOption != null)
            {
                var classType = AccessTools.TypeByName(FilePath.GetNameWithPath(dataBattleChoiceOption.OptionScript));
                if (classType == null)
                {
                    Debug.LogWarning(FilePath.GetNameWithPath(dataBattleChoiceOption.OptionScript) + " Path is Invalid");
                    continue;
                }
                // When the type name does not resolve, a warning is logged and that child is
                // skipped, so classType is set here.
                var instance = Activator.CreateInstance(classType) as BattleChoiceOption;
                instance.Init(group, dataBattleChoiceOption);

                _options.Add(instance);
            }
        }
        // Integer share of 100 per random slot: a randomNum of 3 gives 33.
        weight = 100 / group.randomNum;
    }

    public override void SetPlayerAndEnemyTarget()
    {
        base.SetPlayerAndEnemyTarget();
        options.Clear();
        foreach (var item in _options)
        {
            options.Add(item);
        }

        foreach (var item in options)
        {
            item.SetPlayerAndEnemyTarget();
        }
    }

    public override bool Check()
    {
        temp.Clear();
        foreach (var item in options)
        {
            if (!item.Check())
                temp.Add(item);
        }
        foreach (var item in temp)
        {
            options.Remove(item);
        }

        //至少需要两个选项
        if (options.Count >= 2)
            return true;

        return false;
    }

    public override void OnOptionInit()
    {
        base.OnOptionInit();
        foreach (var item in options)
        {
            item.OnOptionInit();
        }
        //不显示为一个选项
        Singleton<EventCenter>.Instance().AddEventListener<List<BattleChoiceOption>>(EventName.battleChoiceInited, OnChoice);
    }

    /// <summary>
    /// Runs once, since it unsubscribes first. It empties the list the event passes and refills it
    /// with the children whose check is set, so the group itself is never offered.
    /// </summary>
    void OnChoice(List<BattleChoiceOption> valuedOptions)
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<List<BattleChoiceOption>>(EventName.battleChoiceInited, OnChoice);
        valuedOptions.Clear();
        foreach (var item in options)
        {
            if (item.check)
                valuedOptions.Add(item);
        }
    }
}
