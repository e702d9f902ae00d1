/*
 * Holds the shared state of a boss-fight run: the chosen enemy IDs, the index of the current
 * stage, and the run length that HistoryBossFight draws. The lookup methods read the ship at the
 * current index and the boss-fight row whose BossLV equals current + 1. EndResult sends battle
 * results to OnWin or OnLose. OnWin either reopens HistoryBossFight for the next stage or finishes
 * the run. OnLose reloads the statistics panel and resets the run, or shows the launcher panel
 * when that panel is not open.
 */
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using Utils;

public static class HistoryBossFightProcess
{
    public static List<int> enemyIDs = new List<int>();
    public static int _fightCount = 5;
    public static int current = 0;

    public static void Reset()
    {
        enemyIDs.Clear();
        current = 0;
    }

    public static DataEnemyShip GetCurrentDataEnemeyShip()
    {
        return DataEnemyShipManager.Instance().GetDataByID(enemyIDs[current]);
    }

    public static DataBossFight GetCurrentDataEnemeyShipBossFight()
    {
        foreach (var t in DataBossFightManager.Instance().GetDataListByID(enemyIDs[current]))
        {
            // Stage n uses level n: current 0 needs BossLV 1. The method returns null when no row
            // matches.
            if (t.BossLV == current + 1)
                return t;
        }
        return null;
    }

    public static void EndResult(WantedProcessStatus wantedProcessStatus)
    {
        // Statuses other than Win and Lose fall through and change nothing.
        switch (wantedProcessStatus)
        {
            case WantedProcessStatus.Win:
                OnWin();
                break;

            case WantedProcessStatus.Lose:
                OnLose();
                break;
        }
    }

    public static void OnWin()
    {
        // Example: with five IDs, winning while current is 4 makes current 5, and 5 >= 5 completes
        // the run.
        current++;
        if (current >= enemyIDs.Count)
        {
            Singleton<AchievementManager>.Instance().AddCount(14001, 1);
            // A finished run goes through the same teardown as a loss.
            OnLose();
            // The first-win count and permanent save run only while this flag is false. Setting it
            // to true first stops later completions of the same process from counting again.
            if (!Singleton<WantedManager>.Instance().wantedProcess.bossSuccessive)
            {
                Singleton<WantedManager>.Instance().wantedProcess.bossSuccessive = true;
                Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,
                    (data) =>
                    {
                        data.bossFightWinFirstTimeCount++;
                    });
                Singleton<SaveManager>.Instance().SavePermanentData();
            }
            // 更新紀錄頁面
            var pass = Singleton<UIManager>.Instance().GetPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics);
            if (pass != null)
            {
                pass.RefreshBossFightMark();
            }
            // 儲存檔案紀錄
            if (pass != null)
            {
                Singleton<JsonManager>.Instance().SaveDataToHistory(
                        Singleton<WantedManager>.Instance().wantedProcess,
                        Singleton<SaveManager>.Instance().saveDataPack.currentSaveData,
                        "wantedProcess", pass.info.Name);
                Singleton<JsonManager>.Instance().MoveHistorySaveDataFirstWinToWin(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData,
                    pass.info.Name);
            }

            // 更新生涯紀錄頁面
            var statictis = Singleton<UIManager>.Instance().GetPanel<HistoryPanel>(FilePath.historyPanel);
            if (statictis != null)
                statictis.Init();
        }
        else
        {
            // For the next stage, Refresh reads the current value that was just advanced.
            Singleton<UIManager>.Instance().ShowPanel<HistoryBossFight>(FilePath.historyBossFight, UI_Layer.Middle, (panel) =>
            {
                panel.Refresh();
            }, false);
        }
    }

    public static void OnLose()
    {
        var pass = Singleton<UIManager>.Instance().GetPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics);
        // Reset happens only in this branch. When the statistics panel is missing, enemyIDs and
        // current keep their values.
        if (pass != null)
        {
            pass.ReLoadCurrent();
            Reset();
        }
        else
            Singleton<WantedManager>.Instance().ShowLauncherPanel(EnemyType.Nomal);
    }
}
