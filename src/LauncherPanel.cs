/*
 * Drives the main menu. Awake caches named child controls and save-file paths. Each Show repairs
 * the current save (RefreshButtonActive, DataCheck), then CheckUpdate picks the visible buttons
 * from whether datas.json and the slot's wantedProcess.json exist. OnClick dispatches by button
 * name: most cases run a loading transition that hides this panel and opens another, resume or
 * abandon a saved run, or start test sessions from text fields. Most work is delegated to
 * singleton managers, so the order of manager calls within each path matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using TextAsset = UnityEngine.TextAsset;

/// <summary>
/// Buttons cached here are fetched through GetController by the same names that appear as OnClick
/// cases, such as Continue, Cancel, Dic, History, NameList and CusMod.
/// </summary>
public class LauncherPanel : BasePanel
{
    /// <summary>
    /// Root of persistent storage; GetCurrentPath and GetCurrentPathProcess append the save slot
    /// folder to it.
    /// </summary>
    private string pathlog;
    /// <summary>
    /// Whether this datas.json exists is the first gate for Continue, CusMod and CheckUpdate.
    /// </summary>
    private string dataPath;

    private Button continueButton;

    private Button giveUpButton;

    private Button dicButton;

    private Button nameListButton;

    private Button cusModButton;
    /// <summary>
    /// CheckUpdate shows this mark while totalLV is below Define.cusModUnlockLV.
    /// </summary>
    private Image cusModUnlockMark;


    /// <summary>
    /// Label inside the Continue button; CheckUpdate switches its translation key between StartGame
    /// and Continue.
    /// </summary>
    private LeanLocalizedTextMeshProUGUI startGame;

    private Button historyButton;
    
    public int currentC;

    /// <summary>
    /// RefreshButtonActive sets this key to NewGame when there is no current save, and to Save
    /// otherwise.
    /// </summary>
    private LeanLocalizedTextMeshProUGUI newGameText;

    private TextMeshProUGUI coText;

    /// <summary>
    /// CheckUpdate gives selection focus to the first active child of this layout.
    /// </summary>
    private VerticalLayoutGroup buttonLayOut;
    /// <summary>
    /// Every cached control is resolved once here by name, and later methods use these fields
    /// without null checks.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        pathlog = Application.persistentDataPath;
        DebugLog.Log(pathlog);
        // Example: a persistent path P gives P/Save/Data/datas.json.
        dataPath = Application.persistentDataPath + "/Save" + "/Data" + "/datas.json";
        continueButton = GetController<Button>("Continue");
        giveUpButton = GetController<Button>("Cancel");
        dicButton = GetController<Button>("Dic");
        historyButton = GetController<Button>("History");
        nameListButton = GetController<Button>("NameList");
        
        // The test input fields are optional; when the player field exists, both are prefilled
        // with a player ship ID and an enemy ID for the test battle.
        if (GetController<TMP_InputField>("PlayerInputField (TMP)") != null)
        {
            GetController<TMP_InputField>("PlayerInputField (TMP)").text = "7";
            GetController<TMP_InputField>("EnemyInputField (TMP)").text = "204";
        }
        
        coText = GetController<TextMeshProUGUI>("CoText");
        coText.text = "LONESTAR Ver " + Define.ver + "\t Example Games Co. Ltd";
        cusModButton = GetController<Button>("CusMod");
        cusModUnlockMark = GetController<Image>("UnlockCusMod");
        // The localized component sits on the same object as the plain text control named
        // NewGameText.
        newGameText = GetController<TextMeshProUGUI>("NewGameText").GetComponent<LeanLocalizedTextMeshProUGUI>();
        startGame = continueButton.GetComponentInChildren<LeanLocalizedTextMeshProUGUI>();
        // The shared bar is switched on here and again in Show; Hide switches it off.
        BarController.barController.gameObject.SetActive(true);
        buttonLayOut = GetController<VerticalLayoutGroup>("ButtonLayOut");
    }

    /// <summary>
    /// RefreshButtonActive runs before CheckUpdate, so save repairs and slot-dependent buttons are
    /// settled before the run-dependent buttons are chosen.
    /// </summary>
    public override void Show()
    {
        base.Show();
        RefreshButtonActive();
        BarController.barController.gameObject.SetActive(true);
        // Any leftover ship refit view is removed whenever the menu is shown.
        ShipRefitController.DestroyShipRefit();
        AudioManager.Instance().PlayBackgroundMusic(FilePath.music + "MainPanel");
        CheckUpdate();
    }
    //检查DataPack内存储数据，并处理其中无法正常使用的数据
    //对于解锁条件丢失的舰船，锁舰，删除所有驾驶员数据
    //对于解锁条件丢失的驾驶员，锁定驾驶员
    private bool DataCheck()
    {
        // Works in place on the current SaveData and returns true only when it changed something,
        // so the caller decides whether to save; no current save returns false.
        SaveData data = SaveManager.Instance().saveDataPack.GetCurrentData();
        if (data == null)
        {
            return false;
        }

        bool check = false;
        // Total level is clamped first because the unlock checks below compare against it.
        // Example: totalLV 12 with lvLimit 10 becomes 10, and an unlocked ship with UnlockLV 11 is
        // then relocked.
        if (data.totalLV > Define.lvLimit)
        {
            data.totalLV = Define.lvLimit;
            check = true;
        }
        foreach (SaveDataShip saveDataShip in data.saveDataShips)
        {
            if (saveDataShip == null)
            {
                continue;
            }

            // Entries whose ship ID is not in the ship table are left untouched.
            DataShip dataShip = DataShipManager.Instance().GetDataByID(saveDataShip.shipID);
            if (dataShip == null)
            {
                //其实有一种情况，修改数据了这是dataship的空
                continue;
            }
            
            bool shipCheck = false;

            // Relocking resets the ship to level 0 and exp 0 with no pilots; the shared cleanup
            // under shipCheck repeats the pilot reset for both cases.
            if (saveDataShip.unlock)
            {
                if (dataShip.UnlockLV > data.totalLV)
                {
                    saveDataShip.unlock = false;
                    saveDataShip.lv = 0;
                    saveDataShip.exp = 0;
                    saveDataShip.currentPilot = null;
                    saveDataShip.pilots.Clear();
                    saveDataShip.pilotsForCusMod.Clear();
                    saveDataShip.unitDataForBountyEventSaveAndLoad = null;
                    shipCheck = true;
                }
            }

            // An over-limit ship keeps its unlock but is set to the cap with exp 0, and it too
            // loses its pilots.
            if (saveDataShip.lv > Define.shiplvLimit)
            {
                saveDataShip.lv = Define.shiplvLimit;
                saveDataShip.exp = 0;
                shipCheck = true;
            }

            if (shipCheck)
            {
                saveDataShip.currentPilot = null;
                saveDataShip.pilots.Clear();
                saveDataShip.pilotsForCusMod.Clear();
                saveDataShip.unitDataForBountyEventSaveAndLoad = null;
                check = true;
            }
        }

        // Pilots are only relocked, with their other saved fields kept; entries missing from the
        // pilot table are skipped.
        foreach (SaveDataPilot saveDataPilot in data.saveDataPilots)
        {
            if (saveDataPilot.unlock)
            {
                DataPilot dataPilot = DataPilotManager.Instance().GetDataByID(saveDataPilot.ID);
                if (dataPilot == null)
                {
                    continue; //应对数据的编辑
                }
                if (dataPilot.UnlockLv > data.totalLV)
                {
                    saveDataPilot.unlock = false;
                    check = true;
                }
            }
        }

        if (check)
        {
            Debug.Log("Not Check Data Pass!!!");
        }
        return check;
    }

    public void RefreshButtonActive()
    {
        // This SaveData reference is captured now, so the confirm callback below writes into this
        // same object when it runs later.
        SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        // When the save's forceDeleteVer differs from Define.forceDeleteVer the player must
        // confirm. Only the confirm callback stamps the new version, so without confirmation the
        // prompt appears again on the next refresh.
        if (saveData != null && saveData.forceDeleteVer != Define.forceDeleteVer)
        {
            UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel,
                UI_Layer.Overlay, panel =>
                {
                    panel.Init(LeanLocalization.GetTranslationText("Launcher/DeleteProcessTile"), () =>
                    {
                        // Confirming stamps the version, repairs data, adds 10 to roll, deletes
                        // the in-progress run and writes both system and permanent data.
                        saveData.forceDeleteVer = Define.forceDeleteVer;
                        DataCheck();
                        saveData.roll += 10;
                        SaveManager.Instance().DeleteProcess();
                        SaveManager.Instance().SaveSystemData();
                        SaveManager.Instance().SavePermanentData();
                    });
                });
        }

        // Apart from the prompt, repaired data is saved at once whenever DataCheck reports a
        // change.
        if (DataCheck())
        {
            SaveManager.Instance().SaveSystemData();
            SaveManager.Instance().SavePermanentData();
        }

        if (saveData == null)
        {
            historyButton.gameObject.SetActive(false);
            nameListButton.gameObject.SetActive(false);
            newGameText.TranslationName = "Launcher/NewGame";
        }
        else
        {
            nameListButton.gameObject.SetActive(true);
            // History is kept per slot: the button appears only when
            // persistentDataPath/History/<slot> is a directory, so slot 2 checks .../History/2.
            var savePath = Application.persistentDataPath + "/History/" + SaveManager.Instance().saveDataPack.currentSaveData.ToString();
            if (System.IO.Directory.Exists(savePath))
            {
                historyButton.gameObject.SetActive(true);
            }
            else
            {
                historyButton.gameObject.SetActive(false);
            }

            newGameText.TranslationName = "Launcher/Save";
            // The tutorial and achievement lists are passed by ref, so those managers can
            // initialise or replace the fields stored in the save itself.
            TutorialManager.Instance().InitSignNormalTutorial(ref saveData.tutorials);
            AchievementManager.Instance().InitAchievementData(ref SaveManager.Instance().saveDataPack.GetCurrentData().achievementDatas);
            AchievementManager.Instance().CheckSteamWithLocalDatas();
            AchievementManager.Instance().AddListener();
            StatisticManager.Instance().SetCurrentDatas();
        }

        // The Dic button is visible only after the tutorial at FilePath.tutorial_Re is finished,
        // with or without a save.
        dicButton.gameObject.SetActive(TutorialManager.Instance().IsTutorialOver(FilePath.tutorial_Re));
    }

    public override void Hide()
    {
        base.Hide();
        // Hiding the menu also hides the shared bar that Awake and Show enable.
        BarController.barController.gameObject.SetActive(false);
    }
    private string GetCurrentPath()
    {
        // The slot folder is persistentDataPath/Save/<slot>. GetCurrentPathProcess adds
        // /Save/wantedProcess.json, and that file's existence marks a run in progress.
        return pathlog + "/Save/" + SaveManager.Instance().saveDataPack.currentSaveData.ToString();
    }
    private string GetCurrentPathProcess()
    {
        return pathlog + "/Save/" + SaveManager.Instance().saveDataPack.currentSaveData.ToString() + "/Save/wantedProcess.json";
    }

    protected override void OnClick(string btnName)
    {
        // Both battle-end handlers are removed on every click. The test battle below therefore
        // never registers them twice, and no other button leaves them attached.
        EventCenter.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory,
            BattleEndShowLauncherPanel);
        EventCenter.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);
        switch (btnName)
        {

            case  "CreateBattleButton":
                TMP_InputField PlayerShipId =  GetController<TMP_InputField>("PlayerInputField (TMP)");
                int PlayerShipIdInt = -1;
                // TryParse writes 0 when the text is not a number, so the lookup then uses ID 0.
                Int32.TryParse(PlayerShipId.text, out PlayerShipIdInt);
                DataShip dataShip  = DataShipManager.Instance().GetDataByID(PlayerShipIdInt);
            
                TMP_InputField EnemyShipId =  GetController<TMP_InputField>("EnemyInputField (TMP)");
                int EnemyShipIdInt = -1;
                // Enemy text is either an enemy ID or an enemy ID, a comma and an advance level.
                // For example, 204,3 yields enemy 204 and advance level 3, while 204 alone leaves
                // the level at 0.
                String[] infos = EnemyShipId.text.Split(",");
                Int32.TryParse(infos[0], out EnemyShipIdInt);
                DataEnemyShip dataEnemyShip = DataEnemyShipManager.Instance().GetDataByID(EnemyShipIdInt);
            
                TMP_InputField BattleEventFieldId = GetController<TMP_InputField>("BattleEventField (TMP)");
                int battleEventID = 0;
                Int32.TryParse(BattleEventFieldId.text, out battleEventID);
            
                // When either ID is missing from its table, nothing is shown and only an error is
                // logged.
                if (dataShip != null && dataEnemyShip != null)
                {
                    UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
                    {
                        loadPanel.Init(() =>
                        {
                            PlayerShipData playerShipData = ShipDatasManager.Instance().GetPlayerShipDataByID(dataShip.ID);
                            ShipDatasManager.Instance().currentPlayerShipData = playerShipData;
                            // The test ship starts at full HP.
                            playerShipData.currentHP = playerShipData.maxHP;
                            BackgroundManager.Instance().LoadBackground("Background_Start");
                            int advancelv = 0;
                            EnemyShipData enemyShipData = new EnemyShipData(dataEnemyShip.ID);
                            if (infos.Length == 2)
                            {
                                Int32.TryParse(infos[1], out advancelv);
                            }
                        
                            // An advance level above 0 installs a temporary WantedProcess with
                            // that ProcessAdvance only around ReadFromCSV, then sets wantedProcess
                            // back to null.
                            if (advancelv > 0)
                            {
                                WantedManager.Instance().wantedProcess = new WantedProcess();
                                WantedManager.Instance().wantedProcess.processAdvance = new ProcessAdvance(advancelv);
                                enemyShipData.ReadFromCSV();
                                WantedManager.Instance().wantedProcess = null;
                            }
                            // The battle event ID comes from its own field and is 0 when that
                            // field is blank or not a number.
                            BattleManager.Instance().InitBattleGrid( playerShipData, enemyShipData, battleEventID);
                            // Listeners are added only after the grid exists;
                            // BattleEndShowLauncherPanel returns to this menu on either outcome.
                            EventCenter.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory,
                                BattleEndShowLauncherPanel);
                            EventCenter.Instance().AddEventListener<DataEnemyShip>(EventName.battleFail,
                                BattleEndShowLauncherPanel);
                            UIManager.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, panel =>
                            {
                                panel.Init();
                                panel.SetReButton(true);
                            });
                            // The menu hides inside the loading callback, after the battle is set
                            // up.
                            Hide( ); 
                        }, 0.4f, 0.3f, 0.2f, 0);
                    });
                }
                else
                {
                    Debug.LogError("Invalid Ship ID");
                }
                break;
            case  "New Game":
                UIManager.Instance().ShowPanel<SaveDataPanel>(FilePath.saveDataPanel, UI_Layer.Middle);
                break;
            case  "Continue":
                // Without datas.json, Continue does nothing.
                if (!File.Exists(dataPath))
                {
                    return;
                }
                // No wantedProcess.json means no run is in progress, so Continue opens ship
                // selection to start a new one.
                if (!File.Exists(GetCurrentPathProcess()))
                {
                    UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay,
                        loadPanel =>
                        {
                            loadPanel.Init(() =>
                            {
                                ShowSelectPanel();
                            }, 0.25f, 0.25f, 0.2f);
                        });
                }
                else
                {
                    // A run saved under a different deleteVer cannot be resumed. The player is
                    // asked to abandon it, and confirming adds 10 to roll and runs GiveUp.
                    if (SaveManager.Instance().saveDataPack.GetCurrentData().deleteVer != Define.deleteVer)
                    {
                        UIManager.Instance().ShowPanel<CheckConfirmPanel>(
                            FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
                            {
                                // DataCheck runs when the prompt opens, before the player answers,
                                // and its changes are not saved here.
                                DataCheck();
                                panel.Init(
                                    LeanLocalization.GetTranslationText("Launcher/DeleteProcessTile"),
                                    () =>
                                    {
                                        SaveManager.Instance().saveDataPack.GetCurrentData().roll += 10;
                                        GiveUp();
                                    });
                            });
                    }
                    else
                    {
                        UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay,
                            loadPanel =>
                            {
                                loadPanel.Init(() =>
                                {
                                    // Resuming hides the menu and destroys the shared bar object
                                    // before SaveManager.Load restores the run.
                                    Hide( );
                                    Destroy(BarController.barController.gameObject);
                                    SaveManager.Instance().Load();
                                }, 0.4f, 0.3f, 0.2f, 0.2f);
                            });
                    }
                }
                break;
            case  "CusMod":
                if (!File.Exists(dataPath))
                {
                    return;
                }

                // Below the unlock level, a localized tip shows the required level, formatted into
                // the text's first placeholder.
                if (SaveManager.Instance().saveDataPack.GetCurrentData().totalLV < Define.cusModUnlockLV)
                {
                    UIManager.Instance().ShowTips(true, String.Format(LeanLocalization.GetTranslationText("Launcher/CusModNotice"), Define.cusModUnlockLV));
                    return;
                }
                // CusMod opens only when no run is in progress; when the run file exists, the
                // click ends without action.
                if (!File.Exists(GetCurrentPathProcess()))
                {
                    UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay,
                        loadPanel =>
                        {
                            loadPanel.Init(() =>
                            {
                                UIManager.Instance().ShowPanel<CusModPanel>(FilePath.cusModPanel, UI_Layer.Bottom,
                                    panel =>
                                    {
                                        panel.Init();
                                    });
                                Hide();
                            }, 0.25f, 0.25f, 0.2f);
                        });
                }

                break;
            case  "Setting":
                UIManager.Instance().ShowPanel<ESCPanel>(FilePath.escPanel, UI_Layer.Overlay);
                break;
            case  "Dic":
                UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
                {
                    // Here the menu hides before the loading transition starts, not inside its
                    // callback.
                    Hide();
                    loadPanel.Init(() =>
                    {
                        UIManager.Instance().ShowPanel<DicBasePanel>(FilePath.dicBasePanel, UI_Layer.Middle);
                    },0.1f, 0.1f, 0.1f);
                });
                break;
            case  "Exit":
                Hide();
                // Hide runs first; Application.Quit has no effect inside the Unity editor.
                Application.Quit();
                break;
            case  "Cancel":
                UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay,
                    panel =>
                    {
                        // Abandoning asks first, and only the confirm callback runs GiveUp.
                        panel.Init(LeanLocalization.GetTranslationText("ESCPanel/GiveUpCheckInfo"), GiveUp, true);
                    });
                break;
            case  "NameList":
                UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
                {
                    loadPanel.Init(() =>
                    {
                        UIManager.Instance().ShowPanel<NameListPanel>(FilePath.nameListPanel, UI_Layer.System);
                    }, 0.2f, 0.1f, 0.2f);
                });
                break;
            case  "History":
                UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
                {
                    loadPanel.Init(() =>
                    {
                        Hide();
                        UIManager.Instance().ShowPanel<HistoryPanel>(FilePath.historyPanel, UI_Layer.Middle);
                    }, 0.4f, 0.3f, 0.2f);
                });
                break;
            case "Mod":
                UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
                {
                    loadPanel.Init(() =>
                    {
                        Hide();
                        UIManager.Instance().ShowPanel<ModPanel>(FilePath.modPanel, UI_Layer.Middle, panel =>
                        {
                            // The mod panel is refreshed and its modified flag is cleared each
                            // time it is opened from here.
                            panel.Refresh();
                            panel.modified = false;
                        });
                    }, 0.4f, 0.3f, 0.2f);
                });
                break;
            case  "PlayerGroundStart": PlayerGroundStart(); break;
            case "Wiki":
                // Language indexes 0 and 2 choose the first wiki address; any other index chooses
                // the second.
                Application.OpenURL(Define.systemValue.languageIndex == 0 || Define.systemValue.languageIndex == 2 ?
                    "https://lonestar.wiki.gg/zh" : "https://lonestar.wiki.gg");
                break;
        }
    }

    /// <summary>
    /// Ship selection opens with a null argument, and the menu hides right after the request.
    /// </summary>
    public void ShowSelectPanel()
    {
        UIManager.Instance().ShowPanel<ShipSelectPanel>(FilePath.shipSelectPanel, UI_Layer.Bottom, panel =>
        {
            panel.Init(null);
        }); 
        Hide();
    }

    /// <summary>
    /// Rebuilds the saved run from the slot's JSON files, filling only the parts not already in
    /// memory, then ends it as a loss under a loading transition.
    /// </summary>
    private void GiveUp()
    {
        SaveDataPack pack = SaveManager.Instance().saveDataPack;
        if (ShipDatasManager.Instance().currentPlayerShipData == null) {
            ShipDatasManager.Instance().currentPlayerShipData =
                JsonManager.Instance().LoadData<PlayerShipData>(pack.currentSaveData, "ship");
        }
        if (ShipDatasManager.Instance().currentPilotData == null) {
            ShipDatasManager.Instance().currentPilotData =
                JsonManager.Instance().LoadData<PlayerPilotData>(pack.currentSaveData, "pilot");
        }
        // The process is reloaded together with eventProcess. If the process file yields null, the
        // run data is deleted and saved, and no loss is recorded.
        if (WantedManager.Instance().wantedProcess == null) {
            WantedManager.Instance().wantedProcess =
                JsonManager.Instance().LoadData<WantedProcess>(pack.currentSaveData, "wantedProcess");
            WantedManager.Instance().eventProcess =
                JsonManager.Instance().LoadData<EventProcess>(pack.currentSaveData, "eventProcess");
            if (WantedManager.Instance().wantedProcess == null) {
                SaveManager.Instance().DeleteProcess();
                SaveManager.Instance().SaveSystemData();
                SaveManager.Instance().SavePermanentData();
                return;
            }
            // JsonInit is called only for a process freshly read from JSON.
            WantedManager.Instance().wantedProcess.JsonInit();
        }
        // Define values, items and treasures are always reloaded from the save, replacing what is
        // in memory.
        Define.defineValue = JsonManager.Instance().LoadData<DefineValue>(pack.currentSaveData, "define");
        ItemManager.Instance().itemUnits = JsonManager.Instance().LoadData<List<ItemUnit>>(pack.currentSaveData, "item");
        ItemManager.Instance().itemCannons.Clear();
        ItemManager.Instance().itemSupports.Clear();
        // Units are split by data Type: 1 goes to cannons, any other type to supports. Units whose
        // data lookup returns null stay in itemUnits but join neither list.
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            var data = itemUnit.unitData.GetData();
            if (data != null)
            {
                if (data.Type == 1) 
                {
                    ItemManager.Instance().itemCannons.Add(itemUnit);
                }
                else
                {
                    ItemManager.Instance().itemSupports.Add(itemUnit);
                }
            }
        }
        ItemManager.Instance().ClearTreasure();
        ItemManager.Instance().treasures = JsonManager.Instance().LoadData<List<ItemTreasure>>(
            pack.currentSaveData, "treasure");
        // eventProcess is read from the save again here, even when it was loaded above.
        WantedManager.Instance().eventProcess = JsonManager.Instance().LoadData<EventProcess>(pack.currentSaveData, "eventProcess");
        UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
        {
            loadPanel.Init(() =>
            {
                // ProcessOver runs with Lose status inside the loading callback, after all run
                // data above has been restored.
                WantedManager.Instance().ProcessOver(WantedProcessStatus.Lose, false);
            }, 0.4f, 0.3f, 0.2f);
        });
    }

    /// <summary>
    /// Handles both victory and failure of the test battle. It reopens the menu, hides the banner,
    /// removes itself from both events so it fires once, and hides the battle background.
    /// </summary>
    private void BattleEndShowLauncherPanel(DataEnemyShip data)
    {
        UIManager.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
        UIManager.Instance().HidePanelNoDestroy(FilePath.bannerPanel);
        EventCenter.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory,
            BattleEndShowLauncherPanel);
        EventCenter.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);
        BackgroundManager.Instance().HideBackground();
    }

    /// <summary>
    /// Sets button visibility from disk state. Without datas.json or a current save, only the start
    /// state shows, labelled StartGame. With a run file, Continue and Cancel show, CusMod hides,
    /// and the label reads Continue. Without a run file, CusMod replaces Cancel, with the lock mark
    /// while totalLV is below Define.cusModUnlockLV.
    /// </summary>
    public void CheckUpdate()
    {
        if (!File.Exists(dataPath))
        {
            continueButton.gameObject.SetActive(false);
            giveUpButton.gameObject.SetActive(false);
            cusModButton.gameObject.SetActive(false);
            startGame.TranslationName = "Launcher/StartGame";
        }
        else if (SaveManager.Instance().saveDataPack.GetCurrentData() != null)
        {
            continueButton.gameObject.SetActive(true);
            if (File.Exists(GetCurrentPathProcess()))
            {
                giveUpButton.gameObject.SetActive(true);
                cusModButton.gameObject.SetActive(false);
                startGame.TranslationName = "Launcher/Continue";
            }
            else
            {
                giveUpButton.gameObject.SetActive(false);
                cusModButton.gameObject.SetActive(true);
                if (SaveManager.Instance().saveDataPack.GetCurrentData().totalLV >= Define.cusModUnlockLV)
                {
                    cusModUnlockMark.gameObject.SetActive(false);
                }
                else
                {
                    cusModUnlockMark.gameObject.SetActive(true);
                }
                startGame.TranslationName = "Launcher/StartGame";
            }

        }
        else
        {
            continueButton.gameObject.SetActive(false);
            giveUpButton.gameObject.SetActive(false);
            cusModButton.gameObject.SetActive(false);
            startGame.TranslationName = "Launcher/StartGame";
        }
        // Focus goes to the first active child in layout order, so controller navigation starts on
        // a visible button; with no active child, nothing is selected.
        for (int i = 0; i < buttonLayOut.transform.childCount; i++)
        {
            if (buttonLayOut.transform.GetChild(i).gameObject.activeSelf)
            {
                UIControllerManager.Instance().ReselectSelectable(buttonLayOut.transform.GetChild(i).gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Builds a test run from one pipe-separated line of exactly 13 fields: ship, pilot, talents,
    /// enemy, advance level, treasures, item units, equipped units, load limit, armor, shield, move
    /// and time limit. List fields are comma-separated, unit entries are two integers joined by
    /// '-', and the word null stands for an empty list.
    /// </summary>
    private void PlayerGroundStart()
    {
        // With no save in the current slot, one named AutoCreate is created and every tutorial is
        // marked over.
        if (SaveManager.Instance().saveDataPack.GetCurrentData() == null)
        {
            SaveManager.Instance().CreateSaveData(SaveManager.Instance().saveDataPack.currentSaveData, "AutoCreate");
            SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData(); 
            TutorialManager.Instance().InitTutrialForData(ref saveData.tutorials);
            foreach (var tutorial in saveData.tutorials)
            {
                tutorial.isOver = true;
            }
        }
        string str = GetController<TMP_InputField>("PlayerGroundInputField").text;
        string[] splits = str.Split("|");
        // Any field count other than 13 returns silently; int.Parse throws on a field that is not
        // a number.
        if (splits.Length != 13)
        {
            return;
        }
        int shipID = int.Parse(splits[0]);
        int pilotID = int.Parse(splits[1]);
        List<int> randomTalents = new List<int>();
        // For example, a talents field of 3,5 yields [3, 5].
        if (splits[2] != "null")
        {
            string[] talents = splits[2].Split(",");
            for (int i = 0; i < talents.Length; i++)
            {
                randomTalents.Add(int.Parse(talents[i]));
            }
        }

        int enemyID = int.Parse(splits[3]);
        int advanceLV = int.Parse(splits[4]);
        List<int> treasures = new List<int>();
        
        if (splits[5] != "null")
        {
            string[] treasuresSplit = splits[5].Split(",");
            for (int i = 0; i < treasuresSplit.Length; i++)
            {
                treasures.Add(int.Parse(treasuresSplit[i]));
            }
        }
        List<Vector2Int> itemUnits = new List<Vector2Int>();
        // For example, 101-2,102-1 becomes (101,2) and (102,1), each passed to AddItem as two
        // integers.
        string[] unitots = splits[6].Split(",");
        if (splits[6] != "null")
        {
            for (int i = 0; i < unitots.Length; i++)
            {
                string[] result = unitots[i].Split("-");
                itemUnits.Add(new Vector2Int(int.Parse(result[0]), int.Parse(result[1])));
            }
        }
        List<Vector2Int> equiptedUnits = new List<Vector2Int>();
        // The position of each equipped pair in the list is its grid cell index, so a placeholder
        // pair with x 0 keeps later entries at their cells.
        string[] equippedInfos = splits[7].Split(",");
        if (splits[7] != "null")
        {
            for (int i = 0; i < equippedInfos.Length; i++)
            {
                string[] result = equippedInfos[i].Split("-");
                equiptedUnits.Add(new Vector2Int(int.Parse(result[0]), int.Parse(result[1])));
            }
        }
        int loadLimit = int.Parse(splits[8]);
        int timeLimit = int.Parse(splits[12]);
        UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
        {
            loadPanel.Init(() =>
            {
                 // Inside the loading callback the menu hides immediately, and the run is started
                 // before the timer panel opens.
                 HideImmediately();
                StartWantedPlayerGround(shipID, pilotID, randomTalents, enemyID, advanceLV, treasures, itemUnits, equiptedUnits, loadLimit); 
                UIManager.Instance().ShowPanel<TestTimerPanel>(FilePath.testTimerPanel, UI_Layer.Middle, 
                    panel =>
                {
                    panel.Init(timeLimit);
                });
                // Stats from fields 9 to 11 are applied to currentPlayerShipData after
                // StartWantedPlayerGround has installed it, and the process is marked not to save
                // game time.
                WantedManager.Instance().wantedProcess.processStatistics.ReGameTimeSave = false;
                PlayerShipData playerShipData = ShipDatasManager.Instance().currentPlayerShipData;
                int normalArmorProtectionForBase = int.Parse(splits[9]);//装甲值（测试）
                playerShipData.SetMaxHP_Normal(normalArmorProtectionForBase);
                int maxShield = int.Parse(splits[10]);//最大护盾
                // Field 10 reaches SetMaxShield for save data ID 7 and SetMaxExchange_Normal for
                // 77; other ships ignore it.
                if (playerShipData.GetSaveDataID() == 7)
                {
                    //SL-RHISLER：护盾容量
                    playerShipData.SetMaxShield(maxShield);
                }
                //SHU-LIN:耐久
                else if (playerShipData.GetSaveDataID() == 77)
                {
                    playerShipData.SetMaxExchange_Normal(maxShield);
                }
                int shipMove = int.Parse(splits[11]);//航速
                playerShipData.SetMove_Normal(shipMove);
            }, 0.4f, 0.3f, 0.2f);
        });
    }
    
    /// <summary>
    /// Resets items, treasures and defineValue, then builds a one-phase WantedPhases and a fresh
    /// ship whose grid is emptied and refilled from the equipped list. It hands both to
    /// WantedManager.InitData before adding items and firing the start events.
    /// </summary>
    private void StartWantedPlayerGround(int shipID, int pilotID, List<int> randomTalents, int enemyID, int advanceLV, List<int> treasures, List<Vector2Int> itemUnits, List<Vector2Int> equiptedUnits, int loadLimit )
    {
        DataShip ship = DataShipManager.Instance().GetDataByID(shipID);
        if (ship == null)
        {
            ship = DataShipManager.Instance().GetDataByID(7);
        }
        BackgroundManager.Instance().LoadBackground("Background_1");
        ItemManager.Instance().ClearItem();
        ItemManager.Instance().ClearTreasure();
        Define.defineValue = new DefineValue();
        WantedPhases WantedPhases = new WantedPhases();
        // A single phase with one enemy group {1001}; that entry is overwritten with enemyID after
        // InitData.
        WantedPhases.InitPhase(new List<int>[]{new List<int>(){1001}});
        WantedPhases.InitPhaseName(new[] {"ProcessOverPanel/PhaseLV_1"});
        WantedPhases.InitBannerPhaseIcon("CommonTips/BannerPanel/Phase", new[] { "hunter_lv1" });
        WantedPhases.InitPromotePhaseIcon(new[] { "UI_panel_promotion_lv1" });
        PlayerShipData playerShipData = new PlayerShipData(shipID);
        // Every cell is cleared first so only the listed units end up equipped.
        playerShipData.grid.TraversalGridContent((ShipCell shipCell) =>
        {
            shipCell.shipCellStatus = ShipCellStatus.Empty;
            shipCell.unitData = null;
        });
        equiptedUnits.ListRemoveAction((unit) =>
        {
            // An entry with x 0 marks an empty cell and is skipped.
            if (unit.x == 0)
            {
                return;
            }
            int index = equiptedUnits.LastIndexOf(unit);
            playerShipData.grid.TraversalGridContent((ShipCell shipCell) =>
            {
                // Cells map into a 3-wide grid: index 5 matches coor (2,1), and index 4 matches
                // (1,1).
                if (index == shipCell.coor.x + shipCell.coor.y * 3)
                {
                    shipCell.shipCellStatus = ShipCellStatus.Equipped;
                    shipCell.unitData = new UnitData(unit.x, unit.y);  
                }
            });
        });
        //已经装备所有的单元
        playerShipData.shipLoadLimit = loadLimit;
        
        
        
        
        // The pilot seed is DateTime.Now.Ticks cast to int, which keeps only the low 32 bits, so
        // it varies between runs.
        Pilot pilot = new Pilot(pilotID, randomTalents, (int)DateTime.Now.Ticks, playerShipData.dataID);
        WantedManager.Instance().InitData(playerShipData, pilot, new ProcessAdvance(advanceLV), WantedPhases);
        foreach (var treasureID in treasures)
        {
            ItemManager.Instance().AddTreasure(treasureID);   
        }

        foreach (var itemUnitdata in itemUnits)
        {
            ItemManager.Instance().AddItem(itemUnitdata.x, itemUnitdata.y);   
        }
        // Test runs are not written to history and start with no battle events queued.
        WantedManager.Instance().wantedProcess.saveToHistory = false;
        WantedManager.Instance().wantedProcess.battleEventIDs.Clear();
        WantedManager.Instance().wantedProcess.wantedPhases.enemyIDs[0][0] = enemyID;
        TutorialManager.Instance().SignOut();
        // startInitProcess fires before startProcess, and InitPanel runs last, after all run data
        // is in place.
        EventCenter.Instance().EventTrigger(EventName.startInitProcess);
        EventCenter.Instance().EventTrigger(EventName.startProcess);
        WantedManager.Instance().InitPanel();
    }

}
