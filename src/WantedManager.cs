/*
 * Runs one bounty run: it sets up or resumes the run state, offers a bounty target for each phase,
 * starts battles, hands out rewards after a win, and tears everything down when the run ends. Run
 * state lives in wantedProcess and eventProcess, and Load expects both to already hold the saved
 * run. Control goes InitData → NewWanted/SetWanted → EnterTheBattle → BattleEndCallback →
 * ShowRewardPanel or ProcessOver → ProcessOverOver, with saves between the steps so Load can pick
 * up where the player stopped. Leaving a run nulls both fields and clears their listeners. A
 * separate history path replays a boss fight and keeps no progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using Lean.Localization;
using Tool.Database;
using UnityEngine;
using Utils;

/// <summary>
/// One instance is reached through Singleton&lt;WantedManager&gt;, and the callbacks in this class
/// read it back that way. The run, battle, reward and teardown methods below all share the two
/// process fields.
/// </summary>
public class WantedManager : Singleton<WantedManager>
{
    /// <summary>
    /// The current run's phases, enemy pool, rewards, clues and statistics. InitData sets it.
    /// HistoryOver, the launcher and ship-select switches and the ProcessOverOver methods set it
    /// back to null, so methods that dereference it without a check may only be called while a run
    /// is active.
    /// </summary>
    public WantedProcess wantedProcess = null;
    /// <summary>
    /// The pending encounter event and the choice panels that are still open. LoadEventAndChoice
    /// uses it to rebuild them after a reload.
    /// </summary>
    public EventProcess eventProcess = null;

    /// <summary>
    /// Data setup runs before the warp transition starts, so listeners of startInitProcess and
    /// startProcess already see the new ship, pilot and run. Panels, and with them the first bounty
    /// from NewWanted, only appear here once the wanted tutorial is finished. startProcessAfter
    /// fires in either case.
    /// </summary>
    public void Init(PlayerShipData playerShipData, Pilot pilot, ProcessAdvance processAdvance, WantedPhases wantedPhases, string seed = null, CusMod cusMod = null)
    {
        InitData(playerShipData, pilot, processAdvance, wantedPhases, seed, cusMod);

        Singleton<BackgroundManager>.Instance().WarpBegin(() =>
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.startInitProcess);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcess);
            Singleton<AudioManager>.Instance().PlayBackgroundMusicImmediately(FilePath.music + "wanted", null);
            if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Wanted))
            {
                InitPanel();

            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcessAfter);
        }, true);
    }

    /// <summary>
    /// The ship data becomes current first, and is re-identified and reloaded from CSV, because the
    /// new pilot takes playerShipData.dataID as its ship link.
    /// </summary>
    public void InitData(PlayerShipData playerShipData, Pilot pilot, ProcessAdvance processAdvance, WantedPhases wantedPhases, string seed = null, CusMod cusMod = null)
    {
        ShipDatasManager.Instance().currentPlayerShipData = playerShipData;
        playerShipData.ResetDataID(playerShipData.saveDataID);
        playerShipData.ReadFromCSV();

        // The talent ID list is copied into a new List<int>, so clearing it for the noRandomTalent
        // mod does not change the caller's Pilot.
        Pilot newPilotData = new Pilot(
            pilot.ID,
            new List<int>(pilot.randomTalentIDs),
            pilot.seed,
            playerShipData.dataID
        );
        if (cusMod != null && cusMod.noRandomTalent)
        {
            newPilotData.randomTalentIDs.Clear();
        }

        ShipDatasManager.Instance().currentPilotData = new PlayerPilotData(newPilotData);

        // A new WantedProcess and EventProcess replace any earlier ones, so nothing from a
        // previous run is carried over.
        wantedProcess = new WantedProcess();
        wantedProcess.Init(processAdvance, wantedPhases, seed, cusMod);

        eventProcess = new EventProcess();

        Singleton<TutorialManager>.Instance().SignIn();
        ShipRefitController.CreateShipRefit();

    }

    /// <summary>
    /// NewWanted is called inside the banner's show callback, after panel.Init and before
    /// SetCurrentPhase, so the banner is ready when the bounty is generated and then shows the new
    /// phase.
    /// </summary>
    public void InitPanel()
    {
        Singleton<UIManager>.Instance().ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);
        Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel) =>
        {
            panel.Init();
            NewWanted();
            panel.SetCurrentPhase();
        });
    }

    /// <summary>
    /// Resumes a saved run. A run that has already finished goes straight to ProcessOver without
    /// saving again. Otherwise the background, music, listeners and talents are restored, and the
    /// screen is rebuilt from how far the current bounty had got: not yet fought, fought but reward
    /// not collected, or reward collected and in the event days.
    /// </summary>
    public void Load()
    {
        if (wantedProcess.processStatus != WantedProcessStatus.Continue)
        {
            ProcessOver(wantedProcess.processStatus, false);
            return;
        }
        // The background follows the current phase's reward data, the same lookup
        // BattleEndCallback uses after a win.
        var dataReward = DataRewardManager.Instance().GetDataByPhase(wantedProcess.wantedPhases.GetCurrentPhase());
        Singleton<BackgroundManager>.Instance().LoadBackground(dataReward.BackgroundPath);

        Singleton<AudioManager>.Instance().PlayBackgroundMusics(new string[] { FilePath.music + "Hangover_v1.1", FilePath.music + "Holiday2",
            FilePath.music + "Holiday3", FilePath.music + "Holiday4" });

        // Listeners are registered again here because only data comes back from a save.
        // startProcess is triggered only after they are registered.
        wantedProcess.InitListener();
        ShipDatasManager.Instance().currentPlayerShipData.shipSkill.AddListener();
        ShipDatasManager.Instance().currentPilotData.InitTalent();
        Singleton<TutorialManager>.Instance().SignIn();

        Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcess);

        // While the wanted tutorial is not finished, only the ship refit is created and
        // startProcessAfter fires. No banner, inventory or bounty screen is rebuilt in that case.
        if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Wanted))
        {
            Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel) =>
            {
                panel.Init();
                panel.SetCurrentPhase();
            });
            ShipRefitController.CreateShipRefit();
        }
        else
        {
            ShipRefitController.CreateShipRefit();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcessAfter);
            return;
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcessAfter);

        Singleton<UIManager>.Instance().ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);

        // Continue on the bounty's battle means it was offered but not fought, so NewWanted shows
        // the same bounty again instead of rolling a new one.
        if (wantedProcess.currentWanted.battleOver == WantedProcessStatus.Continue)
        {
            NewWanted();
            return;
        }

        // The battle was won but the bounty was not collected. The reward panel is reopened with
        // showCheck false, and the saved event and choices are replayed afterwards.
        if (wantedProcess.currentWanted.bountyOver == false)
        {
            ShowRewardPanel((EnemyType)wantedProcess.currentWanted.enemyData.EnemyType, () =>
            {
                LoadEventAndChoice();
            }, false);
            return;
        }
        else
        {
            // The reward was already taken, so the event-days panel for the bounty's event group
            // is rebuilt at the saved day, and the pending event and choices are replayed once it
            // is shown.
            Singleton<UIManager>.Instance().ShowPanelCallbackBeforeAndAftarShow<VacationEventPanel>(FilePath.vacationEventPanel, UI_Layer.Bottom, (panel) =>
            {
                panel.Init(wantedProcess.currentWanted.eventGroup, wantedProcess.currentDays, false);
            }, (panel) =>
            {
                LoadEventAndChoice();
            });
        }

    }

    /// <summary>
    /// Rebuilds what eventProcess saved. A nonzero currentEvent is run again with its saved
    /// replacements and chosen option. Each open choice is then reopened, and the final true lets
    /// the back button act as cancel.
    /// </summary>
    private void LoadEventAndChoice()
    {

        if (eventProcess.currentEvent != 0)
        {
            int currentOption = eventProcess.currentOption;
            {
                EncounterEvent.Event(eventProcess.currentEvent, eventProcess.currentEncounterEventsReplaces, currentOption, false);
            }
        }

        if (eventProcess.choiceProcessList.Count > 0)
        {
            foreach (var choiceProcess in eventProcess.choiceProcessList)
            {
                // A choice with units is treated as a unit choice even if it also lists treasures.
                // A choice with neither is skipped.
                if (choiceProcess.units.Count > 0)
                {
                    ShowChiocesAndSave(choiceProcess, null, null, true);
                }
                else if (choiceProcess.treasures.Count > 0)
                {
                    ShowTreasureChiocesAndSave(choiceProcess, null, null, true);
                }
            }
        }
    }

    /// <summary>
    /// Opens a finished run from history. It restores the visuals, skill listeners and talents and
    /// shows the statistics panel for the given folder, but it does not resume play or save.
    /// </summary>
    public void LoadHistory(DirectoryInfo info, HistoryPanel historyPanel)
    {
        Singleton<BackgroundManager>.Instance().LoadBackgounrdCommon(FilePath.historyground + "HistoryBackground");


        // 如果存在 CusMod 则初始化其技能
        if (wantedProcess != null && wantedProcess.cusMod != null)
        {
            // Only mod runs have mod skills to restore. The null check keeps this step from
            // failing when no process is loaded.
            wantedProcess.InitCusModSkill();
        }

        ShipDatasManager.Instance().currentPlayerShipData.shipSkill.AddListener();
        ShipDatasManager.Instance().currentPilotData.InitTalent();

        Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel) =>
        {
            panel.Init();
            panel.SetCurrentPhase();
        });

        ShipRefitController.CreateShipRefit();
        Singleton<UIManager>.Instance().ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);



        Singleton<UIManager>.Instance().ShowPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics, UI_Layer.Middle,
            (panel) =>
            {
                panel.Init(info, historyPanel);
            });


        Singleton<AudioManager>.Instance().PlayBackgroundMusics(new string[] { FilePath.music + "Hangover_v1.1", FilePath.music + "Holiday2",
        FilePath.music + "Holiday3", FilePath.music + "Holiday4" });
    }

    /// <summary>
    /// Closes the history view. It hides its panels and background, drops the run's listeners and
    /// both process objects, and clears the current ship and pilot data.
    /// </summary>
    public void HistoryOver()
    {
        Singleton<UIManager>.Instance().HidePanel(FilePath.bannerPanel);
        Singleton<UIManager>.Instance().HidePanel(FilePath.inventoryPanel);
        Singleton<BackgroundManager>.Instance().HideBackground();
        wantedProcess.ClearListener();
        wantedProcess = null;
        eventProcess = null;

        ShipDatasManager.Instance().Clear();
    }

    /// <summary>
    /// Shows the bounty panel for the current phase. When there is no bounty yet, or its battle is
    /// already decided, SetWanted rolls a new one inside the panel callback and the run is saved at
    /// once, so a reload offers that same bounty. Otherwise the existing bounty is shown again and
    /// the pending event and choices are rebuilt after the panel appears.
    /// </summary>
    public void NewWanted()
    {


        if (wantedProcess.currentWanted == null || wantedProcess.currentWanted.battleOver != WantedProcessStatus.Continue)
        {
            Singleton<UIManager>.Instance().ShowPanel<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle, panel =>
            {
                var wanted = SetWanted();

                panel.Init(wanted, EnterTheBattle);
                Singleton<SaveManager>.Instance().Save();
                var bannerPanel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
                if (bannerPanel != null)
                {
                    bannerPanel.SetCurrentPhase();
                }
            });
        }
        else
        {
            Singleton<UIManager>.Instance().ShowPanelCallbackBeforeAndAftarShow<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle, panel =>
            {
                panel.Init(wantedProcess.currentWanted, EnterTheBattle);
            }, panel =>
            {
                LoadEventAndChoice();

            });
        }


    }

    /// <summary>
    /// Picks another enemy from the enemy pool for the current phase. When GetCurrentEnemyID then
    /// returns -1, the panel is left as it was.
    /// </summary>
    public void RerollWanted()
    {
        wantedProcess.wantedPhases.ReRandomCurrentEnemyID(wantedProcess.enemyPool);

        if (wantedProcess.wantedPhases.GetCurrentEnemyID() == -1)
        {
            return;
        }

        RefreshWantedPanel();
    }

    /// <summary>
    /// Writes the given enemy ID straight into the current phase's slot, indexed by currentBigPhase
    /// then currentSmallPhase, with no check against the pool, then rebuilds the panel.
    /// </summary>
    public void RerollWanted(int id)
    {
        wantedProcess.wantedPhases.enemyIDs[wantedProcess.wantedPhases.currentBigPhase][wantedProcess.wantedPhases.currentSmallPhase] = id;
        RefreshWantedPanel();
    }

    /// <summary>
    /// SetWanted replaces currentWanted with a fresh roll for the current enemy, and the result is
    /// saved right away. wantedRefresh is triggered right after the show request.
    /// </summary>
    public void RefreshWantedPanel()
    {
        Singleton<UIManager>.Instance().ShowPanel<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle, panel =>
        {
            var wanted = SetWanted();

            panel.Init(wantedProcess.currentWanted, EnterTheBattle);
            Singleton<SaveManager>.Instance().Save();
            var bannerPanel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
            if (bannerPanel != null)
            {
                bannerPanel.SetCurrentPhase();
            }
        });
        Singleton<EventCenter>.Instance().EventTrigger(EventName.wantedRefresh);
    }

    /// <summary>
    /// Moves to the next phase. When AddCurrentPhase refuses, nothing happens and the callback is
    /// not called. The callback runs only when a new big phase starts, which is when
    /// currentSmallPhase wraps to 0. In that case the treasure pool is adjusted for the new big
    /// phase and a warp transition plays before the next bounty appears.
    /// </summary>
    public void SearchWanted(Action callback = null)
    {

        if (wantedProcess.wantedPhases.AddCurrentPhase() == false)
        {
            return;
        }

        if (wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            wantedProcess.AddAndRemoveTreasurePoolByPhase(wantedProcess.wantedPhases.currentBigPhase);
            Singleton<BackgroundManager>.Instance().WarpBegin(() =>
            {
                callback?.Invoke();
                NewWanted();
            }, false);
        }
        else
        {
            NewWanted();

        }

    }

    /// <summary>
    /// Records an open choice and saves, so LoadEventAndChoice can reopen it after a reload. The
    /// AndSave choice methods remove it again once the panel ends.
    /// </summary>
    public void SignChoiceProcess(ChoiceProcess choice)
    {
        eventProcess.choiceProcessList.Add(choice);
        Singleton<SaveManager>.Instance().Save();
    }

    /// <summary>
    /// The save and the temporary battle save are written before panels are hidden.
    /// HidePanelNoDestroy and HideAllPanel(this) keep the panels, so the ShowAllPanel(this)
    /// callback passed to InitBattleGrid can bring them back.
    /// </summary>
    private void PreEnterTheBattle()
    {
        if (ShipRefitController.shipRefitController != null)
        {
            // The refit ship slides to x 15 over 1.5 seconds with an InSine ease.
            ShipRefitController.shipRefitController.transform.DOMoveX(15f, 1.5f).SetEase(Ease.InSine);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Flyby/Flyby");
        }
        Singleton<SaveManager>.Instance().Save();
        BattleTempData.TempSave();
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.inventoryPanel);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.bannerPanel);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.monologuePanel);
        Singleton<UIManager>.Instance().HideAllPanel(this);
    }

    /// <summary>
    /// The enemy is removed from enemyPool before anything else, so later rerolls cannot offer it
    /// again. The battle starts inside the load panel's callback. That callback destroys the ship
    /// refit, builds the battle grid from the current player ship and a new EnemyShipData, and
    /// sends the result to BattleEndCallback.
    /// </summary>
    public void EnterTheBattle(DataEnemyShip dataEnemyShip, int battleEventID)
    {
        wantedProcess.enemyPool.Remove(dataEnemyShip.ID);
        PreEnterTheBattle();

        wantedProcess.processStatistics.EnterTimeSave();

        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(
        () =>
        {
            ShipRefitController.DestroyShipRefit();

            Singleton<BattleManager>.Instance().InitBattleGrid(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, new EnemyShipData(dataEnemyShip.ID), battleEventID, () =>
            {
                Singleton<UIManager>.Instance().ShowAllPanel(this);
            }, BattleEndCallback);


            Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel)
            =>
            {
                panel.SetReButton(true);
            });
        }, 1f, 0.5f, 0.2f);
        });
    }

    /// <summary>
    /// Handles the end of a bounty battle. The controller passed in is the side that lost. When it
    /// is the player's ship, the bounty and the run are marked Lose and ProcessOver saves the end
    /// of the run. When it is the enemy and the player's ship is still alive, the victory events
    /// fire in a fixed order, the bounty is marked Win, and either the run ends in a win or the
    /// reward panel opens.
    /// </summary>
    private void BattleEndCallback(ShipController shipController, EnemyType enemyType)
    {
        // This local hides the field and reads it through the singleton. Either way it may be
        // null, which skips all run bookkeeping.
        WantedProcess wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;

        if (shipController is PlayerShipController)
        {
            Singleton<EventCenter>.Instance().EventTrigger<DataEnemyShip>(EventName.battleFail, (Singleton<BattleManager>.Instance().enemyShip.shipData as EnemyShipData).dataShip);

            if (wantedProcess != null)
            {
                wantedProcess.currentWanted.battleOver = WantedProcessStatus.Lose;
                ProcessOver(WantedProcessStatus.Lose);
            }
        }
        else if (shipController is EnemyShipController && !Singleton<BattleManager>.Instance().playerShip.isDead)
        {
            // battleEnd, battleEndAfter, then battleVictory: listeners can count on this order.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleEnd);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleEndAfter);
            Singleton<EventCenter>.Instance().EventTrigger<DataEnemyShip>(EventName.battleVictory, ((shipController as EnemyShipController).shipData as EnemyShipData).dataShip);

            if ((shipController as EnemyShipController).shipData as EnemyShipData is EnemyShipData enemyData)
            {
                var dataShip = enemyData.dataShip;

                if (dataShip.modID == null)
                {

                    // 删除MOD舰船
                    string path = FilePath.shipMod + dataShip.ModPath;
                    Singleton<ResourcesManager>.Instance().RemoveResFromCache(path);
                }
            }


            if (wantedProcess != null)
            {
                var rewardData = DataRewardManager.Instance().GetDataByPhase(wantedProcess.wantedPhases.GetCurrentPhase());
                Singleton<BackgroundManager>.Instance().LoadBackground(rewardData.BackgroundPath);

                wantedProcess.currentWanted.battleOver = WantedProcessStatus.Win;

                Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).SetCurrentPhaseDefeat();

                // Winning the bounty of the last phase ends the whole run as a win.
                if (wantedProcess.wantedPhases.IsCurrentEndOfAllPhases())
                {
                    wantedProcess.processStatus = WantedProcessStatus.Win;
                }

                // After the win at big phase 0, small phase 2, the saved pilot list is emptied and
                // permanent data is written at once. Mod runs use the separate pilotsForCusMod
                // list.
                if (wantedProcess.wantedPhases.currentBigPhase == 0 && wantedProcess.wantedPhases.currentSmallPhase == 2)
                {
                    if (!wantedProcess.isCusMod)
                    {
                        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.Clear();
                    }
                    else
                    {
                        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilotsForCusMod.Clear();
                    }

                    Singleton<SaveManager>.Instance().SavePermanentData();
                }


                if (wantedProcess.processStatus == WantedProcessStatus.Win)
                {
                    ProcessOver(WantedProcessStatus.Win, true);
                }
                else
                {
                    // A run that goes on is saved before the reward panel appears, so a reload
                    // lands in the collect-reward branch of Load.
                    Singleton<SaveManager>.Instance().Save();

                    Singleton<UIManager>.Instance().ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);
                    ShowRewardPanel(enemyType);
                }
            }
        }
    }

    // 显示赏金界面
    public void ShowRewardPanel(EnemyType enemyType, Action callback = null, bool showCheck = true)
    {
        // Turns the bounty's rewards into items, appended in a fixed order: star coins, extra
        // coins, repair, move, unit, treasures, treasure choice, extra treasure choices, unit
        // choice, expansion, extra days, events, talents. The panel gets the list in that order.
        // showCheck goes to InitBeforeShow, and callback runs only after InitAfterShow.
        ShipRefitController.CreateShipRefit();

        List<Item> items = new List<Item>();
        Wanted wanted = wantedProcess.currentWanted;


        if (wanted.rewardStarCoin > 0)
        {
            items.Add(new ItemCoin(wanted.rewardStarCoin, ItemType.StarCoin));
        }

        if (wanted.extraCoinItem.Count > 0)
        {
            foreach (var cid in wanted.extraCoinItem)
            {
                items.Add(new ItemExtraCoin(cid, ItemType.ExtraCoin));
            }
        }

        // With the half-repair advance active, the repair reward becomes ItemRestoreHalf instead
        // of ItemRestore.
        if (wanted.repaire)
        {
            if (!Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_halfrepair)
            {
                items.Add(new ItemRestore(ItemType.Restore));
            }
            else
            {
                items.Add(new ItemRestoreHalf(ItemType.RestoreHalf));
            }

        }

        if (wanted.move > 0)
        {
            items.Add(new ItemMove(wanted.move, ItemType.Move));
        }

        if (wanted.unitData != null)
        {
            items.Add(new ItemUnit(wanted.unitData, ItemType.ShipUnit));
        }


        if (wanted.treasureIDs.Count > 0)
        {
            foreach (var tid in wanted.treasureIDs)
            {
                items.Add(new ItemTreasure(tid, ItemType.Treasure));
            }
        }

        if (wanted.treasureChoiceIDs.Count > 0)
        {
            items.Add(new TreasureChoice(wanted.treasureChoiceIDs, ItemType.TreasureChoice));
        }

        // 额外奖励
        if (wanted.extraTreasureChoices.Count > 0)
        {
            // Each non-empty inner list becomes its own ExtraTreasureChoice item. Empty inner
            // lists add nothing.
            foreach (var ids in wanted.extraTreasureChoices)
            {
                if (ids.Count > 0)
                {
                    items.Add(new ExtraTreasureChoice(ids, ItemType.ExtraTreasureChoice));
                }
            }

        }

        if (wanted.unitChoiceIDs.Count > 0)
        {
            items.Add(new ItemChoice(wanted.unitChoiceIDs, ItemType.Choice));
        }

        if (wanted.expansion)
        {
            items.Add(new ItemExpansion(ItemType.Expansion));
        }

        if (wanted.extraDays > 0)
        {
            items.Add(new ItemExtraDays(wanted.extraDays, ItemType.ExtraDays));
        }

        if (wanted.extraEventItem.Count > 0)
        {
            foreach (var eid in wanted.extraEventItem)
            {
                items.Add(new ItemEvent(eid, ItemType.Event));
            }
        }

        if (wanted.talentChoices.Count > 0)
        {
            foreach (var tid in wanted.talentChoices)
            {
                items.Add(new TalentChoice(tid, ItemType.TalentChoice));
            }
        }


        Singleton<UIManager>.Instance().ShowPanelCallbackBeforeAndAftarShow<BountyPanel>(FilePath.bountyPanel, UI_Layer.Middle, (panel) =>
        {
            panel.InitBeforeShow(items, showCheck);
        }, (panel) =>
        {
            panel.InitAfterShow(items);
            callback?.Invoke();
        });
    }


    #region History模式的再挑战 战斗条件完全一致  不存进度 只有胜负
    /// <summary>
    /// Replays a boss fight from history using the boss-fight enemy data and battle event 0. Unlike
    /// EnterTheBattle, it removes nothing from the enemy pool, records no entry time, and ends in
    /// HistoryBattleEndCallback, so the run's progress is left untouched.
    /// </summary>
    public void EnterHistoryBattle(DataEnemyShip dataEnemyShip)
    {
        PreEnterTheBattle();


        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(
        () =>
        {
            ShipRefitController.DestroyShipRefit();

            Singleton<BattleManager>.Instance().InitBattleGrid(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, new EnemyShipBossFightData(dataEnemyShip.ID), 0, () =>
            {
                Singleton<UIManager>.Instance().ShowAllPanel(this);
            }, HistoryBattleEndCallback);


            Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel)
            =>
            {
                panel.SetReButton(true);
            });
        }, 1f, 0.5f, 0.2f);
        });
    }
    /// <summary>
    /// Passes only the result on to HistoryBossFightProcess. A loss is reported only when a process
    /// is loaded. A win restores the history background, ship refit and inventory and turns off the
    /// banner's re-button.
    /// </summary>
    private void HistoryBattleEndCallback(ShipController shipController, EnemyType enemyType)
    {
        WantedProcess wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;

        if (shipController is PlayerShipController)
        {
            Singleton<EventCenter>.Instance().EventTrigger<DataEnemyShip>(EventName.battleFail, (Singleton<BattleManager>.Instance().enemyShip.shipData as EnemyShipData).dataShip);

            if (wantedProcess != null)
            {
                HistoryBossFightProcess.EndResult(WantedProcessStatus.Lose);
            }
        }
        else if (shipController is EnemyShipController && !Singleton<BattleManager>.Instance().playerShip.isDead)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleEnd);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleEndAfter);
            Singleton<EventCenter>.Instance().EventTrigger<DataEnemyShip>(EventName.battleVictory, ((shipController as EnemyShipController).shipData as EnemyShipData).dataShip);

            Singleton<BackgroundManager>.Instance().LoadBackgounrdCommon(FilePath.historyground + "HistoryBackground");

            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);


            ShipRefitController.CreateShipRefit();
            Singleton<UIManager>.Instance().ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);

            Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).SetReButton(false);

            HistoryBossFightProcess.EndResult(WantedProcessStatus.Win);
        }
    }
    #endregion


    #region ShipSelectPanel切换	

    /// <summary>
    /// Returns to the launcher. When the load panel is already showing, teardown happens at once.
    /// Otherwise the load panel opens first and teardown runs in its callback, so the launcher
    /// appears after the loading screen.
    /// </summary>
    public void ShowLauncherPanel(EnemyType enemyType = EnemyType.Nomal)
    {
        Singleton<TutorialManager>.Instance().SignOut();

        if (Singleton<UIManager>.Instance().GetPanel<LoadPanel>(FilePath.loadPanel).gameObject.activeInHierarchy)
        {
            ShowLauncherPanel();
        }
        else
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                loadPanel.Init(
               () =>
               {
                   ShowLauncherPanel();
               }, 0.4f, 0.3f, 0.2f);
            });
        }
    }
    /// <summary>
    /// Ends any battle still running, clears every panel, hides the background, drops the run's
    /// listeners and state, and clears ship data before the launcher opens.
    /// </summary>
    private void ShowLauncherPanel()
    {

        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
        {
            Singleton<BattleManager>.Instance().BattleEnd();
        }

        Singleton<UIManager>.Instance().ClearAllPanel();
        Singleton<TutorialManager>.Instance().SignOut();
        Singleton<BackgroundManager>.Instance().HideBackground();
        if (wantedProcess != null)
        {
            wantedProcess.ClearListener();
            wantedProcess = null;
        }

        eventProcess = null;
        ShipDatasManager.Instance().Clear();
        Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
    }

    /// <summary>
    /// Same switch as ShowLauncherPanel, but the target is ship selection. The teardown in the
    /// load-panel callback matches ShowShipSelectPanel except that it does not sign out of the
    /// tutorial or clear ship data.
    /// </summary>
    public void ShowSelectShipPanel(EnemyType enemyType = EnemyType.Nomal)
    {

        Singleton<TutorialManager>.Instance().SignOut();

        if (Singleton<UIManager>.Instance().GetPanel<LoadPanel>(FilePath.loadPanel).gameObject.activeInHierarchy)
        {
            ShowShipSelectPanel();
        }
        else
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                loadPanel.Init(
          () =>
          {
              if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
              {
                  Singleton<BattleManager>.Instance().BattleEnd();
              }

              Singleton<UIManager>.Instance().ClearAllPanel();

              Singleton<BackgroundManager>.Instance().HideBackground();
              if (wantedProcess != null)
              {
                  wantedProcess.ClearListener();
                  wantedProcess = null;
              }

              eventProcess = null;
              Singleton<UIManager>.Instance().ShowPanel<ShipSelectPanel>(FilePath.shipSelectPanel, UI_Layer.Bottom);

          }, 0.4f, 0.3f, 0.2f);
            });
        }
    }

    /// <summary>
    /// Runs the teardown at once. Use it when the load panel is already on screen.
    /// </summary>
    private void ShowShipSelectPanel()
    {

        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
        {
            Singleton<BattleManager>.Instance().BattleEnd();
        }

        Singleton<UIManager>.Instance().ClearAllPanel();
        Singleton<TutorialManager>.Instance().SignOut();

        Singleton<BackgroundManager>.Instance().HideBackground();
        if (wantedProcess != null)
        {
            wantedProcess.ClearListener();
            wantedProcess = null;
        }

        eventProcess = null;
        Singleton<UIManager>.Instance().ShowPanel<ShipSelectPanel>(FilePath.shipSelectPanel, UI_Layer.Bottom);
    }
    #endregion

    //Data

    public Wanted SetWanted()
    {
        // Builds the bounty for the current phase and enemy. The battle event ID is looked up with
        // the enemy ID as a string key and is 0 when absent. The reward is drawn by weight for the
        // phase, and the event group comes from the reward's EeventGroupPhase. The result replaces
        // currentWanted before wantedFirstInit fires.
        int phase = wantedProcess.wantedPhases.GetCurrentPhase();

        DataEnemyShip dataEnemyShip = DataEnemyShipManager.Instance().GetDataByID(wantedProcess.wantedPhases.GetCurrentEnemyID());
        int battleEventID = 0;
        if (wantedProcess.battleEventIDs.ContainsKey(wantedProcess.wantedPhases.GetCurrentEnemyID().ToString()))
        {
            battleEventID = wantedProcess.battleEventIDs[wantedProcess.wantedPhases.GetCurrentEnemyID().ToString()];
        }
        DataReward rewardData = RandomRewards(phase);
        EventGroup eventGroup = RandomEvents(rewardData.EeventGroupPhase);

        int rewardStarCoin = rewardData.StarCoin;

        // With the hidden-final-boss advance, enemies of EnemyType 2 in phase types 101 or 102, or
        // in phase type 103 only at phase 5001, get a fixed extra event item appended to their
        // group.
        if (wantedProcess.processAdvance.advance_finalhideboss && dataEnemyShip.EnemyType == 2)
        {
            // 101,102,103_5001
            if (rewardData.EnemyPhaseType == 101)
            {
                eventGroup.events.Add(new EventGroupItem(1000, 2, false, 14));
            }
            else if (rewardData.EnemyPhaseType == 102)
            {
                eventGroup.events.Add(new EventGroupItem(1000, 2, false, 14));
            }
            else if (rewardData.EnemyPhaseType == 103)
            {
                if (rewardData.Phase == 5001)
                {
                    eventGroup.events.Add(new EventGroupItem(1000, 2, false, 14));
                }

            }
        }
        wantedProcess.currentWanted = new Wanted(dataEnemyShip, rewardData, phase, eventGroup, rewardStarCoin, battleEventID);

        Singleton<EventCenter>.Instance().EventTrigger(EventName.wantedFirstInit);

        return wantedProcess.currentWanted;
    }

    /// <summary>
    /// Draws one reward from the phase's reward rows, using each row's Weight. The phase-specific
    /// key string is passed along to CaculateWeight with the draw.
    /// </summary>
    private DataReward RandomRewards(int phase)
    {

        List<DataReward> dataRewardlist = new List<DataReward>();
        var dicPhaseData = DataRewardManager.Instance().GetDataListByPhase(phase);

        return UtilsClass.CaculateWeight(dicPhaseData.ToDictionary(data => data, data => data.Weight),
            $"poll_reward_{phase}");
    }
    // EventGroup Data

    public EventGroup RandomEvents(int phaseNum)
    {
        // Returns an empty EventGroup when the phase has no event groups. Otherwise it draws one
        // group by Weight, copies its Days, and has RandomTypes fill the events.
        List<DataEventGroup> dataEventGroups = new List<DataEventGroup>();
        foreach (var _data in DataEventGroupManager.Instance().GetDataListByPhase(phaseNum))
        {
            dataEventGroups.Add(_data);
        }

        EventGroup eventGroup = new EventGroup();

        if (dataEventGroups.Count == 0)
        {
            return eventGroup;
        }

        var dic = dataEventGroups.ToDictionary(data => data, data => data.Weight);
        DataEventGroup dataEventGroup = UtilsClass.CaculateWeight(dic, $"poll_eventgroup_{phaseNum}");

        dataEventGroups.Remove(dataEventGroup);




        eventGroup.days = dataEventGroup.Days;
        RandomTypes.RandomDataEncounterEvent(dataEventGroup, eventGroup, $"poll_events_{phaseNum}");

        return eventGroup;
    }
    /// <summary>
    /// Logs a warning on every call. For each entry of EventDays it picks one event from the run's
    /// event pool. A candidate must match that day value, be InGame, not be on the group's ban list
    /// and not already be in the result, and it gets weight 100 plus WeightOffset, so an offset of
    /// -20 gives 80. IDs with no data are logged and skipped. A day with no candidates is logged as
    /// an error and gets no event.
    /// </summary>
    private void RandomDataEncounterEvent(DataEventGroup dataEventGroup, EventGroup result)
    {
        Debug.LogWarning("RandomDataEncounterEvent is deprecated. Use RandomTypes.RandomDataEncounterEvent instead.");
        for (int i = 0; i < dataEventGroup.EventDays.Length; i++)
        {
            Dictionary<DataEncounterEvents, int> dic = new Dictionary<DataEncounterEvents, int>();

            foreach (var _data in wantedProcess.eventPool)
            {
                //event_days == item["Days"]  in_game == 1 banlist ban_it not in  event_banlist 
                DataEncounterEvents dataEncounterEvent =
                    DataEncounterEventsManager.Instance().GetDataByID(_data);
                if (dataEncounterEvent == null)
                {
                    Debug.Log("data is null : " + _data);
                    continue;
                }
                if (dataEventGroup.EventDays[i] == dataEncounterEvent.Days)
                {
                    if (dataEncounterEvent.InGame)
                    {
                        if (!dataEventGroup.BanList.ToList().Contains(dataEncounterEvent.ID))
                        {
                            if (!dic.ContainsKey(dataEncounterEvent))
                            {

                                bool flag = false;
                                foreach (var eventGroupItem in result.events)
                                {
                                    if (eventGroupItem.id == _data)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }

                                if (!flag)
                                {
                                    dic.Add(dataEncounterEvent, 100 + dataEncounterEvent.WeightOffset);
                                }
                            }

                        }
                    }

                }
            }

            if (dic.Count > 0)
            {
                var temp = UtilsClass.CaculateWeight(dic, $"poll_event_{dataEventGroup.Phase}");

                result.events.Add(new EventGroupItem(temp.EventGroup, temp.Days, false, 0));
            }
            else
            {
                Debug.LogError("run out of event pool , lv:" + dataEventGroup.EventDays[i]);
            }
        }
    }

    /// <summary>
    /// Same selection as RandomDataEncounterEvent, except that events whose Tags contain 9 or 6 are
    /// never candidates.
    /// </summary>
    private void RandomDataEncounterEventToturial(DataEventGroup dataEventGroup, EventGroup result)
    {
        Debug.LogWarning("RandomDataEncounterEventToturial is deprecated. Use RandomTypes.RandomDataEncounterEvent instead.");
        for (int i = 0; i < dataEventGroup.EventDays.Length; i++)
        {
            Dictionary<DataEncounterEvents, int> dic = new Dictionary<DataEncounterEvents, int>();

            foreach (var _data in wantedProcess.eventPool)
            {
                //event_days == item["Days"]  in_game == 1 banlist ban_it not in  event_banlist 
                DataEncounterEvents dataEncounterEvent =
                    DataEncounterEventsManager.Instance().GetDataByID(_data);
                if (dataEventGroup.EventDays[i] == dataEncounterEvent.Days)
                {
                    if (dataEncounterEvent.InGame)
                    {
                        if (!dataEventGroup.BanList.ToList().Contains(dataEncounterEvent.ID))
                        {
                            if (!dic.ContainsKey(dataEncounterEvent))
                            {
                                if (!dataEncounterEvent.Tags.Contains(9) && !dataEncounterEvent.Tags.Contains(6))
                                {
                                    bool flag = false;
                                    foreach (var eventGroupItem in result.events)
                                    {
                                        if (eventGroupItem.id == _data)
                                        {
                                            flag = true;
                                            break;
                                        }
                                    }

                                    if (!flag)
                                    {
                                        dic.Add(dataEncounterEvent, 100 + dataEncounterEvent.WeightOffset);
                                    }
                                }


                            }

                        }
                    }

                }
            }

            if (dic.Count > 0)
            {
                var temp = UtilsClass.CaculateWeight(dic, $"poll_event_{dataEventGroup.Phase}");

                result.events.Add(new EventGroupItem(temp.EventGroup, temp.Days, false, 0));
            }
            else
            {
                Debug.LogError("run out of event pool , lv:" + dataEventGroup.EventDays[i]);
            }
        }
    }

    #region 游戏结束

    /// <summary>
    /// Ends the run. The status is stored, and EndSave runs unless save is false. Experience is
    /// extraExp plus each kill count times its Define rate, plus exp_win on a win: 2 boss, 3 elite
    /// and 10 normal kills in a won run give extraExp + 2·exp_boss + 3·exp_elit + 10·exp_normal +
    /// exp_win. Continuing from the panel calls ProcessOverOver.
    /// </summary>
    public void ProcessOver(WantedProcessStatus processStatus, bool save = true)
    {
        // Without a process there is nothing to score, so cleanup runs at once.
        if (wantedProcess == null)
        {
            ProcessOverOver();
            return;
        }

        wantedProcess.processStatus = processStatus;

        if (save)
        {
            Singleton<SaveManager>.Instance().EndSave();
        }
        int totalExp = wantedProcess.processStatistics.extraExp +
                       wantedProcess.processStatistics.bossKill * Define.exp_boss +
                       wantedProcess.processStatistics.eliteKill * Define.exp_elit +
                       wantedProcess.processStatistics.normalKill * Define.exp_normal +
                       (processStatus == WantedProcessStatus.Win ? Define.exp_win : 0);

        Singleton<UIManager>.Instance().ShowPanel<ProcessOverPanel>(FilePath.processOverPanel, UI_Layer.System, (panel) =>
        {
            panel.Init(totalExp, ProcessOverOver);
        });
    }

    #endregion

    #region OverOver

    /// <summary>
    /// Finishes a run after the results screen. It stamps the current deleteVer, archives the run
    /// to history and backups when saveToHistory is set, discards the run state, and then always
    /// deletes the in-progress save and writes permanent data.
    /// </summary>
    public void ProcessOverOver()
    {
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer != Define.deleteVer)
        {
            Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer = Define.deleteVer;
            Singleton<SaveManager>.Instance().SaveSystemData();
        }

        if (wantedProcess != null && wantedProcess.saveToHistory)
        {
            Singleton<SaveManager>.Instance().SaveToHistory();

            Singleton<SaveManager>.Instance().SaveToBackUp();     // 保存到BackUp
            Singleton<SaveManager>.Instance().SaveToBackUpToLocal();     // 保存到BackUp--可读写的localSave区域

            // Status and the mod flag are read before wantedProcess is nulled, because they choose
            // the next screen.
            WantedProcessStatus tmpState = wantedProcess.processStatus;
            bool isTempCusMod = false;

            wantedProcess.ClearListener();

            isTempCusMod = wantedProcess.isCusMod;
            wantedProcess = null;
            eventProcess = null;
            ShipDatasManager.Instance().Clear();
            // A won run or any mod run returns to the launcher. Other runs go to ship selection.
            // The single | evaluates both sides, which makes no difference with two bools.
            if (tmpState == WantedProcessStatus.Win | isTempCusMod)
            {
                ShowLauncherPanel();
            }
            else
            {
                ShowSelectShipPanel();
            }





        }
        else if (wantedProcess == null)
        {
            DebugLog.LogError("Over no wantedprocess");
            ShowLauncherPanel();
        }
        else
        {
            wantedProcess.ClearListener();
            wantedProcess = null;
            eventProcess = null;
            ShipDatasManager.Instance().Clear();
            ShowLauncherPanel();
        }



        Singleton<SaveManager>.Instance().DeleteProcess();
        Singleton<SaveManager>.Instance().SavePermanentData();

        // CheckUpdate runs only when the launcher panel exists and is active at this moment.
        if (Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel) is LauncherPanel launcherPanel)
        {
            if (launcherPanel != null && launcherPanel.gameObject.activeInHierarchy)
            {
                launcherPanel.CheckUpdate();
            }

        }
    }

    /// <summary>
    /// 操作加入SaveToHistory，并返回readme
    /// </summary>
    /// <returns></returns>
    public string ProcessOverOverToHistory()
    {
        // Same cleanup as ProcessOverOver, but returns the message from SaveToHistory. When the
        // run is archived, the panels, tutorial and background are cleared and no next screen is
        // opened, so the caller decides where to go. The result is null when nothing was archived.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer != Define.deleteVer)
        {
            Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer = Define.deleteVer;
            Singleton<SaveManager>.Instance().SaveSystemData();
        }

        string msg = null;

        if (wantedProcess != null && wantedProcess.saveToHistory)
        {
            msg = Singleton<SaveManager>.Instance().SaveToHistory();

            Singleton<SaveManager>.Instance().SaveToBackUp();     // 保存到BackUp
            Singleton<SaveManager>.Instance().SaveToBackUpToLocal();     // 保存到BackUp--可读写的localSave区域



            Singleton<ShipDatasManager>.Instance().Clear();
            Singleton<UIManager>.Instance().ClearAllPanel();
            Singleton<TutorialManager>.Instance().SignOut();

            Singleton<BackgroundManager>.Instance().HideBackground();
            wantedProcess.ClearListener();
            wantedProcess = null;
            eventProcess = null;



        }
        else if (wantedProcess == null)
        {
            DebugLog.LogError("Over no wantedprocess");
            ShowLauncherPanel();
        }
        else
        {
            wantedProcess.ClearListener();
            wantedProcess = null;
            eventProcess = null;
            ShipDatasManager.Instance().Clear();
            ShowLauncherPanel();
        }


        Singleton<SaveManager>.Instance().DeleteProcess();
        Singleton<SaveManager>.Instance().SavePermanentData();

        return msg;
    }

    #endregion

    #region ChoicePanel

    /// <summary>
    /// Each choice method builds a fresh ChoicePanel through ShowPanelForceNew. This one wraps
    /// every unit as an ItemUnit and allows one pick.
    /// </summary>
    public void ShowChioce(List<UnitData> datas, Action<Item> clickCallback, Action<bool> endCallback, bool backIsCancel = false)
    {
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemUnit> itemUnits = new List<ItemUnit>();
            foreach (var unitData in datas)
            {
                itemUnits.Add(new ItemUnit(unitData, ItemType.ShipUnit));
            }
            panel.Init(itemUnits,1, clickCallback, endCallback, true, backIsCancel);


        });
    }

    /// <summary>
    /// Same as ShowChioce, but num sets how many picks the panel allows.
    /// </summary>
    public void ShowChioces(List<UnitData> datas, int num, Action<Item> clickCallback, Action<bool> endCallback, bool backIsCancel = false)
    {
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemUnit> itemUnits = new List<ItemUnit>();
            foreach (var unitData in datas)
            {
                itemUnits.Add(new ItemUnit(unitData, ItemType.ShipUnit));
            }
            panel.Init(itemUnits, num, clickCallback, endCallback, true, backIsCancel);
        });
    }

    /// <summary>
    /// The removal is chained onto endCallback, so when the panel ends the saved choice leaves
    /// eventProcess and is not reopened on the next load. Combining onto a null delegate with += is
    /// allowed, so callers may pass null.
    /// </summary>
    public void ShowChiocesAndSave(ChoiceProcess choiceProcess, Action<Item> clickCallback, Action<bool> endCallback, bool backIsCancel = false)
    {

        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {

            endCallback += (chose) =>
            {
                eventProcess.choiceProcessList.Remove(choiceProcess);
            };
            panel.InitUnitChoiceSave(choiceProcess, clickCallback, endCallback, true, backIsCancel);

            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);


        });
    }

    /// <summary>
    /// Wraps each treasure as an ItemTreasure, allows one pick, and hides any open item tooltip.
    /// </summary>
    public void ShowTreasureChioce(List<DataTreasure> dataTreasures, Action<Item> clickCallback, Action<bool> endCallback, bool backIsCancel = false)
    {

        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemTreasure> itemTreasures = new List<ItemTreasure>();
            foreach (var data in dataTreasures)
            {
                itemTreasures.Add(new ItemTreasure(data, ItemType.Treasure));
            }
            panel.Init(itemTreasures, 1, clickCallback, endCallback, true, backIsCancel);

            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        });
    }



    public void ShowTreasureChioces(List<DataTreasure> dataTreasures, int num, Action<Item> clickCallback, Action<bool> endCallback, bool backIsCancel = false)
    {

        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemTreasure> itemTreasures = new List<ItemTreasure>();
            foreach (var data in dataTreasures)
            {
                itemTreasures.Add(new ItemTreasure(data, ItemType.Treasure));
            }
            panel.Init(itemTreasures, num, clickCallback, endCallback, true, backIsCancel);

            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        });

    }

    /// <summary>
    /// Same save-and-remove pattern as ShowChiocesAndSave, for treasure choices.
    /// </summary>
    public void ShowTreasureChiocesAndSave(ChoiceProcess choiceProcess, Action<Item> clickCallback = null, Action<bool> endCallback = null, bool backIsCancel = false)
    {

        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {

            endCallback += (chose) =>
            {
                eventProcess.choiceProcessList.Remove(choiceProcess);
            };
            panel.InitTreasureChoiceSave(choiceProcess, clickCallback, endCallback, true, backIsCancel);

            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        });
    }

    /// <summary>
    /// Wraps each talent as an ItemTalent and allows one pick.
    /// </summary>
    public void ShowTalentChioce(List<DataTalent> dataTalents, Action<Item> clickCallback, Action<bool> endCallback, bool backIsCancel = false)
    {

        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemTalent> itemTalents = new List<ItemTalent>();
            foreach (var data in dataTalents)
            {
                itemTalents.Add(new ItemTalent(data, ItemType.Treasure));
            }
            panel.Init(itemTalents, 1, clickCallback, endCallback, true, backIsCancel);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        });
    }

    #endregion

    #region Clue

    /// <summary>
    /// Adds up to num random clues while the run is still going on. The amount is capped so the
    /// total stays within Define.clueLimit. With 3 clues held and a limit of 5, a request for 4
    /// adds 2. Candidates are indices 0 to GetClueMaxIndex that are not yet held, and each message
    /// shows the clue's 1-based position in the list.
    /// </summary>
    public void AddClue(int num)
    {
        if (wantedProcess.processStatus != WantedProcessStatus.Continue)
        {
            return;
        }

        if (wantedProcess.clues.Count >= Define.clueLimit)
        {
            return;
        }

        if (wantedProcess.clues.Count + num > Define.clueLimit)
        {
            num = Define.clueLimit - wantedProcess.clues.Count;
        }

        List<int> clueIndexs = new List<int>();

        for (int i = 0; i <= GetClueMaxIndex(); i++)
        {
            if (!wantedProcess.clues.Contains(i))
            {
                clueIndexs.Add(i);
            }
        }

        List<int> newClues = UtilsClass.RandomValues(clueIndexs, num);

        wantedProcess.clues.AddRange(newClues);

        string msg = null;

        foreach (var clue in newClues)
        {
            int index = wantedProcess.clues.IndexOf(clue) + 1;

            if (!string.IsNullOrEmpty(msg))
            {
                msg += "\n\n";
            }

            msg += string.Format(LeanLocalization.GetTranslationText("Clue/GetIndex"), index,
                LeanLocalization.GetTranslationText($"Clue/Info_{clue}"));
        }

        // Once every clue is found, the last enemy slot is set to ID 999.
        if (wantedProcess.clues.Count >= Define.clueLimit)
        {
            // 获取全部线索
            wantedProcess.wantedPhases.SetLastEnemyID(999);
        }

        Singleton<UIManager>.Instance().ShowPanel<ClueCheckPanel>(FilePath.clueCheckPanel, UI_Layer.Overlay, (panel) =>
        {
            panel.Init(msg, wantedProcess.clues.Count >= Define.clueLimit);
        });

    }



    /// <summary>
    /// Clue indices run from 0 to this value inclusive, which makes 11 possible clues.
    /// </summary>
    private int GetClueMaxIndex()
    {
        return 10;
    }

    #endregion

}
