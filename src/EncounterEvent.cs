/*
 * Builds one encounter event from the DataEncounterEvents table and drives its panel. An instance
 * loads every row under its ID and takes the name and description from the first row. InitOptions
 * then turns each row into an Option holding up to three OptionContent objects, each resolved by
 * script name. The static Event opens the panel and, during a wanted run, stores the event and
 * option so the option can be clicked again when the panel opens. EventHangUp hides the panel but
 * keeps that record, while EventOver clears it, restores the panels Event hid and saves.
 */
using DG.Tweening;
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tool.Database;

public class EncounterEvent : IData
{
    /// <summary>
    /// 事件ID
    /// </summary>
    public int ID { get; private set; }

    /// <summary>
    /// 也包括story
    /// </summary>
    public string eventName;
    public string des;
    /// <summary>
    /// All rows sharing this ID, one per option. They are filled by ReadFromCSV and later read by
    /// InitOptions.
    /// </summary>
    public List<Tool.Database.DataEncounterEvents> dataEncounterEvents;



    /// <summary>
    /// 旧版的选项实现，结构很乱，每一个事件都有些胡乱的。
    /// </summary>
    public List<Option> options = new List<Option>();

    /// <summary>
    /// 替换历史记录中的各种文本
    /// </summary>
    public Option currentOption;


    public EncounterEvent() { }
    /// <summary>
    /// Rows are loaded at once; options are built only when InitOptions is called.
    /// </summary>
    public EncounterEvent(int ID)
    {
        this.ID = ID;
        //读取事件
        ReadFromCSV();
    }


    public void ReadFromCSV()
    {
        dataEncounterEvents = Tool.Database.DataEncounterEventsManager.Instance().GetDataListByID(ID);
        // With no rows, eventName and des stay unset and the list is left empty.
        if (dataEncounterEvents.Count == 0)
        {
            return;
        }
        eventName = dataEncounterEvents[0].Name;
        des = dataEncounterEvents[0].Des;
    }

    /// <summary>
    /// 根据表格数据创建选项
    /// </summary>
    public void InitOptions()
    {
        // i is the row index and becomes the Option's position; the last argument of each
        // CreateInstanceOptionContent call is the slot index instead.
        int i = 0;
        foreach (DataEncounterEvents item in dataEncounterEvents)
        {
            List<OptionContent> optionContents = new List<OptionContent>();
            // An empty script string marks an unused slot. Slots are checked independently, so a
            // row filling only slots 1 and 3 gives contents with orders 0 and 2.
            if (item.OptionScript1!="")
            {
                //List index从0开始
                optionContents.Add(CreateInstanceOptionContent(item.OptionScript1,item.Weight1, item.Group1,item.Args1, item.Jump1,0));
            }
            if (item.OptionScript2 != "")
            {
                optionContents.Add(CreateInstanceOptionContent(item.OptionScript2, item.Weight2, item.Group2, item.Args2, item.Jump2,1));
            }
            if (item.OptionScript3 != "")
            {
                optionContents.Add(CreateInstanceOptionContent(item.OptionScript3, item.Weight3, item.Group3, item.Args3, item.Jump3,2));
            }
            // Drops contents whose script name did not resolve. The Option is still added even if
            // its content list ends up empty.
            optionContents.RemoveAll(optionContent => optionContent == null);
            //旧版的选项
            options.Add(new Option(this, optionContents,item.OptionDes,item.ID,i,item.RaceSpecial));

            i++;
        }
        // Options are appended, never cleared first. Listeners get the ID and the full list once
        // every row is converted.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.eventOptionInited, ID, options);
    }



    private OptionContent CreateInstanceOptionContent(string dataPath,int weight, int group, int[] args, int[] jumpID, int order)
    {
        Type type =  HarmonyLib.AccessTools.TypeByName(FilePath.GetNameWithPath(dataPath));
        if (type == null)
        {
            Debug.LogWarning(FilePath.GetNameWithPath(dataPath) + " Path is Invalid");
            return null;
        }
        // An unknown script path is logged and gives no content; the row's other slots stay.
        OptionContent optionContent = Activator.CreateInstance(type) as OptionContent;
        // order records which table slot, 0 to 2, the content came from.
        optionContent.Init(weight, group, args, jumpID, order);
        return optionContent;
    }

    /// <summary>
    /// 打开事件面板，order为-1时未指定选项
    /// </summary>
    public static void Event(int ID,  List<string> desReplaces = null, int order = -1, bool save = true)
    {
        // While a wanted run is active, the event ID, option and replacement texts are written to
        // eventProcess, and the ID is removed from eventPool. Passing save=false skips the
        // immediate save.
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            EventProcess eventProcess = Singleton<WantedManager>.Instance().eventProcess;
            eventProcess.currentEvent = ID;
            eventProcess.currentOption = order;
            eventProcess.currentEncounterEventsReplaces = desReplaces;
            Singleton<WantedManager>.Instance().wantedProcess.eventPool.Remove(ID);
            if (save == true)
            {
                Singleton<SaveManager>.Instance().Save();
            }
        }

