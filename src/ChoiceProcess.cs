/*
 * Stores one encounter event's pending choice: a base number of picks plus either units or
 * treasure ids; each filling constructor sets one of the two lists, so the other keeps its empty
 * default.
 */
using Febucci.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 给遭遇战事件用的 选择的进度
/// </summary>
public class ChoiceProcess
{
    // 事件基础的选择次数
    public int baseTimes;
    // 事件可以选择的机体
    public List<UnitData> units = new List<UnitData>();
    // 事件可以选择的道具
    public List<int> treasures = new List<int>();

    public ChoiceProcess()    {

    }
    public ChoiceProcess(int times, List<UnitData> units)    {
        baseTimes = times;
        this.units = units;
    }

    public ChoiceProcess(int times, List<int> treasures)    {
        baseTimes = times;
        this.treasures = treasures;
    }
}
