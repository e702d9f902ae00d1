/*
 * Scripts the first tutorial battle round by round. Init hides the tutorial pages, zeroes the
 * power counts, and hides the unit with id 11801, the ship move cell, the enemy break cell, the
 * end-turn button and the battle core; Show then subscribes to battle events. On each player turn
 * CreatPower deals fixed powers for rounds 1 to 5 and restores the default per-turn count after
 * that. Emptying the hand opens the explanation pages in round 1 and advances them in round 2.
 * Arrow markers point at hand powers and, while a power is dragged, at ship units that can take
 * it, in rounds 1 and 2 only.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Tool.Database;

public class Tutorial_Battle_01 : TutorialBasePanel
{
    public GameObject content;
    public List<UIAAHideController> showList;
    public GameObject grid;
    public GameObject energy;
    public GameObject infoUnit;
    public GameObject blockPanel;
    public GameObject frameSupport;
    public GameObject frameCannon;

    /// <summary>
    /// -1 means no page is shown yet; ShowNextPage increments before indexing, so after a reset the
    /// first call shows page 0.
    /// </summary>
    int currentPage = -1;

    /// <summary>
    /// These are arrows over hand powers, turned 180 degrees about Z and placed 0.85 units above
    /// each power, the same as the support arrows.
    /// </summary>
    List<UIFollower> powerMarks = new List<UIFollower>();
    Quaternion powerRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    Vector3 powerOffset = new Vector3(0, 0.85f, 0);
    /// <summary>
    /// These are arrows over loadable cannons, turned -90 degrees about Z and placed 0.85 units to
    /// the left of the unit.
    /// </summary>
    List<UIFollower> cannonMarks = new List<UIFollower>();
    Quaternion cannonRotation = Quaternion.Euler(new Vector3(0, 0, -90f));
    Vector3 cannonOffset = new Vector3(-0.85f, 0, 0);
    List<UIFollower> supportMarks = new List<UIFollower>();
    Quaternion supportRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    Vector3 supportOffset = new Vector3(0, 0.85f, 0);
    Vector3 endTurnOffset = new Vector3(0, 0.55f, 0);
    /// <summary>
    /// A single arrow is parented to the end-turn button, created once in Init and placed 0.55
    /// units above it.
    /// </summary>
    UIFollower endTurnMark;

    Button endTurnButton;

    /// <summary>
    /// These navigation presets are swapped onto buttonPart3: automatic while its step is live, and
    /// none once page 3 disables it.
    /// </summary>
    UnityEngine.UI.Navigation navigation_auto = new UnityEngine.UI.Navigation()
    {
        mode = UnityEngine.UI.Navigation.Mode.Automatic
    };

    UnityEngine.UI.Navigation navigation_none = new UnityEngine.UI.Navigation()
    {
        mode = UnityEngine.UI.Navigation.Mode.None
    };

    public GameObject mark2;
    public Image imagePart3;
    public ButtonExtension buttonPart3;

    /// <summary>
    /// Order matters here: base.Init links the tutorial first, then every page and the content root
    /// stay hidden until ShowContent opens them in round 1.
    /// </summary>
    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        foreach(var item in showList)
        {
            item.gameObject.SetActive(false);
        }
        content.gameObject.SetActive(false);
        
        // Resets the first child of page 2 to the world origin; DOLocalMove slides it when page 3
        // is reached.
        showList[2].transform.GetChild(0).position = Vector3.zero;
        // Also runs on battleInit, so the counts are zero before the first CreatPower deals the
        // scripted hand.
        SetPowerList();
        Singleton<BattleManager>.Instance().playerShip.shipVisual.barPanel.shipMoveCell.gameObject.SetActive(false);
        Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.breakCell.gameObject.SetActive(false);
        
        BattlePanel battlePanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
        endTurnButton = battlePanel.endTurnButton;
        endTurnButton.gameObject.SetActive(false);
        battlePanel.core.gameObject.SetActive(false);
        
        // The arrow is loaded once, reparented under the end-turn button at unit scale, and left
        // inactive until page 0 is dismissed or the hand empties in round 2.
        endTurnMark = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tutorial_Arrow).GetComponent<UIFollower>();
        endTurnMark.transform.SetParent(endTurnButton.transform);
        endTurnMark.transform.localScale = Vector3.one;
        endTurnMark.gameObject.SetActive(false);
        endTurnMark.Init(endTurnButton.transform, endTurnOffset);

        // Makes the page 3 button interactive again, undoing what ShowNextPage does when page 3 is
        // reached.
        mark2.gameObject.SetActive(true);
        imagePart3.raycastTarget = true;
        buttonPart3.interactable = true;
        buttonPart3.navigation = navigation_auto;
    }

    /// <summary>
    /// On playerTurnEnd, round 1 hides the end-turn button again, while later rounds hide only its
    /// arrow.
    /// </summary>
    void TurnEnd()
    {
        if(Singleton<BattleManager>.Instance().round == 1)
        {
            endTurnButton.gameObject.SetActive(false);
        }
        else
        {
            endTurnMark.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A click while page 0 is current and still active does not advance. Instead it reveals the
    /// end-turn button and its arrow, hides page 0 and lifts the block panel, so the player ends a
    /// turn before the next pages appear.
    /// </summary>
    void ShowNextPage()
    {
        if(currentPage == 0 && showList[0].gameObject.activeSelf)
        {
            Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel).endTurnButton.gameObject.SetActive(true);
            endTurnMark.gameObject.SetActive(true);

            showList[0].Hide();
            blockPanel.gameObject.SetActive(false);
            return;
        }
        currentPage++;

        

        for (int i = 0; i < showList.Count; i++)
        {

            // Page 1 raises the block panel.
            if (i == currentPage)
            {
                showList[i].Show();

                if (i == 1)
                {
                    blockPanel.gameObject.SetActive(true);
                }
            }
            else
            {
                // When page 3 becomes current, this branch runs for every other index instead of
                // hiding it, so earlier pages are not hidden here. Page 2's button is deselected
                // and its mark and input are turned off. Its first child then slides over 0.25 s
                // to half the size of the loop entry's first child plus (20, 50); for example, a
                // size of 200 by 100 gives (120, 100).
                if(currentPage == 3)
                {
                    showList[2].transform.GetChild(0).GetComponent<ButtonExtension>().OnDeselect(null);
                    mark2.gameObject.SetActive(false);
                    imagePart3.raycastTarget = false;
                    buttonPart3.interactable = false;
                    buttonPart3.navigation = navigation_none;
                    RectTransform rectTransform = showList[i].transform.GetChild(0).GetComponent<RectTransform>();
                    Vector3 movePos = new Vector3(rectTransform.sizeDelta.x / 2 + 20f, rectTransform.sizeDelta.y / 2 + 50, 0);
                    showList[2].transform.GetChild(0).DOLocalMove(movePos, 0.25f);
                    // Unblocks input, focuses the rightmost energy and builds the hand arrows so
                    // the player can start dragging.
                    blockPanel.gameObject.SetActive(false);
                    Singleton<UIControllerManager>.Instance().SelectRightestEnergy();
                    InitPowerMark();
                }
                else
                {
                    showList[i].Hide();
                }
            }
        }

        // Past the last page there is nothing to place or focus.
        if (currentPage >= showList.Count)
        {
            return;
        }
        // Placement is refreshed on every page, so the frames use the camera scale and ship
        // position at that moment.
        SetPos();
        ReselectCurrentActive(showList[currentPage].gameObject);
        
    }

    /// <summary>
    /// Pins the grid frame to the world origin and the energy frame to the power holder, then
    /// scales the support and cannon frames and places them one unit left and right of the player
    /// ship's cell centre.
    /// </summary>
    void SetPos()
    {
        SetScreenObjectTargetPos(Vector3.zero, grid);
        SetScreenObjectTargetPos(Singleton<PowerManager>.Instance().powerPostionHolder.transform.position, energy);

        float scale = Define.SizeScaleWithCameraScale();
        // For example, with SizeScaleWithCameraScale 2 and SizeScale 1.5 the frames get 1.5 / 2 =
        // 0.75; at or below 1, such as 0.5, they get 1 / 0.5 = 2.
        if (scale > 1.0f)
        {
            frameSupport.transform.localScale = Vector3.one * Define.SizeScale() / scale;
            frameCannon.transform.localScale = Vector3.one * Define.SizeScale() / scale;
        }
        else
        {
            frameSupport.transform.localScale = Vector3.one / scale;
            frameCannon.transform.localScale = Vector3.one / scale;
        }
        SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().playerShip.transform.position + Define.cellSizeCenterOffset + Vector3.left, 
            frameSupport);
        SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().playerShip.transform.position + Define.cellSizeCenterOffset + Vector3.right,
            frameCannon);
    }

    /// <summary>
    /// Every button in this panel advances the page, and the name is ignored.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        ShowNextPage();
    }

    /// <summary>
    /// Each listener added here is removed in Hide with the same event and handler, so the two
    /// lists must change together.
    /// </summary>
    public override void Show()
    {
        base.Show();

        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnInit, CreatPower);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnEnd, TurnEnd);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, SetPowerList);
        Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEnd, ClearMark);
        Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOver, LoadPower);

        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerDragStart, DragBegin);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerDragEnd, DragEnd);
    }

    /// <summary>
    /// Reacts only to loads on the player's ship, and only once the hand is empty. Round 1 opens
    /// the explanation pages; round 2 advances a page and restores the end-turn button and its
    /// arrow.
    /// </summary>
    void LoadPower(PowerData powerData)
    {
        if (!powerData.shipUnitController.shipController.playerflag)
        {
            return;
        }

        if(Singleton<PowerManager>.Instance().GetHandPowersNum() == 0)
        {
            if (Singleton<BattleManager>.Instance().round == 1)
            {
                ShowContent();
                return;
            }
            else if (Singleton<BattleManager>.Instance().round == 2)
            {
                ShowNextPage();
                endTurnButton.gameObject.SetActive(true);
                endTurnMark.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// While a power is dragged, the hand arrows are hidden and arrows point at units that accept
    /// its colour flag.
    /// </summary>
    void DragBegin(PowerController powerController)
    {
        foreach (UIFollower item in powerMarks)
        {
            item.gameObject.SetActive(false);
        }
        InitUnitMark(powerController.energyData, powerController.energyData.powerColors.GetPowerColorsFlag());
    }

    /// <summary>
    /// After a drop, the unit arrows are hidden and the hand arrows are rebuilt for what is left in
    /// hand.
    /// </summary>
    void DragEnd()
    {
        foreach (UIFollower item in cannonMarks)
        {
            item.gameObject.SetActive(false);
        }
        foreach (UIFollower item in supportMarks)
        {
            item.gameObject.SetActive(false);
        }
        InitPowerMark();
    }

    /// <summary>
    /// Builds hand arrows only if none is active, so the delayed call in round 1 does not redo
    /// arrows that are already shown.
    /// </summary>
    void InitInitPowerMark()
    {
        foreach (var item in powerMarks)
        {
            if(item.gameObject.activeSelf)
            {
                return;
            }
        }
        InitPowerMark();
    }

    /// <summary>
    /// Tutorial_Battle_02 also calls this. It does nothing from round 3 on; otherwise it hides the
    /// old arrows and adds one per hand power, following that power's object.
    /// </summary>
    public void InitPowerMark()
    {
        if(Singleton<BattleManager>.Instance().round >= 3)
        {
            return;
        }
        foreach (var item in powerMarks)
        {
            item.gameObject.SetActive(false);
        }
        List<EnergyData> handPowers = Singleton<PowerManager>.Instance().GetHandPowers();
        foreach (var item in handPowers)
        {
            // The helper is given powerMarks, the same list that ClearMark, DragBegin and the
            // start of this method deactivate.
            var sign = Utils.UtilsClass.CreateResourcesByLowUse<UIFollower>(powerMarks, transform, FilePath.tutorial_Arrow, null);
            sign.Init(item.powerController.gameObject.transform, powerOffset);
            sign.transform.rotation = powerRotation;
        }
    }

    /// <summary>
    /// A white flag marks each cannon whose CheckLoadable accepts it. Other colours mark the first
    /// support unit that has an empty slot whose LoadCheckColor accepts the energy, then stop. If
    /// no such slot exists, it falls back to marking cannons as for white, passing null energy
    /// data, which the white branch never reads.
    /// </summary>
    void InitUnitMark(EnergyData energyData, PowerColorsFlag powerColorsFlag)
    {
        if (Singleton<BattleManager>.Instance().round >= 3)
        {
            return;
        }

        foreach (UIFollower item in cannonMarks)
        {
            item.gameObject.SetActive(false);
        }
        foreach (UIFollower item in supportMarks)
        {
            item.gameObject.SetActive(false);
        }

        if (powerColorsFlag == PowerColorsFlag.White)
        {
            var unitControllers = Singleton<BattleManager>.Instance().playerShip.shipUnitControllers;
            foreach (ShipUnitController item in unitControllers)
            {
                if (item.shipUnitTag == ShipUnitTag.Cannon && item.CheckLoadable(powerColorsFlag))
                {
                    var sign = Utils.UtilsClass.CreateResourcesByLowUse<UIFollower>(cannonMarks, transform, FilePath.tutorial_Arrow, null);
                    sign.Init(item.shipUnitVisual.gameObject.transform, cannonOffset);
                    sign.transform.rotation = cannonRotation;
                }
            }
        }
        else
        {
            var supportControllers = Singleton<BattleManager>.Instance().playerShip.shipUnitControllers;
            foreach (ShipUnitController item in supportControllers)
            {
                if (item.shipUnitTag == ShipUnitTag.Support)
                {
                    foreach (ShipUnitSlot slot in item.unitSlots)
                    {
                        if (slot.powerData == null && slot.LoadCheckColor(energyData))
                        {
                            var sign = Utils.UtilsClass.CreateResourcesByLowUse<UIFollower>(supportMarks, transform, FilePath.tutorial_Arrow, null);
                            sign.Init(item.shipUnitVisual.gameObject.transform, supportOffset);
                            sign.transform.rotation = supportRotation;
                            return;
                        }
                    }
                }
            }
            InitUnitMark(null, PowerColorsFlag.White);
        }
    }

    public override void Hide()
    {
        base.Hide();
        ClearMark();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnInit, CreatPower);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, SetPowerList);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnEnd, TurnEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEnd, ClearMark);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterOver, LoadPower);

        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerDragStart, DragBegin);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerDragEnd, DragEnd);
    }

    /// <summary>
    /// Scripted hands on playerTurnInit: round 1 deals four white powers (2, 2, 3, 4), round 2
    /// deals white 3, 3 and purple 2 and reveals unit 11801, and rounds 3 to 5 deal fixed mixes.
    /// From round 6 the per-turn count returns to the Define default.
    /// </summary>
    void CreatPower()
    {
        if (Singleton<BattleManager>.Instance().round == 1)
        {
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.White, true, false);
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.White, true, false);
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.White, true, false);
            Singleton<PowerManager>.Instance().CreatePower(4, PowerColor.White, true, false);
            // Hand arrows are built 0.5 seconds later through Invoke, and only if none is already
            // showing.
            Invoke(nameof(InitInitPowerMark), 0.5f);
        }
        else if(Singleton<BattleManager>.Instance().round == 2)
        {
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.White, true, false);
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.White, true, false);
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.Purple, true, false);
            foreach (ShipUnitController item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
            {
                if(item.unitData.id == 11801)
                {
                    item.gameObject.SetActive(true);
                }
            }
            // Round 2 also advances the tutorial page at the start of the turn.
            ShowNextPage();
        }
        else if(Singleton<BattleManager>.Instance().round == 3)
        {
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.White, true, false);
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.Blue, true, false);
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.Blue, true, false);
        }
        else if (Singleton<BattleManager>.Instance().round == 4)
        {
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.Purple, true, false);
            Singleton<PowerManager>.Instance().CreatePower(5, PowerColor.White, true, false);
            Singleton<PowerManager>.Instance().CreatePower(4, PowerColor.White, true, false);
        }
        else if (Singleton<BattleManager>.Instance().round == 5)
        {
            Singleton<PowerManager>.Instance().CreatePower(5, PowerColor.Purple, true, false);
            Singleton<PowerManager>.Instance().CreatePower(4, PowerColor.Blue, true, false);
            Singleton<PowerManager>.Instance().CreatePower(5, PowerColor.White, true, false);
        }
        else
        {
            // Restores the per-turn count that SetPowerList set to zero.
            Singleton<PowerManager>.Instance().powerNumEveryTurn = Define.defineValue.powerNumEveryTurn;
        }
    }

    /// <summary>
    /// Hides every marker list and the end-turn arrow; it runs on turnCaculateEnd and in Hide.
    /// </summary>
    void ClearMark()
    {
        foreach (var item in powerMarks)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in cannonMarks)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in supportMarks)
        {
            item.gameObject.SetActive(false);
        }
        endTurnMark.gameObject.SetActive(false);
    }

    /// <summary>
    /// Zeroes the initial and per-turn power counts and hides unit 11801, which CreatPower reveals
    /// again in round 2.
    /// </summary>
    void SetPowerList()
    {
        Singleton<PowerManager>.Instance().powerInitNum = 0;
        Singleton<PowerManager>.Instance().powerNumEveryTurn = 0;

        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            if (item.unitData.id == 11801)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the pages at most once, in round 1, with the block panel up; currentPage is reset to
    /// -1 so ShowNextPage lands on page 0.
    /// </summary>
    void ShowContent()
    {
        if (Singleton<BattleManager>.Instance().round > 1)
        {
            return;
        }
        if (content.gameObject.activeSelf) 
        {
            return;
        }
        blockPanel.gameObject.SetActive(true);
        content.gameObject.SetActive(true);
        currentPage = -1;
        ShowNextPage();
    }

    /// <summary>
    /// Any victory closes this tutorial through Close.
    /// </summary>
    void WinSignOut(DataEnemyShip data)
    {
        Close();
    }
}
