/*
 * Drop-target behaviour for a ship cell: it highlights the cell during drags and tells the dragged
 * ship unit or item where it was released. Drag state is shared through static fields on
 * ShipUnitVisual and ItemCell; a click or drop here sets ShipUnitVisual.targetShipCell to this
 * cell and then calls the dragged object's end-drag handler. Init sets up ordinary equip screens,
 * while InitExchange sets up the exchange variant, which forwards hover to a
 * PlayerExchangeShipController. Both subscribe to dragBegin and dragEnd, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.VFX;

public class ShipCellVisual : MonoBehaviour
{
    public VisualEffect ve;
    public ButtonExtension buttonExtension;
    ShipCell shipCell;
    public EventTrigger eventTrigger;
    bool playerflag;
    ShipBaseController shipController;
    /// <summary>
    /// Colour saved on pointer enter during a drag; equiptBlue means nothing needs restoring.
    /// </summary>
    Color enterColor;

    /// <summary>
    /// Cell hovered in exchange mode, shared by every instance; on exit only the cell that set it
    /// clears it.
    /// </summary>
    public static ShipCell targetingExchangingCell;
    public string hoverSound = "Button/Button_Hover_5";
    void Awake()
    {
        enterColor = RareColor.equiptBlue;
    }


    /// <summary>
    /// Click and Drop both route to OnEnd, so tapping a cell while dragging and releasing a drag
    /// over it act the same.
    /// </summary>
    public void Init(ShipBaseController shipController, ShipCell shipCell, bool playerflag)
    {
        this.shipCell = shipCell;
        this.shipController = shipController;
        this.playerflag = playerflag;
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragBegin, OnDragBegin);
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragEnd, OnDragEnd);
        buttonExtension.AddOnClick(OnEnd);
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.Drop, eventTrigger, OnEnd);

    }

    void OnEnd(BaseEventData baseEventData)
    {
        OnEnd();
    }

    void OnEnd()
    {
        // The target is set first so it is in place when the end-drag handler runs; a dragged ship
        // unit takes priority over a dragged item.
        if (ShipUnitVisual.draggingShipCell != null)
        {
            ShipUnitVisual.targetShipCell = shipCell;

            if (ShipUnitVisual.draggingShipCell.shipUnitController != null && ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual != null)
                ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(new PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        }
        else if (ItemCell.draggingItemCell != null)
        {
            ShipUnitVisual.targetShipCell = shipCell;

            ItemCell.draggingItemCell.OnDragEnd(new PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        }

    }


    /// <summary>
    /// Effect and button start visible only if a ship unit is already being dragged while the
    /// preview manager is exchanging; otherwise they stay hidden until dragBegin.
    /// </summary>
    public void InitExchange(ShipBaseController shipController, ShipCell shipCell, bool playerflag)
    {
        this.shipCell = shipCell;
        this.shipController = shipController;
        this.playerflag = playerflag;
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragBegin, OnDragBegin);
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragEnd, OnDragEnd);
        buttonExtension.AddPointEnter(OnPointEnterExchange);
        buttonExtension.AddPointExit(OnPointExitExchange);
        buttonExtension.AddOnSelect(OnSelecting);
        buttonExtension.AddOnDeselect(OnDeselecting);
        buttonExtension.AddOnClick(() =>
        {
            if (ShipUnitVisual.draggingShipCell != null)
            {
                ShipUnitVisual.targetShipCell = shipCell;

                ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(new PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            }
        });
        if (ShipUnitVisual.draggingShipCell != null && Singleton<PreviewManager>.Instance().isExchanging)
        {
            ve.gameObject.SetActive(true);
            buttonExtension.gameObject.SetActive(true);
        }
        else
        {
            ve.gameObject.SetActive(false);
            buttonExtension.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only player cells react. The colour shows whether the dragged unit fits the load budget:
    /// blue when CheckEquipable passes, red otherwise. OnDeselect(null) resets the button's
    /// selection before the highlight appears.
    /// </summary>
    void OnDragBegin(object item, UnitData unitData)
    {
        if (!playerflag)
        {
            return;
        }
        buttonExtension.gameObject.SetActive(true);
        buttonExtension.OnDeselect(null);

        ve.gameObject.SetActive(true);
        if (shipCell.CheckEquipable(unitData))
        {
            ve.SetVector4("Color", RareColor.equiptBlue);
        }
        else
        {
            ve.SetVector4("Color", RareColor.equiptRed);

        }
    }
    void OnDragEnd(object item, UnitData unitData)
    {
        if (!playerflag)
        {
            return;
        }
        ve.gameObject.SetActive(false);
        buttonExtension.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<object, UnitData>(EventName.dragBegin, OnDragBegin);
        Singleton<EventCenter>.Instance().RemoveEventListener<object, UnitData>(EventName.dragEnd, OnDragEnd);
    }

    /// <summary>
    /// During a drag, saves the current colour, switches to yellow and plays the hover sound.
    /// </summary>
    public void OnPointEnter()
    {
        if (Singleton<DragManager>.Instance().isDragging)
        {
            enterColor = ve.GetVector4("Color");
            ve.SetVector4("Color", RareColor.equiptYellow);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + hoverSound, false);

        }
    }
    /// <summary>
    /// Restores the colour saved on enter and resets the saved value; outside a drag it is still
    /// equiptBlue, so exiting turns the effect blue.
    /// </summary>
    public void OnPointExit()
    {
        if (enterColor != RareColor.equiptBlue)
        {
            ve.SetVector4("Color", enterColor);
        }
        else
        {
            ve.SetVector4("Color", RareColor.equiptBlue);

        }
        enterColor = RareColor.equiptBlue;
    }

    /// <summary>
    /// Controller or keyboard selection sets the drop target only while something is being dragged.
    /// </summary>
    public void OnSelecting()
    {
        if (ShipUnitVisual.draggingShipCell != null || ItemCell.draggingItemCell != null)
        {
            ShipUnitVisual.targetShipCell = shipCell;
        }

    }
    /// <summary>
    /// Cleared only if this cell still owns the target, so a newer selection on another cell is not
    /// undone.
    /// </summary>
    public void OnDeselecting()
    {
        if (ShipUnitVisual.targetShipCell == shipCell)
        {
            ShipUnitVisual.targetShipCell = null;

        }
    }
    /// <summary>
    /// The controller must be a PlayerExchangeShipController; only InitExchange registers this
    /// handler.
    /// </summary>
    public void OnPointEnterExchange()
    {
        (shipController as PlayerExchangeShipController).TeleportPointerEnterShipCell(shipCell);
        targetingExchangingCell = shipCell;
    }

    public void OnPointExitExchange()
    {
        (shipController as PlayerExchangeShipController).TeleportPointerExitShipCell(shipCell);
        if (targetingExchangingCell == shipCell)
        {
            targetingExchangingCell = null;
        }
    }
}
