/*
 * Presents one ship unit placed in a ship cell and handles its hover, click and drag input. A
 * refresh loads the unit's model from a Spriter mod, a resource prefab, or the base prefab with
 * the unit sprite, then lays out the power slots and sets the star mark; player-side units get
 * their slot row and labels mirrored. All instances share drag state through the static
 * draggingShipCell (the source) and targetShipCell (the cell under the pointer or selection). An
 * end drag passes both to DragManager and then runs a mode hook: a unit swap by default, or a
 * teleport once InitExchange replaces the hooks. Awake must run before InitShipUnitVisual, and the
 * listeners added by the Init methods are removed in OnDestroy.
 */
using Lean.Localization;
using Mods;
using SpriterDotNetUnity;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.VFX;

public class ShipUnitVisual : MonoBehaviour
{
    public ShipUnitController shipUnitController;
    public TextMeshProUGUI shipName;
    public TextMeshProUGUI powerText;
    public TextMeshProUGUI message;
    public ButtonExtension buttonExtension;
    public EventTrigger eventDragTrigger;
    public CanvasGroup canvasGroup;
    public Transform exhibitContent;
    private RectTransform exhibitContentRect;
    /// <summary>
    /// Pool of slot visuals that only grows. Entries past the controller's slot count are refreshed
    /// with null rather than removed.
    /// </summary>
    public List<ShipUnitSlotVisual> slots = new List<ShipUnitSlotVisual>();
    public SpriteRenderer slotBase;
    public Transform slotsTransform;
    public EmptyRaycast raycastImage;
    /// <summary>
    /// Layout table indexed by slot count minus one; child i of the chosen entry gives the local
    /// position of slot i.
    /// </summary>
    public Transform[] positions;
    public string hoverSound = "Button/Button_Hover_5";
    public ShipUnitMod shipUnitMod;
    public bool isPlayer;
    /// <summary>
    /// VFX colour saved on pointer enter so pointer exit can restore it. It is reset to equiptBlue
    /// after each exit.
    /// </summary>
    private Color enterColor = RareColor.equiptBlue;
    /// <summary>
    /// Rebuilt on every layout pass from the controller's slot visuals, not from the slots pool.
    /// </summary>
    public List<ShipUnitSlotVisual> activeList = new List<ShipUnitSlotVisual>();
    /// <summary>
    /// Static and shared by every instance: the cell whose unit is being dragged, or null when no
    /// ship-unit drag is active.
    /// </summary>
    public static ShipCell draggingShipCell;
    /// <summary>
    /// Static drop target: set by hover or controller selection, and cleared only by the instance
    /// whose cell it holds.
    /// </summary>
    public static ShipCell targetShipCell;
    /// <summary>
    /// Event data captured when a drag starts. Update replays it each frame while this unit is the
    /// source, and it is cleared when the drag ends.
    /// </summary>
    private BaseEventData eventData;
    private ShipBaseController shipController;
    private DataShipUnit dataShipUnit;
    /// <summary>
    /// Mode hooks. A null hook is skipped; a begin hook that returns false vetoes the drag.
    /// </summary>
    private Func<bool> localBeginDragAction;
    private Action localDragEndAction;
    private Action localPointEnterAction;
    private Action localPointExitAction;
    /// <summary>
    /// Set only in InitShipUnitVisual, so a later refresh with a different isPlayer does not change
    /// whether drag highlights apply.
    /// </summary>
    private bool playerflag;
    /// <summary>
    /// Lets OnUpdataShow rewrite the power text only while the hover display is up.
    /// </summary>
    private bool hovering;
    public SpriteRenderer starMark;
    public Sprite mark_cannon_1;
    public Sprite mark_cannon_2;
    public Sprite mark_support_1;
    public Sprite mark_support_2;
    public VisualEffect ve;
    /// <summary>
    /// Frame of the last removal. Every instance that ran InitClick subscribes to the same
    /// RemoveUnit action, so this stops one key press from removing more than once in a frame.
    /// </summary>
    private static int removeFrame;

    /// <summary>
    /// Caches the controller, ship controller and unit data, then rebuilds the label, model, slots
    /// and mark in that order.
    /// </summary>
    public void RefreshShipUnitVisual(ShipUnitController shipUnitController, bool isPlayer)
    {
        this.shipUnitController = shipUnitController;
        this.shipController = shipUnitController.shipController;
        this.isPlayer = isPlayer;
        this.dataShipUnit = shipUnitController.unitData.GetData();
        // Only sprite paths tagged _1st, _2nd or _3rd get a label. It takes the first two
        // characters of the translated name, so "Alpha" shows "Al". A shorter name leaves the
        // previous label text in place. Any other path clears the text but does not hide the
        // object.
        if (dataShipUnit.SpritePath.Contains("_1st") || dataShipUnit.SpritePath.Contains("_2nd") || dataShipUnit.SpritePath.Contains("_3rd"))
        {
            if (LeanLocalization.GetTranslationText(dataShipUnit.Name).Length >= 2)
            {
                this.shipName.text = LeanLocalization.GetTranslationText(dataShipUnit.Name)?.Substring(0, 2);
                this.shipName.gameObject.SetActive(true);
            }
        }
        else
            this.shipName.text = string.Empty;
        ((Graphic) this.shipName).color = RareColor.GetColorByRare(this.dataShipUnit.Rare);
        this.SetMod();
        this.RefreshSlots();
        this.RefreshUpgradeMark();
    }

