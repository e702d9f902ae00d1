/*
 * Drives the drag preview image shared by item cells, ship cells and the exchange view, and keeps
 * one drag state for all of them. OnDragBegin loads the image under the System UI layer and marks
 * a drag as running. OnDragging and OnExchangeDragging move the image to the pointer in world
 * space, and OnDragEnd destroys it and clears the flag, so a new drag can only begin once the
 * previous image is released. The typed overloads wrap these calls and raise dragBegin and dragEnd
 * events through the event center. Init must be called first so the late-update hook counts drag
 * time, and CancelSelectAndRemoved aborts whatever drag or selection is active.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class DragManager : Singleton<DragManager>
{
    /// <summary>
    /// The live drag preview, or null when none exists; OnDragBegin checks for null before it
    /// creates one.
    /// </summary>
    public Image dragImage;
    public bool isDragging = false;
    /// <summary>
    /// Seconds the current drag has lasted; UpdateTime adds to it each frame and resets it to zero
    /// whenever isDragging is false.
    /// </summary>
    public float dragTime;

    void DragStartAudio()
    {
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Start");
    }

    void DragEndAudio()
    {
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_End");
    }

    public void Init()
    {
        // Without this registration dragTime never advances and the gamepad hiding in UpdateTime
        // never runs.
        Singleton<MonoManager>.Instance().AddLateUpdateListener(UpdateTime);
    }

    public void Clear()
    {
        isDragging = false;
        dragTime = 0;

        // Clear hides the image but keeps the reference, so OnDragBegin keeps returning false
        // until OnDragEnd destroys it and nulls the field.
        if (dragImage != null)
        {
            dragImage.gameObject.SetActive(false);
        }

        // Drops the static markers for the ship and item cell being dragged, which
        // CancelSelectAndRemoved reads.
        ShipUnitVisual.draggingShipCell = null;
        ItemCell.draggingItemCell = null;
    }

    void UpdateTime()
    {
        if (isDragging)
        {
            dragTime += Time.deltaTime;

            // With a gamepad the preview is hidden every frame, and any other last device shows it
            // again, so switching devices mid-drag toggles it.
            if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
            {
                if (dragImage != null)
                {
                    dragImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (dragImage != null)
                {
                    dragImage.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            dragTime = 0;
        }
    }

    public bool OnDragBegin(BaseEventData baseEventData, ItemCell itemCell)
    {
        if (OnDragBegin(baseEventData))
        {
            // The start sound and dragBegin event only fire when the cell holds data, but the
            // method still returns true because the image was created.
            if (itemCell.itemUnit.unitData.GetData() != null)
            {
                DragStartAudio();
                Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragBegin, itemCell.itemUnit, itemCell.itemUnit.unitData);
            }

            return true;
        }

        return false;
    }

    public bool OnDragBegin(BaseEventData baseEventData, ShipCell shipCell)
    {
        if (OnDragBegin(baseEventData))
        {
            if (shipCell.unitData.GetData() != null)
            {
                DragStartAudio();
                Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragBegin, shipCell, shipCell.unitData);
            }

            return true;
        }
        return false;
    }

    public bool OnDragBegin(BaseEventData baseEventData)
    {
        if (dragImage == null && isDragging == false)
        {
            // Only runs when there is no image and no drag flagged; a second begin during an
            // active drag returns false and leaves the current image alone.
            GameObject dragImagePrefab = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.dragImage);
            dragImage = dragImagePrefab.GetComponent<Image>();
            dragImage.transform.SetParent(Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.System));
            dragImage.transform.localPosition = Vector3.zero;
            dragImage.transform.localScale = Vector3.one;
            dragImage.name = "DragImage";
            isDragging = true;
            return true;
        }
        return false;
    }

    public bool OnDragging(BaseEventData baseEventData)
    {
        if (dragImage != null)
        {
            isDragging = true;
            if (Singleton<UIControllerManager>.Instance().lastDevice is Mouse && Mouse.current != null)
            {
                Vector2 mousePos = Mouse.current.position.ReadValue();

                // Screen pixels are converted through the UI main camera, and z is forced to 0
                // whatever depth the camera returns.
                Vector3 mousePosOffset = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(mousePos);

                dragImage.transform.position = new Vector3(mousePosOffset.x, mousePosOffset.y, 0);
                dragImage.transform.localScale = Vector3.one;
            }
            else if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen && Touchscreen.current != null)
            {
                if (Singleton<UIControllerManager>.Instance().IsTouching())
                {
                    Vector2 touchControlPos = Touchscreen.current.touches[0].position.ReadValue();

                    Vector3 mousePosOffset = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(touchControlPos);
                    dragImage.transform.position = new Vector3(mousePosOffset.x, mousePosOffset.y, 0);
                    // Touch follows the first touch point and scales the image to 2.5, where the
                    // mouse uses 1; with no touch down the image stays where it is.
                    dragImage.transform.localScale = Vector3.one * 2.5f;
                }
            }
            // Returns true whenever an image exists, even if no branch moved it.
            return true;
        }
        return false;
    }

    public bool OnExchangeDragging(BaseEventData baseEventData)
    {
        if (dragImage != null)
        {
            isDragging = true;

            // This path reads the mouse directly without checking the last device; with no mouse
            // the image is left where it is.
            if (Mouse.current == null)
            {
                return true;
            }

            Vector2 mousePos = Mouse.current.position.ReadValue();

            Vector3 mousePosOffset = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(mousePos);

            dragImage.transform.position = new Vector3(mousePosOffset.x, mousePosOffset.y, 0);

            return true;
        }
        return false;
    }

    public void OnDragEnd(BaseEventData baseEventData, ItemUnit itemUnit)
    {
        OnDragEnd(baseEventData);

        // dragEnd is raised even for a null unit, with null data, so listeners receive both cases.
        if (itemUnit != null)
            Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragEnd, itemUnit, itemUnit.unitData);
        else
            Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragEnd, itemUnit, null);
    }

    public void OnDragEnd(BaseEventData baseEventData, ShipCell shipCell)
    {
        OnDragEnd(baseEventData);

        if (shipCell != null)
            Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragEnd, shipCell, shipCell.unitData);
        else
            Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragEnd, shipCell, null);
    }

    public void OnDragEnd(BaseEventData baseEventData = null)
    {
        isDragging = false;

        if (dragImage != null)
        {
            // The end sound only plays when an image existed, so a repeated end call is silent.
            DragEndAudio();

            GameObject dragImageObj = dragImage.gameObject;
            // Destroying through MonoManager and nulling the field is what lets the next
            // OnDragBegin create a fresh image.
            Singleton<MonoManager>.Instance().Destroy(dragImageObj);
            dragImage = null;
        }
    }

    public void CancelSelectAndRemoved()
    {
        // Exchange previews are finished and cleared first, only while exchanging with an exchange
        // ship controller.
        if (Singleton<PreviewManager>.Instance().isExchanging && Singleton<BattleManager>.Instance().playerShip is PlayerExchangeShipController)
        {
            (Singleton<BattleManager>.Instance().playerShip as PlayerExchangeShipController).TeleportPreviewOver();
            (Singleton<BattleManager>.Instance().playerShip as PlayerExchangeShipController).TeleportClear();
        }

        if (ShipUnitVisual.draggingShipCell != null)  //正在从飞船拖拽单位
        {
            // The target cell is set aside and nulled while the end-drag handler runs, so that
            // handler sees no target; it is restored afterwards.
            ShipCell targetShipCell = ShipUnitVisual.targetShipCell;
            ShipUnitVisual.targetShipCell = null;
            ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(null);
            ShipUnitVisual.targetShipCell = targetShipCell;
        }
        else if (ItemCell.draggingItemCell != null)  //正在从背包拖拽单位
        {
            ShipCell targetShipCell = ShipUnitVisual.targetShipCell;
            ShipUnitVisual.targetShipCell = null;
            // The item cell's end handler gets a new PointerEventData built with a null event
            // system.
            ItemCell.draggingItemCell.OnDragEnd(new PointerEventData(null));
            ShipUnitVisual.targetShipCell = targetShipCell;
        }
        else if (ShipUnitVisual.targetShipCell != null && ShipUnitVisual.targetShipCell.shipUnitController != null && !Singleton<BattleManager>.Instance().inBattle)
        {
            //从装备直接到背包（仅适用于不在战斗时）
            ShipCell shipCell = ShipUnitVisual.targetShipCell;

            // Only reached when nothing is being dragged: the equipped unit's data goes back to
            // the items, the cell is emptied, and the ship tips panel is hidden.
            Singleton<ItemManager>.Instance().ToItem(ShipUnitVisual.targetShipCell.unitData);
            shipCell.EquipShipUnit(null, true, true);
            Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
        }

        if (PowerController.draggingPowerController != null)
        {
            // The power controller is marked not dragging before its OnEndDrag runs, and its
            // button is reselected one frame later.
            PowerController.draggingPowerController.dragStatus = DragStatus.notDragging;
            ButtonExtension current = PowerController.draggingPowerController.buttonExtension;
            PowerController.draggingPowerController.OnEndDrag();
            Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(current);
        }
    }
}
