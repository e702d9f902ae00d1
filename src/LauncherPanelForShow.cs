using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using System;
using Lean.Localization;
using TMPro;
using System.IO;
using System.Collections.Generic;
using Febucci.UI;
using Utils;

/// <summary>
/// Launcher panel: shows start, continue or give-up for the current save slot, clears saves whose
/// forced-delete version is out of date, and hosts debug tools for a quick battle and for scripted
/// test runs.
/// </summary>
public class LauncherPanelForShow : BasePanel
{
    private string pathlog;
    private string dataPath;
    private Button continueButton;
    private Button giveUpButton;
    private Button dicButton;
    private LeanLocalizedTextMeshProUGUI startGame;
    private Button historyButton;
    private LeanLocalizedTextMeshProUGUI newGameText;

    protected override void Awake()
    {
        base.Awake();

        pathlog = Application.persistentDataPath;
        DebugLog.Log(pathlog);
        dataPath = Application.persistentDataPath + "/Save/Data/datas.json";
        continueButton = GetController<Button>("Continue");
        giveUpButton = GetController<Button>("Cancel");
        dicButton = GetController<Button>("Dic");
        historyButton = GetController<Button>("History");
        cBase = GetController<GridLayoutGroup>("ChallenageProcess");
        newGameText = GetController<TextMeshProUGUI>("NewGameText").GetComponent<LeanLocalizedTextMeshProUGUI>();
        startGame = continueButton.GetComponentInChildren<LeanLocalizedTextMeshProUGUI>();
        // The debug input fields only exist in some layouts, so the quick-battle fields are filled
        // with default ship and enemy IDs only when the player field is found.
        var input = GetController<TMP_InputField>("PlayerInputField (TMP)");
        if (input != null)
        {
            input.text = "7";
            GetController<TMP_InputField>("EnemyInputField (TMP)").text = "204";
        }
        BarController.barController.gameObject.SetActive(true);
    }
    public override void Show()
    {
        base.Show();

        RefreshCImage();

        var currentData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        if (currentData != null)
        {
            // A save whose forceDeleteVer differs from Define.forceDeleteVer has its run wiped
            // once the player confirms, and the version is stamped first so the prompt is not
            // shown again.
            if (currentData.forceDeleteVer != Define.forceDeleteVer)
            {
                Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
                {
                    panel.Init(LeanLocalization.GetTranslationText("Launcher/DeleteProcessTile"), () =>
                    {
                        currentData.forceDeleteVer = Define.forceDeleteVer;
                        // The summed ship levels only replace totalLV when they are higher, so the
                        // recorded total never drops. For example, ships at levels 3 and 4 with
                        // totalLV 5 give 7.
                        var totalLv = 0;
                        foreach (var ship in currentData.saveDataShips)
                        {
                            if (ship != null)
                            {
                                ship.pilots.Clear();
                                ship.pilotsForCusMod.Clear();
                                ship.currentPilot = null;
                                totalLv += ship.lv;
                            }
                        }
                        if (totalLv > currentData.totalLV)
                        {
                            currentData.totalLV = totalLv;
                        }
                        // The run is deleted before system and permanent data are saved, so the
                        // stripped pilots and new version are written without the run.
                        Singleton<SaveManager>.Instance().DeleteProcess();
                        Singleton<SaveManager>.Instance().SaveSystemData();
                        Singleton<SaveManager>.Instance().SavePermanentData();
                    });
                }, false);
            }
        }


        // Runs after the version check, so the label reflects whether a current save exists.
        RefreshButtonActive();