    /// <summary>
    /// Picks the mark sprite from the level and the type. A nonzero simulatorLv overrides Lv. Level
    /// 1 uses the _1 sprites and any other value, including 0, uses the _2 sprites. Type 1 counts
    /// as cannon and every other type as support.
    /// </summary>
    private void RefreshUpgradeMark()
    {
        DataShipUnit data = shipUnitController.unitData.GetData();
        int num = data.Lv;
        if (shipUnitController.unitData.simulatorLv != 0)
            num = shipUnitController.unitData.simulatorLv;
        if (num == 1)
        {
            if (data.Type == 1)
                starMark.sprite = mark_cannon_1;
            else
                starMark.sprite = mark_support_1;
        }
        else if (data.Type == 1)
            starMark.sprite = mark_cannon_2;
        else
            starMark.sprite = mark_support_2;
        // Visibility follows the global setting. Because this method also listens to
        // upgradeShowMarkChange, toggling the setting updates marks that already exist.
        if (Define.systemValue.showUnitColorMark)
        {
            ((Component) starMark).gameObject.SetActive(true);
            if (data.Type == 1)
                starMark.color = RareColor.cannonColor;
            else
                starMark.color = RareColor.supportColor;
        }
        else
            ((Component) starMark).gameObject.SetActive(false);
    }

