/*
 * Sets up and shows a run of boss fights whose order lives in the static HistoryBossFightProcess.
 * Init reseeds the wanted process and resets the run. It then builds a pool of eligible bosses,
 * draws _fightCount of them and restores the player's HP and move. ReRandomCurrentEnemyShip
 * rerolls only the current slot from the bosses not yet used. Refresh shows the panel and hands
 * wantedPanel the current boss and its boss-fight row, with EnterBattle as the callback that
 * starts the fight.
 */
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class HistoryBossFight : BasePanel
{
    public TextMeshProUGUI processText;
    public WantedPanel wantedPanel;

    public void Init()
    {
        // 打亂亂數
        Singleton<WantedManager>.Instance().wantedProcess.game_seed = Utils.UtilsClass.CreateGameSeedFromInt((int)DateTime.Now.Ticks, 8);
        Singleton<WantedManager>.Instance().wantedProcess.state_dic.Clear();
        Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive = true;

        // Must run before enemyIDs is refilled, because it clears the list and sets current back
        // to 0.
        HistoryBossFightProcess.Reset();
        int id = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        var sl = new List<int>();
        // Every talent of the current pilot adds its banned enemy IDs to this exclusion list.
        foreach (var t in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            sl.AddRange(t.dataTalent.BanEnemyList);
        var poll = new List<int>();
        // 有Boss戰
        // 有Boss戰且在遊戲內
        // 屬於Boss的
        foreach (var t in DataEnemyShipManager.Instance().GetDataListByInGame(true))
        {
            // A candidate must have EnemyType 2 and at least one boss-fight row. Because &&
            // short-circuits, GetDataByID and its InGame flag are only read after that row check
            // passes.
            if (t.EnemyType == 2 && DataBossFightManager.Instance().GetDataListByID(t.ID).Count != 0 &&
                DataBossFightManager.Instance().GetDataByID(t.ID).InGame)
            {
                // Ships with no OnlyPro list pass the restriction; restricted ones need this ship's
                // ID. Neither may be banned.
                if ((t.OnlyPro.Length == 0 || t.OnlyPro.Contains(id)) && !sl.Contains(t.ID))
                    poll.Add(t.ID);
            }
        }
        HistoryBossFightProcess.current = 0;
        HistoryBossFightProcess.enemyIDs = Utils.UtilsClass.RandomValues<int>(poll, HistoryBossFightProcess._fightCount, "poll_boss_rush");

        // 讓玩家HP、MOVE重置
        var psd = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        // HP and move are set to their maximums before the first fight of the run.
        psd.SetHP_Normal(psd.maxHP);
        psd.SetMove_Normal(psd.maxMove);
        // Refresh reads enemyIDs at current, which Init has just set to 0.
        Refresh();
    }

    public void ReRandomCurrentEnemyShip()
    {
        int id = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        var sl = new List<int>();
        // Already chosen bosses join the exclusion list so a reroll does not duplicate one.
        foreach (var t in HistoryBossFightProcess.enemyIDs)
            sl.Add(t);
        // Talent bans are added on top of the already chosen bosses. This includes the current
        // one, so a successful reroll always gives a different boss.
        foreach (var t in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            sl.AddRange(t.dataTalent.BanEnemyList);
        var poll = new List<int>();
        // 有Boss戰
        // 有Boss戰且在遊戲內
        // 屬於Boss的
        foreach (var t in DataEnemyShipManager.Instance().GetDataListByInGame(true))
        {
            if (t.EnemyType == 2 && DataBossFightManager.Instance().GetDataListByID(t.ID).Count != 0 &&
                DataBossFightManager.Instance().GetDataByID(t.ID).InGame)
            {
                if ((t.OnlyPro.Length == 0 || t.OnlyPro.Contains(id)) && !sl.Contains(t.ID))
                    poll.Add(t.ID);
            }
        }
        // When no candidate is left, the current boss is kept, but the refresh event and Refresh
        // still run.
        if (poll.Count > 0)
        {
            var re = Utils.UtilsClass.GetRandom<int>(poll, "poll_br");
            // Only the slot at current is replaced; earlier and later stages keep their bosses.
            HistoryBossFightProcess.enemyIDs[HistoryBossFightProcess.current] = re;
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.wantedRefresh);
        Refresh();
    }

    public void Refresh()
    {
        Show();
        // current is zero-based, so adding 1 makes it one-based. With current 2 of five IDs, the
        // text shows 3 and 5.
        processText.text = string.Format(LeanLocalization.GetTranslationText("HistoryBossFight/Current"),
            HistoryBossFightProcess.current + 1, HistoryBossFightProcess.enemyIDs.Count);
        var data = HistoryBossFightProcess.GetCurrentDataEnemeyShip();
        var wan = new Wanted(data, null, 11, null, 0, 0);
        // Picks the row whose BossLV matches this stage and may be null when none does.
        var bossFight = HistoryBossFightProcess.GetCurrentDataEnemeyShipBossFight();
        wantedPanel.Init(wan, EnterBattle, bossFight);
        wantedPanel.ActiveRefreshButton();
    }

    private void EnterBattle(DataEnemyShip dataEnemyShip, int id)
    {
        // The panel is hidden before WantedManager takes over the battle.
        Hide();
        Singleton<WantedManager>.Instance().EnterHistoryBattle(dataEnemyShip);
    }
}
