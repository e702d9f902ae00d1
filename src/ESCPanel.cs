/*
 * Runs the pause and settings panel: when shown it copies the shared Define.systemValue settings
 * into its sliders, toggles and dropdowns, and each user change is written straight back into
 * systemValue and either applied to the engine (volume, frame rate, vSync, screen mode, language)
 * or announced through EventCenter. Awake binds the controls by name, fills the language dropdown
 * and builds the tip list. Show then fetches the history panel and works out which exit buttons
 * fit the current wanted process; the click handlers rely on that. The panel also leaves to the
 * launcher and gives up a run or boss fight through a confirmation and a loading screen. Screen
 * changes only set a flag, and Hide turns that flag into a single changedResolution event.
 */
using Febucci.UI;
using Lean.Localization;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Controls are found by object name in GetControllers, and the OnClick, OnSliderChanged,
/// OnDropDownChanged and OnValueChanged overrides branch on those same names, so renaming a scene
/// object means changing both places.
/// </summary>
public class ESCPanel : BasePanel
{
    /// <summary>
    /// The audio sliders carry whole percentages that OnSliderChanged divides by 100 before handing
    /// them on; textSizeSlider carries the font scale itself.
    /// </summary>
    private Slider mainAudio;
    private Slider music;
    private Slider sound;
    private Slider textSizeSlider;

    /// <summary>
    /// Readouts beside the sliders: the audio ones show the value plus a percent sign, and the text
    /// size one shows two decimals.
    /// </summary>
    private TextMeshProUGUI mainAudioNum;
    private TextMeshProUGUI musicNum;
    private TextMeshProUGUI soundNum;
    private TextMeshProUGUI textSizeNum;

    //Toggle
    private Toggle fullScreenToggle;
    /// <summary>
    /// Show turns on only the one of these three that matches Screen.fullScreenMode, and
    /// OnValueChanged applies a mode only for the toggle that turns on.
    /// </summary>
    private Toggle fullScreenWindowToggle;
    private Toggle windowToggle;
    private Toggle vSyncToggle;
    private Toggle closeSomeVFX;

    private Toggle quickSelectSort;
    private Toggle quickSelectSortShow;
    private Toggle selectPowerShowShipTips;
    private Toggle showKeyWord;
    private Toggle showUnitColorMark;
    private Toggle doubleCheck;
    private Toggle doubleCheckBattle;
    private Toggle yellToggle;
    private Toggle pilotMonoToggle;
    private Toggle keyboardShowToggle;
    private Toggle notBattleRalateHideToggle;
    private Toggle upgradePreviewEnableToggle;

    /// <summary>
    /// Fetched again on each Show; both the HistoryBack button's visibility and its click depend on
    /// this panel being active in the hierarchy.
    /// </summary>
    private HistoryProcessStatistics history;

    private Toggle usePowerCat;
    private Toggle usePowerCatPaw;

    private Toggle quickAni;

    /// <summary>
    /// Exit-style buttons, kept as GameObjects because Show only switches them on and off according
    /// to the wanted process and the history panel.
    /// </summary>
    private GameObject giveUp;
    private GameObject Exit;
    private GameObject historyBack;
    private GameObject historyFightGiveUp;

    private TMP_Dropdown aspectDropdown;

    private TMP_Dropdown frameRateDropdown;
    private TMP_Dropdown textDropdown;

    /// <summary>
    /// Tab buttons and content roots: systemObj, gameObj and the key rebind panel with its reset
    /// button are switched so that one tab's content shows at a time.
    /// </summary>
    public ButtonSelectGroup selectGroup;
    public GameObject tutorialButton;

    public GameObject systemObj;
    public GameObject gameObj;
    public KeyRebindPanel keyrebindObj;
    public GameObject resetKey;

    public LeanLocalizedTextMeshProUGUI tips;
    /// <summary>
    /// Translation keys for the tips line, filled once in Awake by InitTipsStrings.
    /// </summary>
    private List<string> tipsStrings = new List<string>();

    /// <summary>
    /// Set when the aspect or screen mode changes while the panel is open; Hide turns it into one
    /// changedResolution event and clears it, and Show clears it as well.
    /// </summary>
    private bool changedResolution = false;

    /// <summary>
    /// Index into tipsStrings of the tip now shown.
    /// </summary>
    private int currentTipsIndex;

