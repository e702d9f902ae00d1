/*
 * Keeps a stage's event state: earlier event ids, the current event, its encounter replacements,
 * the last option (starting at -1) and pending choices.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventProcess
{
    // 事件相关

    // 上次进来的时候的事件id
    public List<int> lastEvents = new List<int>();

    // 当前事件
    public int currentEvent;
    // 当前事件的遭遇战替换数据
    public List<string> currentEncounterEventsReplaces;

    // 上次事件的选项
    public int currentOption = -1;

    // 事件的选择
    public List<ChoiceProcess> choiceProcessList = new List<ChoiceProcess>();

}
