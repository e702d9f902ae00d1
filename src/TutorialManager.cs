/*
 * Tracks the beginner tutorials held in the current save. InitTutrialForData tops up the save's
 * list with one entry per known tutorial name. SignIn then attaches each unfinished entry to the
 * game event that should open its panel, and SignOut detaches them and hides their panels; isOn
 * records which of the two last got past its null check. A second group of tutorials is finished
 * without a panel: InitSignNormalTutorial maps keyword data to those names, and OnKeyWordInit
 * marks the matching entry done when that keyword's init event arrives. Lookups by name read the
 * save manager's current data and give up when there is none.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine.Events;

/// <summary>
/// 新手教程管理
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
    /// <summary>
    /// 是否进入新手教程
    /// </summary>
    public bool isOn;

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="tutorials"></param>
    public void InitTutrialForData(ref List<Tutorial> tutorials)
    {
        //直接顺序添加
        List<string> nameLog = new List<string>();
        // The names already present are gathered first, so entries from the save keep their order
        // and their done state and are not added twice.
        foreach (var item in tutorials)
        {
            nameLog.Add(item.panelName);
        }
        // Each known name that is missing is appended as a new, unfinished entry at the end, in
        // the fixed order of these checks. A save holding only tutorial_Wanted gets
        // tutorial_Wanted_2_UnitSet next, then the rest; an empty list gets one new entry for
        // every checked name.
        if (!nameLog.Contains(FilePath.tutorial_Wanted))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Wanted));
        }
        if (!nameLog.Contains(FilePath.tutorial_Wanted_2_UnitSet))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Wanted_2_UnitSet));
        }
        if (!nameLog.Contains(FilePath.tutorial_Wanted_3_TreasureSet))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Wanted_3_TreasureSet));
        }
        if (!nameLog.Contains(FilePath.tutorial_Battle_01))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Battle_01));
        }
        if (!nameLog.Contains(FilePath.tutorial_Battle_02))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Battle_02));
        }
        if (!nameLog.Contains(FilePath.tutorial_Battle_02_1))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Battle_02_1));
        }
        if (!nameLog.Contains(FilePath.tutorial_Battle_03))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Battle_03));
        }
        if (!nameLog.Contains(FilePath.tutorial_EnemyNotice))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_EnemyNotice));
        }
        if (!nameLog.Contains(FilePath.tutorial_Unit))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Unit));
        }
        if (!nameLog.Contains(FilePath.tutorial_Treasure))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Treasure));
        }
        if (!nameLog.Contains(FilePath.tutorial_Dir))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Dir));
        }
        if (!nameLog.Contains(FilePath.tutorial_UseUnit))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_UseUnit));
        }
        if (!nameLog.Contains(FilePath.tutorial_Vacation))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Vacation));
        }
        if (!nameLog.Contains(FilePath.tutorial_Bountyevent))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Bountyevent));
        }
        if (!nameLog.Contains(FilePath.tutorial_CorePanel))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_CorePanel));
        }
        if (!nameLog.Contains(FilePath.tutorial_Re))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Re));
        }
        if (!nameLog.Contains(FilePath.tutorial_EnemyBreak))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_EnemyBreak));
        }
        if (!nameLog.Contains(FilePath.tutorial_UpgradePreview))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_UpgradePreview));
        }
        if (!nameLog.Contains(FilePath.tutorial_Exchange))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Exchange));
        }

        if (!nameLog.Contains(FilePath.tutorial_SmallPushOverNine))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_SmallPushOverNine));
        }
        if (!nameLog.Contains(FilePath.tutorial_RandomPilot))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_RandomPilot));
        }
        if (!nameLog.Contains(FilePath.tutorial_RandomPilot2nd))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_RandomPilot2nd));
        }

        if (!nameLog.Contains(FilePath.tutorial_ColorSlot))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_ColorSlot));
        }

        if (!nameLog.Contains(FilePath.tutorial_SwitchEffect))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_SwitchEffect));
        }
        if (!nameLog.Contains(FilePath.tutorial_EnemyLoad))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_EnemyLoad));
        }



        //S级教程
        if (!nameLog.Contains(FilePath.tutorial_PowerAdded))
        {
            // The names from here to the end of the method are the keyword tutorials that
            // InitSignNormalTutorial maps to keyword data.
            tutorials.Add(new Tutorial(FilePath.tutorial_PowerAdded));
        }
        if (!nameLog.Contains(FilePath.tutorial_Overclock))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Overclock));
        }
        if (!nameLog.Contains(FilePath.tutorial_Triangle))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Triangle));
        }
        if (!nameLog.Contains(FilePath.tutorial_Use))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Use));
        }
        if (!nameLog.Contains(FilePath.tutorial_LoadFull))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_LoadFull));
        }
        if (!nameLog.Contains(FilePath.tutorial_Charge))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Charge));
        }

        if (!nameLog.Contains(FilePath.tutorial_TriColor))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_TriColor));
        }
        if (!nameLog.Contains(FilePath.tutorial_Sum))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Sum));
        }
        if (!nameLog.Contains(FilePath.tutorial_Times))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Times));
        }
        if (!nameLog.Contains(FilePath.tutorial_Disturb))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Disturb));
        }

    }

    /// <summary>
    /// Maps a keyword to the name of the tutorial it completes; filled by InitSignNormalTutorial
    /// and emptied entry by entry in OnKeyWordInit.
    /// </summary>
    Dictionary<DataKeyWord, string> keyWordTutorialSign =new Dictionary<DataKeyWord, string>();

    /// <summary>
    /// 初始化 关键词教程（完成这些之后补给Tutorial完成）
    /// </summary>
    /// <param name="tutorials"></param>
    public void InitSignNormalTutorial(ref List<Tutorial> tutorials)
    {
        // Topping up the list first makes sure every keyword tutorial has an entry to check, even
        // if the given list lacked it.
        InitTutrialForData(ref tutorials);

        // Clearing avoids a duplicate-key exception from Dictionary.Add when this method runs
        // again.
        keyWordTutorialSign.Clear();
        bool hasAdded = false;
        foreach (var tru in tutorials)
        {
            // Finished tutorials are skipped, so only keywords whose tutorial is still open are
            // watched.
            if (!tru.IsOver())
            {
                //改为听关键词库的通报进行
                if (tru.panelName == FilePath.tutorial_PowerAdded)
                {
                    // Each branch looks up a keyword by a fixed ID from the keyword manager; here
                    // ID 1 maps to tutorial_PowerAdded, and ID 13 below maps to
                    // tutorial_Overclock. If two entries share a panel name, the second Add with
                    // the same keyword throws.
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(1), FilePath.tutorial_PowerAdded);
                    hasAdded = true;
                }
                else if (tru.panelName == FilePath.tutorial_Overclock)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(13), FilePath.tutorial_Overclock);
                    hasAdded = true;
                }
                else if (tru.panelName == FilePath.tutorial_Triangle)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(15), FilePath.tutorial_Triangle);
                    hasAdded = true;
                }
                else if (tru.panelName == FilePath.tutorial_Use)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(7), FilePath.tutorial_Use);
                    hasAdded = true;
                }
                else if (tru.panelName == FilePath.tutorial_LoadFull)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(5), FilePath.tutorial_LoadFull);
                    hasAdded = true;
                }
                else if (tru.panelName == FilePath.tutorial_Charge)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(6), FilePath.tutorial_Charge);
                    hasAdded = true;
                }

                else if (tru.panelName == FilePath.tutorial_TriColor)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(21), FilePath.tutorial_TriColor);
                    hasAdded = true;
                }
                else if (tru.panelName == FilePath.tutorial_Sum)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(22), FilePath.tutorial_Sum);
                    hasAdded = true;
                }
                else if (tru.panelName == FilePath.tutorial_Times)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(20), FilePath.tutorial_Times);
                    hasAdded = true;
                }
                else if (tru.panelName == FilePath.tutorial_Disturb)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(23), FilePath.tutorial_Disturb);
                    hasAdded = true;
                }
            }
            // Registers OnKeyWordInit on the keyword-init event after at least one open keyword
            // tutorial has been mapped; with none mapped, nothing is registered.
            if (hasAdded)
            {
                EventCenter.Instance().AddEventListener<DataKeyWord>(EventName.keyWordInit, OnKeyWordInit);
            }
        }
    }

    /// <summary>
    /// Called with each keyword reported by the keyword-init event. Keywords not in the map are
    /// ignored.
    /// </summary>
    private void OnKeyWordInit(DataKeyWord dataKeyWord)
    {
        if (dataKeyWord==null)
        {
            return;
        }
        if (keyWordTutorialSign.ContainsKey(dataKeyWord))
        {
            // The entry is fetched from the current save by name, so SetOver changes the saved
            // tutorial and triggers a save.
            Tutorial tutorial = GetTutorial(keyWordTutorialSign[dataKeyWord]);
                if (tutorial!=null)
            {
                tutorial.SetOver();
            }
            // Removing the key makes a later report of the same keyword do nothing, even when no
            // matching tutorial was found.
            keyWordTutorialSign.Remove(dataKeyWord);
        }
    }
    /// <summary>
    /// 判断是否完成
    /// </summary>
    /// <param name="panelName"></param>
    /// <returns></returns>
    public bool IsTutorialOver(string panelName)
    {
        // Returns false when no save is loaded or no entry carries the name; otherwise the first
        // entry with that name decides.
        SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        if (saveData==null)
        {
            return false;
        }
        foreach (var tru in saveData.tutorials)
        {
            if (tru.panelName == panelName)
            {
                return tru.IsOver();
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the entry held in the current save's list, not a copy, so changes to it affect that
    /// save's data; null when there is no save or no entry with this name.
    /// </summary>
    public Tutorial GetTutorial(string panelName)
    {
        SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        if (saveData == null)
        {
            return null;
        }
        foreach (var tru in saveData.tutorials)
        {
            if (tru.panelName == panelName)
            {
                return tru;
            }
        }
        return null;
    }


    /// <summary>
    /// 监听相应的事件
    /// </summary>
    public void SignIn()
    {
        // Without a loaded save it returns before touching isOn or any listener.
        SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        if (saveData==null)
        {
            return;
        }
        isOn = true;
        DebugLog.Log("Tutorial_SignIn");

        // Entries missing from the loaded save are created before the loop, so they can be signed
        // in on this same pass.
        InitTutrialForData(ref saveData.tutorials);

        // Ship data is read here but used only by the ship-bound tutorials at the end of the
        // chain.
        SaveDataShip saveDataShip = SaveManager.Instance().GetCurrentSaveShipData();

        foreach (var item in saveData.tutorials)
        {
            // Only unfinished entries get a listener. Each branch names the panel type to open and
            // the event that opens it; e.g. tutorial_Battle_01 waits for battleInit, while
            // tutorial_Unit waits for startBounty.
            if (!item.IsOver())
            {
                // Names with no branch in this chain, such as the keyword tutorials and
                // tutorial_SmallPushOverNine, get no listener from this method.
                if (item.panelName==FilePath.tutorial_Wanted)
                {
                    item.SignIn<Tutorial_Wanted>(item.panelName, EventName.startProcessAfter);
                }
                else if (item.panelName == FilePath.tutorial_Wanted_2_UnitSet)
                {
                    item.SignIn<Tutorial_Wanted_2_UnitSet>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_Wanted_3_TreasureSet)
                {
                    item.SignIn<Tutorial_Wanted_3_TreasureSet>(item.panelName, EventName.startProcess);
                }

                else if (item.panelName == FilePath.tutorial_Battle_01)
                {
                    item.SignIn<Tutorial_Battle_01>(item.panelName, EventName.battleInit);
                }
                else if (item.panelName == FilePath.tutorial_Battle_02)
                {
                    // tutorial_Battle_02 and tutorial_Battle_02_1 wait on the same event, so while
                    // both are unfinished, one firing asks to show both panels.
                    item.SignIn<Tutorial_Battle_02>(item.panelName, EventName.battleStartEndAfterOver);
                }
                else if (item.panelName == FilePath.tutorial_Battle_02_1)
                {
                    item.SignIn<Tutorial_Battle_02_1>(item.panelName, EventName.battleStartEndAfterOver);
                }
                else if (item.panelName == FilePath.tutorial_Battle_03)
                {
                    item.SignIn<Tutorial_Battle_03>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_EnemyNotice)
                {
                    item.SignIn<Tutorial_EnemyNotice>(item.panelName, EventName.startProcess);
                }

                else if (item.panelName == FilePath.tutorial_Unit)
                {
                    item.SignIn<Tutorial_Unit>(item.panelName, EventName.startBounty);
                }
                else if (item.panelName == FilePath.tutorial_Treasure)
                {
                    item.SignIn<Tutorial_Treasure>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_Dir)
                {
                    item.SignIn<Tutorial_Dir>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_UseUnit)
                {
                    item.SignIn<Tutorial_UseUnit>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_Vacation)
                {
                    item.SignIn<Tutorial_Vacation>(item.panelName, EventName.startVacation);
                }
                else if (item.panelName == FilePath.tutorial_Bountyevent)
                {
                    item.SignIn<Tutorial_Bountyevent>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_CorePanel)
                {
                    item.SignIn<Tutorial_CorePanel>(item.panelName, EventName.startProcess);
                }


                else if (item.panelName == FilePath.tutorial_Re)
                {
                    item.SignIn<Tutorial_Re>(item.panelName, EventName.battleStart);
                }
                else if (item.panelName == FilePath.tutorial_EnemyBreak)
                {
                    item.SignIn<Tutorial_EnemyBreak>(item.panelName, EventName.battleStart);
                }
                else if (item.panelName == FilePath.tutorial_UpgradePreview)
                {
                    item.SignIn<Tutorial_UpgradePreview>(item.panelName, EventName.startProcess);
                }

                else if (item.panelName == FilePath.tutorial_EnemyLoad)
                {
                    item.SignIn<Tutorial_EnemyLoad>(item.panelName, EventName.startProcess);
                }


                //舰船固有技能教程
                else if (saveDataShip.shipID == 77 && item.panelName == FilePath.tutorial_Exchange)
                {
                    item.SignIn<Tutorial_Exchange>(item.panelName, EventName.battleStart);
                }

                else if (saveDataShip.shipID == 88 && item.panelName == FilePath.tutorial_ColorSlot)
                {
                    item.SignIn<Tutorial_ColorSlot>(item.panelName, EventName.battleStart);
                }
            }
        }
    }
    /// <summary>
    /// 取消相应的事件监听
    /// </summary>
    public void SignOut()
    {
        SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        // Also returns when the save has no tutorial list, leaving isOn unchanged.
        if (saveData == null || saveData.tutorials == null)
        {
            return;
        }
        isOn = false;
        DebugLog.Log("Tutorial_SignOut");

        foreach (var item in saveData.tutorials)
        {
            // Finished entries are skipped; their listeners were already removed when their panel
            // was shown.
            if (!item.IsOver())
            {
                // The listener is removed first so the event cannot open the panel again, and then
                // any panel this entry holds is hidden.
                item.SignOut();
                if (item.panel != null)
                {
                    item.panel.Hide();
                }
            }
        }
    }
}