    protected override void Awake()
    {
        base.Awake();

        // Must run before the dropdown setup below, which reads textDropdown.
        GetControllers();
        //语言下拉菜单刷新
        LeanLocalizedTMP_Dropdown tmpDropdonw = textDropdown.gameObject.GetComponent<LeanLocalizedTMP_Dropdown>();
        // The options are rebuilt from Launcher.languageDic. OnDropDownChanged passes the chosen
        // option index straight to languageDic as a key, so the order in which entries are added
        // here decides which language each index reaches.
        tmpDropdonw.Options.Clear();
        foreach (var item in Launcher.languageDic)
        {
            //遍历查找每个语言文件，加入选项
            string cont = LeanLocalization.GetTranslationText("LanguageCommon/" + item.Value);
            // A language whose common name has no translation is logged and left out of the list
            // rather than added with empty text.
            if (cont == null)
            {
                Debug.LogError(item.Value + "is missing");
            }
            else
                tmpDropdonw.Options.Add(new LeanLocalizedTMP_Dropdown.Option()
                {
                    StringTranslationName = "LanguageCommon/" + item.Value,
                    SpriteTranslationName = null,
                    FallbackText = cont,
                    FallbackSprite = null
                });
        }

        InitTipsStrings();
    }

    /// <summary>
    /// Binds fields to child controls using the names that the handlers later compare against. The
    /// four button entries keep only their GameObject.
    /// </summary>
    private void GetControllers()
    {
        mainAudio = GetController<Slider>("MainAudioSlider");
        music = GetController<Slider>("MusicSlider");
        sound = GetController<Slider>("SoundSlider");
        textSizeSlider = GetController<Slider>("TextSizeSlider");

        mainAudioNum = GetController<TextMeshProUGUI>("MainAudioSliderNum");
        musicNum = GetController<TextMeshProUGUI>("MusicSliderNum");
        soundNum = GetController<TextMeshProUGUI>("SoundSliderNum");
        textSizeNum = GetController<TextMeshProUGUI>("TextSizeNum");

        textDropdown = GetController<TMP_Dropdown>("TextDropdown");

        fullScreenToggle = GetController<Toggle>("FullScreenToggle");
        fullScreenWindowToggle = GetController<Toggle>("FullScreenWindowToggle");
        windowToggle = GetController<Toggle>("WindowToggle");

        giveUp = GetController<Button>("GiveUp").gameObject;
        Exit = GetController<Button>("Exit").gameObject;
        historyBack = GetController<Button>("HistoryBack").gameObject;
        historyFightGiveUp = GetController<Button>("HistoryFightGiveUp").gameObject;

        aspectDropdown = GetController<TMP_Dropdown>("AspectDropdown");

        frameRateDropdown = GetController<TMP_Dropdown>("FrameRateDropdown");

        vSyncToggle = GetController<Toggle>("vSyncToggle");

        quickSelectSort = GetController<Toggle>("QuickSelectSortToggle");
        quickSelectSortShow = GetController<Toggle>("QuickSelectSortShowToggle");
        selectPowerShowShipTips = GetController<Toggle>("SelectPowerShowShipTipsToggle");

        showKeyWord = GetController<Toggle>("ShowKeyWordToggle");
        showUnitColorMark = GetController<Toggle>("ShowUnitColorToggle");

        yellToggle = GetController<Toggle>("YellToggle");
        pilotMonoToggle = GetController<Toggle>("PilotMonoToggle");

        keyboardShowToggle = GetController<Toggle>("KeyboardShowToggle");

        notBattleRalateHideToggle = GetController<Toggle>("NotBattleRalateHideToggle");

        upgradePreviewEnableToggle = GetController<Toggle>("UpgradePreviewEnableToggle");

        doubleCheck = GetController<Toggle>("DoubleCheckToggle");

        doubleCheckBattle = GetController<Toggle>("DoubleCheckBattleToggle");

        usePowerCat = GetController<Toggle>("UsePowerCatToggle");
        usePowerCatPaw = GetController<Toggle>("UsePowerCatPawToggle");

        quickAni = GetController<Toggle>("QuickAniToggle");

        closeSomeVFX = GetController<Toggle>("CloseSomeVFXToggle");
    }