    /// <summary>
    /// Makes the refit swap the default end-drag hook before any Init call, and caches the rect
    /// that RefreshExhibitContent resizes.
    /// </summary>
    private void Awake()
    {
        this.localDragEndAction = (Action) (() => this.DragEndActionRefit());
        this.exhibitContentRect = this.exhibitContent.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Refreshes first, so shipUnitController is set before any of the listeners below can fire.
    /// </summary>
    public void InitShipUnitVisual(ShipUnitController shipUnitController, bool isPlayer)
    {
        this.RefreshShipUnitVisual(shipUnitController, isPlayer);
        this.playerflag = isPlayer;
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragBegin, new UnityAction<object, UnitData>(this.OnDragBegin));
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragEnd, new UnityAction<object, UnitData>(this.OnDragEnd));
        Singleton<EventCenter>.Instance().AddEventListener(EventName.upgradeShowMarkChange, new UnityAction(this.RefreshUpgradeMark));
        Singleton<EventCenter>.Instance().AddEventListener(EventName.afterUpdatePowerShow, new UnityAction(this.OnUpdataShow));
        this.buttonExtension.AddOnSelect(new UnityAction(this.OnSelecting));
        this.buttonExtension.AddOnDeselect(new UnityAction(this.OnDeselecting));
    }

    /// <summary>
    /// Switches this visual to exchange mode. Drags come from the Unity EventTrigger, and all four
    /// hooks route to the teleport controller. The VFX is switched on only when another cell is
    /// already being dragged during an exchange, so a visual created mid-drag matches the others.
    /// </summary>
    public void InitExchange()
    {
        Singleton<EventCenter>.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, new UnityAction<ButtonExtension>(this.OnClick));
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.BeginDrag, this.eventDragTrigger, new UnityAction<BaseEventData>(this.OnBeginDrag));
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.EndDrag, this.eventDragTrigger, new UnityAction<BaseEventData>(this.OnEndDrag));
        this.localBeginDragAction = new Func<bool>(this.DragBeginActionExchange);
        this.localDragEndAction = new Action(this.DragEndActionExchange);
        this.localPointEnterAction = new Action(this.PointEnterActionExchange);
        this.localPointExitAction = new Action(this.PointExitActionExchange);
        if (ShipUnitVisual.draggingShipCell != null && Singleton<PreviewManager>.Instance().isExchanging && ShipUnitVisual.draggingShipCell != this.shipUnitController.shipCell)
            ((Component) this.ve).gameObject.SetActive(true);
        else
            ((Component) this.ve).gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears this unit as target (and hides the tips) and as drag source, so the statics never
    /// point at a destroyed cell. Removing with fresh delegates works because C# delegates compare
    /// equal by target and method.
    /// </summary>
    private void OnDestroy()
    {
        this.OnDeselecting();
        if (this.shipUnitController != null && ShipUnitVisual.draggingShipCell == this.shipUnitController.shipCell)
            ShipUnitVisual.draggingShipCell = (ShipCell) null;
        Singleton<EventCenter>.Instance().RemoveEventListener<object, UnitData>(EventName.dragBegin, new UnityAction<object, UnitData>(this.OnDragBegin));
        Singleton<EventCenter>.Instance().RemoveEventListener<object, UnitData>(EventName.dragEnd, new UnityAction<object, UnitData>(this.OnDragEnd));
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.upgradeShowMarkChange, new UnityAction(this.RefreshUpgradeMark));
        Singleton<EventCenter>.Instance().RemoveEventListener<ButtonExtension>(EventName.buttonClick, new UnityAction<ButtonExtension>(this.OnClick));
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.afterUpdatePowerShow, new UnityAction(this.OnUpdataShow));
        // The input object may be absent, for example during teardown, so unsubscribing from
        // RemoveUnit is skipped then.
        if (!(Singleton<UIManager>.Instance().input != null))
            return;
        Singleton<UIManager>.Instance().input.actions["RemoveUnit"].started -= new Action<InputAction.CallbackContext>(this.RemoveThis);
    }

    /// <summary>
    /// Enables click-to-pick-up, click-to-drop and the RemoveUnit key for this unit.
    /// </summary>
    public void InitClick()
    {
        Singleton<EventCenter>.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, new UnityAction<ButtonExtension>(this.OnClick));
        Singleton<UIManager>.Instance().input.actions["RemoveUnit"].started += new Action<InputAction.CallbackContext>(this.RemoveThis);
    }

    /// <summary>
    /// Every subscribed instance receives every button click. Touch input is ignored here because
    /// touch drags go through other paths.
    /// </summary>
    public void OnClick(ButtonExtension target)
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        // A click on this unit picks it up if nothing is being dragged. Otherwise this unit
        // becomes the target and the active drag, whether a ship cell or an item cell, is ended
        // onto it.
        if (target == this.buttonExtension)
        {
            if (ShipUnitVisual.draggingShipCell == null && ItemCell.draggingItemCell == null)
            {
                this.OnBeginDrag(new BaseEventData(EventSystem.current));
                return;
            }
            ShipUnitVisual.targetShipCell = this.shipUnitController.shipCell;
            // The drag is ended on the source's visual because the drag state and hooks live on
            // that instance, not on the clicked one.
            if (ShipUnitVisual.draggingShipCell != null && ShipUnitVisual.draggingShipCell.shipUnitController != null)
                ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(new BaseEventData(EventSystem.current));
            if (!(ItemCell.draggingItemCell != null))
                return;
            ItemCell.draggingItemCell.OnDragEnd(new BaseEventData(EventSystem.current));
        }
        else
        {
            // While this unit is the source, clicking any other button not tagged "UnitClick" ends
            // the drag, with the target left as it was.
            if (ShipUnitVisual.draggingShipCell != this.shipUnitController.shipCell || !(((Component) target).tag != "UnitClick"))
                return;
            ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(new BaseEventData(EventSystem.current));
        }
    }

    /// <summary>
    /// A non-empty ModPath loads a full model; otherwise the base prefab gets the unit sprite.
    /// Player units are then mirrored once. The scale.x == -1 check keeps repeated refreshes from
    /// flipping them back.
    /// </summary>
    public void SetMod()
    {
        if (!string.IsNullOrEmpty(this.shipUnitController.unitData.GetData().ModPath))
            this.SetMod(this.shipUnitController.unitData.GetData(), this.shipUnitController.shipCell.shadowDir);
        else
            this.SetMod(this.shipUnitController.shipCell.shadowDir);
        if (!this.isPlayer || (double) this.slotsTransform.localScale.x == -1.0)
            return;
        this.slotsTransform.localScale = new Vector3(-1f, 1f, 1f);
        // Negates the label's local x. For example, 0.4 becomes -0.4, so the label lands on the
        // mirrored side.
        Transform transform1 = ((Component) this.shipName).transform;
        Vector3 localPosition1 = ((Component) this.shipName).transform.localPosition;
        ref Vector3 local1 = ref localPosition1;
        double num1 = (double) local1.x;
        local1.x = (float) -num1;
        transform1.localPosition = localPosition1;
        Transform transform2 = ((Component) this.powerText).transform;
        Vector3 localPosition2 = ((Component) this.powerText).transform.localPosition;
        ref Vector3 local2 = ref localPosition2;
        double num2 = (double) local2.x;
        local2.x = (float) -num2;
        transform2.localPosition = localPosition2;
        ((Component) this.starMark).transform.parent.localScale = new Vector3(-1f, 1f, 1f);
    }

    /// <summary>
    /// Destroys any existing model immediately so exactly one model sits under the canvas group. It
    /// tries a Spriter mod first and falls back to the resource prefab at unitMod + ModPath.
    /// </summary>
    public void SetMod(DataShipUnit data, ShadowDir shadowDir)
    {
        if (this.shipUnitMod != null)
            UnityEngine.Object.DestroyImmediate((UnityEngine.Object) ((Component) this.shipUnitMod).gameObject);
        string path = data.ModPath;
        SpriterDotNetBehaviour spriterDotNetBehaviour = ModUtils.LoadSpriter(data.modID, data.ModPath, "default");
        GameObject gameObject = spriterDotNetBehaviour == null ? Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.unitMod + path) : ((Component) spriterDotNetBehaviour).gameObject;
        if (gameObject == null)
            Debug.LogError((object) ("ModPath is null :" + this.dataShipUnit.ID.ToString()));
        // A prefab without a ShipUnitMod gets one added, with every child SpriteRenderer collected
        // and an empty shadow list.
        this.shipUnitMod = gameObject.GetComponent<ShipUnitMod>();
        if (this.shipUnitMod == null)
        {
            this.shipUnitMod = gameObject.AddComponent<ShipUnitMod>();
            this.shipUnitMod.spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>().ToList();
            this.shipUnitMod.shadows = new List<SpriteRenderer>();
        }
        // After init, the model is parented under the canvas group, centred, and moved to first
        // sibling position, ahead of the other children.
        this.shipUnitMod.OnInit(this.shipUnitController, shadowDir);
        ((Component) this.shipUnitMod).transform.SetParent(((Component) this.canvasGroup).transform);
        ((Component) this.shipUnitMod).transform.localPosition = Vector3.zero;
        ((Component) this.shipUnitMod).transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Same mirroring as the parameterless overload, except that the star mark's parent keeps its
    /// scale.
    /// </summary>
    public void SetMod(string modPath)
    {
        this.SetMod(modPath, this.shipUnitController.shipCell.shadowDir);
        if (!this.isPlayer || (double) this.slotsTransform.localScale.x == -1.0)
            return;
        this.slotsTransform.localScale = new Vector3(-1f, 1f, 1f);
        Transform transform1 = ((Component) this.shipName).transform;
        Vector3 localPosition1 = ((Component) this.shipName).transform.localPosition;
        ref Vector3 local1 = ref localPosition1;
        double num1 = (double) local1.x;
        local1.x = (float) -num1;
        transform1.localPosition = localPosition1;
        Transform transform2 = ((Component) this.powerText).transform;
        Vector3 localPosition2 = ((Component) this.powerText).transform.localPosition;
        ref Vector3 local2 = ref localPosition2;
        double num2 = (double) local2.x;
        local2.x = (float) -num2;
        transform2.localPosition = localPosition2;
    }

    /// <summary>
    /// Loads the prefab straight from the unitMod folder and expects it to already carry a
    /// ShipUnitMod.
    /// </summary>
    public void SetMod(string modPath, ShadowDir shadowDir)
    {
        if (this.shipUnitMod != null)
            UnityEngine.Object.DestroyImmediate((UnityEngine.Object) ((Component) this.shipUnitMod).gameObject);
        GameObject original = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.unitMod + modPath);
        if (original == null)
            DebugLog.LogError("ModPath is null :" + this.dataShipUnit.ID.ToString());
        this.shipUnitMod = original.GetComponent<ShipUnitMod>();
        this.shipUnitMod.OnInit(this.shipUnitController, shadowDir);
        ((Component) this.shipUnitMod).transform.SetParent(((Component) this.canvasGroup).transform);
        ((Component) this.shipUnitMod).transform.localPosition = Vector3.zero;
        ((Component) this.shipUnitMod).transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Uses the shared "BaseMod" prefab. It needs at least one sprite renderer and one shadow, and
    /// the shadow copies the unit sprite so the two outlines match.
    /// </summary>
    public void SetMod(ShadowDir shadowDir)
    {
        if (this.shipUnitMod != null)
            UnityEngine.Object.DestroyImmediate((UnityEngine.Object) ((Component) this.shipUnitMod).gameObject);
        this.shipUnitMod = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.unitMod + "BaseMod").GetComponent<ShipUnitMod>();
        this.shipUnitMod.spriteRenderers[0].sprite = ModUtils.LoadSprite(this.shipUnitController.unitData.GetData().modID, this.shipUnitController.unitData.GetData().SpritePath, FilePath.spriteUnits);
        this.shipUnitMod.shadows[0].sprite = this.shipUnitMod.spriteRenderers[0].sprite;
        this.shipUnitMod.OnInit(this.shipUnitController, shadowDir);
        ((Component) this.shipUnitMod).transform.SetParent(((Component) this.canvasGroup).transform);
        ((Component) this.shipUnitMod).transform.localPosition = Vector3.zero;
        ((Component) this.shipUnitMod).transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Reuses pooled visuals by index. With 4 visuals and 2 slots, indices 2 and 3 are refreshed
    /// with null. With 1 visual and 3 slots, two new visuals are loaded and initialised. The
    /// broadcast, layout and disturb refresh follow, so new visuals are placed too.
    /// </summary>
    public void RefreshSlots()
    {
        for (int index = 0; index < this.slots.Count; ++index)
        {
            if (index < this.shipUnitController.unitSlots.Count)
                this.slots[index].Refresh(this.shipUnitController.unitSlots[index]);
            else
                this.slots[index].Refresh((ShipUnitSlot) null);
        }
        for (int count = this.slots.Count; count < this.shipUnitController.unitSlots.Count; ++count)
        {
            GameObject gameObject = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipUnitSlotResources);
            gameObject.transform.SetParent(((Component) this.slotBase).transform);
            ShipUnitSlotVisual component = gameObject.GetComponent<ShipUnitSlotVisual>();
            component.Init(this.shipUnitController.unitSlots[count], this);
            this.slots.Add(component);
        }
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, List<ShipUnitSlot>>(EventName.refreshSlotVisual, this.shipUnitController, this.shipUnitController.unitSlots);
        this.RefreshSlotsPostion();
        this.RefreshAllSlotDisturb();
    }

    /// <summary>
    /// Handles three cases: a missing slot base, a unit with no slots, and a unit with slots.
    /// </summary>
    public void RefreshSlotsPostion()
    {
        if (this.slotBase == null || ((Component) this).transform == null)
            DebugLog.LogError("slotBase is null:" + this.shipUnitController.unitData.id.ToString() + ":" + this.shipUnitController.unitData.GetData().Name);
        else if (this.shipUnitController.unitSlots.Count == 0)
        {
            // With no slots, the sprite is swapped only if one is already set: "alpha" when the
            // unit has no PowerSlot entries, "slot_background" otherwise. The renderer is shown
            // exactly when PowerSlot is non-empty.
            if (this.slotBase.sprite != null)
            {
                if (this.shipUnitController.unitData.GetData().PowerSlot.Length == 0)
                    this.slotBase.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "alpha");
                else
                    this.slotBase.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "slot_background");
            }
            if (this.shipUnitController.unitData.GetData().PowerSlot.Length != 0)
                ((Renderer) this.slotBase).enabled = true;
            else
                ((Renderer) this.slotBase).enabled = false;
        }
        else
        {
            ((Renderer) this.slotBase).enabled = true;
            this.activeList.Clear();
            foreach (ShipUnitSlot unitSlot in this.shipUnitController.unitSlots)
                this.activeList.Add(unitSlot.slotVisual);
            // Background height shares a fixed total of 6 between the slots. With 3 slots the y
            // scale is 2 and the sprite is "slot3_empty"; with 4 slots it is 1.5.
            Vector2 vector2 = new Vector2(1f, 6f / (float) this.activeList.Count);
            this.slotBase.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "slot" + this.activeList.Count.ToString() + "_empty");
            // Needs positions to have at least n entries, with n or more children in
            // positions[n-1], for n slots.
            for (int index = 0; index < this.activeList.Count; ++index)
            {
                ((Component) this.activeList[index]).transform.localPosition = this.positions[this.activeList.Count - 1].GetChild(index).localPosition;
                ((Component) this.activeList[index].background).transform.localScale = (Vector3) vector2;
            }
        }
    }

    private void RefreshAllSlotDisturb()
    {
        foreach (ShipUnitSlot unitSlot in this.shipUnitController.unitSlots)
            unitSlot.slotVisual.RefreshDisturb();
    }

    /// <summary>
    /// Does nothing until a controller is set. Power text appears only for powerable player or
    /// enemy controllers, coloured by side.
    /// </summary>
    public void ShowSkillHover(bool withTips = true)
    {
        if (this.shipUnitController == null)
            return;
        this.shipUnitMod.HoverOn();
        if (this.shipUnitController.powerable && (this.shipUnitController is PlayerShipUnitController || this.shipUnitController is EnemyShipUnitController))
        {
            if (this.isPlayer)
                ((Graphic) this.powerText).color = RareColor.battlePlayerHoverTextColor;
            else
                ((Graphic) this.powerText).color = RareColor.battleEnemyHoverTextColor;
            this.powerText.text = this.shipUnitController.powerDataContainer.TotalPower().ToString();
            ((Component) this.powerText).gameObject.SetActive(true);
        }
        this.hovering = true;
        // Tips are shown unless a power is being dragged, in which case the
        // selectPowerShowShipTips setting decides.
        if (withTips && (!(PowerController.draggingPowerController != null) || Define.systemValue.selectPowerShowShipTips))
        {
            Singleton<UIManager>.Instance().ShowPanel<ShipTipsPanel>(FilePath.shipTipsPanel, UI_Layer.System, new UnityAction<ShipTipsPanel>((ShipTipsPanel panel) =>
            {
                // The panel callback can run after this object is destroyed or after the pointer
                // has moved on. In the second case the panel is hidden so it never describes the
                // wrong unit.
                if (this == null)
                    return;
                if (ShipUnitVisual.targetShipCell != this.shipUnitController.shipCell)
                {
                    panel.Hide();
                    return;
                }
                panel.shipUnitController = this.shipUnitController;
                panel.showDir = ShowDir.up;
                panel.targetPos = this.transform.position + new Vector3(0f, 0.5f);
            }), false);
        }
        // The row highlight uses coor.y and is shown only during an unfinished player turn.
        // HideSkillHover removes it whenever a battle is in progress.
        if (Singleton<BattleManager>.Instance().battleOver || Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
            return;
        Singleton<BattleManager>.Instance().SetLineHoverOn(this.isPlayer, this.shipUnitController.coor.y);
    }

    public void HideSkillHover(bool withTips = true)
    {
        this.shipUnitMod.HoverOff();
        ((Component) this.powerText).gameObject.SetActive(false);
        this.hovering = false;
        if (withTips)
            Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
        if (!Singleton<BattleManager>.Instance().inBattle)
            return;
        Singleton<BattleManager>.Instance().SetLineHoverOff(this.isPlayer, this.shipUnitController.coor.y);
    }

    /// <summary>
    /// Only the drag source does any work. It forwards the stored event data to DragManager each
    /// frame, which also lets click-started drags follow the pointer.
    /// </summary>
    private void Update()
    {
      if (this.shipUnitController == null)
        return;
      if (ShipUnitVisual.draggingShipCell != this.shipUnitController.shipCell)
        return;
      this.OnDrag(this.eventData);
      // A mouse button release ends the drag even when no EndDrag trigger fires, as in
      // click-to-drag.
      if (Mouse.current != null && (Mouse.current.leftButton.wasReleasedThisFrame || Mouse.current.rightButton.wasReleasedThisFrame))
      {
        this.OnEndDrag(this.eventData);
        return;
      }
      // Cancel makes the source its own target, so the refit hook only deselects. The cell object
      // is read first because OnEndDrag clears draggingShipCell.
      if (!(Singleton<UIControllerManager>.Instance().lastAction.name == "Cancel"))
        return;
      GameObject obj = ShipUnitVisual.draggingShipCell.obj;
      ShipUnitVisual.targetShipCell = ShipUnitVisual.draggingShipCell;
      this.OnEndDrag(this.eventData);
      Singleton<UIControllerManager>.Instance().ReselectSelectable(obj);
    }

    /// <summary>
    /// Picks the dragged cell if there is one; otherwise picks the target only when it is this
    /// unit's cell. The frame stamp is also set when the notice is shown, so each press gives at
    /// most one removal or one notice.
    /// </summary>
    private void RemoveThis(InputAction.CallbackContext callbackContext)
    {
      if (ShipUnitVisual.removeFrame == Time.frameCount)
        return;
      ShipCell shipCell = (ShipCell) null;
      if (ShipUnitVisual.draggingShipCell != null)
        shipCell = ShipUnitVisual.draggingShipCell;
      else if (ShipUnitVisual.targetShipCell != null && ShipUnitVisual.targetShipCell == this.shipUnitController.shipCell)
        shipCell = ShipUnitVisual.targetShipCell;
      if (shipCell == null)
        return;
      if (Singleton<DragManager>.Instance().isDragging)
        Singleton<DragManager>.Instance().CancelSelectAndRemoved();
      // A unit that can go back to the inventory is handed to ItemManager and its cell is emptied;
      // otherwise a notice is shown.
      if (shipCell.CheckEquitedToItem())
      {
        Singleton<ItemManager>.Instance().ToItem(shipCell.unitData);
        shipCell.EquipShipUnit((UnitData) null, true, true);
      }
      else
        Singleton<UIManager>.Instance().ShowTips("InventoryPanel/Notice/Title", "InventoryPanel/Notice/Des");
      ShipUnitVisual.removeFrame = Time.frameCount;
    }

    /// <summary>
    /// Keeps the visible power figure current after a power update while this unit is hovered.
    /// </summary>
    private void OnUpdataShow()
    {
      if (!this.hovering || !this.shipUnitController.powerable)
        return;
      this.powerText.text = this.shipUnitController.powerDataContainer.TotalPower().ToString();
    }

    /// <summary>
    /// Highlights player units when any unit starts being dragged. An item dragged from the
    /// inventory is checked against the grid cell at this coordinate. A unit dragged from another
    /// cell must fit both ways for a swap. Any other source counts as equippable.
    /// </summary>
    private void OnDragBegin(object item, UnitData unitData)
    {
      if (!this.playerflag)
        return;
      bool resign = true;
      if (item is ItemUnit)
        resign = this.shipUnitController.shipData.grid.GetContent(this.shipUnitController.coor.x, this.shipUnitController.coor.y).CheckEquipable(unitData);
      else if (item is ShipCell)
        resign = this.shipUnitController.shipCell.CheckEquipable(unitData) && (item as ShipCell).CheckEquipable(this.shipUnitController.unitData);
      if (this.shipUnitController != null)
        this.shipUnitController.TouchscreenDeselect();
      // The unit being dragged gets no highlight of its own.
      if (unitData == this.shipUnitController.unitData)
        return;
      ((Component) this.ve).gameObject.SetActive(true);
      if (resign)
      {
        this.shipUnitMod.Equiptable();
        this.ve.SetVector4("Color", (Vector4) RareColor.equiptBlue);
      }
      else
      {
        this.shipUnitMod.UnEquiptable();
        this.ve.SetVector4("Color", (Vector4) RareColor.equiptRed);
      }
    }

    /// <summary>
    /// Clears the equip highlight and the VFX on player units when a drag ends.
    /// </summary>
    private void OnDragEnd(object itemUnit, UnitData unitData)
    {
      if (!this.playerflag)
        return;
      this.shipUnitMod.OnDragEnd();
      ((Component) this.ve).gameObject.SetActive(false);
    }

    /// <summary>
    /// Ignored when the ship is dead or the unit is destroyed. The colour in place before the
    /// yellow hover is saved. For example, the red shown during an invalid drag is restored on
    /// exit.
    /// </summary>
    public void OnPointEnter()
    {
      if (this.shipController != null && this.shipController.isDead || this.shipUnitController.destroyed)
        return;
      ShipUnitVisual.targetShipCell = this.shipUnitController.shipCell;
      Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + this.hoverSound);
      if (this.localPointEnterAction != null)
        this.localPointEnterAction();
      this.ShowSkillHover();
      Singleton<EventCenter>.Instance().EventTrigger<UnitData>(EventName.pointEnter, this.shipUnitController.unitData);
      this.enterColor = (Color) this.ve.GetVector4("Color");
      this.ve.SetVector4("Color", (Vector4) RareColor.equiptYellow);
    }

    /// <summary>
    /// Clears the target only if it still holds this cell, so a newer target set by another unit is
    /// kept.
    /// </summary>
    public void OnPointExit()
    {
      if (this.shipController != null && this.shipController.isDead)
        return;
      if (this.localPointExitAction != null)
        this.localPointExitAction();
      if (ShipUnitVisual.targetShipCell == this.shipUnitController.shipCell)
        ShipUnitVisual.targetShipCell = (ShipCell) null;
      this.HideSkillHover();
      Singleton<EventCenter>.Instance().EventTrigger<UnitData>(EventName.pointExit, this.shipUnitController.unitData);
      // Both branches restore the colour saved on enter; the field is then reset to its blue
      // default.
      if (this.enterColor != RareColor.equiptBlue)
      {
        this.ve.SetVector4("Color", (Vector4) this.enterColor);
      }
      else
      {
        this.ve.SetVector4("Color", (Vector4) RareColor.equiptBlue);
      }
      this.enterColor = RareColor.equiptBlue;
    }

    /// <summary>
    /// When the inventory panel is showing this unit, a pointExit is sent so listeners stop showing
    /// a unit that is being hidden.
    /// </summary>
    private void OnDisable()
    {
      if (!(this.shipUnitController != null) || InventoryPanel.currentUnitData != this.shipUnitController.unitData)
        return;
      Singleton<EventCenter>.Instance().EventTrigger<UnitData>(EventName.pointExit, this.shipUnitController.unitData);
    }

    /// <summary>
    /// The begin hook can veto the drag, and DragManager can refuse it. Only when both accept is
    /// this cell recorded as the source, with the target cleared and the drop event wired to end
    /// the drag.
    /// </summary>
    public void OnBeginDrag(BaseEventData baseEventData)
    {
      if (this.localBeginDragAction != null && !this.localBeginDragAction())
        return;
      if (Singleton<DragManager>.Instance().OnDragBegin(baseEventData, this.shipUnitController.shipCell))
      {
        ShipUnitVisual.targetShipCell = (ShipCell) null;
        ShipUnitVisual.draggingShipCell = this.shipUnitController.shipCell;
        this.eventData = baseEventData;
        Singleton<EventCenter>.Instance().AddEventListener<BaseEventData>(EventName.drop, new UnityAction<BaseEventData>(this.OnEndDrag));
        Singleton<UIControllerManager>.Instance().SelectBaseHandleUnitPanel();
      }
    }

    public void OnDrag(BaseEventData baseEventData)
    {
      if (baseEventData == null)
        return;
      Singleton<DragManager>.Instance().OnDragging(baseEventData);
    }

    /// <summary>
    /// Ignored when no drag is active, and on non-touch devices when the drag is shorter than
    /// 0.075, so the release of a pick-up click does not drop the unit at once. A right release
    /// over a target cancels through DragManager.
    /// </summary>
    public void OnEndDrag(BaseEventData baseEventData)
    {
      if ((double) Singleton<DragManager>.Instance().dragTime < 0.074999998509883881 && !(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen) || !Singleton<DragManager>.Instance().isDragging)
        return;
      if (Mouse.current != null && Mouse.current.rightButton.wasReleasedThisFrame && ShipUnitVisual.targetShipCell != null)
      {
        Singleton<DragManager>.Instance().CancelSelectAndRemoved();
      }
      else
      {
        if (ShipUnitVisual.draggingShipCell == null)
        {
          this.eventData = (BaseEventData) null;
        }
        else
        {
          this.OnEndDrag();
        }
      }
    }
    /// <summary>
    /// The drop listener is removed first so the drop event cannot end the drag again. If
    /// DragManager throws, the unit id is logged and the state is cleared without running the hook,
    /// so no swap or teleport happens.
    /// </summary>
    public void OnEndDrag()
    {
      try
      {
        Singleton<EventCenter>.Instance().RemoveEventListener<BaseEventData>(EventName.drop, new UnityAction<BaseEventData>(this.OnEndDrag));
        if (this.shipUnitController != null)
          Singleton<DragManager>.Instance().OnDragEnd((BaseEventData) null, this.shipUnitController.shipCell);
        else
          Singleton<DragManager>.Instance().OnDragEnd((BaseEventData) null, (ShipCell) null);
      }
      catch (Exception)
      {
        Debug.LogError((object) this.shipUnitController.unitData.id);
        ShipUnitVisual.draggingShipCell = (ShipCell) null;
        this.eventData = (BaseEventData) null;
        return;
      }
      // The hook runs before draggingShipCell is cleared because the refit and exchange hooks read
      // it.
      if (this.localDragEndAction != null)
        this.localDragEndAction();
      ShipUnitVisual.draggingShipCell = (ShipCell) null;
      this.eventData = (BaseEventData) null;
    }

    /// <summary>
    /// Dropping onto its own cell only deselects. Otherwise the units swap, and the dragged cell
    /// receives the target's unit, possibly none. An occupied target needs both cells to accept the
    /// other's unit, while an empty target needs no check.
    /// </summary>
    public void DragEndActionRefit()
    {
      if (ShipUnitVisual.targetShipCell == ShipUnitVisual.draggingShipCell)
      {
        this.shipUnitController.TouchscreenDeselect();
      }
      else
      {
        if (ShipUnitVisual.targetShipCell == null || ShipUnitVisual.draggingShipCell == null)
          return;
        UnitData unitData = ShipUnitVisual.targetShipCell.unitData;
        UnitData data = ShipUnitVisual.draggingShipCell.unitData;
        if (unitData != null && (!ShipUnitVisual.targetShipCell.CheckEquipableByRealEquip(data) || !ShipUnitVisual.draggingShipCell.CheckEquipableByRealEquip(unitData)))
          return;
        ShipUnitVisual.draggingShipCell.EquipShipUnit(unitData, true, false);
        ShipUnitVisual.targetShipCell.EquipShipUnit(data, true, true);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Equip");
        if (!(ShipUnitVisual.targetShipCell.shipUnitController != null))
          return;
        // Moves controller selection to the target's button so navigation continues from where the
        // unit landed.
        Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame((Selectable) ShipUnitVisual.targetShipCell.shipUnitController.shipUnitVisual.buttonExtension);
      }
    }

    /// <summary>
    /// Vetoes the drag during another drag or a power drag, outside the player turn, or when no
    /// exchanges remain. A clickable unit whose player click buff can currently be clicked is also
    /// vetoed.
    /// </summary>
    private bool DragBeginActionExchange()
    {
      if (Singleton<DragManager>.Instance().isDragging || PowerController.draggingPowerController != null || (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn || this.shipController.shipData.currentExchange <= 0))
        return false;
      if (this.shipUnitController.skill is IClick)
      {
        Buff_Click buffClick = this.shipUnitController.GetBuff<Buff_Click>();
        if (buffClick.isPlayer && buffClick.CheckClickable())
          return false;
      }
      (this.shipController as PlayerExchangeShipController).StartTeleport(this.shipUnitController.shipCell);
      return true;
  }

    /// <summary>
    /// One exchange is spent, and the teleport carried out, only when TeleportEnd reports success.
    /// </summary>
    private void DragEndActionExchange()
    {
      if (!(this.shipController as PlayerExchangeShipController).TeleportEnd())
        return;
      this.shipController.shipData.SetExchange_Battle(-1);
      (this.shipController as PlayerExchangeShipController).DoTeleportAtEnd();
      Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Equip");
    }

    private void PointEnterActionExchange() => (this.shipController as PlayerExchangeShipController).TeleportPointerEnterShipCell(this.shipUnitController.shipCell);

    private void PointExitActionExchange() => (this.shipController as PlayerExchangeShipController).TeleportPointerExitShipCell(this.shipUnitController.shipCell);

    /// <summary>
    /// Controller selection makes this the target only while a ship cell or an item is being
    /// dragged.
    /// </summary>
    public void OnSelecting()
    {
      if (ShipUnitVisual.draggingShipCell == null && !(ItemCell.draggingItemCell != null))
        return;
      ShipUnitVisual.targetShipCell = this.shipUnitController.shipCell;
    }

    /// <summary>
    /// Always hides the tips panel, but clears the target only when it is this unit's cell.
    /// </summary>
    public void OnDeselecting()
    {
      if (this.shipUnitController != null && ShipUnitVisual.targetShipCell == this.shipUnitController.shipCell)
        ShipUnitVisual.targetShipCell = (ShipCell) null;
      Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
    }

    /// <summary>
    /// Counts the active children. Up to 3 keeps scale 1 and width 1. Above that the count is
    /// capped at 5 and scaled by 0.32: 4 gives 1.28, so scale ≈0.78 and width 1.28. Scale times
    /// width stays 1, keeping the shown width constant.
    /// </summary>
    public void RefreshExhibitContent()
    {
      int num1 = 0;
      for (int index = 0; index < this.exhibitContent.childCount; ++index)
      {
        if (((Component) this.exhibitContent.GetChild(index)).gameObject.activeSelf)
          ++num1;
      }
      if (num1 <= 3)
      {
        ((Component) this.exhibitContent).transform.localScale = Vector3.one;
        this.exhibitContentRect.sizeDelta = new Vector2(1f, 0.0f);
      }
      else
      {
        if (num1 > 5)
          num1 = 5;
        float num2 = (float) num1 * 0.32f;
        ((Component) this.exhibitContent).transform.localScale = new Vector3(1f / num2, 1f / num2, 1f);
        this.exhibitContentRect.sizeDelta = new Vector2(num2, 0.0f);
      }
    }
}
