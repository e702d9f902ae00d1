/*
 * Keeps the player's hand of energy cards. Each card's number and colour are drawn from two weight
 * decks, a PowerController for it is taken from a pool and put under powerRoot, and the
 * controllers are laid onto position holders. Init must run first, because it loads the holders,
 * caches powerRoot and hooks the number keys, scroll wheel and events; RemoveListener undoes those
 * same hooks. A parallel preview hand of EnergyDataPreview entries is rebuilt from the real hand
 * when a preview starts, and number-deck entries parked during a preview go back to the draw list
 * when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Singleton holding the real hand (handPowers) and the preview hand. Index 0 of each list is
/// treated as the leftmost card and the last index as the rightmost.
/// </summary>
public class PowerManager : Singleton<PowerManager>
{
    /// <summary>
    /// Number deck: powerWeights is the draw list and powerWeightsCD the discard list, which
    /// GetPowerNumByPowerCore moves back when the draw list runs dry.
    /// </summary>
    public PowerCore powerCore = new(new());
    /// <summary>
    /// Colour deck, kept the same way as the number deck by GetPowerColorByPowerCore.
    /// </summary>
    public PowerColorCore powerColorCore = new(new());
    /// <summary>
    /// Init overwrites both counts from Define.defineValue, so the values set here are only
    /// defaults.
    /// </summary>
    public int powerInitNum = 4; //初始能量数量
    public int powerNumEveryTurn = 3; //每回合能量数量
    
    public GameObject powerPostionHolder;
    /// <summary>
    /// Filled once in Init from the holder prefab's children. Holder i is the slot for powerRoot
    /// child i in RefreshPowerPosition.
    /// </summary>
    private List<PowerPositionHolder> powerPositionHolders = new();
    private RectTransform powerRoot;
    
    /// <summary>
    /// Real hand. Cards are appended by Create and dropped through each controller's onUsed
    /// callback or by the Destroy and Clear methods.
    /// </summary>
    private List<EnergyData> handPowers = new();
    private List<EnergyDataPreview> handPowersPreview = new();
    /// <summary>
    /// Preview entries that did not fit under the hand limit; CreatePreview puts them here instead
    /// of in handPowersPreview.
    /// </summary>
    private List<EnergyDataPreview> handPowersPreviewOverNum = new();
    /// <summary>
    /// Create refuses a new card once the hand holds this many; the number keys can address up to
    /// the 10th card.
    /// </summary>
    private int powerCountLimit = 10;
    
    private List<PowerData> turnUsedPowerDatas = new(); //所有被消耗的能量解锁势力的卡片
    
    /// <summary>
    /// Passed to CreateResourcesByLowUse so that controllers can be reused.
    /// </summary>
    private List<PowerController> powersCache = new(); //能量对象池

    /// <summary>
    /// Set while a Refresh coroutine is pending, so several RefreshPowerPosition calls in one frame
    /// start only one coroutine.
    /// </summary>
    private bool refreshing = false;

    /// <summary>
    /// Both transforms are looked up lazily on the first card created with fromCore and cached
    /// afterwards.
    /// </summary>
    private Transform coreOriginTransform;
    private Transform coreToPos;

    public void Init()
    {
        // Pulls the starting and per-turn counts from Define, then empties the hand before wiring
        // anything.
        powerInitNum = Define.defineValue.powerInitNum;
        powerNumEveryTurn = Define.defineValue.powerNumEveryTurn;
        handPowers.Clear();
        // The holder prefab is loaded only while the field is empty, so a later Init does not add
        // the holders to the list a second time.
        if (powerPostionHolder == null)
        {
            powerPostionHolder = ResourcesManager.Instance().LoadResNoCache<GameObject>(FilePath.powerPostionHolder);
            powerPostionHolder.transform.SetParent(UIManager.Instance().GetLayerFather(UI_Layer.Middle), false);
            for (int i = 0; i < powerPostionHolder.transform.childCount; i++)
            {
                var poistionHolder = powerPostionHolder.transform.GetChild(i).GetComponent<PowerPositionHolder>();
                // Clears any stale one-shot callback before the holder is used.
                poistionHolder.onEnable = null;
                powerPositionHolders.Add(poistionHolder);
            }
        }

        powerRoot = UIManager.Instance().powerRoot;
        EventCenter.Instance().AddEventListener(EventName.playerTurnInit, ClearTurnUsedPowerDatas);
        EventCenter.Instance().AddEventListener<PowerData>(EventName.loadPower, AddToTurnUsedPowerDatas);
        // Subscribes to the input actions named "0" to "9"; OnActionTriggered tells them apart by
        // action name.
        for (int i = 0; i <= 9; i++)
        {
            UIManager.Instance().input.actions[i.ToString()].performed += OnActionTriggered;
        }
        UIManager.Instance().input.actions["SelectLastPower"].performed += OnSelectLastPowerActionTriggered;
        UIManager.Instance().input.actions["MouseRollUp"].performed += OnScrollSelectPowerUp;
        UIManager.Instance().input.actions["MouseRollDown"].performed += OnScrollSelectPowerDown;

        EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
        EventCenter.Instance().AddEventListener(EventName.previewEnd, OnPreviewEnd);
        EventCenter.Instance().AddEventListener(EventName.changedResolution, RefreshPowerPosition);
    }
    
    public void InitCore()
    {
        // Rebuilds both decks from the current ship's weights, then shuffles each draw list.
        powerCore.ClearWeight();
        powerColorCore.ClearWeight();
        foreach (var powerWeight in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {
            powerCore.InitAddWeight(powerWeight.power);
        }
        foreach (var colorWeight in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights)
        {
            powerColorCore.InitAddWeight(colorWeight.powerColors);
        }
        powerCore.RanmdomOrder(ref powerCore.powerWeights);
        powerColorCore.RanmdomOrder(ref powerColorCore.powerColorWeights);
    }

    public void ClearCore()
    {
        powerCore.ClearWeight();
        powerColorCore.ClearWeight();
    }
    
    public void RemoveListener()
    {
        // Mirrors every subscription made in Init. It must pass the same method groups for the
        // removal to match.
        EventCenter.Instance().RemoveEventListener(EventName.playerTurnInit, ClearTurnUsedPowerDatas);
        EventCenter.Instance().RemoveEventListener<PowerData>(EventName.loadPower, AddToTurnUsedPowerDatas);
        for (int i = 0; i <= 9; i++)
        {
            UIManager.Instance().input.actions[i.ToString()].performed -= OnActionTriggered;
        }
        UIManager.Instance().input.actions["SelectLastPower"].performed -= OnSelectLastPowerActionTriggered;
        UIManager.Instance().input.actions["MouseRollUp"].performed -= OnScrollSelectPowerUp;
        UIManager.Instance().input.actions["MouseRollDown"].performed -= OnScrollSelectPowerDown;

        EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
        EventCenter.Instance().RemoveEventListener(EventName.previewEnd, OnPreviewEnd);
        EventCenter.Instance().RemoveEventListener(EventName.changedResolution, RefreshPowerPosition);
    }

    private void OnPreviewStart(ShipUnitController preview)
    {
        // Snapshots the real hand into the preview hand, with number and colour shown and each
        // entry tied to its EnergyData.
        handPowersPreview.Clear();
        handPowersPreviewOverNum.Clear();
        for (int i = 0; i < handPowers.Count; i++)
        {
            CreateToHandPowersPreview(true, true, handPowers[i], handPowers[i].power,
                handPowers[i].powerColors);
        }

        // Starts an empty list of number-deck entries parked during this preview; OnPreviewEnd
        // puts them back.
        powerCore.powerWeightsRemovePreview.Clear();
    }

    private EnergyDataPreview CreateToHandPowersPreview(bool showPower, bool showPowerColor, EnergyData energyData,
        int power, PowerColors powerColors)
    {
        EnergyDataPreview energyDataPreview = new EnergyDataPreview(showPower, showPowerColor, energyData, power,
            powerColors);
        // Appends to the in-limit preview list. Callers decide whether the limit allows it.
        handPowersPreview.Add(energyDataPreview);
        return energyDataPreview;
    }

    private EnergyDataPreview CreateToHandPowersOverNumPreview(bool showPower, bool showPowerColor,
        EnergyData energyData, int power, PowerColors powerColors)
    {
        EnergyDataPreview energyDataPreview = new EnergyDataPreview(showPower, showPowerColor, energyData, power,
            powerColors);
        // Appends to the overflow list used for entries beyond the hand limit.
        handPowersPreviewOverNum.Add(energyDataPreview);
        return energyDataPreview;
    }

    private void OnPreviewEnd()
    {
        // Appends the parked entries to the end of their draw lists, then empties the parking
        // lists so a later preview starts clean.
        if (powerCore.powerWeightsRemovePreview.Count > 0)
        {
            foreach (var weight in powerCore.powerWeightsRemovePreview)
            {
                powerCore.powerWeights.Add(weight);
            }

            powerCore.powerWeightsRemovePreview.Clear();
        }
        
        if (powerColorCore.powerColorWeightsRemovePreview.Count > 0)
        {
            foreach (var weight in powerColorCore.powerColorWeightsRemovePreview)
            {
                powerColorCore.powerColorWeights.Add(weight);
            }
            powerColorCore.powerColorWeightsRemovePreview.Clear();
        }
    }
    
    public int GetPowerNumByPowerCore()
    {
        // Takes the top entry of the draw list and moves it to the discard list. When the draw
        // list is empty, the discard list is shuffled and moved back first. Example: draw list
        // empty, discard holds three entries; they are shuffled into the draw list, the first is
        // taken, and it lands in the discard list again. Returns 1 when both lists are empty.
        PowerWeight pw = null;
        if (powerCore.powerWeights.Count == 0)
        {
            UtilsClass.ShuffleListPowerSystem(powerCore.powerWeightsCD, "Shuffle_Deck");
            foreach (var c in powerCore.powerWeightsCD)
            {
                powerCore.powerWeights.Add(c);
            }

            powerCore.powerWeightsCD.Clear();
        }
        if (powerCore.powerWeights.Count > 0)
        {
            pw = powerCore.powerWeights[0];
            powerCore.powerWeights.RemoveAt(0);
            powerCore.powerWeightsCD.Add(pw);
            return pw.power;
        }
        // Fallback used only when the number deck holds no entries at all.
        return 1;
    }
    
    public PowerColors GetPowerColorByPowerCore()
    {
        // Same draw-and-recycle cycle as GetPowerNumByPowerCore, but for colours; it falls back to
        // White when both lists are empty.
        PowerColorWeight pcw = null;
        if (powerColorCore.powerColorWeights.Count == 0)
        {
            UtilsClass.ShuffleListPowerSystem(powerColorCore.powerColorWeightsCD, "Shuffle_Deck");
            foreach (var c in powerColorCore.powerColorWeightsCD)
            {
                powerColorCore.powerColorWeights.Add(c);
            }

            powerColorCore.powerColorWeightsCD.Clear();
        }
        if (powerColorCore.powerColorWeights.Count > 0)
        {
            pcw = powerColorCore.powerColorWeights[0];
            powerColorCore.powerColorWeights.RemoveAt(0);
            powerColorCore.powerColorWeightsCD.Add(pcw);
            return pcw.powerColors;
        }
        return new PowerColors(PowerColor.White);
    }
    
    public List<EnergyData> CreatePowers(int count)
    {
        // Each card is created without its own refresh, and one RefreshPowerPosition runs at the
        // end. Cards refused by the hand limit come back null and are left out. Example: 9 cards
        // in hand and count 3 gives a list of one.
        var powerDatas = new List<EnergyData>();
        for (int i = 0; i < count; i++)
        {
            var data = CreatePower(false);
            if (data != null)
            {
                powerDatas.Add(data);
            }
        }

        RefreshPowerPosition();
        return powerDatas;
    }
    
    public List<EnergyDataPreview> CreatePowersPreview(int count)
    {
        // Adds placeholder previews with a hidden number and colour. Those that go to the overflow
        // list return null and are not in the result.
        var powerDatas = new List<EnergyDataPreview>();
        for (int i = 0; i < count; i++)
        {
            var data = CreatePowerPreview(false, false, 1, PowerColor.White);
            if (data != null)
            {
                powerDatas.Add(data);
            }
        }

        return powerDatas;
    }

    public void CreatePowerFirstTurn()
    {
        // Draws powerInitNum cards from the decks with one refresh after the loop; cards over the
        // limit are silently skipped.
        for (int i = 0; i < powerInitNum; i++)
        {
            CreatePower(false);
        }

        RefreshPowerPosition();
    }

    public void CreatePowerEveryTurn()
    {
        // Same as the first-turn draw, using powerNumEveryTurn.
        for (int i = 0; i < powerNumEveryTurn; i++)
        {
            CreatePower(false);
        }

        RefreshPowerPosition();
    }

    /// <summary>
    /// Fixed number with a colour drawn from the deck. fromCore stays false, so the card does not
    /// start at the core.
    /// </summary>
    public EnergyData CreatePower(int power, bool refresh = true) => CreatePower(power, GetPowerColorByPowerCore(), refresh);
    
    /// <summary>
    /// The refresh argument is not used. The preview shows the number, hides the colour and uses
    /// White.
    /// </summary>
    public EnergyDataPreview CreatePowerPreview(int power, bool refresh = true) => CreatePowerPreview(true, false, power, PowerColor.White);

    /// <summary>
    /// Number and colour both come from the decks, and fromCore is true, so the card starts at the
    /// battle core and moves to its ToPos.
    /// </summary>
    public EnergyData CreatePower(bool refresh = true) => CreatePower(GetPowerNumByPowerCore(), GetPowerColorByPowerCore(), refresh, true);

    /// <summary>
    /// Fully hidden placeholder preview with number 1 and White.
    /// </summary>
    public EnergyDataPreview CreatePowerPreview() => CreatePowerPreview(false, false, 1, PowerColor.White);

    public EnergyData CreatePower(int power, PowerColor powerColor, bool refresh = true, bool fromCore = false)
    {
        // The three creation events fire in order only when Create returned a card; nothing fires
        // when the hand is full.
        var data = Create(power, new PowerColors(powerColor), refresh, fromCore);
        if (data != null)
        {
            EventCenter.Instance().EventTrigger(EventName.createPowerPre, data);
            EventCenter.Instance().EventTrigger(EventName.createPower, data);
            EventCenter.Instance().EventTrigger(EventName.createdPower, data);
        }

        return data;
    }

    public EnergyDataPreview CreatePowerPreview(bool showPower, bool showPowerColor, int power = 1, PowerColor powerColor = PowerColor.White)
    {
        // Fires the preview creation events only for entries that fit. Overflow entries are still
        // recorded by CreatePreview, but get null and no events.
        var data = CreatePreview(showPower, showPowerColor, power, new PowerColors(powerColor));
        if (data != null)
        {
            EventCenter.Instance().EventTrigger(EventName.createPowerPrePreview, data);
            EventCenter.Instance().EventTrigger(EventName.createPowerPreview, data);
            EventCenter.Instance().EventTrigger(EventName.createdPowerPreview, data);
        }

        return data;
    }

    public EnergyData CreatePower(int power, PowerColors powerColors, bool refresh = true, bool fromCore = false)
    {
        // Same as the single-colour overload, for a card that already has a PowerColors set.
        var data = Create(power, powerColors, refresh, fromCore);
        if (data != null)
        {
            EventCenter.Instance().EventTrigger(EventName.createPowerPre, data);
            EventCenter.Instance().EventTrigger(EventName.createPower, data);
            EventCenter.Instance().EventTrigger(EventName.createdPower, data);
        }

        return data;
    }

    public EnergyDataPreview CreatePowerPreview(bool showPower, bool showPowerColor, int power = 1, PowerColors powerColors = null)
    {
        // powerColors may be left null by callers and is passed through unchanged.
        var data = CreatePreview(showPower, showPowerColor, power, powerColors);
        if (data != null)
        {
            EventCenter.Instance().EventTrigger(EventName.createPowerPrePreview, data);
            EventCenter.Instance().EventTrigger(EventName.createPowerPreview, data);
            EventCenter.Instance().EventTrigger(EventName.createdPowerPreview, data);
        }

        return data;
    }

    public EnergyData Create(int power, PowerColors powerColors, bool refresh = true, bool fromCore = false)
    {
        // Hand limit check; a full hand yields null and no controller is taken from the pool.
        if (handPowers.Count >= powerCountLimit)
        {
            return null;
        }

        var controller = Utils.UtilsClass.CreateResourcesByLowUse<PowerController>(powersCache,
            coreToPos, FilePath.powerResources, null);
        // Resets the pooled controller, activates it and reparents it under powerRoot before it is
        // initialised.
        controller.Clear();
        controller.gameObject.SetActive(true);
        controller.transform.SetParent(powerRoot, false);
        // Restores initScale before the controller is shown.
        controller.transform.localScale = controller.initScale;
        if (fromCore)
        {
            if (coreOriginTransform == null)
            {
                coreOriginTransform = UIManager.Instance().GetPanel<BattlePanel>(FilePath.battlePanel).transform
                    .Find("BattleCore");
            }

            if (coreToPos == null)
            {
                coreToPos = coreOriginTransform.Find("ToPos");
            }

            // Places the card one unit above the core, then zeroes the local z so it sits at depth
            // 0 under powerRoot.
            controller.transform.position = coreOriginTransform.position + Vector3.up;
            controller.transform.localPosition = new Vector3(controller.transform.localPosition.x,
                controller.transform.localPosition.y, 0f);
            // The core's ToPos position is passed so the controller can move there from the core.
            controller.InitController(new EnergyData(power, new PowerColors(powerColors)),
                coreToPos.position);
        }
        else
        {
            controller.InitController(new EnergyData(power, new PowerColors(powerColors)));   
        }

        // The controller's own energyData is what goes into the hand, and onUsed removes it again
        // when the card is used.
        handPowers.Add(controller.energyData);
        controller.onUsed += RemoveFromHandPowers;
        // Batching callers pass false and refresh once after their loop.
        if (refresh)
        {
            RefreshPowerPosition();
        }

        return controller.energyData;
    }

    public EnergyDataPreview CreatePreview(bool showPower, bool showPowerColor, int power, PowerColors powerColors)
    {
        // While a card is being dragged, one more entry is allowed. Example: with a limit of 10
        // and a drag in progress, up to 11 entries fit before the rest go to the overflow list.
        if (handPowersPreview.Count >=
            (powerCountLimit + (PowerController.draggingPowerController ? 1 : 0)))
        {
            CreateToHandPowersOverNumPreview(showPower, showPowerColor, null, power,
                powerColors);
            
            return null;
        }

        var energyDataPreview = CreateToHandPowersPreview(showPower, showPowerColor, null, power,
            powerColors);

        return energyDataPreview;
    }

    public EnergyDataPreview GetPreviewByEnergyData(EnergyData energyData)
    {
        // Matches by reference. Placeholder entries carry null energyData, so only a real hand
        // card finds its own entry.
        foreach (var data in handPowersPreview)
        {
            if (data.energyData == energyData)
            {
                return data;
            }
        }

        return null;
    }

    public void RefreshPowerPosition()
    {
        // Gives powerRoot child i holder i and hides holders beyond the child count. Example: 4
        // children and 10 holders shows holders 0 to 3 and hides 4 to 9. Each child must have a
        // PowerController, and children beyond the holder count get no holder.
        for (int i = 0; i < powerPositionHolders.Count; i++)
        {
            if (i < powerRoot.childCount)
            {
                powerRoot.GetChild(i).GetComponent<PowerController>().SetHolder(powerPositionHolders[i]);
                
                powerPositionHolders[i].gameObject.SetActive(true);
            }
            else
            {
                powerPositionHolders[i].gameObject.SetActive(false);
            }
        }

        // Further calls in the same frame only reassign holders; the single pending coroutine
        // still runs after them.
        if (!refreshing)
        {
            refreshing = true;
            MonoManager.Instance().StartCoroutine(Refresh());
        }
    }
    
    //Delay
    public IEnumerator Refresh()
    {
        // Waits for the end of the frame, so the frame's holder assignments are done, then runs
        // each holder's one-shot callback, clears the flag and selects the rightmost energy.
        yield return StaticTool.waitForEndOfFrame;
        for (int i = 0; i < powerPositionHolders.Count; i++)
        {
            powerPositionHolders[i].OnRefresh();
        }

        refreshing = false;
        Singleton<UIControllerManager>.Instance().SelectRightestEnergy();
    }

    public void RemoveFromHandPowers(EnergyData energyData)
    {
        // Does nothing for a card that is not in the hand; this is the handler hooked to each
        // controller's onUsed.
        if (handPowers.Contains(energyData)) handPowers.Remove(energyData);
    }

    public List<EnergyData> GetHandPowers()
    {
        // Returns the live list, not a copy, so changes made by callers alter the hand.
        return handPowers;
    }
    
    public List<EnergyDataPreview> GetHandPowersPreview()
    {
        return handPowersPreview;
    }
    
    public List<EnergyDataPreview> GetHandPowersPreviewOverNum()
    {
        return handPowersPreviewOverNum;
    }

    public int GetHandPowersNum()
    {
        return handPowers.Count;
    }
    
    public int GetHandPowersNumPreview()
    {
        // Leaves the dragged card's own preview entry out of the count. Example: 5 entries, one of
        // them the dragged card's, gives 4.
        if (PowerController.draggingPowerController != null)
        {
            var preview = GetPreviewByEnergyData(PowerController.draggingPowerController.energyData);

            if (preview != null && handPowersPreview.Contains(preview))
            {
                return handPowersPreview.Count - 1;
            }
        }
        return handPowersPreview.Count;
    }

    public void ClearPower()
    {
        // Detaches each controller from powerRoot and resets it without destroy effects or events.
        // The final RefreshPowerPosition then no longer counts those cards as powerRoot children.
        foreach (var energyData in handPowers)
        {
            if (energyData.powerController != null)
            {
                energyData.powerController.gameObject.transform.SetParent(null);
                energyData.powerController.Clear();
            }
        }

        foreach (var holder in powerPositionHolders)
        {
            // Drops pending callbacks and hides every holder before the hand is emptied.
            holder.onEnable = null;
            holder.gameObject.SetActive(false);
        }

        handPowers.Clear();
        RefreshPowerPosition();
    }

    /// <summary>
    /// 获得除颜色外最大的牌
    /// </summary>
    /// <returns></returns>
    public EnergyData GetGreatestHandPowerLowerColor()
    {
        // Highest power wins. On equal power, the lower enum value of the first colour wins, and
        // among full ties the earlier card is kept. Example: (3, colour 2) and (3, colour 1) picks
        // the second. Returns null for an empty hand and reads colorList[0], so every card needs
        // at least one colour.
        EnergyData ed = null;
        foreach (var energyData in handPowers)
        {
            if (ed == null)
            {
                ed = energyData;
            }
            else if (ed.power < energyData.power)
            {
                ed = energyData;
            }
            else if (ed.power == energyData.power && (int)ed.powerColors.colorList[0] >
                     (int)energyData.powerColors.colorList[0])
            {
                ed = energyData;
            }
        }

        return ed;
    }
    
    //销毁手牌里所有的能量牌
    public void DestroyHandPowers()
    {
        // Holders are refreshed first; then each card with a controller plays its destroy effect
        // and raises destroyPowerCore. Entries without a controller are dropped with no event, and
        // the list is cleared in one step after the loop.
        RefreshPowerPosition();
        foreach (var energyData in handPowers)
        {
            if (energyData != null && energyData.powerController != null)
            {
                energyData.powerController.DestroyEffect();

                EventCenter.Instance().EventTrigger(EventName.destroyPowerCore, energyData);
            }
        }
        
        handPowers.Clear();
    }
    
    //销毁手牌里的一张能量牌
    public void DestroyHandPower(EnergyData energyData)
    {
        // A null card or one without a controller is ignored. Otherwise the card is removed from
        // the hand and destroyPowerCore is raised.
        if (energyData != null && energyData.powerController != null)
        {
            RefreshPowerPosition();
            energyData.powerController.DestroyEffect();
            RemoveFromHandPowers(energyData);
            
            EventCenter.Instance().EventTrigger(EventName.destroyPowerCore, energyData);
        }
    }
    
    public void DestroyHandPowerPreview(EnergyDataPreview energyData)
    {
        if (energyData == null)
        {
            return;
        }
        //预览不需要FX
        if (handPowersPreview.Contains(energyData)) handPowersPreview.Remove(energyData);
        // Raised even when the entry was not in the preview list.
        EventCenter.Instance().EventTrigger(EventName.destroyPowerCorePreview, energyData);
    }

    public void AddToTurnUsedPowerDatas(PowerData powerData)
    {
        // Fed by the loadPower event and emptied on playerTurnInit, so it holds only the current
        // turn's entries.
        turnUsedPowerDatas.Add(powerData);
    }

    private void ClearTurnUsedPowerDatas()
    {
        turnUsedPowerDatas.Clear();
    }
    
    public EnergyData GetLeftestHandPowerEnergyData()
    {
        // Leftmost is index 0; null for an empty hand.
        if (handPowers.Count == 0) return null;
        return handPowers[0];
    }
    
    public EnergyDataPreview GetLeftestHandPowerEnergyDataPreview()
    {
        if (handPowersPreview.Count == 0) return null;
        return handPowersPreview[0];
    }

    public EnergyData GetLeftestHandPowerEnergyDataWithOutDragging()
    {
        // Skips the card being dragged and returns the first other card, or null when the dragged
        // card is the only one.
        if (PowerController.draggingPowerController == null)
        {
            return GetLeftestHandPowerEnergyData();
        }

        foreach (var data in handPowers)
        {
            if (data != PowerController.draggingPowerController.energyData)
            {
                return data;
            }
        }

        return null;
    }
    
    public EnergyDataPreview GetLeftestHandPowerEnergyDataWithOutDraggingPreview()
    {
        // Preview version of the same rule. Placeholders have null energyData and are never taken
        // for the dragged card.
        if (PowerController.draggingPowerController == null)
        {
            return GetLeftestHandPowerEnergyDataPreview();
        }

        foreach (var data in handPowersPreview)
        {
            if (data.energyData != PowerController.draggingPowerController.energyData)
            {
                return data;
            }
        }

        return null;
    }
    
    public EnergyData GetRightestHandPowerEnergyData()
    {
        // Rightmost is the last index; null for an empty hand.
        if (handPowers.Count == 0) return null;
        return handPowers[handPowers.Count - 1];
    }
    
    public EnergyDataPreview GetRightestHandPowerEnergyDataPreview()
    {
        if (handPowersPreview.Count == 0) return null;
        return handPowersPreview[handPowersPreview.Count - 1];
    }

    public int GetGreatestPower()
    {
        // Starts from 0, so an empty hand, or one without a positive number, gives 0.
        var greatestNum = 0;
        foreach (var v in handPowers)
        {
            if (v.power > greatestNum) greatestNum = v.power;
        }
        return greatestNum;
    }
    
    public int GetGreatestPowerPreview()
    {
        var greatestNum = 0;
        foreach (var v in handPowersPreview)
        {
            // Entries with a hidden number are ignored.
            if (v.showPower)
            {
                if (v.power > greatestNum) greatestNum = v.power;
            }
        }
        return greatestNum;
    }
    
    public List<EnergyData> GetColorPowerController(PowerColor powerColor)
    {
        // Collects every hand card for which HasColor reports powerColor, keeping hand order.
        List<EnergyData> result = new List<EnergyData>();
        foreach (var v in handPowers)
        {
            if (v.powerColors.HasColor(powerColor))
            {
                result.Add(v);
            }
        }

        return result;
    }
    
    public List<EnergyDataPreview> GetColorPowerControllerPreview(PowerColor powerColor)
    {
        List<EnergyDataPreview> result = new List<EnergyDataPreview>();
        foreach (var v in handPowersPreview)
        {
            // Only entries whose colour is shown count. Placeholders are kept, and the dragged
            // card's own entry is left out.
            if (v.powerColors.HasColor(powerColor) && v.showPowerColor)
            {
                if (v.energyData != null)
                {
                    //不是拖动的能量
                    if (PowerController.draggingPowerController != v.energyData.powerController)
                    {
                        result.Add(v);
                    }
                }
                else
                {
                    result.Add(v);
                }
                
            }
        }

        return result;
    }
    
    public List<EnergyDataPreview> GetColorPowerControllerPreviewWithDragging(PowerColor powerColor)
    {
        List<EnergyDataPreview> result = new List<EnergyDataPreview>();
        foreach (var v in handPowersPreview)
        {
            // Same as GetColorPowerControllerPreview, but the dragged card's entry is kept.
            if (v.powerColors.HasColor(powerColor) && v.showPowerColor)
            {
                if (v.energyData != null)
                {
                    //手牌
                    result.Add(v);
                }
                else
                {
                    //占位
                    result.Add(v);
                }
                
            }
        }

        return result;
    }

    
    private void OnTriggerdIndex(int index)
    {
        //取消选定
        if (DragManager.Instance().isDragging)
        {
            // Any drag in progress through DragManager is cancelled before a new card is picked.
            DragManager.Instance().CancelSelectAndRemoved();
        }
        
        // Index is 1-based and clamped to the hand size, so key 10 on a 3-card hand picks the 3rd
        // card. Nothing happens unless quickSelectSort is on.
        if (Define.systemValue.quickSelectSort)
        {
            if (index > handPowers.Count)
            {
                index = handPowers.Count;
            }
            if (handPowers.Count >= 1)
            {
                // ElementAtOrDefault returns null for index 0, which the empty-hand guard and the
                // null check both cover.
                var selectCard = handPowers.ElementAtOrDefault(index - 1);
                if (selectCard != null && selectCard.powerController != null &&
                    selectCard.powerController.buttonExtension.IsInteractable())
                {
                    // A different card that is already being dragged is sent back to its holder
                    // before the new one starts dragging.
                    if (PowerController.draggingPowerController != null && PowerController.draggingPowerController != selectCard.powerController)
                    {
                        PowerController.draggingPowerController.ReterToHolder();
                        PowerController.draggingPowerController = null;
                        PowerController.clickDragging = false;
                    }
                    
                    selectCard.powerController.OnBeginDrag();
                    DragManager.Instance().dragTime = 0.1f;
                    Singleton<UIControllerManager>.Instance().SelectShipUnitLoadable(selectCard);
                    return;
                }
            }
            
            // When no card could be picked, any current drag is dropped so that no card stays
            // selected.
            if (PowerController.draggingPowerController != null)
            {
                PowerController.draggingPowerController.ReterToHolder();
                PowerController.draggingPowerController = null;
                PowerController.clickDragging = false;
            }
        }
    }

    private void OnActionTriggered(InputAction.CallbackContext callbackContext)
    {
        // Maps action "0" to 10 and "1" to "9" to themselves, so the keys address the 1st to 10th
        // card.
        switch (callbackContext.action.name)
        {
            case "0":
                OnTriggerdIndex(10);
                break;
            case "1":
                OnTriggerdIndex(1);
                break;
            case "2":
                OnTriggerdIndex(2);
                break;
            case "3":
                OnTriggerdIndex(3);
                break;
            case "4":
                OnTriggerdIndex(4);
                break;
            case "5":
                OnTriggerdIndex(5);
                break;
            case "6":
                OnTriggerdIndex(6);
                break;
            case "7":
                OnTriggerdIndex(7);
                break;
            case "8":
                OnTriggerdIndex(8);
                break;
            case "9":
                OnTriggerdIndex(9);
                break;
        }
    }

    private void OnSelectLastPowerActionTriggered(InputAction.CallbackContext callbackContext)
    {
        // Selects the rightmost card; with an empty hand OnTriggerdIndex picks nothing.
        OnTriggerdIndex(handPowers.Count);
    }

    private void OnScrollSelectPowerUp(InputAction.CallbackContext callbackContext)
    {
        if (handPowers.Count == 0)
        {
            return;
        }

        //左交换模式下滚动关闭
        if (PreviewManager.Instance().isExchanging)
        {
            //传送预览结束
            (PreviewManager.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController)
                .TeleportPreviewOver();
            (PreviewManager.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController)
                .TeleportClear();
        }
        
        // With nothing dragged, scrolling up picks the leftmost card.
        if (PowerController.draggingPowerController == null)
        {
            handPowers[0].powerController.OnBeginDrag();
            return;
        }
        
        if (handPowers.Count == 1)
        {
            return;
        }
        
        // Moves one card left with wrap-around. Example: 4 cards with index 0 dragged goes to
        // index 3. If the dragged card is not in the hand, IndexOf gives -1, which also wraps to
        // the last card.
        var index = handPowers.IndexOf(PowerController.draggingPowerController.energyData);
        index -= 1;
        if (index < 0)
        {
            index = handPowers.Count - 1;
        }
        
        PowerController.draggingPowerController.ReterToHolder();
        PowerController.draggingPowerController = null;
        PowerController.clickDragging = false;
        handPowers[index].powerController.OnBeginDrag();
    }
    
    
    private void OnScrollSelectPowerDown(InputAction.CallbackContext callbackContext)
    {
        if (handPowers.Count == 0)
        {
            return;
        }
        
        //左交换模式下滚动关闭
        if (PreviewManager.Instance().isExchanging)
        {
            //传送预览结束
            (PreviewManager.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController).TeleportPreviewOver();
            (PreviewManager.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController).TeleportClear();
        }
        
        // With nothing dragged, scrolling down picks the rightmost card.
        if (PowerController.draggingPowerController == null)
        {
            handPowers[handPowers.Count - 1].powerController.OnBeginDrag();
            return;
        }
        
        if (handPowers.Count == 1)
        {
            return;
        }
        
        // Moves one card right with wrap-around. Example: 4 cards with index 3 dragged goes to 0.
        // A dragged card not in the hand gives -1, which becomes 0.
        var index = handPowers.IndexOf(PowerController.draggingPowerController.energyData);
        index += 1;
        if (index >= handPowers.Count)
        {
            index = 0;
        }
        
        PowerController.draggingPowerController.ReterToHolder();
        PowerController.draggingPowerController = null;
        PowerController.clickDragging = false;
        handPowers[index].powerController.OnBeginDrag();
    }
}