    public override void Show()
    {
        // Reloads the panel from Define.systemValue on every open. Toggles and dropdowns use the
        // WithoutNotify setters, so syncing them doesn't fire their change callbacks.
        base.Show();
        // A fresh open starts with no pending resolution event.
        changedResolution = false;
        RandomTipsSet();
        // Each audio value is shown as a whole percentage; for example, a stored 80 gives slider
        // value 80 and the label "80%".
        mainAudio.value = Define.systemValue.mainAudioNum;
        mainAudioNum.text = Define.systemValue.mainAudioNum.ToString() + "%";
        music.value = Define.systemValue.musicNum;
        musicNum.text = Define.systemValue.musicNum.ToString() + "%";
        sound.value = Define.systemValue.soundNum;
        soundNum.text = Define.systemValue.soundNum.ToString() + "%";
        textSizeSlider.value = Define.systemValue.fontScale;
        // F2 gives two decimals, so a scale of 1.1 reads "1.10".
        textSizeNum.text = Define.systemValue.fontScale.ToString("F2");
        textDropdown.SetValueWithoutNotify(Define.systemValue.languageIndex);

        history = Singleton<UIManager>.Instance().GetPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics);

        // CheckAction is handed the current window size and a callback that selects the reported
        // index in the aspect dropdown.
        Singleton<ScreenManager>.Instance().CheckAction(Screen.width, Screen.height, (index) => { aspectDropdown.SetValueWithoutNotify(index); });

        // Only the toggle for the current mode is set on here; other modes set no toggle.
        switch (Screen.fullScreenMode)
        {
            case FullScreenMode.ExclusiveFullScreen:
                fullScreenToggle.SetIsOnWithoutNotify(true);
                break;

            case FullScreenMode.FullScreenWindow:
                fullScreenWindowToggle.SetIsOnWithoutNotify(true);
                break;

            case FullScreenMode.Windowed:
                windowToggle.SetIsOnWithoutNotify(true);
                break;
        }

        // Reverse of the FrameRateDropdown mapping in OnDropDownChanged: 30, 60, 90, 120 and -1
        // select indices 0 to 4. Any other stored rate selects index 1, the 60 entry, through the
        // value setter rather than the silent one.
        switch (Define.systemValue.targetFrameRate)
        {
            case 30:
                frameRateDropdown.SetValueWithoutNotify(0);
                break;

            case 60:
                frameRateDropdown.SetValueWithoutNotify(1);
                break;

            case 90:
                frameRateDropdown.SetValueWithoutNotify(2);
                break;

            case 120:
                frameRateDropdown.SetValueWithoutNotify(3);
                break;

            case -1:
                frameRateDropdown.SetValueWithoutNotify(4);
                break;

            default:
                frameRateDropdown.value = 1;
                break;
        }

        // Only a stored vSyncCount of exactly 1 checks the toggle; 0, or 2 and more, leave it off.
        if (Define.systemValue.vSyncCount == 1)
        {
            vSyncToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            vSyncToggle.SetIsOnWithoutNotify(false);
        }

        // The toggle is inverted against the stored flag: closeSomeVFX 1 shows it off, while 0 or
        // any other value shows it on, matching the write-back in OnValueChanged.
        if (Define.systemValue.closeSomeVFX == 1)
        {
            closeSomeVFX.SetIsOnWithoutNotify(false);
        }
        else
        {
            closeSomeVFX.SetIsOnWithoutNotify(true);
        }