        Singleton<UIManager>.Instance().ShowPanelCallbackBeforeAndAftarShow<EncounterEventPanel>(FilePath.encounterEventPanel, UI_Layer.Middle, (panel) =>
        {
            // Init returning false means no option can be used, so the event is closed at once
            // through EventOver.
            if (panel.Init(ID, desReplaces))
            {
                Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel).EventOn();
                // These panels are hidden with this panel as their owner, which lets EventOver
                // bring them back with ShowTargetAllPanel.
                Singleton<UIManager>.Instance().HidePanels(panel, new string[] 
                {
                    FilePath.vacationEventPanel ,   FilePath.bountyPanel,   FilePath.wantedPanel,   FilePath.choicePanel ,
                    FilePath.historyProcessStatistics,
                    FilePath.historyBossFight
                });

                return;
            }
            EventOver();
            Debug.LogError("No valued Option");

        }, (panel) =>
        {

            // After showing, any stored option other than -1 is clicked again by index, whether it
            // came from order or from a restored process.
            if (Singleton<WantedManager>.Instance().eventProcess.currentOption != -1)
            {
                panel.eventButtons[Singleton<WantedManager>.Instance().eventProcess.currentOption].Click();
            }
        });
        // Fired right after the show request, whatever the panel's Init returned.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.alleventStart,ID);

    }

    //选选项结束时触发
    //挂起
    public static void EventHangUp(int order)
    {
        // The panel is kept alive for a later show. The process is saved only when the stored
        // option actually changes.
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.encounterEventPanel);
        if (Singleton<WantedManager>.Instance().eventProcess.currentOption != order)
        {
            Singleton<WantedManager>.Instance().eventProcess.currentOption = order;
            Singleton<SaveManager>.Instance().SaveEventProcess();
        }
    }


    public static void EventOver()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            EventProcess eventProcess = Singleton<WantedManager>.Instance().eventProcess;
            // Looks up the current row, then the parent row named by its EventGroup. Only a parent
            // with Days above 0 fires eventOver, and then the current event is added to
            // lastEvents.
            DataEncounterEvents data = Tool.Database.DataEncounterEventsManager.Instance().GetDataByID(eventProcess.currentEvent);
            //是事件或剧情，则位于剧情二级表，寻找一级表
            if (data != null)
            {
                data = Tool.Database.DataEncounterEventsManager.Instance().GetDataByID(data.EventGroup);
            }
            //说明是剧情触发的特殊事件，只是星图底层实现上还要用这个类
            if (data != null && data.Days > 0)
            {
                
                Singleton<EventCenter>.Instance().EventTrigger(EventName.eventOver);
                eventProcess.lastEvents.Add(eventProcess.currentEvent);
            }
            // Resets to idle values: event 0, option -1 and no replacements. Event's after-show
            // step treats -1 as nothing to click.
            eventProcess.currentEvent = 0;
            eventProcess.currentOption = -1;
            eventProcess.currentEncounterEventsReplaces = null;
        }

        //清空数值
        Define.defineValue.eventValues.Clear();
        Define.defineValue.eventListValues.Clear();
        Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel).EventOff();
        // The panel is fetched before hiding because the two calls below use it as the owner of
        // the panels Event hid.
        EncounterEventPanel encounterEventPanel = Singleton<UIManager>.Instance().GetPanel<EncounterEventPanel>(FilePath.encounterEventPanel);
        //的确能隐藏，应该离开事件迅速出现航行界面
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.encounterEventPanel);
        //显示事件隐藏的界面，否则航行界面按照正常逻辑，show了后不会显示
        Singleton<UIManager>.Instance().ShowTargetAllPanel(encounterEventPanel);
        //因为事件及后续选择界面会隐藏，如果战斗中出现更新悬赏表的事件，会导致钥匙消失的问题
        Singleton<UIManager>.Instance().RemovePanelInHideDicValues(encounterEventPanel);
        // Saving after the reset means the save holds no pending event, and eventSaveOver fires
        // only once that save call returns.
        Singleton<SaveManager>.Instance().Save();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.eventSaveOver);

    }

    public static Sprite GetSpriteByTag(EncounterEventTag encounterEventTag)
    {
        // Each tag loads its icon from FilePath.iconCommon on every call, and Unknown or any
        // unlisted tag falls back to "other". Some file names differ from the tag, such as
        // Exchange loading "transfer" and ColorSlot loading "dye".
        switch (encounterEventTag)
        {
            case EncounterEventTag.ShipUnit:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "unit");
            case EncounterEventTag.Treasure:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "treasure");
            case EncounterEventTag.StarCoin:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "starcoin");
            case EncounterEventTag.Upgrade:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "upgrade");
            case EncounterEventTag.Expansion:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "expansion");
            case EncounterEventTag.Material:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "material");
            case EncounterEventTag.Repaire:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "repair");
            case EncounterEventTag.Shop:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "shop");
            case EncounterEventTag.Shield:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "shield");
            case EncounterEventTag.SlotRefit:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "slotrefit");
            case EncounterEventTag.Move:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "move");
            case EncounterEventTag.Exchange:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "transfer");
            case EncounterEventTag.ColorSlot:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "dye");
            case EncounterEventTag.Clue:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "clue");
            case EncounterEventTag.Unknown:
            default:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "other");
        }
    }
}