        BarController.barController.gameObject.SetActive(true);
        ShipRefitController.DestroyShipRefit();

        Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "MainPanel");
    }

    public void RefreshButtonActive()
    {
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData() == null)
        {
            newGameText.TranslationName = "Launcher/NewGame";
        }
        else
        {
            newGameText.TranslationName = "Launcher/Save";
        }
        Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Re);
    }
    public override void Hide()
    {
        base.Hide();

        BarController.barController.gameObject.SetActive(false);
    }

    private string GetCurrentPath()
    {
        // The save folder is the persistent data path plus "/Save/" plus the current slot. A run
        // in progress is marked by "Save/wantedProcess.json" inside that folder.
        return pathlog + "/Save/" + Singleton<SaveManager>.Instance().saveDataPack.currentSaveData;
    }
    private string GetCurrentPathProcess()
    {
        return pathlog + "/Save/" + Singleton<SaveManager>.Instance().saveDataPack.currentSaveData + "/Save/wantedProcess.json";
    }
    protected override void OnClick(string btnName)
    {
        // Quick-battle listeners are dropped on every click, so repeated battle launches never
        // stack duplicate handlers. They are added again only when a battle starts.
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, BattleEndShowLauncherPanel);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);

        if (btnName == "CreateBattleButton")
        {
            var shipInputField = GetController<TMP_InputField>("PlayerInputField (TMP)");
            var shipID = -1;
            // If parsing fails, TryParse leaves 0, not -1. Any ID the managers do not know makes
            // GetDataByID give null, and the battle is refused below.
            int.TryParse(shipInputField.text, out shipID);
            var dataShip = DataShipManager.Instance().GetDataByID(shipID);
            var enemyInputField = GetController<TMP_InputField>("EnemyInputField (TMP)");
            var enemyShipID = -1;
            int.TryParse(enemyInputField.text, out enemyShipID);
            var dataEnemyShip = DataEnemyShipManager.Instance().GetDataByID(enemyShipID);
            var battleEventField = GetController<TMP_InputField>("BattleEventField (TMP)");
            var battleEventID = 0;
            int.TryParse(battleEventField.text, out battleEventID);
            if (dataShip != null && dataEnemyShip != null)
            {
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                {
                    loadPanel.Init(() =>
                    {
                        PlayerShipData playerShipData = Singleton<ShipDatasManager>.Instance().GetPlayerShipDataByID(dataShip.ID);
                        Singleton<ShipDatasManager>.Instance().currentPlayerShipData = playerShipData;
                        // The battle starts at full HP.
                        playerShipData.currentHP = playerShipData.maxHP;// 满客船的血条    

                        Singleton<BackgroundManager>.Instance().LoadBackground("Background_Start");

                        Singleton<BattleManager>.Instance().InitBattleGrid(playerShipData, new EnemyShipData(dataEnemyShip.ID), battleEventID);

                        Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, BattleEndShowLauncherPanel);
                        Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);

                        Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (BannerPanel panel) =>
                        {
                            panel.Init();
                        });

                        Hide();
                    });
                });
            }
            else
            {
                Debug.LogError("Invalid Ship ID");
            }
        }
        else if (btnName == "New Game")
        {
            Singleton<UIManager>.Instance().ShowPanel<SaveDataPanel>(FilePath.saveDataPanel, UI_Layer.Middle);
        }
        else if (btnName == "Continue")
        {
            // Continue does nothing without the save pack file. With a run file, it resumes or
            // offers to drop an outdated run. Without one, it goes to ship selection.
            if (!File.Exists(dataPath))
            {
                return;
            }
            else
            {
                if (File.Exists(GetCurrentPathProcess()))
                {
                    // A run from a save whose deleteVer is out of date cannot be resumed, and the
                    // only choice offered is to give it up.
                    if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer != Define.deleteVer)
                    {
                        Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
                        {
                            panel.Init(LeanLocalization.GetTranslationText("Launcher/DeleteProcessTile"), () =>
                            {
                                GiveUp();
                            });
                        }, false);
                    }
                    else
                    {
                        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                        {
                            loadPanel.Init(() =>
                            {
                                Hide();
                                // The bar is destroyed rather than hidden because loading a save
                                // leaves the launcher.
                                Destroy(BarController.barController.gameObject);
                                Singleton<SaveManager>.Instance().Load();
                            }, 0.4f, 0.3f, 0.2f, 0.2f);
                        });
                    }
                }
                else
                {
                    Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                        {
                            loadPanel.Init(() =>
                            {
                                ShowSelectPanel();
                            }, 0.25f, 0.25f, 0.2f);
                        });
                }

            }
        }
        else if (btnName == "Setting")
        {
            Singleton<UIManager>.Instance().ShowPanel<ESCPanel>(FilePath.escPanel, UI_Layer.Overlay);
        }
        else if (btnName == "Dic")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                // Hide runs before the load panel's fade callback, unlike History, which hides
                // inside the callback.
                Hide();
                loadPanel.Init(() =>
                {
                    Singleton<UIManager>.Instance().ShowPanel<DicBasePanel>(FilePath.dicBasePanel, UI_Layer.Middle);
                }, 0.1f, 0.1f, 0.1f);
            });

        }
        else if (btnName == "Exit")
        {
            Hide();
            Application.Quit();
        }
        else if (btnName == "Cancel")
        {
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
            {
                panel.Init(LeanLocalization.GetTranslationText("ESCPanel/GiveUpCheckInfo"), () =>
                {
                    GiveUp();
                }, true);
            });
        }
        else if (btnName == "NameList")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    Singleton<UIManager>.Instance().ShowPanel<NameListPanel>(FilePath.nameListPanel, UI_Layer.System);
                }, 0.2f, .1f, .2f);
            });
        }
        else if (btnName == "History")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    Hide();
                    Singleton<UIManager>.Instance().ShowPanel<HistoryPanel>(FilePath.historyPanel, UI_Layer.Middle);
                });
            });
        }
        else if (btnName == "PlayerGroundStart")
        {
            try
            {
                // Runs the next scripted test case, chosen by currentC. The catch only rethrows,
                // so a bad index or format error still surfaces.
                var splits = cStrings[currentC].Split("|");
                Debug.Log(cStrings[currentC]);
                PlayerGroundStart(splits);
            }
            catch (Exception)
            {
                throw;
            }
        }
        else if (btnName == "PlayerGroundInit")
        {
            try
            {
                PlayerGroundInit();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    private string[] cStrings;
    public int currentC = 0;
    private GridLayoutGroup cBase;

    /// <summary>
    /// Splits the script field on "**" into one test case per part, resets progress to the first
    /// case, and rebuilds one marker image per case.
    /// </summary>
    void PlayerGroundInit()
    {
        var initString = GetController<TMP_InputField>("PlayerGroundInputField").text;
        if (initString.Contains("**"))
        {
            cStrings = initString.Split("**");
        }
        else
        {
            cStrings = new[] { initString };
        }

        currentC = 0;
        cBase.transform.DeleteChildren();
        cImages.Clear();
        foreach (var s in cStrings)
        {
            var gameObject = new GameObject();
            gameObject.transform.SetParent(cBase.transform);
            gameObject.transform.localScale = Vector3.one;
            var image = gameObject.AddComponent<Image>();
            image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_elite");
            cImages.Add(image);
        }
        RefreshCImage();
    }
    private List<Image> cImages = new List<Image>();
    /// <summary>
    /// Markers before currentC are coloured as done and the rest grey. Nothing in this class
    /// advances currentC past 0.
    /// </summary>
    private void RefreshCImage()
    {
        for (int i = 0; i < cImages.Count; i++)
        {
            if (i < currentC)
            {
                cImages[i].color = RareColor.battlePlayerHoverTextColor;
            }
            else
            {
                cImages[i].color = Color.gray;
            }
        }
    }

    public void ShowSelectPanel()
    {
        Singleton<UIManager>.Instance().ShowPanel<ShipSelectPanel>(FilePath.shipSelectPanel, UI_Layer.Bottom);
        Hide();
    }

    /// <summary>
    /// Loads any missing ship, pilot and run data from the current slot so ProcessOver can close
    /// the run as a loss. wantedProcess needs JsonInit after loading.
    /// </summary>
    private void GiveUp()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData == null)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData = Singleton<JsonManager>.Instance().LoadData<PlayerShipData>(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "ship");
        }
        if (Singleton<ShipDatasManager>.Instance().currentPilotData == null)
        {
            Singleton<ShipDatasManager>.Instance().currentPilotData = Singleton<JsonManager>.Instance().LoadData<PlayerPilotData>(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "pilot");
        }
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            Singleton<WantedManager>.Instance().wantedProcess = Singleton<JsonManager>.Instance().LoadData<WantedProcess>(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "wantedProcess");
            Singleton<WantedManager>.Instance().eventProcess = Singleton<JsonManager>.Instance().LoadData<EventProcess>(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "eventProcess");
            Singleton<WantedManager>.Instance().wantedProcess.JsonInit();
        }
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Lose, false);
            });
        });
    }

    /// <summary>
    /// Quick-battle return path: reopens the launcher and removes both listeners so one battle end
    /// fires it once.
    /// </summary>
    void BattleEndShowLauncherPanel(DataEnemyShip data)
    {
        Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.bannerPanel);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, BattleEndShowLauncherPanel);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);
        Singleton<BackgroundManager>.Instance().HideBackground();
    }

    /// <summary>
    /// The start button label is recomputed every frame from the files on disk. It reads "Continue"
    /// only when the pack file, a current save and a run file all exist.
    /// </summary>
    void Update()
    {
        if (!File.Exists(dataPath))
        {
            startGame.TranslationName = "Launcher/StartGame";
        }
        else
        {
            if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData() != null)
            {
                if (File.Exists(GetCurrentPathProcess()))
                {
                    startGame.TranslationName = "Launcher/Continue";
                }
                else
                {
                    startGame.TranslationName = "Launcher/StartGame";
                }
            }
            else
            {
                startGame.TranslationName = "Launcher/StartGame";
            }
        }
    }

    /// <summary>
    /// Takes one test case of 13 "|"-separated fields: ship, pilot, talents, enemy, advance level,
    /// treasures, items, equipped units, load limit, HP, special, move and time limit. List fields
    /// use "," and the literal "null" for empty. Units are written "id-value". Any other field
    /// count is ignored, and a bad number throws from int.Parse.
    /// </summary>
    private void PlayerGroundStart(string[] splits)
    {
        // With no save in the current slot, one is created with every tutorial marked done, so
        // tutorials do not interrupt the test.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData() == null)
        {
            Singleton<SaveManager>.Instance().CreateSaveData(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "AutoCreate");
            var data = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
            Singleton<TutorialManager>.Instance().InitTutrialForData(ref data.tutorials);
            foreach (var t in data.tutorials) t.isOver = true;
        }

        if (splits.Length != 13) return;
        var shipID = int.Parse(splits[0]);
        var pilotID = int.Parse(splits[1]);
        var randomTalents = new List<int>();
        if (!splits[2].Equals("null"))
        {
            var talentsSplits = splits[2].Split(",");
            for (var j = 0; j < talentsSplits.Length; j++) randomTalents.Add(int.Parse(talentsSplits[j]));
        }

        var enemyID = int.Parse(splits[3]);
        var advanceLV = int.Parse(splits[4]);
        var treasures = new List<int>();
        if (!splits[5].Equals("null"))
        {
            var treasureSplits = splits[5].Split(",");
            for (var j = 0; j < treasureSplits.Length; j++) treasures.Add(int.Parse(treasureSplits[j]));
        }

        var itemUnits = new List<Vector2Int>();
        var itemSplits = splits[6].Split(",");
        if (!splits[6].Equals("null"))
        {
            for (var j = 0; j < itemSplits.Length; j++)
            {
                var unitSplits = itemSplits[j].Split("-");
                itemUnits.Add(new Vector2Int(int.Parse(unitSplits[0]), int.Parse(unitSplits[1])));
            }
        }

        var equiptedUnits = new List<Vector2Int>();
        var equiptedSplits = splits[7].Split(",");
        if (!splits[7].Equals("null"))
        {
            for (var j = 0; j < equiptedSplits.Length; j++)
            {
                var unitSplits = equiptedSplits[j].Split("-");
                equiptedUnits.Add(new Vector2Int(int.Parse(unitSplits[0]), int.Parse(unitSplits[1])));
            }
        }

        var loadLimit = int.Parse(splits[8]);

        var timeLimit = int.Parse(splits[12]);

        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                HideImmediately();
                StartWantedPlayerGround(shipID, pilotID, randomTalents, enemyID, advanceLV, treasures, itemUnits, equiptedUnits, loadLimit);

                Singleton<UIManager>.Instance().ShowPanel<TestTimerPanel>(FilePath.testTimerPanel, UI_Layer.Middle,
                    (panel) =>
                    {
                        panel.Init(timeLimit);
                    });

                // Runs after StartWantedPlayerGround, because wantedProcess and the ship only
                // exist once it has finished.
                Singleton<WantedManager>.Instance().wantedProcess.processStatistics.ReGameTimeSave = false;

                var ship = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
                var hp = int.Parse(splits[9]);
                ship.SetMaxHP_Normal(hp);
                var special = int.Parse(splits[10]);
                // The special stat sets shield for ship 7 and exchange for ship 77. For other
                // ships it is unused.
                if (ship.GetSaveDataID() == 7)
                {
                    ship.SetMaxShield(special);
                }
                else if (ship.GetSaveDataID() == 77)
                {
                    ship.SetMaxExchange_Normal(special);
                }
                var move = int.Parse(splits[11]);
                ship.SetMove_Normal(move);
            });
        });
    }

    void StartWantedPlayerGround(int shipID,int pilotID,List<int> randomTalents,int enemyID,int advanceLV,List<int> treasures,List<Vector2Int> itemUnits,List<Vector2Int> equiptedUnits,int loadLimit)
    {
        if (DataShipManager.Instance().GetDataByID(shipID) == null)
        {
            DataShipManager.Instance().GetDataByID(7);
        }
        Singleton<BackgroundManager>.Instance().LoadBackground("Background_1");
        Singleton<ItemManager>.Instance().ClearItem();
        Singleton<ItemManager>.Instance().ClearTreasure();

        //重置
        Define.defineValue = new DefineValue();

        // 进度设置
        WantedPhases wantedPhases = new WantedPhases();
        wantedPhases.InitPhase(new[] { new List<int>() {
            1001
        } });
        wantedPhases.InitPhaseName(new[] 
        { 
            "ProcessOverPanel/PhaseLV_1" 
        });
        wantedPhases.InitBannerPhaseIcon("CommonTips/BannerPanel/Phase", new[]
        {
            "hunter_lv1"
        });
        wantedPhases.InitPromotePhaseIcon(new[]
        {
            "UI_panel_promotion_lv1"
        });

        PlayerShipData playerShipData = new PlayerShipData(shipID);
        // Every cell is emptied first, so only the scripted equipped units end up on the grid.
        playerShipData.grid.TraversalGridContent((shipCell) =>
        {
            //初始化设置,舰船原本就有空格了
            shipCell.shipCellStatus = ShipCellStatus.Empty;
            shipCell.unitData = null;
        });

        equiptedUnits.ListRemoveByAction((unit) =>
        {
            // An entry with x of 0 marks an empty slot and is skipped.
            if(unit.x == 0)
            {
                return;
            }
            // The list index is the cell index in a 3-wide grid: index = x + y*3, so index 4 is
            // cell (1,1). LastIndexOf means duplicate entries all land on the last matching slot.
            var lastIndex = equiptedUnits.LastIndexOf(unit);
            playerShipData.grid.TraversalGridContent((shipCell) =>
            {
                if(lastIndex == shipCell.coor.x + shipCell.coor.y * 3)
                {
                    shipCell.shipCellStatus = ShipCellStatus.Equipped;
                    shipCell.unitData = new UnitData(unit.x, unit.y);
                }
            });
        });
        playerShipData.shipLoadLimit = loadLimit;

        var testPilot = new Pilot(pilotID, randomTalents, (int)DateTime.Now.Ticks, playerShipData.dataID);
        Singleton<WantedManager>.Instance().InitData(playerShipData, testPilot, new ProcessAdvance(advanceLV),
            wantedPhases);
        foreach (var treasure in treasures)
        {
            Singleton<ItemManager>.Instance().AddTreasure(treasure);
        }
        foreach (var item in itemUnits)
        {
            Singleton<ItemManager>.Instance().AddItem(item.x, item.y);
        }

        // 本次数据不保存到历史记录
        Singleton<WantedManager>.Instance().wantedProcess.saveToHistory = false;
        // 不进行战后事件
        Singleton<WantedManager>.Instance().wantedProcess.battleEventIDs.Clear();
        // The single phase gets its enemy replaced after InitData, because InitData's phases seed
        // enemyIDs.
        Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.enemyIDs[0][0] = enemyID;

        // startInitProcess is fired before startProcess, and InitPanel runs only after both.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startInitProcess);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcess);
        Singleton<WantedManager>.Instance().InitPanel();
    }
}
