/*
 * Queues battle choices so that only one is on screen at a time. Each group is built from table
 * option IDs: every ID is resolved to an option subclass, found by the script name in its row, and
 * the group is appended to the static groups list. The head of that list is the group shown in
 * BattleChoicePanel. Adding to an empty list opens the panel, and Next drops the head and shows
 * the following group, so choices asked for while one is displayed wait their turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 选项组
/// </summary>
public class BattleChoiceGroup
{
    /// <summary>
    /// Shared FIFO queue. Index 0 is the group currently on screen, and it stays there until Next
    /// removes it.
    /// </summary>
    public static List<BattleChoiceGroup> groups = new List<BattleChoiceGroup>();

    public List<BattleChoiceOption> options = new List<BattleChoiceOption>();
    public BattleChoiceGroup()
    {

    }


    /// <summary>
    /// 这场战斗中我只选择这些的其中一个
    /// </summary>
    /// <param name="optionIDs">表格中，存放选项id的字段，如:10100101,10100002</param>
    public static void BattleChoice(params int[] optionIDs)
    {
        BattleChoice(false, -1, optionIDs);
    }

    public static BattleChoiceGroup CreateBattleChoiceGroup(params int[] optionIDs)
    {
        return CreateBattleChoiceGroup(false,-1,optionIDs);
    }

    public int randomNum;
    /// <summary>
    /// IDs with no table row are skipped silently, so the group can hold fewer options than IDs
    /// given, or none. For example, IDs 10100101 and 10100002 with only the first row present yield
    /// a one-option group.
    /// </summary>
    public static BattleChoiceGroup CreateBattleChoiceGroup(bool isRandom, int randomNum, params int[] optionIDs)
    {
        BattleChoiceGroup battleChoiceGroup = new BattleChoiceGroup();
        battleChoiceGroup.randomNum = randomNum;
        foreach (int item in optionIDs)
        {
            Tool.Database.DataBattleChoiceOption dataBattleChoiceOption = Tool.Database.DataBattleChoiceOptionManager.Instance().GetDataByID(item);
            if (dataBattleChoiceOption != null)
            {
                // The option class is resolved by name from the table's script path; an unknown
                // name is logged and that option skipped.
                Type type = HarmonyLib.AccessTools.TypeByName(FilePath.GetNameWithPath(dataBattleChoiceOption.OptionScript));
                if (type == null)
                {
                    Debug.LogWarning(FilePath.GetNameWithPath(dataBattleChoiceOption.OptionScript) + " Path is Invalid");
                    continue;
                }
                BattleChoiceOption battleChoiceOption = Activator.CreateInstance(type) as BattleChoiceOption;
                battleChoiceOption.Init(battleChoiceGroup, dataBattleChoiceOption);
                battleChoiceGroup.options.Add(battleChoiceOption);
            }            
        }
        return battleChoiceGroup;
    }
    public static void BattleChoice(bool isRandom, int randomNum, params int[] optionIDs)
    {
        var group = CreateBattleChoiceGroup(isRandom,randomNum,optionIDs);
        groups.Add(group);
        //添加成功说明面板没有打开，这里打开面板
        if (groups.IndexOf(group) == 0)
        {
            Singleton<UIManager>.Instance().ShowPanel<BattleChoicePanel>(FilePath.battleChoicePanel, UI_Layer.System, (panel) =>
            {
                panel.Init(group);
            });
        }
    }


    /// <summary>
    /// Takes a group built earlier with CreateBattleChoiceGroup. Its options are first pointed at
    /// the current ships, because the battle ships may have changed since the group was made.
    /// </summary>
    public static void BattleChoice(BattleChoiceGroup group)
    {
        foreach (var item in group.options)
        {
            item.SetPlayerAndEnemyTarget();
        }
        groups.Add(group);
        //添加成功说明面板没有打开，这里打开面板
        if (groups.IndexOf(group) == 0)
        {
            Singleton<UIManager>.Instance().ShowPanel<BattleChoicePanel>(FilePath.battleChoicePanel, UI_Layer.System, (panel) =>
            {
                panel.Init(group);
            });
        }
    }

    /// <summary>
    /// 不一定推下一轮
    /// </summary>
    public static void Next()
    {
        BattleChoicePanel battleChoicePanel =  Singleton<UIManager>.Instance().GetPanel<BattleChoicePanel>(FilePath.battleChoicePanel);
        if (battleChoicePanel != null)
        {
            battleChoicePanel.Hide();
        }

        // Guards RemoveAt, which throws on an empty list; the panel is still hidden in that case.
        if (groups.Count==0)
        {
            return;
        }

        groups.RemoveAt(0);
        
        if (groups.Count>0)
        {
            Singleton<UIManager>.Instance().ShowPanel<BattleChoicePanel>(FilePath.battleChoicePanel, UI_Layer.System,(panel) =>
            {
                panel.Init(groups[0]);
            });
        }
    }
}
