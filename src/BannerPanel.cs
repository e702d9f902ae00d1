/*
 * Drives the run's top HUD strip: hull points, move points, star coins, play time, the phase track
 * of enemy markers, talent slots, the seed button, clue slots and a vacation-day counter, with
 * values read from the ShipDatasManager and WantedManager singletons. Init takes a first snapshot.
 * Show refreshes each section and subscribes to coin, talent and vacation events, and Hide removes
 * those same five listeners, so the two calls should stay paired. Update then polls the live ship
 * data every frame and redraws only the values that changed. Buttons reach OnClick by name, and
 * SetCurrentPhase rebuilds the enemy marker track from the current big and small phase.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;
using TMPro;

public class BannerPanel : BasePanel, IHideIgnore
{
    public Transform left;
    /// <summary>
    /// Taken from left in Awake; Update rebuilds this layout whenever the hull or move text
    /// changes, so the left group refits to the new text width.
    /// </summary>
    RectTransform leftRect;
    public Transform center;
    public Transform right;
    public RectTransform down;

    public TextMeshProUGUI hpText;
    public Image head;
    public PilotBannerHover bannerHover;
    public TextMeshProUGUI coinText;
    public TextMeshProUGUI advanceLV;
    public TextMeshProUGUI timeText;
    public TextMeshProUGUI moveText;
    public TextMeshProUGUI phaseLVText;

    public GameObject buttonRe;



    /// <summary>
    /// Coin value last pushed to the display, which is the target of the running tween. RefreshCoin
    /// compares it with starCoin to decide whether to animate.
    /// </summary>
    int currentCoin;
    Tween coinTween;
    /// <summary>
    /// curHP, maxHP, currentMove and maxMove hold the values last drawn. Update compares them with
    /// the live ShipData each frame, so the texts are rewritten only when something changes.
    /// </summary>
    int curHP;
    int maxHP;
    int currentMove;
    int maxMove;


    public Image hpImage;
    public Image moveImage;
    public Image coinImage;

    public Transform phaseBase;
    public Image phasesImage;
    public List<BannerPhase> phasesTrans = new List<BannerPhase>();



    TreasurePanel treasurePanel;


    public HoverTipsProperty bannerPhaseHoverTips;

    public GameObject advance;
    public GameObject cusMod;

    public Transform slotBase;
    public Transform talentBase;
    public BannerPanelShieldSlot shieldSlot;
    public BannerPanelExchangeSlot exchangeSlot;
    public BannerPanelColorSlotListSlot colorSlot;
    public GameObject currentShipSlot;
    public Button escButton;
    public List<TalentSlotResult> talentSlotResults = new List<TalentSlotResult>();
    public ButtonExtension seedButton;
    public HoverTipsProperty seedHoverTips;
    public KeySigner keySignerCore;
    public RectTransform centerLayout;

    public Button tutorialForNew;

    public UIAAHideController vacationDaysButton;
    public TextMeshProUGUI vacationDaysText;
    /// <summary>
    /// Set and cleared only by the vacationShow and vacationHide events; while true, Update keeps
    /// the vacation-days button hidden.
    /// </summary>
    bool vacationShow;
    int curDays;
    /// <summary>
    /// Show resets this to -1, and so does Update each time the days button reappears, so the next
    /// Update rewrites the days text unless the day count is itself -1.
    /// </summary>
    int lastDays = -1;

    public Transform effectSwitchContent;

    protected override void Awake()
    {
        base.Awake();
        leftRect = left.GetComponent<RectTransform>();
    }
    public void InitTreasurePanel()
    {
        if (treasurePanel != null)
        {
            treasurePanel.Init();
            return;
        }
        treasurePanel = GetComponentInChildren<TreasurePanel>(true);
        treasurePanel.Init();
    }
    public void Init()
    {
        InitTreasurePanel();

        // The hull and move texts are filled even without an active wanted process; only the
        // pilot, coin and clue parts below need one.
        ShipData currentPlayerShipData = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        curHP = currentPlayerShipData.currentHP;
        maxHP = currentPlayerShipData.maxHP;
        hpText.text = $"{curHP}/{maxHP}";


        currentMove = currentPlayerShipData.currentMove;
        maxMove = currentPlayerShipData.maxMove;
        moveText.text = $"{currentMove}/{maxMove}";

        // This looks the image up by controller name and overwrites whatever the field held
        // before; SetCurrentPhase later sets its sprite.
        phasesImage = GetController<Image>("PhaseTotalImage");

        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            return;
        }

        PlayerPilotData currentPilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
        head.sprite = currentPilotData.GetHeadSprite();

        bannerHover.Refresh(currentPilotData.race, PlayerPilotData.GetRaceText((int)currentPilotData.race),
            Lean.Localization.LeanLocalization.GetTranslationText(currentPilotData.dataPilot.PilotTitle) + " - " + Lean.Localization.LeanLocalization.GetTranslationText(currentPilotData.dataPilot.PilotName),
            Lean.Localization.LeanLocalization.GetTranslationText(currentPilotData.dataPilot.PilotDes));

        currentCoin = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
        coinText.text = currentCoin.ToString();

        buttonRe.gameObject.SetActive(false);

        // The clue container exists only while advance_finalhideboss is set. It is rebuilt from
        // the prefab under right at sibling index 1, and clueSlots is cleared because its slots
        // lived under the destroyed container. DestroyImmediate removes the old container at once,
        // so it does not still count among right's children when the sibling index is applied.
        if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_finalhideboss)
        {
            if (clueContent != null)
            {
                DestroyImmediate(clueContent.gameObject);
                if (clueSlots != null)
                {
                    clueSlots.Clear();
                }
            }
            clueContent = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bannerClueSlotsContent, right).transform;
            clueContent.SetSiblingIndex(1);

            RefreshClue();
        }
        else
        {
            // When the mode is off, any container left from an earlier run is removed so no clue
            // slots remain on the banner.
            if (clueContent != null)
            {
                DestroyImmediate(clueContent.gameObject);
                if (clueSlots != null)
                {
                    clueSlots.Clear();
                }
            }
        }
    }
    /// <summary>
    /// clueContent is the instantiated clue container, and clueSlots is the reusable list of
    /// BannerClueSlot objects placed under it.
    /// </summary>
    Transform clueContent;
    List<BannerClueSlot> clueSlots;
    public void RefreshClue()
    {
        // Three guards: with no process, with the hide-boss flag off, or before Init has built the
        // container, the call does nothing.
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            return;
        }
        if (!Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_finalhideboss)
        {
            return;
        }
        if (clueContent == null)
        {
            return;
        }
        if (clueSlots == null)
        {
            clueSlots = new List<BannerClueSlot>();
        }
        // All pooled slots are hidden first; the loop at the end reactivates exactly clueLimit of
        // them.
        foreach (BannerClueSlot bannerClueSlot in clueSlots)
        {
            bannerClueSlot.gameObject.SetActive(false);
        }

        int clueCount = Singleton<WantedManager>.Instance().wantedProcess.clues.Count;
        string clueDes = "";
        // Builds a numbered list with one line per clue from the key "Clue/Info_" plus the clue
        // id. Two clues give "\n  1.<text of first>\n  2.<text of second>".
        if (clueCount > 0)
        {
            for (int i = 0; i < clueCount; i++)
            {
                clueDes += $"\n  {i + 1}." + Lean.Localization.LeanLocalization.GetTranslationText("Clue/Info_" + Singleton<WantedManager>.Instance().wantedProcess.clues[i]);
            }
        }
        // Once the count reaches clueLimit, the "DesOver" text replaces "Des". Both formats get
        // the count, the limit and the list as arguments 0, 1 and 2.
        if (clueCount >= Define.clueLimit)
        {
            clueContent.GetComponent<HoverTipsProperty>().SetDes(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Clue/DesOver"), clueCount, Define.clueLimit, clueDes));
        }
        else
        {
            clueContent.GetComponent<HoverTipsProperty>().SetDes(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Clue/Des"), clueCount, Define.clueLimit, clueDes));
        }
        // One slot per limit place, with the first clueCount marked filled. For a limit of 3 and
        // one clue, this calls Refresh(true), Refresh(false), Refresh(false). More clues than the
        // limit still show only clueLimit slots, all filled.
        for (int i = 0; i < Define.clueLimit; i++)
        {
            Utils.UtilsClass.CreateResourcesByLowUse<BannerClueSlot>(clueSlots, clueContent, FilePath.bannerClueSlot).Refresh(i < clueCount);
        }


    }
    public override void Show()
    {
        base.Show();

        // Show can run before Init, so the TreasurePanel may not have been looked up yet. Unlike
        // InitTreasurePanel, this path tolerates not finding one.
        if (treasurePanel != null)
        {
            treasurePanel.RefreshOnBanner();
        }
        else
        {
            treasurePanel = GetComponentInChildren<TreasurePanel>(true);
            if (treasurePanel != null)
            {
                treasurePanel.RefreshOnBanner();
            }
        }

        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            // The advance badge is hidden at level 0, but the level text is still written.
            if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.lv == 0)
            {
                advance.SetActive(false);
            }
            else
            {
                advance.SetActive(true);
            }
            advanceLV.text = Singleton<WantedManager>.Instance().wantedProcess.processAdvance.lv.ToString();
        }
        else
        {
            advance.SetActive(false);
        }
        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.isCusMod)
        {
            cusMod.gameObject.SetActive(true);
        }
        else
        {
            cusMod.gameObject.SetActive(false);
        }

        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData != null)
        {
            // The ship's skill gets a reference to this panel so it can set up its own banner
            // elements.
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.shipSkill.InitBannerPanel(this);
        }

        RefreshTutorialForNew();

        RefreshTalent();
        RefreshSeed();

        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            // The phase icon's hover text comes from the wanted phases, and the clue slots are
            // refreshed for the current clue list.
            bannerPhaseHoverTips.des = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.bannerIconHoverTips;
            RefreshClue();
        }

        // These listeners are added on every Show; Hide removes exactly these five.
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.addCoin, AddCoin);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.costCoin, CostCoin);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.AddTalent, TalentUpdate);

        Singleton<EventCenter>.Instance().AddEventListener(EventName.vacationShow, VacationShow);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.vacationHide, VacationHide);
        // bannerShow fires only after the listeners above are registered.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.bannerShow);

        // These force rebuilds let the layout groups reflect the children toggled above in this
        // same frame, instead of on the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(down);
        LayoutRebuilder.ForceRebuildLayoutImmediate(centerLayout);

        lastDays = -1;
    }


    private void RefreshSeed()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            return;
        }

        // The seed button is hidden when the profile's totalLV is below seedLimitlv, when there is
        // no seed, or when the seed starts with "_". Otherwise the button is shown and its hover
        // text is formatted with the full seed.
        if ((Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV < Define.seedLimitlv) || Singleton<WantedManager>.Instance().wantedProcess.full_seed == null || Singleton<WantedManager>.Instance().wantedProcess.full_seed.StartsWith("_"))
        {
            seedButton.gameObject.SetActive(false);
            return;
        }
        else
        {
            seedButton.gameObject.SetActive(true);
        }

        // The key first goes through LeanGamepad.GetText and then through the localisation lookup;
        // the seed is format argument 0.
        seedHoverTips.SetDes(string.Format(Lean.Localization.LeanLocalization.GetTranslationText(LeanGamepad.GetText("CommonTips/BannerPanel/Seed")), Singleton<WantedManager>.Instance().wantedProcess.full_seed));

    }

    /// <summary>
    /// VacationShow and VacationHide only flip the flag; Update does the actual showing and hiding.
    /// </summary>
    void VacationShow()
    {
        vacationShow = true;
    }
    void VacationHide()
    {
        vacationShow = false;
    }

    public void RefreshTutorialForNew()
    {
        // The new-player tutorial button appears only after the Wanted tutorial is finished and
        // while totalLV is at most 5. For example, level 5 shows it and level 6 hides it.
        if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Wanted) && Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV <= 5)
        {
            tutorialForNew.gameObject.SetActive(true);
        }
        else
        {
            tutorialForNew.gameObject.SetActive(false);
        }
    }

    void RefreshTalent()
    {
        // Hides every pooled talent slot, then fills one per talent skill through the overload
        // below. talentBase is hidden when the pilot has no talents. treasurePanel must already be
        // set, either by Init or by Show's lookup, before this branch runs.
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            foreach (TalentSlotResult curSelect in talentSlotResults)
            {
                curSelect.gameObject.SetActive(false);
            }

            foreach (TalentSkill talentSkill in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            {
                RefreshTalent(talentSkill, Tool.Database.DataTalentManager.Instance().GetDataByID(talentSkill.talent.id), talentBase);
            }
            if (Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills.Count == 0)
            {
                talentBase.gameObject.SetActive(false);
            }
            else
            {
                talentBase.gameObject.SetActive(true);
            }

            // After the slots change, the treasure grid count is recalculated and the talent
            // layout rebuild is scheduled.
            treasurePanel.SetGridCount();
            SetTalentGrid();
        }
    }

    public void SetTalentGrid()
    {
        StartCoroutine(TalentGrid());
    }

    IEnumerator TalentGrid()
    {
        // The rebuild runs two end-of-frame waits after the call, so it comes after Unity's own
        // layout passes for the newly activated slots.
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        LayoutRebuilder.ForceRebuildLayoutImmediate(talentBase.parent.GetComponent<RectTransform>());
    }

    public void RefreshTalent(TalentSkill skill, Tool.Database.DataTalent dataTalent, Transform baseTran)
    {
        // Takes the first inactive slot in the pool. Slots are activated only at the end of this
        // method, so an earlier call in the same refresh never hands out the same slot twice.
        TalentSlotResult cur = null;
        foreach (TalentSlotResult curSelect in talentSlotResults)
        {
            if (!curSelect.gameObject.activeSelf)
            {
                cur = curSelect;
                break;
            }
        }
        // With no free slot, a new prefab instance is loaded, added to the pool and given a full
        // Init; a reused slot only swaps its data through RefreshInfo.
        if (cur == null)
        {
            cur = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.talentSlotResult).GetComponent<TalentSlotResult>();
            talentSlotResults.Add(cur);
            cur.Init(dataTalent, 0, true);
        }
        else
        {
            cur.RefreshInfo(dataTalent);
        }
        cur.SignSkill(skill);

        // SetParent keeps world placement by default, so local position and scale are reset
        // afterwards to sit the slot at the new parent's origin.
        cur.transform.SetParent(baseTran);
        cur.transform.localPosition = Vector3.zero;
        cur.transform.localScale = Vector3.one;
        cur.gameObject.SetActive(true);

    }



    public void SetReButton(bool status)
    {
        // A true status is blocked until the Re tutorial is finished, and a custom mode with noRe
        // blocks the button entirely. A false status always hides it, since both checks then end
        // in SetActive(false).
        if (status && !Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Re))
        {
            buttonRe.gameObject.SetActive(false);
        }
        else if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.isCusMod && Singleton<WantedManager>.Instance().wantedProcess.cusMod.noRe)
        {
            buttonRe.gameObject.SetActive(false);
        }
        else
        {
            buttonRe.gameObject.SetActive(status);
        }
    }
    public override void Hide()
    {
        base.Hide();
        // The Re button is hidden along with the panel, so a later Show does not bring it back
        // until SetReButton is called again.
        buttonRe.gameObject.SetActive(false);

        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.addCoin, AddCoin);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.costCoin, CostCoin);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.AddTalent, TalentUpdate);

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.vacationShow, VacationShow);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.vacationHide, VacationHide);
    }

    void TalentUpdate(int id)
    {
        RefreshTalent();
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "ESC")
        {
            // ESC is ignored while a battle is still flagged as active but its turn status is
            // BattleEnd.
            if (Singleton<BattleManager>.Instance().inBattle && Singleton<BattleManager>.Instance().turnStatus == TurnStatus.BattleEnd)
            {
                return;
            }

            // Toggles the ESC panel: it is created if absent, hidden without being destroyed if
            // active, and shown again if inactive.
            ESCPanel panel = Singleton<UIManager>.Instance().GetPanel<ESCPanel>(FilePath.escPanel);
            if (panel == null)
            {
                Singleton<UIManager>.Instance().ShowPanel<ESCPanel>(FilePath.escPanel, UI_Layer.Overlay);
            }
            else
            {
                if (panel.gameObject.activeInHierarchy)
                {
                    Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.escPanel);
                }
                else if (!panel.gameObject.activeInHierarchy)
                    Singleton<UIManager>.Instance().ShowPanel<ESCPanel>(FilePath.escPanel, UI_Layer.Overlay);
            }

        }
        else if (btnName == "Re")
        {
            // Without a process, Re only opens the launcher panel, and only when gameMaster is
            // set.
            if (Singleton<WantedManager>.Instance().wantedProcess == null)
            {
                if (Define.gameMaster)
                {
                    Singleton<WantedManager>.Instance().ShowLauncherPanel(EnemyType.Nomal);
                }
                return;
            }
            // Re also does nothing after a lost run, once the battle has reached BattleEnd, or
            // outside battle.
            if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.processStatus == WantedProcessStatus.Lose)
            {
                return;
            }
            if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.BattleEnd || !Singleton<BattleManager>.Instance().inBattle)
            {
                return;
            }

            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (LoadPanel loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    // Runs under the load screen. inBattle is cleared before BattleEnd is called,
                    // and BattleTempData.TempLoad runs before the treasure, statistics, refit and
                    // talent steps below, so those steps read whatever TempLoad restored.
                    Singleton<BattleManager>.Instance().inBattle = false;
                    Singleton<BattleManager>.Instance().BattleEnd();
                    BattleTempData.TempLoad();

                    InitTreasurePanel();
                    Singleton<WantedManager>.Instance().wantedProcess.processStatistics.EnterTimeLoad();
                    // Each use of Re adds one to reCount in the run statistics, after the
                    // statistics timer is reloaded.
                    Singleton<WantedManager>.Instance().wantedProcess.processStatistics.reCount++;

                    ShipRefitController.CreateShipRefit();

                    RefreshTalent();
                    Singleton<UIManager>.Instance().ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);
                    Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

                    buttonRe.gameObject.SetActive(false);

                    // The shield and exchange slots are optional references and are re-initialised
                    // from the current player ship only when they are set.
                    if (shieldSlot != null)
                    {
                        shieldSlot.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
                    }
                    if (exchangeSlot != null)
                    {
                        exchangeSlot.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
                    }

                    // Returns to the pre-battle screen. Normally this loads the background for the
                    // current phase's reward data and opens WantedPanel for the current wanted
                    // entry; during a boss sequence the history background and HistoryBossFight
                    // are shown instead. reOver fires last in both cases.
                    if (!Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
                    {
                        Tool.Database.DataReward dataReward = Tool.Database.DataRewardManager.Instance().GetDataByPhase(Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentPhase());

                        Singleton<BackgroundManager>.Instance().LoadBackground(dataReward.BackgroundPath, false);

                        Singleton<UIManager>.Instance().ShowPanel<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle, (WantedPanel panel) =>
                        {
                            panel.Init(Singleton<WantedManager>.Instance().wantedProcess.currentWanted, Singleton<WantedManager>.Instance().EnterTheBattle);
                        });
                    }
                    else
                    {

                        Singleton<BackgroundManager>.Instance().LoadBackgounrdCommon(FilePath.historyground + "HistoryBackground");
                        Singleton<UIManager>.Instance().ShowPanel<HistoryBossFight>(FilePath.historyBossFight, UI_Layer.Middle, (HistoryBossFight panel) =>
                        {
                            panel.Refresh();
                        });
                    }
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.reOver);
                }, 1, 0.5f, 0.2f);
            });
        }
        else if (btnName == "TutorialForNew")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (LoadPanel loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    Singleton<UIManager>.Instance().ShowPanel<TutorialDicPanel>(FilePath.tutorialDicPanel, UI_Layer.System);
                }, 0.2f, 0.2f, 0.01f);
            });
        }
        else if (btnName == "Seed")
        {
            // Copies the full seed to the system clipboard and shows a confirmation tip;
            // RefreshSeed shows this button only for a usable seed.
            GUIUtility.systemCopyBuffer = Singleton<WantedManager>.Instance().wantedProcess.full_seed;
            Singleton<UIManager>.Instance().ShowTips(true, Lean.Localization.LeanLocalization.GetTranslationText("CommonTips/BannerPanel/SeedCopy"));
        }
    }

    void Update()
    {
        ShipData data = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;

        if (data == null)
        {
            return;
        }
        // The icon flash plays only when the current or maximum value rises; a drop only updates
        // the text. For example, 10/20 to 8/20 redraws silently, while 10/20 to 12/20 also
        // flashes.
        if (curHP != data.currentHP || maxHP != data.maxHP)
        {
            if (curHP < data.currentHP || maxHP < data.maxHP)
            {
                Singleton<UIManager>.Instance().ImageEffect(hpImage, 2f, 0.5f);
            }

            curHP = data.currentHP;
            maxHP = data.maxHP;
            hpText.text = $"{curHP}/{maxHP}";

            LayoutRebuilder.ForceRebuildLayoutImmediate(leftRect);
        }

        if (currentMove != data.currentMove || maxMove != data.maxMove)
        {
            if (currentMove < data.currentMove || maxMove < data.maxMove)
            {
                Singleton<UIManager>.Instance().ImageEffect(moveImage, 2f, 0.5f);
            }

            currentMove = data.currentMove;
            maxMove = data.maxMove;
            moveText.text = $"{currentMove}/{maxMove}";

            LayoutRebuilder.ForceRebuildLayoutImmediate(leftRect);
        }

        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            // The play time text is copied every frame from the formatted string kept by the run
            // statistics.
            timeText.text = Singleton<WantedManager>.Instance().wantedProcess.processStatistics.gamteTimeString;
        }

        // While the vacation flag is set, the days button is hidden. Otherwise it is shown again
        // once VacationEventPanel.onVacation holds, and lastDays is reset so the text is redrawn.
        if (vacationShow)
        {
            if (vacationDaysButton.gameObject.activeSelf)
            {
                vacationDaysButton.Hide();
            }
        }
        else
        {
            if (!vacationDaysButton.gameObject.activeSelf && VacationEventPanel.onVacation)
            {
                vacationDaysButton.Show();
                lastDays = -1;
            }
        }
        // While the button is active, the localised title is rebuilt only when the day count
        // differs from the one last drawn.
        if (vacationDaysButton.gameObject.activeSelf)
        {
            curDays = Singleton<WantedManager>.Instance().wantedProcess.currentDays;
            if (curDays != lastDays)
            {
                vacationDaysText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("VacationEventPanel/Title"), curDays);
                lastDays = curDays;
            }
        }
    }

    void AddCoin(int count)
    {
        // Plays the pickup effect at a random screen position with the gained amount. The shown
        // total comes from starCoin through RefreshCoin, not from count, so starCoin must already
        // hold the new value when addCoin fires.
        Effect_GetCoin coin = Singleton<UIManager>.Instance().ScreenEffectRandomPos("UI_GetCoin").GetComponent<Effect_GetCoin>();
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Money/Money_Get");
        coin.Init(count);
        RefreshCoin();
    }

    void CostCoin(int count)
    {
        // The loss effect spawns at the coin icon with z set to 0. Its SpawnCount equals the coins
        // spent, and the total then animates through RefreshCoin.
        Vector3 v = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).coinImage.transform.position;
        v = new Vector3(v.x, v.y, 0);
        VisualEffect vfx = Singleton<UIManager>.Instance().VFXUIEffect("UI_LoseCoin", v);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Money/Money_Lost");
        vfx.SetInt("SpawnCount", count);
        RefreshCoin();
    }


    public void RefreshCoin()
    {
        // Animates only when the shown value differs from starCoin. A running tween is killed, and
        // a new one counts a local copy from the old value to the new one over one second, writing
        // the text on each update. For example, 120 to 150 counts up through the intermediate
        // numbers. A change in the middle of a tween restarts from the previous target, 150, not
        // from the number currently on screen.
        if (currentCoin != Singleton<WantedManager>.Instance().wantedProcess.starCoin)
        {
            if (coinTween != null)
            {
                coinTween.Kill();
            }

            int val = currentCoin;
            currentCoin = Singleton<WantedManager>.Instance().wantedProcess.starCoin;

            Singleton<UIManager>.Instance().ImageEffect(coinImage, 2f, 0.5f);

            coinTween = DOTween.To(() => val, end => val = end, currentCoin, 1).OnUpdate(() =>
            {
                coinText.text = val.ToString();
            });
        }
    }

    public void SetPhaseText()
    {

        // The phase label is the string that wantedPhases reports for the current progress.
        phaseLVText.text = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentProcess();

    }

    public void SetCurrentPhase()
    {
        // Rebuilds the marker track for the current big phase: its icon comes from
        // bigbannerPhaseIconPath, the pooled markers are hidden, and one marker is created per
        // entry in phases[bigPhase].
        WantedPhases wantedPhases = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases;
        int bigPhase = wantedPhases.currentBigPhase;
        int smallPhase = wantedPhases.currentSmallPhase;

        phasesImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + wantedPhases.bigbannerPhaseIconPath[bigPhase]);

        SetPhaseText();

        foreach (BannerPhase item in phasesTrans)
        {
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < wantedPhases.phases[wantedPhases.currentBigPhase].Count; i++)
        {
            Utils.UtilsClass.CreateResourcesByLowUse<BannerPhase>(phasesTrans, phaseBase, FilePath.bannerPhase);

            // Each marker shows the enemy from enemyIDs[bigPhase][i]. A missing entry is logged,
            // reported through ProcessError, and ends the method, leaving the later markers hidden
            // and skipping the layout rebuild.
            Tool.Database.DataEnemyShip enemyShip = Tool.Database.DataEnemyShipManager.Instance().GetDataByID(Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.enemyIDs[bigPhase][i]);
            if (enemyShip == null)
            {
                Debug.LogError("dataID is null : " + Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.enemyIDs[bigPhase][i]);
                Singleton<SaveManager>.Instance().ProcessError();
                return;
            }

            phasesTrans[i].Init(enemyShip);
            // Markers before the small phase show as defeated and markers after it as normal. The
            // current marker shows as defeated once currentWanted has won, otherwise as in battle.
            // With smallPhase 2 of 4: markers 0 and 1 are defeated, 2 is in battle, and 3 is
            // normal.
            if (i < smallPhase)
            {
                phasesTrans[i].SetDefeated();
            }
            else if (i > smallPhase)
            {
                phasesTrans[i].SetNormal();
            }
            else
            {
                if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null && Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleOver == WantedProcessStatus.Win)
                {
                    phasesTrans[i].SetDefeated();
                }
                else
                {
                    phasesTrans[i].SetBattle();
                }
            }
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(centerLayout);
    }

    /// <summary>
    /// 当前敌机被击败
    /// </summary>
    public void SetCurrentPhaseDefeat()
    {
        // The guard only checks that some markers exist; currentSmallPhase indexes them directly,
        // so the track must have been built by SetCurrentPhase for the same phase.
        if (phasesTrans.Count > 0)
        {
            phasesTrans[Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase].SetDefeated();
        }
        // Once the current enemy is down, the Re button is hidden.
        buttonRe.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置effectSwitchContent层级下
    /// </summary>
    public void SetParentEffectSwitchContent(EffectSwitch effectSwitch)
    {
        // The key signer and Selectable on the container are turned on before the switch is
        // attached. Passing false to SetParent keeps local values, and the scale is reset to one.
        // The switch-effect tutorial opens only until it has been completed.
        effectSwitchContent.GetComponent<EffectSwitchKeySigner>().enabled = true;
        effectSwitchContent.GetComponent<Selectable>().enabled = true;
        effectSwitch.transform.SetParent(effectSwitchContent, false);
        effectSwitch.transform.localScale = Vector3.one;
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_SwitchEffect))
        {
            Singleton<UIManager>.Instance().ShowPanel<Tutorial_SwitchEffect>(FilePath.tutorial_SwitchEffect, UI_Layer.System, (panel) =>
            {
                panel.Set(effectSwitch);
                panel.Init(Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_SwitchEffect));
            }
            );
        }
    }

    public override void ClearData()
    {
        // Turns off the key signer that SetParentEffectSwitchContent enabled; the Selectable is
        // left as it is.
        base.ClearData();

        if (effectSwitchContent != null)
        {
            effectSwitchContent.GetComponent<EffectSwitchKeySigner>().enabled = false;
        }
    }
}
