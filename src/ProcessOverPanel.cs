/*
 * Builds and drives the end-of-run results screen, writing the run's rewards and statistics into
 * the save data as it fills in the text. Init reads the current wanted process, save data and ship
 * save, and returns early with dataError set if any is missing, so that Show closes the panel at
 * once and runs the stored callback. Otherwise Init fills the pilot, ship, boss, enemy, unit,
 * treasure, coin and power fields, and adds play time, rerolls, treasures and difficulty progress
 * to the save. The run's experience is applied later by ExpSliderAni, which animates the slider
 * and then calls UnlockEnd to gather what the new level unlocks and show either the Unlock or the
 * Close button. OnClick routes buttons to the unlock panel, the loading transition that runs the
 * callback, seed copying, or a reload from history into a boss fight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DG.Tweening;
using Febucci.UI;
using Lean.Localization;
using Mods;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ProcessOverPanel:BasePanel
{
    public TMPro.TextMeshProUGUI titleResult;
    public TMPro.TextMeshProUGUI pilotName;
    public Image pilotHead;
    public Image hunterLVObj;
    public TMPro.TextMeshProUGUI hunterLV;
    public Transform firstTransform;
    public GameObject  wanteds;
    public GameObject statisticsObj;
    public Transform rightContent;
    /// <summary>
    /// One entry per boss slot across the run's phases; Init hides all of them before they are
    /// filled again, and ShowWantedAni starts an animation on each.
    /// </summary>
    private List<ProcessOverEenemyWanted> processOverEenemyWanteds = new List<ProcessOverEenemyWanted>();
    public TMPro.TextMeshProUGUI timeText;
    public TMPro.TextMeshProUGUI shipText;
    public TMPro.TextMeshProUGUI difficultyText;
    public TMPro.TextMeshProUGUI enemyText;
    public TMPro.TextMeshProUGUI bossText;
    public TMPro.TextMeshProUGUI unitText;
    public TMPro.TextMeshProUGUI treasureText;
    public TMPro.TextMeshProUGUI coinText;
    public TMPro.TextMeshProUGUI lineMaxText;
    public TMPro.TextMeshProUGUI totalMaxText;
    public TMPro.TextMeshProUGUI reText;
    public TMPro.TextMeshProUGUI lv;
    public TMPro.TextMeshProUGUI exp;
    public TMPro.TextMeshProUGUI rerollAdd;
    public Slider slider;
    public Button bossFight;
    public Button unlock;
    public Button close;
    public Button seedButton;
    public HoverTipsProperty seedHoverTips;
    /// <summary>
    /// Account level read before this run's experience is added; GetItemList starts from the level
    /// after it and RefreshSeed tests it, so both see the level the player had before the run.
    /// </summary>
    private int startTotalLV;
    /// <summary>
    /// Experience earned by the run, stored by Init and added to the save only when ExpSliderAni
    /// runs.
    /// </summary>
    private int totalExp;
    private SaveDataShip saveDataShip;
    private SaveData saveData;
    public Material grayMaterial;
    public GameObject winBackground;
    public GameObject loseBackground;
    /// <summary>
    /// Run when the panel closes: by Confirm, by Show when data is missing, or by any failure path
    /// of ConfirmToHistoryData.
    /// </summary>
    private Action callback;
    /// <summary>
    /// Pilots, talents and ship IDs unlocked by the level gained; UnlockEnd fills them and the
    /// Unlock button hands all three to ProcessOverUnlockPanel.
    /// </summary>
    private List<DataPilot> dataPilots = new List<DataPilot>();
    private List<DataTalent> dataTalents = new List<DataTalent>();
    private List<int> unlockShipIDs = new List<int>();
    WantedProcess wantedProcess;
    ProcessStatistics processStatistics;
    WantedProcessStatus wantedProcessStatus;
    /// <summary>
    /// Set by Init when required data is missing; Show reads it and closes the panel instead of
    /// showing results.
    /// </summary>
    bool dataError=false;
    /// <summary>
    /// Custom-mod runs skip the play-time and fastest-time record, but still add every other
    /// statistic count below.
    /// </summary>
    bool isCusMod=false;
    public Animator animator;
    /// <summary>
    /// Must run before Show, because Show decides from dataError whether to show results or close
    /// straight away.
    /// </summary>
    public void Init(int totalExp,Action callback)
    {
        saveData=Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        wantedProcess=Singleton<WantedManager>.Instance().wantedProcess;
        isCusMod = wantedProcess != null && wantedProcess.isCusMod;
        dataError = false;
        // aniSpeed acts as a duration multiplier throughout the panel: with aniSpeed 2 the
        // animator runs at 0.5 speed, sounds play at pitch 0.5, and the exp tween and reveal
        // delays take twice as long.
        animator.speed=1f/Define.systemValue.aniSpeed;
        #region DATA ERROR
            // An early return here leaves the rest of the panel unset; only dataError tells Show
            // not to use it.
            if (wantedProcess == null)
            {
                Debug.LogError("data error");
                dataError=true;
                return;
            }
            processStatistics = wantedProcess.processStatistics;
            wantedProcessStatus = wantedProcess.processStatus;
        #endregion
        // Cleared for each new result so UnlockEnd does not add to ship IDs from a previous run.
        unlockShipIDs.Clear();
        firstTransform.gameObject.SetActive(true);
        statisticsObj.gameObject.SetActive(false);
        // Statistics rows start hidden and are revealed one by one by ContentOrderShowAsyncAni.
        for (int i = 0; i < rightContent.childCount; i++)
        {
            rightContent.GetChild(i).gameObject.SetActive(false);
        }
        this.totalExp = totalExp;
        this.callback = callback;
        saveDataShip = Singleton<SaveManager>.Instance().GetCurrentSaveShipData();
        #region DATA ERROR
            if(saveDataShip==null)
            {
                Debug.LogError("data error");
                dataError = true;
                return;
            }
            DataPilot dataPilot = Singleton<ShipDatasManager>.Instance().currentPilotData.dataPilot;
            DataShip dataShip = DataShipManager.Instance().GetDataByID(saveDataShip.shipID);
            if (dataPilot == null || dataShip == null)
            {
                Debug.LogError("data error");
                dataError = true;
                return;
            }
        #endregion
        pilotName.text = LeanLocalization.GetTranslationText(dataPilot.PilotTitle) + " - "  + LeanLocalization.GetTranslationText(dataPilot.PilotName);
        // Rebuilding the parent layout at once makes it size to the new pilot name length in this
        // same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(pilotName.transform.parent.GetComponent<RectTransform>());
        pilotHead.sprite  = ModUtils.LoadSprite(dataPilot.modID,dataPilot.Sprite);
        shipText.text = LeanLocalization.GetTranslationText(dataShip.Name);
        List<DataEnemyShip> bosses = new List<DataEnemyShip>();
        // Entries from an earlier result are hidden first, so slots beyond this run's bosses do
        // not stay visible.
        foreach (var write in processOverEenemyWanteds)
        {
            write.gameObject.SetActive(false);
        }
        // The callback gets a big-phase index i and a small-phase index j into enemyIDs; only
        // enemies of type 2 get a boss slot.
        wantedProcess.wantedPhases.PhaseIndexForeachAction((i,j)=>
        {
            
            var dataEnemyShip = DataEnemyShipManager.Instance().GetDataByID(wantedProcess.wantedPhases.enemyIDs[i][j]);
            if (dataEnemyShip!=null)
            {
                if (dataEnemyShip.EnemyType == 2)
                {
                    var b=Utils.UtilsClass.CreateResourcesByLowUse(processOverEenemyWanteds,wanteds.transform,FilePath.processOverEnemyWanted);
                    int result = -1;
                    // result 1 means beaten, 0 means the boss being fought when the run ended, and
                    // -1 means not reached. Example with current phase (1,2): a boss at (0,5) is
                    // 1, one at (1,2) is 1 only if that battle was won and 0 otherwise, and one at
                    // (1,3) is -1, shown without its data.
                    if (wantedProcess.wantedPhases.currentBigPhase > i)
                    {
                        result = 1;
                    }
                    else if (wantedProcess.wantedPhases.currentBigPhase == i)
                    {
                        if (wantedProcess.wantedPhases.currentSmallPhase > j)
                        {
                            result = 1;
                        }
                        else if (wantedProcess.wantedPhases.currentSmallPhase == j)
                        {
                            if (wantedProcess.currentWanted.battleOver == WantedProcessStatus.Win)
                            {
                                result = 1;
                            }
                            else
                            {
                                result = 0;
                            }
                        }
                    }
                    // Only beaten bosses go into the boss list used for bossText.
                    if (result == 1)
                    {
                        b.Init(true,dataEnemyShip);
                        bosses.Add(dataEnemyShip);
                    }else if (result == 0)
                    {
                        b.Init(false,dataEnemyShip);
                    }
                    else
                    {
                        b.Init(false);
                    }
                }
            }
        },null);
        // Boss names are joined with "/" in beaten order, each wrapped in a color string, with ID
        // 999 using a different color from the rest; e.g. two beaten bosses give "A/B".
        if (bosses.Count>0)
        {
            string curString = "";
            for (var i = 0; i < bosses.Count; i++)
            {
                if (bosses[i].ID == 999)
                {
                    curString+=RareColor.GetColorForm("8839BF",LeanLocalization.GetTranslationText(bosses[i].Name));
                    
                }
                else
                {
                    curString+=RareColor.GetColorForm("FA1B1B",LeanLocalization.GetTranslationText(bosses[i].Name));
                }
                if (i+1!=bosses.Count)
                {
                    curString+="/";
                }
            }
            bossText.text=curString;
        }
        else
        {
            bossText.text = LeanLocalization.GetTranslationText("ProcessOverPanel/EnemyBossEmpty");
        }
        // The slider starts at the saved experience from before this run, because the run's exp is
        // only added in ExpSliderAni.
        slider.maxValue = Define.expLimit;
        slider.value = saveData.exp;
        startTotalLV = saveData.totalLV;
        #region Close&Unlock settings
        // All buttons stay hidden until UnlockEnd picks which ones to show after the exp
        // animation.
        bossFight.gameObject.SetActive(false);
        close.gameObject.SetActive(false);
        unlock.gameObject.SetActive(false);
        seedButton.gameObject.SetActive(false);
        close.interactable=unlock.interactable=seedButton.interactable = true;
        #endregion
        timeText.text = processStatistics.gamteTimeString;
        // The run's game time is added into the hour, minute and second fields of the save, which
        // are passed by reference.
        Utils.UtilsClass.TimeAdd(ref saveData.playTime_H,ref saveData.playTime_M,ref saveData.playTime_S,processStatistics.gameTime);
        if (!isCusMod)
        {
            Singleton<StatisticManager>.Instance().AddPlayTimeAndSetFastTime(dataShip.ID, Singleton<WantedManager>.Instance().wantedProcess.processStatistics.gameTime,wantedProcessStatus==WantedProcessStatus.Win);  
        }
        #region Enemy Count
        // Kills with an EnemyType other than 0, 1 or 2 count only in the total.
        int totalEnemyCount = processStatistics.killEnemyIDs.Count;
        int normalEnemyCount = 0;
        int eliteEnemyCount = 0;
        int bossCount = 0;
        foreach (var enemyID in processStatistics.killEnemyIDs)
        {
            DataEnemyShip dataEnemyShip = DataEnemyShipManager.Instance().GetDataByID(enemyID);
            switch (dataEnemyShip.EnemyType)
            {
                case 0:
                    normalEnemyCount++;
                    break;
                case 1:
                    eliteEnemyCount++;
                    break;
                case 2:
                    bossCount++;
                    break;
            }
        }
        enemyText.text = totalEnemyCount.ToString();
        Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,data=>{data.bossCount += bossCount;});
        Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,data=>{data.enemyCount += totalEnemyCount;});

        // Each elite kill is worth 3 rerolls; a win adds 3 plus the difficulty level below.
        // Example: 2 elites and a win at difficulty 4 give 6 + 3 + 4 = 13.
        int rerollCount = 0;
        if (eliteEnemyCount >= 1)
        {
            rerollCount += eliteEnemyCount * 3;
        }


        int diff = Singleton<WantedManager>.Instance().wantedProcess.processAdvance.lv;

        #endregion
        
        #region Win LOGIC
        // Only Win takes the win branch; every other status shows the lose background, greyed
        // pilot portrait and fail text.
        switch (wantedProcessStatus)
        {
            case WantedProcessStatus.Win:
                winBackground.gameObject.SetActive(true);
                loseBackground.gameObject.SetActive(false);
                pilotHead.material = null;
                titleResult.text = LeanLocalization.GetTranslationText("ProcessOverPanel/WinTile");
                hunterLV.text = LeanLocalization.GetTranslationText("ProcessOverPanel/Succ");
                hunterLV.color = RareColor.endWin;
                hunterLVObj.color = RareColor.endWin;
                rerollCount+=3+diff;
                // The pilot's best cleared difficulty and success count change only while
                // achievements are enabled, and only if the pilot has a save entry.
                SaveDataPilot saveDataPilot= saveData.GetSaveDataPilot(dataPilot.ID);
                if (saveDataPilot!=null)
                {
                    if (Singleton<AchievementManager>.Instance().Enabled)
                    {
                        if (saveDataPilot.GetDiffSucc()<diff)
                        {
                            saveDataPilot.SetDiffSucc(diff);
                        }
                        saveDataPilot.succTimes++;
                    }
                    
                }
                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound+"Tongguan",false,(param)=>{param.pitch=1f/Define.systemValue.aniSpeed;},true);
                //COUNT
                    Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,
                    (data)=>{
                        data.totalWin++;
                    });
                    // Passes true to SetWinStrikCount on every statistics record, where the lose
                    // branch passes false.
                    Singleton<StatisticManager>.Instance().AddCountAll(data=>data.SetWinStrikCount(true));
                break;
            default:
                winBackground.gameObject.SetActive(false);
                loseBackground.gameObject.SetActive(true);
                pilotHead.material = grayMaterial;
                titleResult.text = LeanLocalization.GetTranslationText("ProcessOverPanel/LoseTile");
                hunterLV.text = LeanLocalization.GetTranslationText("ProcessOverPanel/Fail");
                hunterLV.color = RareColor.endLose;
                hunterLVObj.color = RareColor.endLose;
                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound+"Shibai",false,(param)=>{param.pitch=1f/Define.systemValue.aniSpeed;},true);
                //COUNT
                    Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,
                    (data)=>{
                        data.totalLose++;
                        
                    });
                    Singleton<StatisticManager>.Instance().AddCountAll(data=>data.SetWinStrikCount(false));

                break;
        }
        // Rerolls go into the save once, after both branches, so elite rerolls also count on a
        // loss.
        if (rerollCount>0)
        {
            saveData.roll+=rerollCount;
        }
        #endregion


        #region Rare Unit
        // Entries whose GetData returns null, or whose rarity is not 0 to 2, count only in the
        // total.
        int totalUnitCount = processStatistics.unitDatas.Count;
        int normalUnitCount = 0;
        int rareUnitCount = 0;
        int epicUnitCount = 0;
        
        foreach (var unitData in processStatistics.unitDatas)
        {
            var unitdata=unitData.GetData();
            if (unitdata != null)
            {
                int rare = unitdata.Rare;
                switch (rare)
                {
                    case 0:
                        normalUnitCount++;
                        break;
                    case 1:
                        rareUnitCount++;
                        break;
                    case 2:
                        epicUnitCount++;
                        break;
                }
                
            }
        }
        unitText.text=
            string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/RareCount"),totalUnitCount,normalUnitCount,rareUnitCount,epicUnitCount);
        Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,data=>{data.totalUnit += totalUnitCount;});
        #endregion


        #region Rare Treasure
        int totalTreasureCount = processStatistics.treasures.Count;
        int normalTreasureCount = 0;
        int rareTreasureCount = 0;
        int epicTreasureCount = 0;
        // Collected treasures are sorted by rarity and recorded in treasuresAdded, skipping IDs
        // already there.
        foreach (var treasureID in processStatistics.treasures)
        {
            int rare = DataTreasureManager.Instance().GetDataByID(treasureID).Rare;
            switch (rare)
            {
                case 0:
                    normalTreasureCount++;
                    break;
                case 1:
                    rareTreasureCount++;
                    break;
                case 2:
                    epicTreasureCount++;
                    break;
            }

            if (!saveData.treasuresAdded.Contains(treasureID))
            {
                saveData.treasuresAdded.Add(treasureID);
            }
        }

        // Treasures that were only shown during the run are also recorded, with the same duplicate
        // check.
        foreach (var treasureID in processStatistics.treasuresShowed)
        {
            if (!saveData.treasuresAdded.Contains(treasureID))
            {
                saveData.treasuresAdded.Add(treasureID);
            }
        }
        treasureText.text=
            string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/RareCount"),totalTreasureCount,normalTreasureCount,rareTreasureCount,epicTreasureCount);
        Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,data=>{data.totalTreasure += totalTreasureCount;});
        #endregion
        
        #region Diff up
        difficultyText.text = diff.ToString();
        if (Singleton<WantedManager>.Instance().wantedProcess.processStatus==WantedProcessStatus.Win){
            // Difficulty rises only on a win below the limit at exactly the ship's current
            // difficulty; winning at a lower difficulty changes nothing. The appended text shows
            // the value GetDiff returns after the raise.
            if (saveDataShip.GetDiff()<Define.difficultyLimit)
            {
                if (diff==saveDataShip.GetDiff())
                {
                    if (Singleton<AchievementManager>.Instance().Enabled)
                    {
                        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().DifficultyUp();
                        difficultyText.text += string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/DifficultyUnlock"),saveDataShip.GetDiff());
                    }
                }
            }
        }   
        #endregion

        #region Coin
        // Each value below is shown on the panel and also added to, or compared against, the
        // current ship's statistics record.
        coinText.text = processStatistics.addCoin.ToString();
        Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,data=>{data.totalCoin += processStatistics.addCoin;});
        #endregion
        #region MaxLine
        lineMaxText.text = processStatistics.maxLinePower.ToString();
        Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,data=>{data.CompareMaxLineTotal(processStatistics.maxLinePower);});
        #endregion
        #region MaxRound
        totalMaxText.text = processStatistics.maxTotalPower.ToString();
        Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,data=>{data.CompareMaxRoundTotal(processStatistics.maxTotalPower);});
        #endregion
        #region ReCount
        reText.text = processStatistics.reCount.ToString();
        Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID,data=>{data.totalRe+=processStatistics.reCount;});
        #endregion
        #region ReRoll
        SetReRollText(rerollCount);
        #endregion
        #region Level
        SetLVText(saveData.totalLV);
        SetExpText();
        #endregion

        // Sends the run's status to listeners of processOver after all save and statistics updates
        // above.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.processOver,wantedProcessStatus);
        // The playing track is faded unless it is already the MainPanel track, before MainPanel is
        // played with a fade time scaled by aniSpeed.
        if (Singleton<AudioManager>.Instance().currentSource!=null)
        {
            if (Singleton<AudioManager>.Instance().currentSource.clip.name != "MainPanel")
            {
                Singleton<AudioManager>.Instance().FadeCurrentBackgroundMusic();
            }  
        }
        Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music+"MainPanel",3*Define.systemValue.aniSpeed);  
        Singleton<ResourcesManager>.Instance().ClearCache();
    }

    /// <summary>
    /// With dataError set, the flag is reset and the panel closes at once and runs the callback;
    /// otherwise every other panel is hidden behind this one.
    /// </summary>
    public override void Show()
    {
        base.Show();
        if (dataError)
        {
            dataError = false;
            Hide();
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            Singleton<UIManager>.Instance().HideAllPanel(this,this);
        }
    }
    /// <summary>
    /// Brings back the panels that Show hid.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        Singleton<UIManager>.Instance().ShowAllPanel(this);
    }
    /// <summary>
    /// Fills the localized reroll format with the total rerolls this run earned.
    /// </summary>
    private void SetReRollText(int count)
    {
        rerollAdd.text = string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/Reroll"),count);
    }

    /// <summary>
    /// Shows the slider as current/max, e.g. "40/100".
    /// </summary>
    private void SetExpText()
    {
        exp.text =$"{slider.value}/{slider.maxValue}";
    }

    /// <summary>
    /// In a demo build the level line uses the demo text only once totalLV equals the level limit;
    /// otherwise the normal format with the level and limit.
    /// </summary>
    private void SetLVText(int totalLV)
    {
        if (Define.demo)
        {
            if(totalLV==Define.lvLimit)
            {
                lv.text = string.Format(LeanLocalization.GetTranslationText("DEMO/ProcessOverLVLimit"), totalLV,Define.lvLimit);
                return;
            }
        }
        lv.text = string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/LV"), totalLV,Define.lvLimit);
    }

    /// <summary>
    /// Applies the run's exp to both the account save and the ship save, so each call adds totalExp
    /// again. If the level did not change, it skips the animation and goes straight to UnlockEnd.
    /// </summary>
    public void ExpSliderAni()
    {
        float preDataExp = saveData.exp;
        int preDataLV = saveData.totalLV;
        saveData.AddExp(totalExp);
        saveDataShip.AddExp(totalExp);
        int currentDataLV =saveData.totalLV;
        if (currentDataLV == preDataLV)
        {
            UnlockEnd();
            return;
        }
        // The tween runs from 0 to the gap between the old exp and the last level boundary
        // crossed. Example: expLimit 100, exp 80 at level 3 rising to level 5 gives (5-3)*100-80 =
        // 120, so 80+120 = 200 lands on exactly two levels gained with 0 shown.
        float startTemp = 0;
        //最终值
        float endTemp = (currentDataLV - preDataLV) * Define.expLimit-preDataExp;
        int tempCurLv = 0;
        float tempCurExp = 0;
        tween = DOTween.To(()=> startTemp, (end)=> startTemp = end, endTemp, 1*Define.systemValue.aniSpeed).OnUpdate(()=>
            {
                // Each frame, the levels gained are the integer quotient of the running exp and
                // expLimit, and the remainder fills the slider; e.g. 150 shows level 3+1 with the
                // slider at 50.
                tempCurLv = (int)((preDataExp + startTemp) / Define.expLimit);
                tempCurExp = ((preDataExp + startTemp)) % Define.expLimit;
                slider.value =tempCurExp;
                SetExpText();
                SetLVText(tempCurLv+preDataLV);
                
            })
            .OnComplete(() => UnlockEnd());
    }

    /// <summary>
    /// The boss-fight button appears only outside demo builds, with a current pilot, after a win,
    /// and when the pilot ID is not 10000.
    /// </summary>
    private void ShowBossFight()
    {
        if (Define.demo)
        {
            return;
        }
        if (Singleton<ShipDatasManager>.Instance().currentPilotData == null)
        {
            return;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.processStatus != WantedProcessStatus.Win)
        {
            return;
        }
        if (Singleton<ShipDatasManager>.Instance().currentPilotData.dataPilot.ID==10000)
        {
            return;
        }
        
        bossFight.gameObject.SetActive(true);
        
    }
    /// <summary>
    /// The slider is set to the saved exp afterwards, because the tween stops at a level boundary
    /// and not at the real leftover exp.
    /// </summary>
    private void UnlockEnd()
    {
        slider.value = saveData.exp;
        SetExpText();
        SetLVText(saveData.totalLV);
        GetItemList();
        // Ships and pilots unlocked by level, and talents from GetItemList, decide whether the
        // Unlock button shows instead of Close.
        dataPilots = Pilot.UnlockByLv();
        // This loop variable is a ship save entry; this.saveData is the account save whose level
        // is checked. Locked ships whose UnlockLV is at or below the new level are collected.
        foreach (var saveData in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            if (!saveData.unlock)
            {
                DataShip dataShip = DataShipManager.Instance().GetDataByID(saveData.shipID);
                if (dataShip != null)
                {
                    if (dataShip.UnlockLV <= this.saveData.totalLV)
                    {
                        unlockShipIDs.Add(saveData.shipID);
                    }  
                }
            }
        }
        // Any unlocked ship, pilot or talent shows Unlock and leaves Close and the boss fight for
        // the unlock panel's callback; otherwise Close shows now and the boss-fight check runs.
        if (unlockShipIDs.Count>0||dataPilots.Count>0||dataTalents.Count>0)
        {
            unlock.gameObject.SetActive(true);
            Singleton<UIControllerManager>.Instance().ReselectSelectable(unlock);
        }
        else
        {
            close.gameObject.SetActive(true);
            Singleton<UIControllerManager>.Instance().ReselectSelectable(close);
            ShowBossFight();
        }
        RefreshSeed();
    }

    /// <summary>
    /// Starts the animation on every boss slot entry, including hidden ones.
    /// </summary>
    public void ShowWantedAni()
    {
        foreach (var process in processOverEenemyWanteds)
        {
            process.StartAni();
        }
    }

    /// <summary>
    /// Plays the statistics sound, then reveals the rows in order, each after its own delay; e.g.
    /// with aniSpeed 1, eight rows take about 800 ms in total.
    /// </summary>
    public async Task ContentOrderShowAsyncAni()
    {
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound+"ProcessStatics");
        for (var i = 0; i < rightContent.childCount; i++)
        {
            await ShowOrderContent(i);
        }
    }

    /// <summary>
    /// Waits 100 ms times aniSpeed, then turns on the row at that index.
    /// </summary>
    private async Task ShowOrderContent(int index)
    {
        await Task.Delay((int)(100 * Define.systemValue.aniSpeed));
        rightContent.GetChild(index).gameObject.SetActive(true);
    }
    protected override void OnClick(string btnName)
    {
        if (btnName == "Unlock")
        {
            // All three buttons are locked while the unlock panel is open; its callback unlocks
            // them, swaps Unlock for Close and runs the same boss-fight and seed steps as
            // UnlockEnd's no-unlock branch.
            close.interactable =unlock.interactable=seedButton.interactable= false;
            Singleton<UIManager>.Instance().ShowPanel<ProcessOverUnlockPanel>(FilePath.processOverUnlockPanel,UI_Layer.System,(panel)=>
            {
                panel.Init(unlockShipIDs,dataPilots,dataTalents,()=>
                {   
                    close.interactable = unlock.interactable= seedButton.interactable = true;
                    unlock.gameObject.SetActive(false);
                    close.gameObject.SetActive(true);
                    ShowBossFight();
                    RefreshSeed();
                });
            });
        }

        // Confirm goes through the loading panel, then hides this panel and runs the callback.
        if (btnName == "Confirm")
        {
            Confirm();
        }
        if (btnName == "NameList")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel,UI_Layer.Overlay,(loadPanel)=>
            {
                loadPanel.Init(()=>
                {
                    Singleton<UIManager>.Instance().ShowPanel<NameListPanel>(FilePath.nameListPanel,UI_Layer.System);
                },0.2f,0.1f,0.2f,0);
            });
        }

        // Reloads the run from history and enters its boss fight, as done in ConfirmToHistoryData.
        if (btnName == "BossFight")
        {
            ConfirmToHistoryData();
        }

        // Copies the run's full seed to the system clipboard and shows a tip that it was copied.
        if (btnName == "Seed")
        {
            GUIUtility.systemCopyBuffer = Singleton<WantedManager>.Instance().wantedProcess.full_seed;
            Singleton<UIManager>.Instance().ShowTips(true, LeanLocalization.GetTranslationText("CommonTips/BannerPanel/SeedCopy"));
        }
    }

    /// <summary>
    /// The seed button stays hidden when the level before this run was under seedLimitlv, or when
    /// the seed is null or starts with "_"; otherwise its hover text shows the seed.
    /// </summary>
    private void RefreshSeed()
    {
        
        if (startTotalLV<Define.seedLimitlv|| Singleton<WantedManager>.Instance().wantedProcess.full_seed == null || Singleton<WantedManager>.Instance().wantedProcess.full_seed.StartsWith("_"))
        {
            seedButton.gameObject.SetActive(false);
            return;
        }
        seedButton.gameObject.SetActive(true);
        seedHoverTips.SetDes(string.Format(
            LeanLocalization.GetTranslationText(LeanGamepad.GetText("CommonTips/BannerPanel/Seed")),
            Singleton<WantedManager>.Instance().wantedProcess.full_seed));
    }


    /// <summary>
    /// Hide and the callback run inside the loading panel's action, so the screen switches during
    /// the loading transition.
    /// </summary>
    public void Confirm()
    {
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel,UI_Layer.Overlay,(loadPanel)=>
        {
            loadPanel.Init(()=>
            {
                Hide();
                if (callback != null)
                {
                    callback();
                }
            },1f,1f,0.2f,0);
        });
        
    }

    /// <summary>
    /// Each failure path hides this panel and runs the callback: no wanted process, no directory
    /// name, no history folder with that name, or a failed load. On success the callback is not
    /// run, and the history panel is hidden.
    /// </summary>
    public void ConfirmToHistoryData()
    {
        
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel,UI_Layer.Overlay,(loadPanel)=>
        {
            loadPanel.Init(()=>
            {
                Hide();
                //取得战斗结束前最新数据文件夹
                if (Singleton<WantedManager>.Instance().wantedProcess==null)
                {
                    if (callback!=null)
                    {
                        callback();
                    }
                    return;
                }
                // The returned name must match one of the history panel's directoryInfos, which
                // are searched once that panel is shown.
                string? directoryName= Singleton<WantedManager>.Instance().ProcessOverOverToHistory();
                if (directoryName==null)
                {
                    if (callback!=null)
                    {
                        callback();
                    }
                    return;
                }
                
                Singleton<UIManager>.Instance().ShowPanel<HistoryPanel>(FilePath.historyPanel,UI_Layer.Middle);
                HistoryPanel historyPanel=Singleton<UIManager>.Instance().GetPanel<HistoryPanel>(FilePath.historyPanel);
                DirectoryInfo? directoryInfo = null;
                foreach (var directory in historyPanel.directoryInfos)
                {
                    if (directory.Name==directoryName)
                    {
                        directoryInfo = directory;
                        break;
                    }
                }
                if (directoryInfo==null)
                {
                    if (callback!=null)
                    {
                        callback();
                    }
                    return;
                }
                // On a failed load the history panel stays visible with a tip that the data can't
                // be used.
                bool succ=Singleton<SaveManager>.Instance().LoadFromHistory(directoryInfo,historyPanel);
                if (!succ)
                {
                    historyPanel.Show();
                    Singleton<UIManager>.Instance().ShowTips("HistoryPanel/DataNotUsed");
                    if (callback!=null)
                    {
                        callback();
                    }
                    return;
                }
                historyPanel.Hide();
                // processStatus is read again after the load, and the boss fight starts only if
                // the status is Win and the HistoryProcessStatistics panel can be found.
                if (Singleton<WantedManager>.Instance().wantedProcess.processStatus == WantedProcessStatus.Win)
                {
                    var historyProcessStatistics=Singleton<UIManager>.Instance().GetPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics);
                    if (historyProcessStatistics!=null)
                    {
                        historyProcessStatistics.EnterBossFight();
                    }
                }
            },1f,1f,0.2f,0);
        });
    }

    /// <summary>
    /// 从此战解锁物共计，刷新游戏至今获得的道具
    /// </summary>
    void GetItemList()
    {

        int shipID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        dataTalents.Clear();
        var talents = DataTalentManager.Instance().GetDataListByInGame(true);
        // Collects in-game talents of Type 1 whose UnlockLV lies above startTotalLV and up to the
        // new level. Example: level 3 rising to 5 checks levels 4 and 5. It must run after the exp
        // is added, as it is from UnlockEnd.
        for (int i = startTotalLV+1; i <= saveData.totalLV; i++)
        {
            foreach (var talent in talents)
            {
                if (talent.Type==1&&talent.UnlockLV==i)
                {
                    dataTalents.Add(talent);
                }
            }
        }

    }
}