        // With no wanted process, both GiveUp and Exit are hidden. While the run goes on both are shown.
        // Any other status hides GiveUp and shows Exit.
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            giveUp.gameObject.SetActive(false);
            Exit.gameObject.SetActive(false);
        }
        else
        {
            switch (Singleton<WantedManager>.Instance().wantedProcess.processStatus)
            {
                case WantedProcessStatus.Continue:
                    giveUp.gameObject.SetActive(true);
                    Exit.gameObject.SetActive(true);
                    break;

                default:
                    giveUp.gameObject.SetActive(false);
                    Exit.gameObject.SetActive(true);
                    break;
            }
        }

        // HistoryBack appears only while the history panel exists and is active.
        if (history != null && history.gameObject.activeInHierarchy)
        {
            historyBack.SetActive(true);
        }
        else
        {
            historyBack.SetActive(false);
        }

        // Win with onBossSuccessive shows the boss-fight give-up button. Win already hid GiveUp in
        // the switch above, so in effect this only adds the other button.
        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.processStatus == WantedProcessStatus.Win && Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
        {
            historyFightGiveUp.SetActive(true);
            giveUp.gameObject.SetActive(false);
        }
        else
        {
            historyFightGiveUp.SetActive(false);
        }

        // The blocks from here through the cat options copy each bool setting onto its toggle one
        // to one.
        if (Define.systemValue.quickSelectSort)
        {
            quickSelectSort.SetIsOnWithoutNotify(true);
        }
        else
        {
            quickSelectSort.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.quickSelectSortShow)
        {
            quickSelectSortShow.SetIsOnWithoutNotify(true);
        }
        else
        {
            quickSelectSortShow.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.selectPowerShowShipTips)
        {
            selectPowerShowShipTips.SetIsOnWithoutNotify(true);
        }
        else
        {
            selectPowerShowShipTips.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.showKeyWord)
        {
            showKeyWord.SetIsOnWithoutNotify(true);
        }
        else
        {
            showKeyWord.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.showUnitColorMark)
        {
            showUnitColorMark.SetIsOnWithoutNotify(true);
        }
        else
        {
            showUnitColorMark.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.yellOn)
        {
            yellToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            yellToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.pilotMonoOn)
        {
            pilotMonoToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            pilotMonoToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.keyboardShowOn)
        {
            keyboardShowToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            keyboardShowToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.notBattleRelateHide)
        {
            notBattleRalateHideToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            notBattleRalateHideToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.upgradepreviewenable)
        {
            upgradePreviewEnableToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            upgradePreviewEnableToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.doubleCheck)
        {
            doubleCheck.SetIsOnWithoutNotify(true);
        }
        else
        {
            doubleCheck.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.doubleCheckBattle)
        {
            doubleCheckBattle.SetIsOnWithoutNotify(true);
        }
        else
        {
            doubleCheckBattle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.useCatPower)
        {
            usePowerCat.SetIsOnWithoutNotify(true);
        }
        else
        {
            usePowerCat.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.useCatPawPower)
        {
            usePowerCatPaw.SetIsOnWithoutNotify(true);
        }
        else
        {
            usePowerCatPaw.SetIsOnWithoutNotify(false);
        }

        // This also normalizes the stored speed: any value below 1 becomes Define.quickAniSpeed
        // with the toggle on, and 1 or more becomes exactly 1 with the toggle off. For example, a
        // stored 1.5 is written back as 1.
        if (Define.systemValue.aniSpeed < 1)
        {
            Define.systemValue.aniSpeed = Define.quickAniSpeed;
            quickAni.SetIsOnWithoutNotify(true);
        }
        else
        {
            Define.systemValue.aniSpeed = 1f;
            quickAni.SetIsOnWithoutNotify(false);
        }

        // Each open starts on the first tab, with systemObj shown and the game content, reset
        // button and rebind panel hidden.
        selectGroup.SetSelected(0);
        systemObj.SetActive(true);
        gameObj.SetActive(false);
        resetKey.SetActive(false);
        keyrebindObj.Hide();

        // The tutorial button and the tips line stay hidden until the first battle tutorial is
        // over.
        if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_01))
        {
            tutorialButton.gameObject.SetActive(true);
            tips.gameObject.SetActive(true);
        }
        else
        {
            tutorialButton.gameObject.SetActive(false);
            tips.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each audio branch echoes the value to its slider and label, applies it, and stores it as an
    /// int. For 75 the label reads "75%", the engine gets 0.75 and 75 is stored; the cast drops any
    /// fraction, so 75.6 is stored as 75.
    /// </summary>
    protected override void OnSliderChanged(string sliderName, float value)
    {
        if (sliderName == "MainAudioSlider")
        {
            mainAudio.value = value;
            mainAudioNum.text = value.ToString() + "%";
            // Main volume goes to AudioListener.volume, the engine's global 0 to 1 gain; music and
            // sound go through AudioManager instead.
            AudioListener.volume = value / 100f;
            Define.systemValue.mainAudioNum = (int)value;
            return;
        }
        if (sliderName == "MusicSlider")
        {
            music.value = value;
            musicNum.text = value.ToString() + "%";
            Singleton<AudioManager>.Instance().ChangeBackgroundMusicValue(value / 100f);
            Define.systemValue.musicNum = (int)value;
            return;
        }
        if (sliderName == "SoundSlider")
        {
            sound.value = value;
            soundNum.text = value.ToString() + "%";
            Singleton<AudioManager>.Instance().ChangeSoundValue(value / 100f);
            Define.systemValue.soundNum = (int)value;
            return;
        }
        if (sliderName == "TextSizeSlider")
        {
            textSizeSlider.value = value;
            textSizeNum.text = value.ToString("F2");
            Define.systemValue.fontScale = value;
            // The scale is stored before the event fires, so refreshFontScale handlers that read
            // systemValue see the new scale.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshFontScale);
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Screen changes made while the panel was open are announced once here, on close, rather
        // than once per change.
        if (changedResolution)
        {
            changedResolution = false;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.changedResolution);
        }
    }

    /// <summary>
    /// Leaves for the launcher screen. If the launcher panel is already active, it only closes this
    /// panel. Otherwise an unfinished battle is flagged battleOver and ended before WantedManager
    /// shows the launcher.
    /// </summary>
    private void ToLauncherPanel()
    {
        //清空弹出过的面板
        Singleton<UIManager>.Instance().ClearHidePanels();
        if (Singleton<UIManager>.Instance().GetPanelActiveStatus<LauncherPanel>(FilePath.launcherPanel))
        {
            Hide();
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
        {
            Singleton<BattleManager>.Instance().battleOver = true;
            Singleton<BattleManager>.Instance().BattleEnd();
        }
        Hide();
        Singleton<WantedManager>.Instance().ShowLauncherPanel(EnemyType.Nomal);
    }

    /// <summary>
    /// Most branches return. HistoryBack carries on to the later checks when the history panel
    /// isn't active, and the last three branches have no return; each name still matches at most
    /// one branch.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        if (btnName == "Continue")
        {
            Hide();
            // Continue closes the panel and saves the settings; it and HistoryBack are the only
            // places in this class that save.
            Singleton<SaveManager>.Instance().SaveSystemData();
            return;
        }
        if (btnName == "Exit")
        {
            ToLauncherPanel();
            return;
        }
        if (btnName == "GiveUp")
        {
            // Giving up asks for confirmation first; GiveUp runs only as the confirm callback.
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
            {
                panel.Init(LeanLocalization.GetTranslationText("ESCPanel/GiveUpCheckInfo"), GiveUp, true, null, false);
            });
            return;
        }
        if (btnName == "Tutorial")
        {
            Hide();
            // This panel hides first, and TutorialDicPanel is shown on the System layer from
            // inside the load panel's callback.
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
            {
                loadPanel.Init(() =>
                {
                    Singleton<UIManager>.Instance().ShowPanel<TutorialDicPanel>(FilePath.tutorialDicPanel, UI_Layer.System, null);
                }, 0.2f, 0.2f, 0.01f);
            });
            return;
        }
        // The three tab branches differ only in which root is active and whether the rebind panel
        // is shown.
        if (btnName == "SystemButton")
        {
            selectGroup.SetSelected("SystemButton");
            systemObj.SetActive(true);
            gameObj.SetActive(false);
            resetKey.SetActive(false);

            keyrebindObj.Hide();
            return;
        }
        if (btnName == "GameButton")
        {
            selectGroup.SetSelected("GameButton");
            systemObj.SetActive(false);
            gameObj.SetActive(true);
            resetKey.SetActive(false);

            keyrebindObj.Hide();
            return;
        }
        if (btnName == "KeyRebindButton")
        {
            selectGroup.SetSelected("KeyRebindButton");
            systemObj.SetActive(false);
            gameObj.SetActive(false);
            resetKey.SetActive(true);

            keyrebindObj.Show();
            return;
        }
        if (btnName == "HistoryBack")
        {
            // Saves and returns to the history selection only while the history panel is active.
            if (history != null && history.gameObject.activeInHierarchy)
            {
                Hide();
                Singleton<SaveManager>.Instance().SaveSystemData();
                history.BackToHistorySelect();
                return;
            }
        }
        if (btnName == "HistoryFightGiveUp")
        {
            // Uses the same confirmation text as GiveUp, but confirming runs
            // GiveUpHistoryBossFight.
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
            {
                panel.Init(LeanLocalization.GetTranslationText("ESCPanel/GiveUpCheckInfo"), GiveUpHistoryBossFight, true, null, false);
            });
        }
        if (btnName == "ResetKey")
        {
            // Key reset goes through a confirmation; only its confirm callback calls ResetAllKey.
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
            {
                panel.Init(LeanLocalization.GetTranslationText("ESCPanel/ResetKeyCehck"), ResetAllKey, true, null, false);
            });
        }
        if (btnName == "TipsButton")
        {
            // Steps to the next tip in order, wrapping at the end.
            NextTipsSet();
        }
    }

    private void ResetAllKey()
    {
        keyrebindObj.ResetKey();
    }

    /// <summary>
    /// Runs only while the run goes on. It ends the battle if needed, clears hidden
    /// panels and tutorial state, and reports a loss inside the load panel's callback. The loss is
    /// reported after the loading screen is up.
    /// </summary>
    private void GiveUp()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.processStatus != WantedProcessStatus.Continue)
        {
            return;
        }

        // Unlike ToLauncherPanel, battleOver isn't set here. BattleEnd is called only when the
        // turn status isn't BattleEnd yet.
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
        {
            Singleton<BattleManager>.Instance().BattleEnd();
        }
        Singleton<UIManager>.Instance().ClearHidePanels();
        Hide();
        Singleton<TutorialManager>.Instance().SignOut();
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
        {
            loadPanel.Init(() =>
            {
                Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Lose, false);
            });
        });
    }

    /// <summary>
    /// Hides first and does all teardown inside the load panel's callback: it ends an unfinished
    /// battle, clears open and hidden panels and the background, and calls
    /// HistoryBossFightProcess.OnLose last. It shows the load panel on the Middle layer, while the
    /// other loads in this class use Overlay.
    /// </summary>
    private void GiveUpHistoryBossFight()
    {
        Hide();

        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Middle, loadPanel =>
        {
            loadPanel.Init(() =>
            {
                if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
                {
                    Singleton<BattleManager>.Instance().BattleEnd();
                }
                Singleton<UIManager>.Instance().ClearAllPanel();
                Singleton<BackgroundManager>.Instance().HideBackground();
                Singleton<UIManager>.Instance().ClearHidePanels();
                HistoryBossFightProcess.OnLose();
            });
        });
    }

    /// <summary>
    /// Waits four frame ends before reading Screen.width and Screen.height again. The aspect
    /// dropdown, camera size and canvas are then refreshed from the size in effect a few frames
    /// after the change, not from the size in the same frame.
    /// </summary>
    private IEnumerator DelaySetCameraSize()
    {
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        Singleton<ScreenManager>.Instance().CheckAction(Screen.width, Screen.height, (index) => { aspectDropdown.SetValueWithoutNotify(index); });
        Singleton<UIManager>.Instance().SetCameraSize();
        Singleton<UIManager>.Instance().RefreshCanvas();
    }

    protected override void OnDropDownChanged(string dropDownName, int value)
    {
        // Aspect changes are ignored while the load panel is active in the hierarchy.
        if (dropDownName == "AspectDropdown")
        {
            LoadPanel loadPanel = Singleton<UIManager>.Instance().GetPanel<LoadPanel>(FilePath.loadPanel);
            if (loadPanel != null && loadPanel.gameObject.activeInHierarchy)
            {
                return;
            }
            Singleton<ScreenManager>.Instance().SetResolution(value);
            // StartCoroutine ties the refresh to this object; Unity stops it if the object is
            // deactivated before the four frames pass.
            StartCoroutine(DelaySetCameraSize());
            changedResolution = true;
            return;
        }
        if (dropDownName == "FrameRateDropdown")
        {
            // Maps index to rate: 0→30, 1→60, 2→90, 3→120, 4→-1, and anything else to 60.
            switch (value)
            {
                case 0:
                    Application.targetFrameRate = 30;
                    break;

                case 1:
                    Application.targetFrameRate = 60;
                    break;

                case 2:
                    Application.targetFrameRate = 90;
                    break;

                case 3:
                    Application.targetFrameRate = 120;
                    break;

                case 4:
                    Application.targetFrameRate = -1;
                    break;

                default:
                    Application.targetFrameRate = 60;
                    break;
            }

            // The applied engine value is stored, so an index of 7 stores 60, which Show's reverse
            // mapping finds again.
            Define.systemValue.targetFrameRate = Application.targetFrameRate;
            return;
        }
        if (dropDownName == "TextDropdown")
        {
            // During a wanted process, a language switch needs confirmation and then returns to
            // the launcher, even when the index isn't a known key. Declining puts the dropdown
            // back on the stored languageIndex.
            if (Singleton<WantedManager>.Instance().wantedProcess != null)
            {
                Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
                {
                    panel.Init(LeanLocalization.GetTranslationText("CheckConfirm/LanguageNoitce"), () =>
                    {
                        if (Launcher.languageDic.ContainsKey(value))
                        {
                            ChangeLanguage(value);
                        }
                        ToLauncherPanel();
                    }, true, () => { textDropdown.SetValueWithoutNotify(Define.systemValue.languageIndex); }, false);
                });
                return;
            }

            // Outside a process the change applies at once, and an index not found in languageDic
            // is ignored.
            if (Launcher.languageDic.ContainsKey(value))
            {
                ChangeLanguage(value);
            }
        }
    }

    /// <summary>
    /// Stores the index, refreshes the TMP font order for it, then switches LeanLocalization to the
    /// language name. The Dictionary indexer throws for a missing key, so the callers in this class
    /// check ContainsKey first.
    /// </summary>
    public void ChangeLanguage(int value)
    {
        Define.systemValue.languageIndex = value;
        TMP_FontSequnce.instance.RefreshOrder(value);
        LeanLocalization.SetCurrentLanguageAll(Launcher.languageDic[value]);
    }

    /// <summary>
    /// Each branch writes the change into Define.systemValue or the engine at once; nothing is
    /// saved here.
    /// </summary>
    protected override void OnValueChanged(string toggleName, bool value)
    {
        if (toggleName == "FullScreenToggle")
        {
            // Only the toggle that turns on applies its mode; its off event does nothing.
            if (value)
            {
                // A failing mode switch is logged and rethrown, so changedResolution stays unset
                // for it.
                try
                {
                    Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                }
                catch (System.Exception)
                {
                    Debug.LogError("ExclusiveFullScreen Error");
                    throw;
                }
                changedResolution = true;
            }
            return;
        }
        if (toggleName == "FullScreenWindowToggle")
        {
            if (value)
            {
                try
                {
                    Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                }
                catch (System.Exception)
                {
                    Debug.LogError("ExclusiveFullScreen Error");
                    throw;
                }
                changedResolution = true;
            }
            return;
        }
        if (toggleName == "WindowToggle")
        {
            if (value)
            {
                try
                {
                    Screen.fullScreenMode = FullScreenMode.Windowed;
                }
                catch (System.Exception)
                {
                    Debug.LogError("ExclusiveFullScreen Error");
                    throw;
                }
                changedResolution = true;
            }
            return;
        }
        if (toggleName == "vSyncToggle")
        {
            // vSync is stored as the engine's vSyncCount: 1 for on, 0 for off.
            if (value)
            {
                QualitySettings.vSyncCount = 1;
            }
            else
            {
                QualitySettings.vSyncCount = 0;
            }

            Define.systemValue.vSyncCount = QualitySettings.vSyncCount;
            return;
        }
        if (toggleName == "QuickSelectSortToggle")
        {
            Define.systemValue.quickSelectSort = value;
            return;
        }
        if (toggleName == "QuickSelectSortShowToggle")
        {
            Define.systemValue.quickSelectSortShow = value;
            // Whichever way this toggle went, quickSelectSort is forced on if it was off, and its
            // toggle is checked silently. For example, with both off, turning this one on leaves
            // both on.
            if (!Define.systemValue.quickSelectSort)
            {
                Define.systemValue.quickSelectSort = true;
                quickSelectSort.SetIsOnWithoutNotify(true);
            }
            return;
        }
        if (toggleName == "SelectPowerShowShipTipsToggle")
        {
            Define.systemValue.selectPowerShowShipTips = value;
            return;
        }
        if (toggleName == "ShowKeyWordToggle")
        {
            Define.systemValue.showKeyWord = value;
            return;
        }
        if (toggleName == "ShowUnitColorToggle")
        {
            Define.systemValue.showUnitColorMark = value;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.upgradeShowMarkChange);
            return;
        }
        if (toggleName == "YellToggle")
        {
            Define.systemValue.yellOn = value;
            return;
        }
        if (toggleName == "PilotMonoToggle")
        {
            Define.systemValue.pilotMonoOn = value;
            return;
        }
        if (toggleName == "KeyboardShowToggle")
        {
            Define.systemValue.keyboardShowOn = value;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.keyboardShowOn);
            return;
        }
        if (toggleName == "NotBattleRalateHideToggle")
        {
            Define.systemValue.notBattleRelateHide = value;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshTreasure);
            return;
        }
        if (toggleName == "UpgradePreviewEnableToggle")
        {
            Define.systemValue.upgradepreviewenable = value;
            return;
        }
        if (toggleName == "DoubleCheckToggle")
        {
            Define.systemValue.doubleCheck = value;
            return;
        }
        if (toggleName == "DoubleCheckBattleToggle")
        {
            Define.systemValue.doubleCheckBattle = value;
            return;
        }
        if (toggleName == "UsePowerCatToggle")
        {
            // Both cat options write their flag before calling PowerVisual.LoadSprite and firing
            // the powerVisualChange event.
            Define.systemValue.useCatPower = value;
            PowerVisual.LoadSprite();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.powerVisualChange);
            return;
        }
        if (toggleName == "UsePowerCatPawToggle")
        {
            Define.systemValue.useCatPawPower = value;
            PowerVisual.LoadSprite();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.powerVisualChange);
            return;
        }
        if (toggleName == "QuickAniToggle")
        {
            // On stores Define.quickAniSpeed and off stores exactly 1, the same pair that Show
            // normalizes to.
            if (value)
            {
                Define.systemValue.aniSpeed = Define.quickAniSpeed;
            }
            else
            {
                Define.systemValue.aniSpeed = 1f;
            }
            return;
        }
        if (toggleName == "CloseSomeVFXToggle")
        {
            // Stored inverted: toggle on writes 0 and off writes 1, matching the inverted read in
            // Show.
            if (value)
            {
                Define.systemValue.closeSomeVFX = 0;
            }
            else
            {
                Define.systemValue.closeSomeVFX = 1;
            }
            return;
        }
    }

    /// <summary>
    /// The step buttons move a slider by 1 percent, or by 0.01 for the font scale; Unity's Slider
    /// clamps the value to its min and max.
    /// </summary>
    public void MainAudioUp()
    {
        mainAudio.value++;
    }

    public void MainAudioDown()
    {
        mainAudio.value--;
    }

    public void MusicUp()
    {
        music.value++;
    }

    public void MusicDown()
    {
        music.value--;
    }

    public void SoundUp()
    {
        sound.value++;
    }

    public void SoundDown()
    {
        sound.value--;
    }

    public void FontSizeUp()
    {
        textSizeSlider.value += 0.01f;
    }

    public void FontSizeDown()
    {
        textSizeSlider.value -= 0.01f;
    }

    /// <summary>
    /// Builds the keys ESCTips/100 to ESCTips/111, skipping 107, which gives 11 tips at indices 0
    /// to 10.
    /// </summary>
    private void InitTipsStrings()
    {
        for (int i = 100; i <= 111; i++)
        {
            if (i != 107)
            {
                tipsStrings.Add("ESCTips/" + i);
            }
        }
    }

    /// <summary>
    /// Advances and wraps: from index 10, the count reaches 11, equals Count, and resets to 0.
    /// </summary>
    private void NextTipsSet()
    {
        currentTipsIndex++;
        if (currentTipsIndex >= tipsStrings.Count)
        {
            currentTipsIndex = 0;
        }

        tips.TranslationName = tipsStrings[currentTipsIndex];
    }

    /// <summary>
    /// Picks a starting tip on each Show. The result is used directly as an index, so SystemRandom
    /// has to return a value from 0 to Count-1 here.
    /// </summary>
    private void RandomTipsSet()
    {
        currentTipsIndex = UtilsClass.SystemRandom(0, tipsStrings.Count);

        tips.TranslationName = tipsStrings[currentTipsIndex];
    }
}
