/*
 * Drives the screen where the player picks a ship, a pilot, a difficulty and an optional seed,
 * then starts a run. Show resets the save-backed state and layout and builds the ship buttons. A
 * ship click goes through OnSelect, which loads that ship's pilots into the talent panel. A pilot
 * pick goes through OnSelectPilot, which opens or closes the right column and reapplies pilot
 * talents to the displayed ship. Start hands the chosen ship data, pilot, difficulty, seed and
 * optional custom mod to WantedManager. Layout columns open through preferredWidth tweens, and the
 * seed setters feed back into the same ship and pilot selection path.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using Lean.Localization;
using UnityEngine.UI;
using DG.Tweening;
using Febucci.UI.Examples;
using System;
using Utils;
using System.Linq;

public class ShipSelectPanel : BasePanel
{
    #region Base
    private Button startWanted;
    private TMPro.TextMeshProUGUI difficultyNum;
    private TMPro.TextMeshProUGUI difficultyInfoHighest;
    private TMPro.TextMeshProUGUI difficultyInfo;
    private TMPro.TextMeshProUGUI demoDifficultyInfo;
    private TMPro.TextMeshProUGUI talentText;
    public GameObject difficultyObject;
    public GameObject difficultyInfoObject;
    public DifficultyInfoRefresher difficultyInfoRefresher;

    public SelectableExtension DifficultyImage;
    public ButtonExtension diffLeft;
    public ButtonExtension diffRight;

    public SelectableExtension unlockSelectable;
    public BasePanel unlockObj;
    public TMPro.TextMeshProUGUI unlockText;
    /// <summary>
    /// Ship buttons reused across refreshes; RefreshShipAndPilotForSeed searches only this list, so
    /// a ship with no button here cannot be reached through a seed.
    /// </summary>
    public List<ShipSelectButton> buttons;
    public ButtonSelectGroup buttonSelectGroup;

    /// <summary>
    /// Chosen difficulty; OnUp and OnDown keep it between 0 and difficultyLimit.
    /// </summary>
    private int selectDifficulty;
    /// <summary>
    /// Highest difficulty for the selected ship, taken from SaveDataShip.GetDiff in OnSelect.
    /// </summary>
    private int difficultyLimit;

    private SaveData saveData;
    public SaveDataShip saveShipData;
    /// <summary>
    /// Pilot list handed to talentPanel.Init; Roll clears and refills this same list object, so the
    /// talent panel and this panel share it.
    /// </summary>
    private List<Pilot> saveShipDataPilots;

    private ShipShowController playerShip;
    private BarController bar;

    public TalentPanel talentPanel;

    public GameObject selectShipsContent;
    public GameObject selectTitle;

    public UIAAHideController talentExtraInfo;
    public UIAAHideController roll;
    public ButtonExtension rollButton;
    public TMPro.TextMeshProUGUI rollText;

    public UIAAHideController startContent;

    public ButtonSelectGroupPage selectGroup;

    #endregion Base

    #region for Element Ani

    public GameObject desAni_1;
    public GameObject desAni_2;
    public TMPro.TextMeshProUGUI des1;
    public TMPro.TextMeshProUGUI des2;
    public LayoutElement element0;
    public LayoutElement element1;
    public LayoutElement element2;
    public GameObject leftContent;
    public GameObject centerContent;
    public GameObject rightContent;
    public GameObject centerVline;
    public GameObject rightVline;
    public GameObject leftTitle;
    public GameObject leftButtons;
    public Transform leftTitleAfter;
    public Transform leftButtonsAfter;
    public TMPro.TextMeshProUGUI totalLV;

    private Image selectHead;
    private Sprite defautHead;

    public ButtonExtension selectButton;

    /// <summary>
    /// Pilot chosen in the pilot select panel; Roll passes it to RandomPilot and
    /// RefreshSelectPilot(null) clears it.
    /// </summary>
    private Tool.Database.DataPilot rollSelectDataPilot;

    /// <summary>
    /// Slide-in tween of the ship model; DestroyShip kills it so its callbacks never move a
    /// destroyed transform.
    /// </summary>
    private Tween shipMoveTween;

    #endregion for Element Ani
    #region for Roll
    /// <summary>
    /// Seconds since the last roll; Update counts it up until it reaches rerollLimit, so rolls are
    /// at least 0.2 s apart.
    /// </summary>
    private float rerollTime = 0f;
    private float rerollLimit = .2f;

    #endregion for Roll

    /// <summary>
    /// Duration in seconds of the column-width tweens and of the ship slide-in.
    /// </summary>
    private float elementAniTime = .5f;
    /// <summary>
    /// Start positions that Show restores before OnSelect moves the title and buttons to their
    /// leftTitleAfter and leftButtonsAfter spots.
    /// </summary>
    private Vector3 leftTitleInit = new Vector3(400, 200, 0);
    private Vector3 leftButtonsInit = new Vector3(400, 0, 0);

    private CanvasScaler canvasScaler;

    /// <summary>
    /// Set when the last talent pass changed the ship, so HandleForBigShip redraws once more to
    /// undo that change after the pilot is cleared or replaced.
    /// </summary>
    private bool refreshOnDeselect;

    #region for CusMod

    /// <summary>
    /// Optional custom mode from Init; null means the normal mode. It switches the pilot list, the
    /// Close target, whether random talents apply and the phase setup.
    /// </summary>
    private CusMod cusMod;

    #endregion for CusMod

    #region Seed stuff
    public ButtonExtension seedButton;
    public TMPro.TextMeshProUGUI seedText;
    /// <summary>
    /// Last pilot picked by hand, with its shipID set in OnSelectPilot; clearing the seed restores
    /// this pilot.
    /// </summary>
    private Pilot choice_if_no_seed;
    /// <summary>
    /// First eight characters of the normalized seed, or null when no seed is set.
    /// </summary>
    private string world_seed;
    /// <summary>
    /// Combined seed text, built from world_seed and the current pilot's seed form.
    /// </summary>
    private string seedString
    {
        get
        {
            // world_seed is checked first, so the pilot_seed getter, which reads saveShipData,
            // never runs while no seed is set.
            if (world_seed == null)
                return null;
            else if (pilot_seed == null)
                return world_seed;
            else
                return world_seed + "-" + pilot_seed;
        }
        set
        {
            // A null or empty seed clears world_seed before pilot_seed, so the pilot_seed setter
            // takes its no-seed branch and brings back choice_if_no_seed.
            if (value == null || value.Length == 0)
            {
                world_seed = null;
                pilot_seed = null;
            }
            else
            {
                // Keeps only ASCII letters and digits in upper case and caps the result at 16
                // characters, e.g. "ab-cd ef" becomes "ABCDEF".
                string seed = Regex.Replace(value, "[^a-zA-Z0-9]", "").ToUpper();
                if (seed.Length > 16)
                    seed = seed.Substring(0, 16);
                // Eight characters or fewer form only the world part, left-padded with zeros:
                // "AB12" becomes "0000AB12". pilot_seed is not assigned in this branch.
                if (seed.Length <= 8)
                    world_seed = seed.PadLeft(8, '0');
                else
                {
                    // Longer input is split after eight characters: "ABCDEFGH12345" gives world
                    // "ABCDEFGH" and pilot "12345". world_seed is set first, so the pilot_seed
                    // setter parses the remainder.
                    world_seed = seed.Substring(0, 8 - 0);
                    pilot_seed = seed.Substring(8, seed.Length - 8);
                }
            }
        }
    }
    // get/set the pilot_seed of the used seed in shipselectpanel, and the corresponding talents in the talent panel
    private string pilot_seed
    {
        // Derived from the current pilot rather than stored, so the seed always reflects whichever
        // pilot is selected.
        get { return Utils.UtilsClass.PilotToSeedFormat(saveShipData.currentPilot); }
        set
        {
            Pilot pilot;
            // With a world seed, the text is parsed into a pilot. Without one, the hand-picked
            // pilot is restored, and nothing happens if it is already current.
            if (world_seed != null)  // with world seed
            {
                pilot = Utils.UtilsClass.PilotFromSeedFormat(value);
                if (pilot == null)
                {
                    // An unparseable pilot part only shows a tip; the current pilot and the
                    // world_seed set just before stay as they are.
                    Singleton<UIManager>.Instance().ShowTips(true, LeanLocalization.GetTranslationText("ShipSelectPanel/SeedNotValid"));
                    return;
                }
            }
            else  // without world seed
            {
                if (saveShipData.currentPilot == choice_if_no_seed)
                    return;
                pilot = choice_if_no_seed;
            }
            // change currentPilot
            saveShipData.currentPilot = pilot;
            // refresh ship and pilot display
            RefreshShipAndPilotForSeed(pilot.shipID);
        }
    }
    #endregion Seed stuff

    /// <summary>
    /// Finds the shared bar when none is assigned, wires hover on the difficulty image to the
    /// detailed info popup and caches the canvas scaler that OnSelect uses for column width.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (bar == null)
        {
            GameObject barObject = GameObject.Find("Bar");
            if (barObject != null)
            {
                bar = barObject.GetComponent<BarController>();
            }
        }

        DifficultyImage.AddPointEnter(DifInfoShow);
        DifficultyImage.AddPointExit(DifInfoHide);
        canvasScaler = Singleton<UIManager>.Instance().canvaScaler;
    }
    /// <summary>
    /// Call before Show to choose between custom mode and normal mode; null selects normal mode.
    /// </summary>
    public void Init(CusMod cusMod=null)
    {
        this.cusMod = cusMod;
    }
    public override void Show()
    {
        base.Show();
        des1.text = LeanLocalization.GetTranslationText("ShipSelectPanel/AniDes1");
        des2.text = LeanLocalization.GetTranslationText("ShipSelectPanel/AniDes2");
        des1.GetComponent<SetTextOnEnable>().Restart();
        des2.GetComponent<SetTextOnEnable>().Restart();

        // Save data must be loaded before the unlock checks and the button build, which read
        // totalLV and the ship list from it.
        saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        // The ship, pilots and world seed are cleared on every open, so no seed carries over
        // between visits.
        saveShipData = null;
        saveShipDataPilots = null;
        world_seed = null;
        #region Check
        CheckUnlockPilot();
        CheckDifficulty9();
        #endregion



        RefreshSelectButton();

        // Each control is looked up by name only on the first Show and cached in its field
        // afterwards.
        if (difficultyNum == null)
            difficultyNum = GetController<TMPro.TextMeshProUGUI>("DifficultyNumText");
        if (difficultyInfo == null)
            difficultyInfo = GetController<TMPro.TextMeshProUGUI>("DifficultyInfo");
        if (difficultyInfoHighest == null)
            difficultyInfoHighest = GetController<TMPro.TextMeshProUGUI>("DifficultyInfoHighest");
        if (demoDifficultyInfo == null)
            demoDifficultyInfo = GetController<TMPro.TextMeshProUGUI>("DEMODifficultyText");
        if (startWanted == null)
            startWanted = GetController<Button>("Start");
        if (talentText == null)
            talentText = GetController<TMPro.TextMeshProUGUI>("TalentText");
        if (selectHead == null)
        {
            selectHead = GetController<Image>("SelectPilotButtonHead");
            // The default head sprite is captured only at the first lookup, so
            // RefreshSelectPilot(null) always restores that original image.
            defautHead = selectHead.sprite;
        }
        if (selectButton == null)
            selectButton = GetController<ButtonExtension>("SelectPilotButton");

        Singleton<ShipDatasManager>.Instance().InitPlayerShipDatas();
        leftTitle.transform.localPosition = leftTitleInit;
        leftButtons.transform.localPosition = leftButtonsInit;

        desAni_1.gameObject.SetActive(true);
        // Turning leftContent off and on again re-fires OnEnable on its components each time the
        // panel opens.
        leftContent.gameObject.SetActive(false);
        leftContent.gameObject.SetActive(true);
        rightContent.gameObject.SetActive(false);
        rightVline.gameObject.SetActive(false);
        centerContent.gameObject.SetActive(false);
        centerVline.gameObject.SetActive(false);

        // A zero width doubles as a flag: OnSelect runs the column-opening animation and tutorials
        // only while element1 is still collapsed.
        element1.preferredWidth = 0;
        element2.preferredWidth = 0;

        // The selection is cleared here; the ship buttons were already rebuilt by
        // RefreshSelectButton above.
        selectGroup.ClearSet();

        RollText();
        RefreshSelectPilot(null);

        if (bar != null)
            bar.gameObject.SetActive(false);

        // Removes any refit preview that may still exist.
        ShipRefitController.DestroyShipRefit();
        if (!Define.demo)
            totalLV.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/TotalLV"), saveData.totalLV);
        else
            totalLV.text = string.Format(LeanLocalization.GetTranslationText("DEMO/LV"), saveData.totalLV);

        // selectDifficulty and difficultyLimit are not reset in Show, so the arrows first reflect
        // whatever values remain from earlier.
        CheckDiffLeftAndRight();

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "UI_PanelOpen_BountyLogo");

        InitUnlock();
        RefreshSeed();
    }

    /// <summary>
    /// Builds the hint listing what the next total level unlocks; one line per category, and a line
    /// appears only when its count is nonzero.
    /// </summary>
    private void InitUnlock()
    {
        unlockText.text = null;
        // Level 0 and the level cap show no hint.
        if (saveData.totalLV == 0 || saveData.totalLV == Define.lvLimit)
        {
            unlockObj.gameObject.SetActive(false);
            unlockSelectable.enabled = false;
            return;
        }

        // e.g. totalLV 4 looks for locked ships and pilots and type-1 talents whose unlock level
        // is exactly 5.
        int unlockLV = saveData.totalLV + 1;

        List<int> unlockShip = new List<int>();
        foreach (var item in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            if (!item.unlock && DataShipManager.Instance().GetDataByID(item.shipID).UnlockLV == unlockLV)
            {
                unlockShip.Add(item.shipID);
            }
        }

        List<DataPilot> unlockPilot = new List<DataPilot>();
        foreach (var item in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataPilots)
        {
            if (!item.unlock)
            {
                DataPilot data = DataPilotManager.Instance().GetDataByID(item.ID);
                if (data != null && data.UnlockLv == unlockLV)
                {
                    unlockPilot.Add(data);
                }
            }
        }

        List<DataTalent> unlockTalent = new List<DataTalent>();
        foreach (var item in DataTalentManager.Instance().GetDataListByInGame(true))
        {
            if (item.Type == 1 && item.UnlockLV == unlockLV)
            {
                unlockTalent.Add(item);
            }
        }

        if (unlockShip.Count > 0)
        {
            // A null text marks that no line has been added yet, so the first line gets no leading
            // newline.
            if (unlockText.text == null)
                unlockText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockShip"),unlockShip.Count);
            else
                unlockText.text = unlockText.text + "\n" + string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockShip"), unlockShip.Count);
        }

        if (unlockPilot.Count > 0)
        {
            if (unlockText.text == null)
                unlockText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockPilot"), unlockPilot.Count);
            else
                unlockText.text = unlockText.text + "\n" + string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockPilot"), unlockPilot.Count);
        }

        if (unlockTalent.Count > 0)
        {
            if (unlockText.text == null)
                unlockText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockRandomTalent"), unlockTalent.Count);
            else
                unlockText.text = unlockText.text + "\n" + string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockRandomTalent"), unlockTalent.Count);
        }

        // The hint shows only when some line was added. Its selectable stays disabled until
        // OnSelect enables it once a ship is chosen.
        unlockObj.gameObject.SetActive(unlockText.text != null);
        unlockSelectable.enabled = false;

    }

    #region SelectButton
    /// <summary>
    /// Hides every pooled button, keeps only ships whose data exists and is marked InGame, and
    /// fills at most one page of buttons.
    /// </summary>
    private void RefreshSelectButton()
    {
        foreach (ShipSelectButton button in buttons)
        {
            button.gameObject.SetActive(false);
        }

        List<SaveDataShip> shipList = new List<SaveDataShip>();
        foreach (SaveDataShip item in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            DataShip data = DataShipManager.Instance().GetDataByID(item.shipID);
            if (data != null && data.InGame)
            {
                shipList.Add(item);
            }
        }

        for(int i=0;i<Define.shipSelectPageLimit && i<shipList.Count;i++)
        {
            // The lambda captures the loop variable i; it runs at once, and no more buttons are
            // built than there are ships.
            UtilsClass.CreateResourcesByLowUse<ShipSelectButton>(buttons, selectGroup.transform, FilePath.shipSelectButton, (button) =>
            {
                button.Refresh(shipList[i], DataShipManager.Instance().GetDataByID(shipList[i].shipID), OnSelect, ShowDir.up);
            });
        }

        selectGroup.Init();

        // With more ships than one page, the page arrows go to both ends of the row and paging
        // rebinds the existing buttons instead of creating new ones.
        if(shipList.Count > Define.shipSelectPageLimit)
        {
            selectGroup.leftPage.transform.SetAsFirstSibling();
            selectGroup.rightPage.transform.SetAsLastSibling();
            selectGroup.InitPage(shipList.Count, () =>
            {
                int index = selectGroup.GetCurrentFirstIndex();

                // e.g. a page limit of 6 and 8 ships: on the page starting at index 6, buttons 0
                // and 1 show ships 6 and 7, and buttons 2 to 5 are hidden.
                for(int i=index;i<index+Define.shipSelectPageLimit;i++)
                {
                    int butIndex = i - index;
                    if (i >= shipList.Count)
                        selectGroup.buttonSelectGroupMembers[butIndex].gameObject.SetActive(false);
                    else if (i < shipList.Count)
                    {
                        selectGroup.buttonSelectGroupMembers[butIndex].GetComponent<ShipSelectButton>().Refresh(shipList[i], DataShipManager.Instance().GetDataByID(shipList[i].shipID), OnSelect, ShowDir.up);
                    }
                }
            });
        }
    }
    #endregion SelectButton
    #region Roll
    /// <summary>
    /// Shows the remaining rolls; the roll button is disabled exactly when none are left.
    /// </summary>
    public void RollText()
    {
        rollText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/Roll"), saveData.roll);
        if (saveData.roll == 0)
        {
            rollButton.interactable = false;
        }
        else
        {
            rollButton.interactable = true;
        }
    }

    #endregion Roll

    /// <summary>
    /// Removes the ship model along with the panel.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        DestroyShip();
    }
    #region difficulty & Talent

    /// <summary>
    /// Difficulty 0 has no summary line. Other levels use a localization key ending in the level
    /// number, formatted with that number.
    /// </summary>
    private void RefreshDifficulty()
    {
        if (selectDifficulty == 0)
            difficultyInfoHighest.text = null;
        else
            difficultyInfoHighest.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/DiffcultyString_" + selectDifficulty.ToString()), selectDifficulty) + "\n";
        difficultyNum.text = selectDifficulty.ToString();
    }
    /// <summary>
    /// Hovering swaps the short summary for the detailed refresher, and only for difficulty above
    /// 0.
    /// </summary>
    public void DifInfoShow()
    {
        if (selectDifficulty > 0)
        {
            difficultyInfoRefresher.Show();
            difficultyInfoRefresher.RefreshDifficultyInfo(selectDifficulty);
            difficultyInfoHighest.gameObject.SetActive(false);
        }
    }
    public void DifInfoHide()
    {
        difficultyInfoRefresher.Hide();
        difficultyInfoHighest.gameObject.SetActive(true);
    }
    #endregion difficulty & Talent

    /// <summary>
    /// The loading panel runs the callback during its transition, so this panel, the bar and the
    /// run start switch out behind the cover.
    /// </summary>
    private void StartGame()
    {
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (panel) =>
        {
            panel.Init(() =>
            {
                HideImmediately();
                Destroy(BarController.barController.gameObject);
                // The run starts with the ship data that OnSelect or the seed path last made
                // current.
                StartWanted(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.dataID, selectDifficulty);
            }, 0.4f, 0.3f, 0.2f, 0f);
        });
    }
    #region Button Response
    /// <summary>
    /// Dispatches by button name; each handled name returns at once.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        if (btnName == "Start")
        {
            // Start is ignored until a pilot is chosen, either automatically for a single-pilot
            // ship or by hand.
            if(saveShipData.currentPilot != null)
            {
                StartGame();
            }
            return;
        }
        if (btnName == "CloseButton")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (panel) =>
            {
                panel.Init(() =>
                {
                    HideImmediately();
                    Singleton<BackgroundManager>.Instance().HideBackground();
                    // Close returns to the panel this screen came from: the custom-mode panel when
                    // a cusMod is set, otherwise the launcher.
                    if (cusMod == null)
                        Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
                    else
                        Singleton<UIManager>.Instance().ShowPanel<CusModPanel>(FilePath.cusModPanel, UI_Layer.Bottom);
                }, 0.25f, 0.25f, 0.2f, 0f);
            });
            return;
        }
        if(btnName == "Up")
        {
            OnUp();
            return;
        }
        if (btnName == "Down")
        {
            OnDown();
            return;
        }

        if(btnName == "PilotDicInfoButton")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (panel) =>
            {
                panel.Init(() =>
                {
                    Singleton<UIManager>.Instance().ShowPanel<PilotDicInfoPanel>(FilePath.pilotDicInfoPanel, UI_Layer.Middle);
                }, 0.1f, 0.1f, 0.1f, 0f);
            });
            return;
        }
        if(btnName == "RollButton")
        {
            Roll();
            return;
        }
        if(btnName == "SelectPilotButton")
        {
            ShowSelectPilotPanel();
            return;
        }
        if (btnName == "SeedButton")
        {
            ShowSeedPanel();
            return;
        }
    }
    #endregion Button Response

    #region Roll

    /// <summary>
    /// Only runs the roll cooldown clock; it stops adding once the limit is reached.
    /// </summary>
    private void Update()
    {
        if(rerollTime < rerollLimit)
        {
            rerollTime += Time.deltaTime;
        }
    }
    #endregion Roll
    /// <summary>
    /// Raises the difficulty by one up to the ship's limit and saves it on the ship, so reselecting
    /// that ship restores the choice.
    /// </summary>
    private void OnUp()
    {
        if (selectDifficulty < difficultyLimit)
        {
            selectDifficulty += 1;
            if(saveShipData != null)
            {
                saveShipData.selectHandlyDifficulty = selectDifficulty;
            }
            RefreshDifficulty();
        }
        CheckDiffLeftAndRight();
    }

    /// <summary>
    /// Lowers the difficulty by one, never below 0, and saves it on the ship in the same way.
    /// </summary>
    private void OnDown()
    {
        if (selectDifficulty > 0)
        {
            selectDifficulty -= 1;
            if (saveShipData != null)
            {
                saveShipData.selectHandlyDifficulty = selectDifficulty;
            }
            RefreshDifficulty();
        }
        CheckDiffLeftAndRight();
    }

    /// <summary>
    /// Left is enabled whenever the difficulty is above 0, right whenever it differs from the
    /// limit; at 0 with a limit of 0 both are off.
    /// </summary>
    private void CheckDiffLeftAndRight()
    {
        if (selectDifficulty == 0 && selectDifficulty == difficultyLimit)
        {
            diffLeft.interactable = false;
            diffRight.interactable = false;
        }
        else if (selectDifficulty != 0 && selectDifficulty == difficultyLimit)
        {
            diffLeft.interactable = true;
            diffRight.interactable = false;
        }
        else if (selectDifficulty == 0 && selectDifficulty != difficultyLimit)
        {
            diffLeft.interactable = false;
            diffRight.interactable = true;
        }
        else
        {
            diffLeft.interactable = true;
            diffRight.interactable = true;
        }
    }
    /// <summary>
    /// CallBack  of ShipSelectButton
    /// </summary>
    private void OnSelect(ButtonSelectGroupMember groupMember, int shipID, bool force = false)
    {
        // Clicking the ship that is already selected does nothing unless force is set; the seed
        // path forces it to rebuild the pilot state.
        if(saveShipData != null && !force)
        {
            if (buttonSelectGroup.GetCurrentSelect() == groupMember && saveShipData.shipID == shipID)
                return;
        }
        buttonSelectGroup.SetSelected(groupMember);
        // Each selection builds fresh ship data, which discards any changes earlier talent passes
        // made to the previous instance.
        PlayerShipData playerShipData = new PlayerShipData(shipID);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData = playerShipData;
        ShowShip(playerShipData);

        #region Element Ani

        // Runs only while the center column is still collapsed: it tweens the width open, slides
        // the left items up and may show a tutorial.
        if (element1.preferredWidth == 0)
        {
            float width = 0;
            // e.g. with element0.minWidth 420 the target width is 1500. With height-matched
            // scaling, 1920 is first divided by Define.SizeScale().
            float toValue = (1920 - element0.minWidth);
            if(canvasScaler != null && canvasScaler.matchWidthOrHeight == 1)
            {
                toValue = 1920/Define.SizeScale() - element0.minWidth;
            }
            // The content stays hidden while the line and width animate and appears in OnComplete.
            centerContent.gameObject.SetActive(false);
            centerVline.gameObject.SetActive(true);
            DOTween.To(() => { return width; }, end => { width = end; }, toValue, elementAniTime).OnUpdate(() =>
            {
                element1.preferredWidth = width;
            }).OnComplete(() =>
            {
                centerContent.gameObject.SetActive(true);
            });
            desAni_1.GetComponent<UIAAHideController>().Hide();
            leftTitle.transform.DOLocalMove(leftTitleAfter.localPosition, 0.25f);
            leftButtons.transform.DOLocalMove(leftButtonsAfter.localPosition - new Vector3(0,60,0), 0.25f);

            // The first roll tutorial shows at total levels 1 to 4. From level 5 it is marked done
            // without being shown.
            if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_RandomPilot) &&
                saveData.totalLV >= 1)
            {
                if (saveData.totalLV < 5)
                {
                    Singleton<UIManager>.Instance().ShowPanel<Tutorial_RandomPilot>(FilePath.tutorial_RandomPilot, UI_Layer.System, (panel) =>
                    {
                        panel.Init(Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_RandomPilot));
                    });
                }
                else
                {
                    Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_RandomPilot).SetOver();
                }
            }

            // The second tutorial needs the first one done, total level 20 or more, and the
            // select-pilot button never clicked.
            if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_RandomPilot) &&
                saveData.totalLV >= 20 && !Define.systemValue.clickedSelectPilot &&
                !Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_RandomPilot2nd))
            {
                Singleton<UIManager>.Instance().ShowPanel<Tutorial_RandomPilot2nd>(FilePath.tutorial_RandomPilot2nd, UI_Layer.System, (panel) =>
                {
                    panel.Init(Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_RandomPilot2nd));
                });
            }
        }

        #endregion Element Ani
        // Toggling the talent panel re-fires its OnEnable before Init loads the new ship's pilots.
        talentPanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(true);
        saveShipData = saveData.GetSaveDataShip(shipID);
        // Custom mode uses a separate pilot list, so rolls made there do not replace the normal
        // list.
        if (cusMod == null)
            saveShipDataPilots = saveShipData.pilots;
        else
            saveShipDataPilots = saveShipData.pilotsForCusMod;
        selectGroup.SetSelected(groupMember);
        talentPanel.Init(saveShipData, saveShipDataPilots, OnSelectPilot, cusMod);

        // The pilot is cleared first; a ship with a single pilot gets it chosen automatically and
        // hides its select button.
        saveShipData.currentPilot = null;
        if (saveShipDataPilots.Count == 1)
        {
            saveShipData.currentPilot = saveShipDataPilots[0];
            talentPanel.pilotPanels[0].selectButton.gameObject.SetActive(false);
        }
        else
        {
            saveShipData.currentPilot = null;
            talentPanel.pilotPanels[0].selectButton.gameObject.SetActive(true);
            // While the center column is collapsed, the second pilot's select button is shown and
            // reselected after 0.5 s for controller navigation.
            if(element1.preferredWidth == 0)
            {
                talentPanel.pilotPanels[1].selectButton.gameObject.SetActive(true);
                Singleton<UIControllerManager>.Instance().ReselectSelectableForSecend(talentPanel.pilotPanels[1].selectButton, 0.5f);
            }
        }
        // Called directly so the right column and seed text match the pilot state just set.
        OnSelectPilot();
        SetTalentExtraInfo();

        difficultyLimit = saveShipData.GetDiff();

        // A saved manual choice is used when it is within the global cap; otherwise the ship's own
        // highest difficulty is used.
        if(saveShipData.selectHandlyDifficulty <= Define.difficultyLimit)
        {
            selectDifficulty = saveShipData.selectHandlyDifficulty;
        }
        else
        {
            selectDifficulty = saveShipData.GetDiff();
        }


        // Ships that cannot go above difficulty 0 hide the difficulty control entirely.
        if (difficultyLimit == 0)
        {
            difficultyObject.gameObject.SetActive(false);
        }
        else
        {
            difficultyObject.gameObject.SetActive(true);
        }

        if (Define.demo && saveData.totalLV > 0)
            demoDifficultyInfo.gameObject.SetActive(true);
        else
            demoDifficultyInfo.gameObject.SetActive(false);

        CheckDiffLeftAndRight();

        RefreshDifficulty();
        // Any pilot picked in the pilot select panel is dropped on every ship change.
        RefreshSelectPilot(null);

        // After a ship is chosen the unlock hint closes, and its selectable comes back only if
        // there was hint text.
        if(unlockObj.gameObject.activeSelf)
            unlockObj.gameObject.SetActive(false);
        if (unlockText.text != null)
            unlockSelectable.enabled = true;

    }

    /// <summary>
    /// Extra talent info and the roll control show only when there is a choice to make, meaning
    /// several pilots and none picked yet.
    /// </summary>
    private void SetTalentExtraInfo()
    {
        if (saveShipDataPilots.Count == 1)
        {
            talentExtraInfo.Hide();
            roll.Hide();
            return;
        }

        if (saveShipData.currentPilot != null)
        {
            talentExtraInfo.Hide();
            roll.Hide();
            return;
        }

        talentExtraInfo.Show();
        roll.Show();
    }
    /// <summary>
    /// Opens the right column when a pilot is set and closes it when none is, then reapplies
    /// talents and updates the seed text.
    /// </summary>
    private void OnSelectPilot()
    {
        if (saveShipData.currentPilot != null)
        {
            #region Element Ani
            {
                float width = 0;
                float toValue = (1920 - element0.minWidth);
                rightContent.gameObject.SetActive(false);
                rightVline.gameObject.SetActive(true);
                // disable buttons until animation finish
                talentPanel.DisableButtons();
                // Ship buttons stay locked while the width animates; on completion only unlocked
                // ships get interaction back.
                foreach (var item in buttons)
                {
                    item.buttonExtension.interactable = false;
                }
                // The open tween always starts from width 0, even if the column is already open.
                DOTween.To(() => { return width; }, end => { width = end; }, toValue, elementAniTime).OnUpdate(() =>
                {
                    element2.preferredWidth = width;
                }).OnComplete(() =>
                {
                    talentPanel.EnableButtons();
                    foreach (var item in buttons)
                    {
                        if(item.saveDataShip.unlock)
                            item.buttonExtension.interactable = true;
                    }
                    rightContent.gameObject.SetActive(true);
                    Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "UI_PanelOpen_BountyLogo");
                });
            }
            #endregion Element Ani

            HandleForBigShip();
        }
        else
        {
            // Collapses only when the column is open; the vertical line is hidden when the
            // collapse finishes.
            if (element2.preferredWidth != 0)
            {
                float width = element2.preferredWidth;
                // disable buttons until animation finish
                talentPanel.DisableButtons();
                foreach (var item in buttons)
                {
                    item.buttonExtension.interactable = false;
                }
                DOTween.To(() => { return width; }, end => { width = end; }, 0, elementAniTime).OnUpdate(() =>
                {
                    element2.preferredWidth = width;
                }).OnComplete(() =>
                {
                    talentPanel.EnableButtons();
                    foreach (var item in buttons)
                    {
                        if (item.saveDataShip.unlock)
                            item.buttonExtension.interactable = true;
                    }
                    rightVline.gameObject.SetActive(false);
                });
            }
            // The content hides even when no collapse tween runs.
            rightContent.GetComponent<UIAAHideController>().Hide();

            HandleForBigShip();
        }

        SetTalentExtraInfo();
        CheckDiffLeftAndRight();

        // refresh seed text
        if (saveShipData.currentPilot != null)
        {
            // Remembers the hand-picked pilot and its ship so that clearing the seed can restore
            // both.
            choice_if_no_seed = saveShipData.currentPilot;
            choice_if_no_seed.shipID = saveShipData.shipID;
        }
        RefreshSeedText();
    }
    /// <summary>
    /// Talent For Big Ship
    /// </summary>
    public void HandleForBigShip()
    {
        // The previous flag is kept so a pilot whose talents changed the ship still causes one
        // redraw after it is replaced by a pilot that changes nothing.
        bool wasRefreshOnDeselect = this.refreshOnDeselect;
        this.refreshOnDeselect = false;
        PlayerShipData shipData = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        // Resets the ship data to its saved ID before talents run again, so talent changes do not
        // stack across calls.
        shipData.ResetDataID(shipData.GetSaveDataID());
        Pilot pilot = saveShipData.currentPilot;
        if(pilot != null)
        {
            // Random talents are skipped when the custom mode disables them; the pilot's fixed
            // talent is always added last.
            List<int> ids = (cusMod != null && cusMod.noRandomTalent) ? new List<int>() : pilot.randomTalentIDs.ToList();
            ids.Add(DataPilotManager.Instance().GetDataByID(pilot.ID).Talent);
            // Each talent's skill class is resolved by name from its SkillPath through HarmonyLib
            // and created with its parameterless constructor.
            List<TalentSkill> skills = ids.Select(tid => Activator.CreateInstance(HarmonyLib.AccessTools.TypeByName(FilePath.GetNameWithPath(DataTalentManager.Instance().GetDataByID(tid).SkillPath))) as TalentSkill).ToList();
            // Every skill's OnShipShow runs before any OnShipShowAfter; a true result from either
            // marks that the ship must be redrawn.
            skills.ForEach(sk => refreshOnDeselect |= sk.OnShipShow(shipData));
            skills.ForEach(sk => refreshOnDeselect |= sk.OnShipShowAfter(shipData));
        }
        if (refreshOnDeselect || wasRefreshOnDeselect)
        {
            ShowShip(shipData);
        }
    }

    

    /// <summary>
    /// Spends one roll to redraw the pilot list, guarded by the 0.2 s cooldown and by the remaining
    /// count.
    /// </summary>
    private void Roll()
    {
        if (rerollTime < rerollLimit)
        {
            return;
        }
        if (saveData.roll <= 0)
        {
            return;
        }
        rerollTime = 0;
        saveData.roll--;
        Singleton<AchievementManager>.Instance().AddCount(15001, 1);
        Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID, (data) =>
        {
            data.rerollTimes += 1;
        });
        // The shared list is cleared in place and refilled by RandomPilot, steered by the pilot
        // picked in the select panel if there is one.
        saveShipDataPilots.Clear();
        talentPanel.RandomPilot(saveShipData, saveShipDataPilots, rollSelectDataPilot);
        talentPanel.RefreshPilotPanel(saveShipDataPilots);
        RollText();
        // Closes any item tip that belonged to the old pilots.
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    /// <summary>
    /// Sets up a fresh run: clears items and run values, builds the three phases of encounter IDs
    /// and hands everything to WantedManager.
    /// </summary>
    private void StartWanted(int shipID, int advanceLV)
    {
        Singleton<BackgroundManager>.Instance().LoadBackground("Background_Start", false);
        Singleton<ItemManager>.Instance().ClearItem();
        Singleton<ItemManager>.Instance().ClearTreasure();
        Define.defineValue = new DefineValue();
        ProcessAdvance advance = new ProcessAdvance(advanceLV);

        WantedPhases phases = new WantedPhases();

        // The default list is replaced in custom mode and can then gain an extra entry from the
        // difficulty.
        phases.InitPhase(new List<int>[3] {
            new List<int>(){ 11,12,101,1001},
            new List<int>(){ 21,22,201,2001},
            new List<int>(){ 31,32,301,3001}
        });

        // Rebuilds each phase from enemyOrder. Code 0 adds 11, 21, 31 the first time and 12, 22,
        // 32 after that; code 1 adds the 101 series; code 2 adds 1001 and 2001. For example,
        // [0,0,1,2] reproduces the default list.
        if(cusMod != null)
        {
            List<int> phase0 = new List<int>();
            List<int> phase1 = new List<int>();
            List<int> phase2 = new List<int>();
            for(int i=0;i<cusMod.enemyOrder.Count;i++)
            {
                if(cusMod.enemyOrder[i] == 0)
                {
                    if(!phase0.Contains(11))
                    {
                        phase0.Add(11);
                    }
                    else
                    {
                        phase0.Add(12);
                    }
                    if(!phase1.Contains(21))
                    {
                        phase1.Add(21);
                    }
                    else
                    {
                        phase1.Add(22);
                    }
                    if (!phase2.Contains(31))
                    {
                        phase2.Add(31);
                    }
                    else
                    {
                        phase2.Add(32);
                    }
                }else if(cusMod.enemyOrder[i] == 1)
                {
                    phase0.Add(101);
                    phase1.Add(201);
                    phase2.Add(301);
                }else if(cusMod.enemyOrder[i] == 2)
                {
                    phase0.Add(1001);
                    phase1.Add(2001);
                    // In phase 2, code 2 adds 3001 only when it is the last entry of enemyOrder
                    // and 5001 anywhere else.
                    if (i == cusMod.enemyOrder.Count - 1)
                        phase2.Add(3001);
                    else
                        phase2.Add(5001);
                }
            }
            phases.InitPhase(new List<int>[3] { phase0, phase1, phase2});
        }

        // The extra entry goes before the last entry of phase 2: the default [31,32,301,3001]
        // becomes [31,32,301,4001,3001].
        if (advance.advance_extraboss)
        {
            phases.phases[2].Insert(phases.phases[2].Count - 1, 4001);
        }

        phases.InitPhaseName(new string[] { "ProcessOverPanel/PhaseLV_1", "ProcessOverPanel/PhaseLV_2", "ProcessOverPanel/PhaseLV_3" });

        phases.InitBannerPhaseIcon("CommonTips/BannerPanel/Phase", new string[] { "hunter_lv1", "hunter_lv2", "hunter_lv3" });

        phases.InitPromotePhaseIcon(new string[] { "UI_panel_promotion_lv1", "UI_panel_promotion_lv2", "UI_panel_promotion_lv3" });

        // The seed string is null when no seed is set.
        Singleton<WantedManager>.Instance().Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, saveShipData.currentPilot, advance, phases, seedString, cusMod);
    }

    /// <summary>
    /// Replaces the ship model and slides the new one in from the left, then plays the ship sound
    /// whether or not a model was made.
    /// </summary>
    private void ShowShip(ShipData shipData)
    {
        DestroyShip();

        // Unity reports destroyed objects as null, so this check passes once DestroyShip has
        // removed the previous model.
        if (playerShip == null)
        {
            playerShip = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipResources).AddComponent<ShipShowController>();
            playerShip.InitController(shipData);
            DataShip ship = DataShipManager.Instance().GetDataByID(shipData.dataID);
            GameObject shadowSprite = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipSelectSpriteShadow);
            shadowSprite.transform.SetParent(playerShip.shipVisual.shipMod.shipSpriteCenter, false);
            shadowSprite.transform.localPosition = Vector3.zero;
            shadowSprite.transform.localScale = new Vector3(-1.1f, 1.1f, 1.1f);
            shadowSprite.GetComponent<SpriteRenderer>().sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteWanted + ship.ShadowSprite);

            // Starts at x -15 and eases toward 1 unit left of leftButtonsAfter. If that anchor is
            // at x -5, the target is -6 and halfway the ship is at -10.5.
            Vector3 oriPos = new Vector3(-15, -0.25f, 0);
            playerShip.transform.position = oriPos;
            float val = 0;
            shipMoveTween = DOTween.To(() => { return val; }, end => { val = end; }, 1f, elementAniTime).SetEase(Ease.InSine).OnUpdate(() =>
            {
                // The target is read again on every update, so it follows the anchor while the
                // left items are still moving.
                float pos_x = leftButtonsAfter.transform.position.x - 1f;
                float off_len = val * (oriPos.x - pos_x);
                playerShip.transform.position = new Vector3(oriPos.x - off_len, -0.25f, 0f);
            }).OnComplete(()=>
            {
                float pos_x = leftButtonsAfter.transform.position.x - 1f;
                playerShip.transform.position = new Vector3(pos_x, -0.25f, 0f);
            });

        }
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "UI_SelectShipIn");
    }
    /// <summary>
    /// Places the ship at a fixed offset from leftButtonsAfter; playerShip must already exist.
    /// </summary>
    public void TestPos()
    {
        float pos_x = leftButtonsAfter.transform.position.x - Define.cellSizeCenterOffset.x;
        Vector3 pos_p = new Vector3(pos_x, -0.25f, 0);
        playerShip.transform.position = pos_p;
    }
    /// <summary>
    /// The tween is killed before the model is destroyed, so its update cannot touch a destroyed
    /// transform.
    /// </summary>
    private void DestroyShip()
    {
        if(shipMoveTween != null)
        {
            shipMoveTween.Kill();
        }
        if (ShipShowController.shipController != null)
        {
            DestroyImmediate(ShipShowController.shipController.gameObject);
        }
    }
    #region SelectPilot
    /// <summary>
    /// The chosen pilot comes back through RefreshSelectPilot and then steers later rolls.
    /// </summary>
    public void ShowSelectPilotPanel()
    {
        Singleton<UIManager>.Instance().ShowPanel<PilotSelectPanel>(FilePath.pilotSelectPanel, UI_Layer.Top, (panel) =>
        {
            panel.Init(RefreshSelectPilot, Singleton<SaveManager>.Instance().GetCurrentSaveShipData().shipID);
        });
    }
    #endregion SelectPilot

    #region seed
    /// <summary>
    /// The dialog gets the current seed text, and its result goes to SetSeed.
    /// </summary>
    public void ShowSeedPanel()
    {
        Singleton<UIManager>.Instance().ShowPanel<SetSeedPanel>(FilePath.setSeedPanel, UI_Layer.Top, (panel) =>
        {
            panel.Init(seedString, SetSeed);
        });
    }

    /// <summary>
    /// The seedString setter normalizes and splits the text and may switch the ship and pilot
    /// before the label updates.
    /// </summary>
    private void SetSeed(string seed)
    {
        seedString = seed;
        RefreshSeedText();
    }

    /// <summary>
    /// Makes the seed's ship current and selected, then points the talent panel at the pilot, with
    /// SeedReselect as its callback.
    /// </summary>
    private void RefreshShipAndPilotForSeed(int shipID)
    {
        // refresh ship
        ShipSelectButton shipButton = null;
        foreach (var button in buttons)
        {
            if (button.saveDataShip.shipID == shipID)
            {
                shipButton = button;
                break;
            }
        }
        // Without a matching button nothing is refreshed, although the pilot setter has already
        // assigned the pilot.
        if (shipButton == null)
            return;
        PlayerShipData playerShipData = Singleton<ShipDatasManager>.Instance().GetPlayerShipDataByID(shipID);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData = playerShipData;
        refreshOnDeselect = true;       // cause new pilot selected in talent panel, refresh on deselect
        HandleForBigShip();
        buttonSelectGroup.SetSelected(shipButton.groupMember);

        // refresh talent panel
        talentPanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(true);
        // The talent panel calls SeedReselect after showing the pilot.
        talentPanel.RefreshSelectedPilotTo(saveShipData.currentPilot, SeedReselect);
    }

    /// <summary>
    /// Forces OnSelect on the current button even though the ship is unchanged, so pilots,
    /// difficulty and layout are rebuilt for the seeded pilot.
    /// </summary>
    private void SeedReselect()
    {
        OnSelect(selectGroup.GetCurrentSelect(), Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID, true);
        RefreshSeedText();
    }
    #endregion seed

    #region other
    /// <summary>
    /// Null restores the default head. Otherwise the pilot's sprite is loaded through its mod ID,
    /// and the pilot is kept for Roll.
    /// </summary>
    private void RefreshSelectPilot(Tool.Database.DataPilot dataPilot)
    {
        if (dataPilot == null)
        {
            selectHead.sprite = defautHead;
        }
        else
        {
            selectHead.sprite = Mods.ModUtils.LoadSprite(dataPilot.modID, dataPilot.Sprite);
        }

        rollSelectDataPilot = dataPilot;
    }
    #endregion

    /// <summary>
    /// Raises unlocked ships at difficulty 8 to 9 when achievement 13010 reports a count of exactly
    /// 1.
    /// </summary>
    private void CheckDifficulty9()
    {
        foreach (var item in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            if(item.unlock && item.difficulty == 8)
            {
                if(Singleton<AchievementManager>.Instance().GetAchievementData(13010).GetCount() == 1)
                {
                    item.difficulty = 9;
                }
            }
        }
    }

    /// <summary>
    /// Collects the pilots from Pilot.UnlockByLv and the locked ships whose unlock level has been
    /// reached, and shows the unlock panel only when either list is non-empty.
    /// </summary>
    private void CheckUnlockPilot()
    {
        List<DataPilot> dataPilots = Pilot.UnlockByLv();
        List<int> unlockShipIDs = new List<int>();
        foreach (var item in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            if (!item.unlock)
            {
                DataShip data = DataShipManager.Instance().GetDataByID(item.shipID);
                if (data != null && data.UnlockLV <= saveData.totalLV)
                {
                    unlockShipIDs.Add(item.shipID);
                }
            }
        }
        if(dataPilots.Count > 0 || unlockShipIDs.Count > 0)
        {
            Singleton<UIManager>.Instance().ShowPanel<ProcessOverUnlockPanel>(FilePath.processOverUnlockPanel, UI_Layer.System, (panel) =>
            {
                panel.Init(unlockShipIDs, dataPilots, new List<DataTalent>());
            });
        }
    }

    /// <summary>
    /// The seed button appears only from Define.seedLimitlv upward; below it, the text is not
    /// refreshed.
    /// </summary>
    private void RefreshSeed()
    {
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV < Define.seedLimitlv)
        {
            seedButton.gameObject.SetActive(false);
            return;
        }
        seedButton.gameObject.SetActive(true);
        RefreshSeedText();
    }

    /// <summary>
    /// Shows a placeholder while no seed is set, otherwise the combined seed string.
    /// </summary>
    public void RefreshSeedText()
    {
        if (seedString == null)
            seedText.text = LeanLocalization.GetTranslationText("ShipSelectPanel/SeedNull");
        else
            seedText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/SeedCurrent"), seedString, true);
    }
}
