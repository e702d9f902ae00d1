/*
 * Runs a modal panel in which the player picks up to useTimes units through hover and drag events
 * from the event center, then confirms or cancels. A subclass sets selectFunc, useTimes and the
 * callbacks, and then OnInit resets the slots and selections. Show registers the listeners and
 * hides the other panels, and Hide removes the same listeners. Hovering a unit runs it through
 * selectFunc to decide whether it can be chosen, and the slots are coloured to match. MarkOn
 * places pooled marker objects over every selected unit on the ship and in the inventory. Over
 * hands the selection to the callback, and Close resets all state, which in turn makes Hide fire
 * closeToPanel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class BaseHandleUnitPanel : BasePanel
{
    public TextMeshProUGUI text;
    public List<UnitSelectSlot> selectSlots;
    /// <summary>
    /// Slots in use this session: the first useTimes entries of selectSlots, filled by OnInit and
    /// recoloured by SetCheck.
    /// </summary>
    public List<UnitSelectSlot> currentSlots = new List<UnitSelectSlot>();
    /// <summary>
    /// The unit under the pointer and the unit selectFunc turns it into; both are null when nothing
    /// acceptable is shown.
    /// </summary>
    public UnitData currentUnitDataInput;
    public UnitData currentUnitDataOutput;
    protected Button closeButton;
    protected Button overButton;
    /// <summary>
    /// Maps a candidate unit to the unit it would become; a null return marks the candidate as not
    /// selectable.
    /// </summary>
    protected Func<UnitData, UnitData> selectFunc;
    protected Action<List<UnitData>> action;
    /// <summary>
    /// Units chosen so far. Over passes this same list instance to action and Close then clears it,
    /// so a callback that keeps it has to copy it.
    /// </summary>
    public List<UnitData> selectInputLists = new List<UnitData>();
    public List<UnitData> selectOutputLists = new List<UnitData>();
    public TextMeshProUGUI unable;
    public GameObject unitInfoArea;
    /// <summary>
    /// Pool of marker objects placed by MarkOn; GetMark reuses inactive ones and ClearMarks
    /// destroys all of them.
    /// </summary>
    public List<GameObject> marks = new List<GameObject>();

    /// <summary>
    /// Number of slots shown and, with hasEqualUseTimes, the exact selection count needed to
    /// confirm. Close sets it to 0, and Show and Hide treat 0 as a closed panel.
    /// </summary>
    public int useTimes = 1;
    protected string des;
    protected UnityAction closeToPanel;
    protected UnityAction cancelToPanel;

    bool check = true;
    /// <summary>
    /// True means the over button needs exactly useTimes selections; false means any non-empty
    /// selection is enough.
    /// </summary>
    protected bool hasEqualUseTimes;

    /// <summary>
    /// Must run before Show so the lists start empty. Example: with five selectSlots and useTimes
    /// 2, slots 0 and 1 are initialised, shown and added to currentSlots, and slots 2 to 4 are
    /// hidden. The panel opens in the "unable" state with the info area hidden.
    /// </summary>
    protected void OnInit()
    {
        currentSlots.Clear();
        selectInputLists.Clear();
        selectOutputLists.Clear();
        for (int i = 0; i < selectSlots.Count; i++)
        {
            if (i < useTimes)
            {
                selectSlots[i].Init(this);
                selectSlots[i].gameObject.SetActive(true);
                currentSlots.Add(selectSlots[i]);
            }
            else
            {
                selectSlots[i].gameObject.SetActive(false);
            }
        }


        unitInfoArea.gameObject.SetActive(false);
        unable.gameObject.SetActive(true);
    }

    protected virtual void ShowInfo(UnitData unitData)
    {
        // Hover events during a drag are ignored here; subclasses preview the dragged unit by
        // other means.
        if (DragManager.Instance().isDragging) return;
        ShowInfoCheck(unitData);
    }

    protected void ShowInfoCheck(UnitData unitData)
    {
        if (!OnHoverCheck(unitData))
        {
            return;
        }
        SeletedCreateTips();
    }

    protected virtual void ShowInfoExit(UnitData unitData)
    {
    }

    /// <summary>
    /// The over button is re-evaluated first so that the focus choice below sees the new count.
    /// When the selection is full and a gamepad was used last, focus moves to the over button.
    /// Otherwise focus returns to the ship units on the next frame, if a ship refit controller
    /// exists.
    /// </summary>
    protected virtual void DragEnd(object dragObject, UnitData unitData)
    {
        CheckOverButton();
        if (selectInputLists.Count == useTimes)
        {
            if (UIControllerManager.Instance().lastDevice is Gamepad)
                UIControllerManager.Instance().ReselectSelectable(overButton);
        }
        else
        {
            if (null != ShipRefitController.shipRefitController)
                UIControllerManager.Instance().SelectShipUnitNextFrame(ShipRefitController.shipRefitController.shipUnitControllers);
        }
    }

    public virtual void SeletedCreateTips()
    {

    }

    /// <summary>
    /// Returns true and fills currentUnitDataInput and currentUnitDataOutput when the unit is
    /// acceptable. A null unit or a null selectFunc result clears both and shows the "unable"
    /// state. Without selectFunc the unit maps to itself.
    /// </summary>
    protected bool OnHoverCheck(UnitData unitData)
    {
        if (null == unitData)
        {
            ClearInfo();
            return false;
        }
        if (selectFunc != null)
        {
            currentUnitDataOutput = selectFunc(unitData);
            if (currentUnitDataOutput == null)
            {
                ClearInfo();
                return false;
            }
            currentUnitDataInput = unitData;
            SetCheck(true);
        }
        else
        {
            currentUnitDataInput = unitData;
            currentUnitDataOutput = unitData;
            SetCheck(true);
        }
        return true;
    }

    protected void ClearInfo()
    {
        currentUnitDataInput = null;
        currentUnitDataOutput = null;
        SetCheck(false);
    }

    protected virtual void OnShow()
    {
        currentUnitDataInput = null;
        text.text = des;
    }

    protected override void Awake()
    {
        base.Awake();
        closeButton = this.GetController<Button>("CloseButton");
        overButton = this.GetController<Button>("OverButton");
    }

    /// <summary>
    /// base.Show runs first, so a panel with useTimes 0 is still shown, then hidden at once, and
    /// that Hide calls closeToPanel.
    /// </summary>
    public override void Show()
    {
        base.Show();
        if (useTimes == 0) { Hide(); return; }//防止一些报错
        ClearMarks();
        // Each listener added here is removed in Hide with the same handler, so Show and Hide have
        // to stay paired.
        EventCenter.Instance().AddEventListener<UnitData>(EventName.pointEnter, ShowInfo);
        EventCenter.Instance().AddEventListener<UnitData>(EventName.pointExit,
            ShowInfoExit);
        EventCenter.Instance().AddEventListener<object, UnitData>(EventName.dragEnd, DragEnd);
        EventCenter.Instance().AddEventListener(EventName.refreshInventory, MarkOn);
        EventCenter.Instance().AddEventListener(EventName.equiptUnit, MarkOn);
        EventCenter.Instance().AddEventListener(EventName.inventoryPage, MarkOn);
        UIManager.Instance().HideAllPanel(this, this);
        OnShow();
        var panel = UIManager.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (panel.gameObject.activeInHierarchy)
        {
            panel.bountyEventPanel.SignBlock(this);
        }
        if (null != ShipRefitController.shipRefitController)
            UIControllerManager.Instance().SelectShipUnit(ShipRefitController.shipRefitController.shipUnitControllers);
    }

    public override void Hide()
    {
        base.Hide();
        ClearMarks();
        EventCenter.Instance().RemoveEventListener<UnitData>(EventName.pointEnter, ShowInfo);
        EventCenter.Instance().RemoveEventListener<UnitData>(EventName.pointExit,
            ShowInfoExit);
        EventCenter.Instance().RemoveEventListener<object, UnitData>(EventName.dragEnd, DragEnd);
        EventCenter.Instance().RemoveEventListener(EventName.refreshInventory, MarkOn);
        EventCenter.Instance().RemoveEventListener(EventName.equiptUnit, MarkOn);
        EventCenter.Instance().RemoveEventListener(EventName.inventoryPage, MarkOn);
        DragManager.Instance().OnDragEnd();
        // useTimes is 0 after Close, so both Over and Cancel reach closeToPanel through here; a
        // plain Hide with useTimes still set does not.
        if (useTimes == 0)
        {
            if (null != closeToPanel) closeToPanel();
        }
        UIManager.Instance().ShowAllPanel(this);
    }

    void ClearMarks()
    {
        foreach (var item in marks)
        {
            if (null != item) Destroy(item);
        }
        marks.Clear();
    }

    private void OnDestroy()
    {
        ClearMarks();
    }

    /// <summary>
    /// Rebuilds the markers. It hides every pooled mark, then takes one mark for each selected unit
    /// found among the equipped ship cells and among the active cannon and support cells of the
    /// inventory panel, and moves it onto that cell. Example: two selected units, one equipped on
    /// the ship and one in an active cannon cell, leave two active marks. Nothing is shown when the
    /// selection is empty.
    /// </summary>
    public void MarkOn()
    {
        foreach (var item in marks)
        {
            if (null != item) item.gameObject.SetActive(false);
        }
        if (selectInputLists.Count == 0) return;
        var list = ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells();
        foreach (var item in list)
        {
            if (selectInputLists.Contains(item.unitData))
            {
                GetMark().transform.position = item.shipUnitController.transform.position;
            }
        }
        var panel = UIManager.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (null == panel) return;
        foreach (var item in panel.cannonCells)
        {
            if (item.gameObject.activeSelf && selectInputLists.Contains(item.itemUnit.unitData))
            {
                GetMark().transform.position = item.transform.position;
            }
        }
        foreach (var item in panel.supportCells)
        {
            if (item.gameObject.activeSelf && selectInputLists.Contains(item.itemUnit.unitData))
            {
                GetMark().transform.position = item.transform.position;
            }
        }
    }

    /// <summary>
    /// Returns the first inactive mark after activating it, skipping destroyed entries. Only when
    /// none is free does it load a new one, add it to the pool and parent it to the System UI layer
    /// at unit scale.
    /// </summary>
    GameObject GetMark()
    {
        foreach (var item in marks)
        {
            if (null == item) continue;
            if (!item.activeSelf)
            {
                item.SetActive(true);
                return item;
            }
        }

        GameObject go = ResourcesManager.Instance().Load<GameObject>(FilePath.selectedMark);
        marks.Add(go);
        go.transform.SetParent(UIManager.Instance().GetLayerFather(UI_Layer.System));
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// An acceptable unit turns the slots blue and shows the unit info area; otherwise the slots
    /// turn red and the "unable" text is shown.
    /// </summary>
    public void SetCheck(bool val)
    {
        check = val;
        if (check)
        {
            foreach (UnitSelectSlot item in currentSlots)
            {
                item.ve.SetVector4("Color", RareColor.equiptBlue);
            }
            unitInfoArea.SetActive(true);
            unable.gameObject.SetActive(false);
        }
        else
        {
            foreach (UnitSelectSlot item in currentSlots)
            {
                item.ve.SetVector4("Color", RareColor.equiptRed);
            }
            unitInfoArea.SetActive(false);
            unable.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Example: useTimes 3 with hasEqualUseTimes enables the button only at exactly 3 selections.
    /// Without hasEqualUseTimes, any count above 0 enables it and 0 disables it.
    /// </summary>
    protected void CheckOverButton()
    {
        if (selectInputLists.Count == useTimes && hasEqualUseTimes)
        {
            if (!overButton.interactable)
            {
                overButton.interactable = true;
            }
        }
        else if (selectInputLists.Count > 0 && !hasEqualUseTimes)
        {
            if (!overButton.interactable)
            {
                overButton.interactable = true;
            }
        }
        else
        {
            overButton.interactable = false;
        }
    }

    /// <summary>
    /// Polled every frame so the over button follows the selection count.
    /// </summary>
    protected virtual void Update()
    {
        CheckOverButton();
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            // Closing asks for confirmation first; only the confirm callback runs Cancel.
            UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
            {
                panel.Init(LeanLocalization.GetTranslationText("BaseHandleUnitPanel/CheckCancel"), () => { Cancel(); });
            });
        }
        else
        {
            if (btnName == "OverButton")
            {
                Over();
            }
        }
    }
    /// <summary>
    /// Invokes action with the selection, triggers an inventory refresh, then closes, which clears
    /// the selection.
    /// </summary>
    public virtual void Over()
    {
        if (null != action) action(selectInputLists);
        EventCenter.Instance().EventTrigger(EventName.refreshInventory);

        Close();
    }

    /// <summary>
    /// cancelToPanel runs before Close. Close then sets useTimes to 0, so Hide also calls
    /// closeToPanel.
    /// </summary>
    protected virtual void Cancel()
    {
        if (null != cancelToPanel) cancelToPanel();
        Close();
    }

    /// <summary>
    /// Resets the selection, the callbacks and useTimes before Hide, so Hide sees useTimes 0.
    /// Afterwards the inventory panel's upgrade data is cleared if that panel exists.
    /// </summary>
    public virtual void Close()
    {
        ClearInfo();
        selectInputLists.Clear();
        selectOutputLists.Clear();
        selectFunc = null;
        action = null;
        useTimes = 0;
        Hide();
        var panel = UIManager.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (null != panel)
            panel.ClearUpgradeUnitData();
    }
}
