/*
 * Shows one inventory unit as a UI cell and lets the player equip it onto a ship cell by dragging,
 * clicking or tapping. Init calls Refresh to draw the unit's sprite, short name, rarity background
 * and slot pips from its UnitData, then wires hover, drag, drop, select and click handlers unless
 * triggers are disabled. The static draggingItemCell and targetItemCell fields hold the one cell
 * being dragged and the one hovered, shared across every cell. Drops and clicks are resolved
 * against ShipUnitVisual's dragging and target ship cells, and ItemManager moves the unit data
 * between the inventory and ship cells.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.VFX;

public class ItemCell : BasePanel {
    public ItemUnit itemUnit;
    public UnitData unitData;

    public Image itemImage;
    private Image underLightImage;

    public TextMeshProUGUI unitName;
    /// <summary>
    /// Shared by all cells: the cell whose unit is being dragged, or null; Update, OnClick and
    /// OnDragEnd read it to decide which cell acts.
    /// </summary>
    public static ItemCell draggingItemCell = null;
    public Image slotFrame;
    public GameObject slotBase;
    public Image slotBackground;
    /// <summary>
    /// Event data captured at drag begin; static because only one cell drags at a time, and Update
    /// hands it to DragManager each frame until OnDragEnd clears it.
    /// </summary>
    private static BaseEventData eventData;

    private EventTrigger eventTrigger;

    public bool hideTips = true;
    /// <summary>
    /// Layout templates indexed by slot count minus one: child i of entry n-1 gives the local
    /// position of pip i when the unit has n slots.
    /// </summary>
    public List<GameObject> slotsPos = new List<GameObject>();

    public ShowDir showDir = ShowDir.right;
    public ButtonExtension buttonExtension;

    private VisualEffect equiptEffectForUI;

    /// <summary>
    /// The cell currently hovered or selected; only the cell that set it clears it, so a late exit
    /// from another cell leaves it alone.
    /// </summary>
    public static ItemCell targetItemCell = null;
    public Image starMark;
    /// <summary>
    /// Star marks used by RefreshUpgradeMark: the _1 sprites for level 1, the _2 sprites for any
    /// other level, cannon when Type is 1 and support otherwise.
    /// </summary>
    public Sprite mark_cannon_1;
    public Sprite mark_cannon_2;
    public Sprite mark_support_1;
    public Sprite mark_support_2;
    private BaseUIAnimAuto animAuto;

    protected override void Awake() {
        base.Awake();
        // Looked up once here; VFXEffectEquipt switches this effect object on and off.
        equiptEffectForUI = transform.Find("UI_UnitEquiptDash").GetComponent<VisualEffect>();
        animAuto = GetComponent<BaseUIAnimAuto>();

        itemImage = GetController<Image>("Image");
        buttonExtension = GetController<ButtonExtension>("ImageButton");
    }

    /// <summary>
    /// Draws the unit and always subscribes to upgrade mark changes, but attaches input handlers
    /// only when enableTrigger is true, so display-only cells ignore pointer, drag and click.
    /// OnDestroy removes both event center listeners.
    /// </summary>
    public void Init(ItemUnit itemUnit, bool enableTrigger = true, ShowDir showDir = ShowDir.left) {
        this.showDir = showDir;
        Refresh(itemUnit);
        
        EventCenter.Instance().AddEventListener(EventName.upgradeShowMarkChange, RefreshUpgradeMark);

        // Display-only cells stop here; they still redraw their star mark when the mark setting
        // changes.
        if (!enableTrigger) { return; }

        //添加监听事件
        if (eventTrigger == null) {
            // Created once and reused on later Init calls, so the triggers attach to the same
            // component.
            eventTrigger = buttonExtension.gameObject.AddComponent<EventTrigger>();
        }
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
        
        //拖拽事件
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.BeginDrag, eventTrigger, OnDragBegin);
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.EndDrag, eventTrigger, OnDragEnd);
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.Drop, eventTrigger, OnDrop);
        //点击事件
        EventCenter.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, OnClick);

        // Select and Deselect act only on touch devices, where they take the place of hover enter
        // and exit.
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.Select, eventTrigger, Select);
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.Deselect, eventTrigger, Deselect);
    }

    private void OnDestroy() {
        EventCenter.Instance().RemoveEventListener<ButtonExtension>(EventName.buttonClick, OnClick);
        EventCenter.Instance().RemoveEventListener(EventName.upgradeShowMarkChange, RefreshUpgradeMark);

        // Releases targetItemCell if this cell held it, so no static reference outlives the
        // object.
        OnDeselecting();
    }

    /// <summary>
    /// Receives every ButtonExtension click broadcast, not only this cell's, so it compares the
    /// target. A click on this cell starts a drag when nothing is dragged, swaps in a dragged ship
    /// unit through SwitchBag, or finishes the current item drag. Touch input returns early.
    /// </summary>
    public void OnClick(ButtonExtension target) {
        if (UIControllerManager.Instance().lastDevice is Touchscreen) { return; }
        if (target == this.buttonExtension) {
            if (ShipUnitVisual.draggingShipCell == null && draggingItemCell == null) {
                OnPointClick();

            } else if (ShipUnitVisual.draggingShipCell != null && ShipUnitVisual.draggingShipCell.shipUnitController != null) {
                var draggingShipUnit = ShipUnitVisual.draggingShipCell;
                draggingShipUnit.shipUnitController.shipUnitVisual.OnEndDrag();
                SwitchBag(draggingShipUnit);

            } else if (draggingItemCell != null) {
                OnDragEnd();
            }

        } else if (draggingItemCell == this && target.tag != "UnitClick") {
            OnDragEnd();
        }
    }

    /// <summary>
    /// Plays the equip flash tinted by rarity, replays the show animation once and hides the effect
    /// after time seconds. The tween only counts a local copy of time down to zero as a timer; its
    /// OnComplete does the hiding. Rarities other than 0, 1 and 2 keep the effect's previous
    /// colour.
    /// </summary>
    public void VFXEffectEquipt(float time, string sound = null) {
        if (!gameObject.activeInHierarchy) { return; }
        switch (unitData.GetData().Rare) {
            case 0:
                equiptEffectForUI.SetVector4("Color", RareColor.rareColor_0);
                break;
            case 1:
                equiptEffectForUI.SetVector4("Color", RareColor.rareColor_1);
                break;
            case 2:
                equiptEffectForUI.SetVector4("Color", RareColor.rareColor_2);
                break;
        }

        equiptEffectForUI.gameObject.SetActive(true);
        // showAni is true only for this one Show call and is reset right after it.
        animAuto.showAni = true;
        animAuto.Show();
        animAuto.showAni = false;
        DOTween.To(() => time, end => time = end, 0, time).SetEase(Ease.Linear).OnComplete(() => {
            equiptEffectForUI.gameObject.SetActive(false);
        });
        if (sound != null) {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
        }
        
    }

    /// <summary>
    /// Null leaves the cell as it is. Binding a different unit resets local z to 0; the drawing is
    /// done by the UnitData overload.
    /// </summary>
    public void Refresh(ItemUnit itemUnit = null) {
        if (itemUnit == null) { return; }
        if (this.itemUnit != itemUnit) {
            this.itemUnit = itemUnit;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }
        Refresh(itemUnit.unitData);
    }

    /// <summary>
    /// Locked cells become black silhouettes without slot pips and stop receiving raycasts, so they
    /// cannot be hovered, clicked or dragged.
    /// </summary>
    public void SetUnlock(bool unlock) {
        if (unlock) {
            slotBackground.color = Color.white;
            slotBase.gameObject.SetActive(true);
            itemImage.color = Color.white;
            buttonExtension.image.raycastTarget = true;

        } else {
            slotBackground.color = Color.black;
            slotBase.gameObject.SetActive(false);
            itemImage.color = Color.black;
            buttonExtension.image.raycastTarget = false;
        }
    }

    /// <summary>
    /// Chooses the star sprite by level and type, then shows it in the cannon or support colour
    /// only while the showUnitColorMark system setting is on. Returns early before any unit is
    /// bound.
    /// </summary>
    private void RefreshUpgradeMark() {
        if (unitData == null) { return; }
        var data = unitData.GetData();
        if (data.Lv == 1) {
            starMark.sprite = data.Type == 1 ? mark_cannon_1 : mark_support_1;
        } else {
            starMark.sprite = data.Type == 1 ? mark_cannon_2 : mark_support_2;
        }
        if (Define.systemValue.showUnitColorMark) {
            starMark.gameObject.SetActive(true);
            if (data.Type == 1) {
                starMark.color = RareColor.cannonColor;
            } else {
                starMark.color = RareColor.supportColor;
            }
        } else {
            starMark.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Redraws everything from the unit data: star mark, short name, rarity underlight, unit sprite
    /// and one coloured pip per slot. Slot rarities come from UnitData.GetSlotsRares; with none,
    /// the frame is blank and the background shows only if the unit has power slots.
    /// </summary>
    public void Refresh(UnitData unitData) {
        var data = unitData.GetData();
        this.unitData = unitData;
        if (data == null) {
            DebugLog.LogError("UnitID is null : " +  unitData.id);
        }

        RefreshUpgradeMark();
        
        // Fetched on first use and cached for later refreshes.
        if (underLightImage == null) {
            underLightImage = GetController<Image>("UnderLight");
        }
        
        if (unitName == null) {
            unitName = transform.Find("UnitName").GetComponent<TextMeshProUGUI>();
        }
        // Only sprites whose path contains _1st, _2nd or _3rd get a label: the first two
        // characters of the translated name, coloured by rarity. Other units get an empty label.
        if (data.SpritePath.Contains("_1st") || data.SpritePath.Contains("_2nd") || data.SpritePath.Contains("_3rd")) {
            if (LeanLocalization.GetTranslationText(data.Name) != "") {
                unitName.text = LeanLocalization.GetTranslationText(data.Name).Substring(0, 2);
                unitName.color = RareColor.GetColorByRare(data.Rare);
                unitName.gameObject.SetActive(true);
            }
        } else {
            unitName.text = string.Empty;
        }

        switch (data.Rare) {
            case 0:
                underLightImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_panel_bag_unit_background_white");
                break;
            case 1:
                underLightImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_panel_bag_unit_background_blue");
                break;
            case 2:
                underLightImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_panel_bag_unit_background_orange");
                break;
        }
        itemImage.sprite = Mods.ModUtils.LoadSprite(data.modID, data.SpritePath, FilePath.spriteUnits);
        var rares = UnitData.GetSlotsRares(unitData);
        

        // Old pips are destroyed before new ones are made, so repeated refreshes do not stack
        // them.
        for (int i = 0; i < slotBase.transform.childCount; i++) {
            Destroy(slotBase.transform.GetChild(i).gameObject);
        }

        var count = rares.Count;
        if (rares.Count == 0) {
            if (data.PowerSlot.Length != 0) {
                slotBackground.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "slot_background");
            } else {
                slotBackground.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "alpha");
            }
            slotFrame.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "alpha");
            return;
        }
        slotBackground.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "slot_background");
        // The frame sprite name carries the slot count; for example 3 slots loads slot3_empty.
        slotFrame.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "slot" + rares.Count + "_empty");
        
        // The 78 units of pip height are split evenly: 2 slots give pips of 15 by 39, 3 slots give
        // 15 by 26.
        var slotSize = new Vector2(15, 78f / rares.Count);
        for (int i = 0; i < count; i++) {
            var go = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemUnitSlot);
            go.transform.SetParent(slotBase.transform);
            go.transform.localScale = Vector3.one;
            go.GetComponentInChildren<Image>().color = RareColor.GetUnloadSlotColorByRare(rares[i]);
            // Position comes from the template for this slot count, so slotsPos needs an entry
            // with at least count children for every slot count in use.
            go.transform.localPosition = slotsPos[rares.Count - 1].transform.GetChild(i).localPosition;
            go.GetComponentInChildren<Image>().GetComponent<RectTransform>().sizeDelta = slotSize;
        }
    }

    /// <summary>
    /// Mouse and gamepad hover; touch devices reach HoverOn through Select instead.
    /// </summary>
    public void OnPointEnter() {
        if (UIControllerManager.Instance().lastDevice is Touchscreen) {
            return;
        }
        HoverOn();
    }

    public void OnPointExit() {
        if (UIControllerManager.Instance().lastDevice is Touchscreen) {
            return;
        }
        HoverOff();
    }

    /// <summary>
    /// Outlines the sprite with a material that depends on whether the unit has slots, opens the
    /// shared tips panel beside this cell, broadcasts pointEnter and claims targetItemCell.
    /// </summary>
    private void HoverOn() {
        if (UnitData.GetSlotsRares(unitData).Count == 0) {
            itemImage.material = Materials.GetMaterial(FilePath.outlineUnitUINoSlot);
        } else {
            itemImage.material = Materials.GetMaterial(FilePath.outlineUnitUI);
        }
 
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) => {
            panel.CreateTip(unitData, showDir, transform);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        });
        EventCenter.Instance().EventTrigger(EventName.pointEnter, unitData);

        OnSelecting();
    }

    /// <summary>
    /// Undoes HoverOn: clears the outline, hides the tips panel without destroying it, broadcasts
    /// pointExit when a unit is bound and releases targetItemCell.
    /// </summary>
    private void HoverOff() {
        itemImage.material = null;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        if(unitData != null)
            EventCenter.Instance().EventTrigger(EventName.pointExit, unitData);

        OnDeselecting();
    }

    public void Select(BaseEventData baseEvent = null) {
        if (UIControllerManager.Instance().lastDevice is not Touchscreen) {
            return;
        }

        HoverOn();
    }

    public void Deselect(BaseEventData baseEvent = null) {
        if (UIControllerManager.Instance().lastDevice is not Touchscreen) {
            return;
        }

        HoverOff();
    }

    /// <summary>
    /// The tooltip is hidden and pointExit sent only when this cell is the hover target, so
    /// disabling other cells leaves the open tooltip alone.
    /// </summary>
    private void OnDisable() {
        itemImage.material = null;
        if (targetItemCell != this) { return; }
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        if (unitData != null) {
            EventCenter.Instance().EventTrigger(EventName.pointExit, unitData);
        }
    }

    /// <summary>
    /// Drives the drag each frame while this cell is the dragged one; a left mouse release ends it
    /// through the same guarded path as the EndDrag event. Without a mouse only the other end paths
    /// apply.
    /// </summary>
    private void Update() {
        if (draggingItemCell != null && draggingItemCell == this) {
            OnDragging(eventData);

            if (Mouse.current != null) {
                if (Mouse.current.leftButton.wasReleasedThisFrame) {
                    OnDragEnd(eventData);
                }
            }
        }
    }

    /// <summary>
    /// DragManager may refuse the drag, and then nothing changes. Otherwise this cell becomes the
    /// dragged cell, any earlier ship target is cleared, and the global drop event also routes to
    /// OnDragEnd until the drag ends. With a gamepad, focus moves next frame to a ship cell or unit
    /// matching the unit's equip limit; Deselect closes a touch tooltip.
    /// </summary>
    public void OnDragBegin(BaseEventData baseEventData) {
        if (!Singleton<DragManager>.Instance().OnDragBegin(baseEventData, this)) { return; }
        draggingItemCell = this;
        ShipUnitVisual.targetShipCell = null;
        eventData = baseEventData;
        EventCenter.Instance().AddEventListener<BaseEventData>(EventName.drop, OnDragEnd);

        if (UIControllerManager.Instance().lastDevice is Gamepad) {
            Singleton<MonoManager>.Instance().StartCoroutine(Singleton<UIControllerManager>.Instance().SelectShipCellOrShipUnitNextFrame(this.itemUnit.unitData.GetEquiptLimit()));
        }

        Deselect(baseEventData);
    }

    public void OnDragging(BaseEventData baseEventData) {
        Singleton<DragManager>.Instance().OnDragging(baseEventData);
    }

    /// <summary>
    /// On non-touch devices, ends arriving within 0.075 seconds of drag start are ignored, so a
    /// quick click that starts a drag leaves the unit held; ends after DragManager has stopped
    /// dragging are ignored too.
    /// </summary>
    public void OnDragEnd(BaseEventData baseEventData) {
        if (Singleton<DragManager>.Instance().dragTime < 0.075f && UIControllerManager.Instance().lastDevice is not Touchscreen) {
            return;
        }

        if (!Singleton<DragManager>.Instance().isDragging) { return; }
        OnDragEnd();
    }

    /// <summary>
    /// Finishes the drag in DragManager, then equips if a target ship cell is set and accepts the
    /// unit: the unit leaves the inventory through ToCell, and whatever the cell held returns
    /// through ToItem. Drag state and the drop listener are cleared whether or not anything was
    /// equipped.
    /// </summary>
    public void OnDragEnd() {
        Singleton<DragManager>.Instance().OnDragEnd(null, this.itemUnit);
        var shipCell = ShipUnitVisual.targetShipCell;
        
        if (shipCell != null && draggingItemCell != null && shipCell.CheckEquipableByRealEquip(draggingItemCell.unitData)) {
            var lastData = shipCell.unitData;
            shipCell.EquipShipUnit(draggingItemCell.unitData);

            Singleton<ItemManager>.Instance().ToCell(draggingItemCell.itemUnit);
            if (lastData != null) {
                Singleton<ItemManager>.Instance().ToItem(lastData);
            }

            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Equip");
        }
        draggingItemCell = null;
        eventData = null;
        EventCenter.Instance().RemoveEventListener<BaseEventData>(EventName.drop, OnDragEnd);
    }

    /// <summary>
    /// Clicking a cell not already dragged starts a click-drag with a fresh pointer event; the unit
    /// then follows the pointer until a release, click or drop ends it.
    /// </summary>
    public void OnPointClick() {
        if (UIControllerManager.Instance().lastDevice is Touchscreen) {
            return;
        }
        if (draggingItemCell != this) {
            OnDragBegin(new PointerEventData(EventSystem.current));
        }

    }

    /// <summary>
    /// A ship unit dropped on this cell ends the ship drag and is swapped with this item through
    /// SwitchBag.
    /// </summary>
    public void OnDrop(BaseEventData baseEventData) {
        if(ShipUnitVisual.draggingShipCell != null) {
            var shipCell = ShipUnitVisual.draggingShipCell;
            shipCell.shipUnitController.shipUnitVisual.OnEndDrag();
            SwitchBag(shipCell);
        }
    }

    /// <summary>
    /// Swaps this inventory unit with the unit on shipCell. If the ship cell cannot return its
    /// unit, equiptUnitFail is raised and nothing changes. Otherwise the cell is emptied, this unit
    /// is equipped only if it fits, and the old unit goes back to the inventory either way, so a
    /// failed fit leaves the cell empty.
    /// </summary>
    public void SwitchBag(ShipCell shipCell) {
        if (shipCell == null) { return; }
        UnitData switchData = null;
        if (shipCell.CheckEquitedToItem()) {
            switchData = shipCell.unitData;
            shipCell.EquipShipUnit(null);
        } else {
            EventCenter.Instance().EventTrigger(EventName.equiptUnitFail);
            return;
        }

        if (shipCell.CheckEquipableByRealEquip(this.unitData)) {
            shipCell.EquipShipUnit(unitData);
            Singleton<ItemManager>.Instance().ToCell(itemUnit);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Equip");
        }

        if (switchData != null) {
            Singleton<ItemManager>.Instance().ToItem(switchData);
        }
    }

    public void OnSelecting() {
        targetItemCell = this;
    }

    public void OnDeselecting() {
        if (targetItemCell == this) {
            targetItemCell = null;
        }
    }
}
