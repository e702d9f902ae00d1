/*
 * Lets the player swap two units on their own ship's grid by dragging one onto another.
 * StartTeleport records the start cell and its coordinate in the shared PreviewManager. Pointer
 * enter and exit handlers then apply a provisional swap to the grid and undo it as the pointer
 * moves. TeleportEnd decides on release whether the swap should stand, reverting and clearing
 * otherwise, and DoTeleportAtEnd keeps it and fires the exchange events. A provisional swap is
 * detected by the start cell's own coordinate no longer matching the stored start coordinate, so
 * every method reads that pair to know whether the grid is currently swapped.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Video;
using Utils;
using DG.Tweening;
using Lean.Localization;

public class PlayerExchangeShipController : PlayerShipController
{
    public ExchangeCell exchangeCell;
    /// <summary>
    /// Set whenever a preview swaps or reverts the grid, and consumed by the next LateUpdate to
    /// reselect the dragged unit's button once.
    /// </summary>
    bool teleport = false;
    /// <summary>
    /// Uses the exchange-specific visual and switches on the moving trail only when the model has a
    /// trail spot.
    /// </summary>
    public override void SetShipVisual()
    {
        shipVisual = new ShipExchangeVisual(this, shipData);
        shipVisual.shipMod.InitLaser(this);
        if (shipVisual.shipMod.movingTrailSpotFather != null)
        {
            shipVisual.shipMod.movingTrailSpotFather.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens an exchange. It keeps both the cell object and its coordinate, because a later preview
    /// moves the cell object and the coordinate is the only record of where it began.
    /// </summary>
    public void StartTeleport(ShipCell startCell)
    {
        Singleton<PreviewManager>.Instance().isExchanging = true;
        Singleton<PreviewManager>.Instance().startCell = startCell;
        Singleton<PreviewManager>.Instance().startCoor = startCell.coor;

        Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
    }

    /// <summary>
    /// Refuses a preview when no exchange is open, or when the target is the start cell object
    /// itself. While a preview is applied, that object sits at the target position, so hovering the
    /// same target again is ignored.
    /// </summary>
    public bool TeleportPreviewCheck(ShipCell targetCell)
    {
        if (!Singleton<PreviewManager>.Instance().isExchanging)
        {
            return false;
        }

        if (Singleton<PreviewManager>.Instance().startCell == targetCell)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Undoes any earlier provisional swap first, so each preview is always applied to the original
    /// layout and swaps never stack.
    /// </summary>
    public void TeleportPreview(ShipCell targetCell)
    {
        TeleportPreviewOver();

        TeleportPreview(Singleton<PreviewManager>.Instance().startCoor, targetCell.coor);
        teleport = true;
        Singleton<EventCenter>.Instance().EventTrigger<ShipCell, ShipCell>(EventName.exchangePrePreview, Singleton<PreviewManager>.Instance().startCell, targetCell);
        Singleton<EventCenter>.Instance().EventTrigger<ShipCell, ShipCell>(EventName.exchangePreview, Singleton<PreviewManager>.Instance().startCell, targetCell);
    }

    /// <summary>
    /// Runs after the frame's updates so the reselection follows the grid swap made during it. The
    /// start cell and its unit are checked for null because TeleportClear may already have run.
    /// </summary>
    private void LateUpdate()
    {
        if (teleport)
        {
            teleport = false;
            if (Singleton<PreviewManager>.Instance().startCell!=null && Singleton<PreviewManager>.Instance().startCell.shipUnitController != null)
            {
                Singleton<UIControllerManager>.Instance().ReselectSelectable(Singleton<PreviewManager>.Instance().startCell.shipUnitController.shipUnitVisual.buttonExtension);
            }
        }
    }

    /// <summary>
    /// Example: start cell began at (1,2) and is previewed at (3,2). Its coor is then (3,2) while
    /// startCoor is still (1,2), so the call swaps (3,2) back with (1,2). When nothing is swapped
    /// the two match and nothing happens. startCell must be non-null here.
    /// </summary>
    public void TeleportPreviewOver()
    {
        if (Singleton<PreviewManager>.Instance().startCell.coor != Singleton<PreviewManager>.Instance().startCoor)
        {
            TeleportPreview(Singleton<PreviewManager>.Instance().startCell.coor, Singleton<PreviewManager>.Instance().startCoor);
        }
    }

    /// <summary>
    /// Exchanges the two cells at the given coordinates. This covers unit positions, their grid
    /// slots, their coor fields and their shadow directions, so the grid index and each cell's coor
    /// stay consistent. Calling it again with the same two coordinates restores the layout.
    /// </summary>
    void TeleportPreview(Vector2Int coor, Vector2Int targetCoor)
    {
        ShipCell startCoorCell = shipData.grid.GetContent(coor.x, coor.y);

        ShipCell targetShipCell = shipData.grid.GetContent(targetCoor.x, targetCoor.y);

        ShipController.ExchangeUnitPos(shipData, startCoorCell, targetShipCell);

        UtilsClass.Swap<ShipCell>(ref shipData.grid.gridArray[shipData.grid.GetIndex(startCoorCell.coor.x, startCoorCell.coor.y)], ref shipData.grid.gridArray[shipData.grid.GetIndex(targetShipCell.coor.x, targetShipCell.coor.y)]);
        UtilsClass.Swap<Vector2Int>(ref startCoorCell.coor, ref targetShipCell.coor);
        UtilsClass.Swap<ShadowDir>(ref startCoorCell.shadowDir, ref targetShipCell.shadowDir);
        startCoorCell.RefreshUnitShadow();
        targetShipCell.RefreshUnitShadow();
    }

    /// <summary>
    /// Returns true only when the provisional swap should be committed. Every false path except the
    /// right-click release also reverts and clears the exchange.
    /// </summary>
    public bool TeleportEnd()
    {
        if (!Singleton<PreviewManager>.Instance().isExchanging)
        {
            return false;
        }

        if (Singleton<PreviewManager>.Instance().startCell == null)
        {
            return false;
        }

        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            TeleportPreviewOver();
            TeleportClear();
            return false;
        }

        // In a custom mode with noPreview, no swap has been shown during the drag, so the swap is
        // applied here at release from whatever cell is targeted.
        if (Singleton<WantedManager>.Instance().wantedProcess != null &&
            Singleton<WantedManager>.Instance().wantedProcess.isCusMod &&
            Singleton<WantedManager>.Instance().wantedProcess.cusMod.noPreview)
        {
            // A right-button release returns without swapping and without clearing the exchange.
            if (Mouse.current != null && Mouse.current.rightButton.wasReleasedThisFrame)
            {
                return false;
            }

            if (ShipUnitVisual.targetShipCell != null)
            {
                if (Singleton<PreviewManager>.Instance().startCoor != ShipUnitVisual.targetShipCell.coor)
                {
                    TeleportPreview(Singleton<PreviewManager>.Instance().startCoor, ShipUnitVisual.targetShipCell.coor);
                    return true;
                }
            }
            if (ShipCellVisual.targetingExchangingCell != null)
            {
                ShipCell targetCell = null;
                // The cell under the pointer must be the one being targeted, so a release
                // elsewhere falls through to the checks below.
                if(Singleton<UIControllerManager>.Instance().lastDevice is Mouse)
                {
                    targetCell = shipData.grid.GetContent(Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()));
                }
                else if(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
                {
                    targetCell = shipData.grid.GetContent(Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Touchscreen.current.position.ReadValue()));
                }
                if (targetCell != null)
                {
                    if (targetCell == ShipCellVisual.targetingExchangingCell &&
                    Singleton<PreviewManager>.Instance().startCoor != targetCell.coor)
                    {
                        TeleportPreview(Singleton<PreviewManager>.Instance().startCoor, targetCell.coor);
                        return true;
                    }
                }
            }
        }

        // No provisional swap is in place, so there is nothing to commit. Only the state is
        // cleared.
        if (Singleton<PreviewManager>.Instance().startCell.coor == Singleton<PreviewManager>.Instance().startCoor)
        {
            TeleportClear();
            return false;
        }

        // enterCell is nulled when the pointer left the previewed target, so the swap is undone.
        if (Singleton<PreviewManager>.Instance().enterCell == null)
        {
            TeleportPreviewOver();

            TeleportClear();
            return false;
        }

        // After a preview the start cell occupies the target position, so the pointer must be over
        // that start cell for the release to count.
        if(Singleton<UIControllerManager>.Instance().lastDevice is Mouse)
        {
            Vector3 mouseWorldPos = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());

            if (shipData.grid.GetContent(mouseWorldPos) != Singleton<PreviewManager>.Instance().startCell)
            {
                TeleportPreviewOver();

                TeleportClear();
                return false;
            }
        }
        else if(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
        {
            Vector3 mouseWorldPos = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Pointer.current.position.ReadValue());

            if (shipData.grid.GetContent(mouseWorldPos) != Singleton<PreviewManager>.Instance().startCell)
            {
                TeleportPreviewOver();

                TeleportClear();
                return false;
            }
        }
        

        return true;
    }

    /// <summary>
    /// Commits by leaving the previewed grid swap in place. shipCell1 is whatever now sits at the
    /// original start coordinate, which is the exchanged partner. startCell is captured before
    /// TeleportClear nulls it, and the final exchange event fires after the state is cleared.
    /// </summary>
    public void DoTeleportAtEnd()
    {
        ShipCell shipCell1 = shipData.grid.GetContent(Singleton<PreviewManager>.Instance().startCoor.x, Singleton<PreviewManager>.Instance().startCoor.y);
        ShipCell shipCell2 = Singleton<PreviewManager>.Instance().startCell;

        Singleton<EventCenter>.Instance().EventTrigger<ShipCell, ShipCell>(EventName.exchangePre, shipCell2, shipCell1);

        if (shipCell1.obj != null)
        {
            Singleton<UIManager>.Instance().VFXUIEffect("UI_Exchange", shipCell1.obj.transform.position, 1, null);
        }
        if (Singleton<PreviewManager>.Instance().startCell.obj != null)
        {
            Singleton<UIManager>.Instance().VFXUIEffect("UI_Exchange", Singleton<PreviewManager>.Instance().startCell.obj.transform.position, 1, null);
        }

        TeleportClear();
        Singleton<EventCenter>.Instance().EventTrigger<ShipCell, ShipCell>(EventName.exchange, shipCell2, shipCell1);
    }

    /// <summary>
    /// Resets the shared exchange state. The grid itself is not touched, so callers must revert
    /// with TeleportPreviewOver first unless they are committing. On touch input the selection is
    /// also dropped, because no hover will clear it.
    /// </summary>
    public void TeleportClear()
    {
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }

        Singleton<PreviewManager>.Instance().isExchanging = false;

        Singleton<PreviewManager>.Instance().startCell = null;
        Singleton<PreviewManager>.Instance().enterCell = null;

        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
        {
            if(ShipUnitVisual.targetShipCell != null && ShipUnitVisual.targetShipCell.shipUnitController !=null)
            {
                ShipUnitVisual.targetShipCell.shipUnitController.Deselect();      
            }
            Singleton<UIControllerManager>.Instance().DeselectCurrent();
        }
    }


    /// <summary>
    /// Handles hovering during a drag and ignores enemy ship cells. Any applied preview is reverted
    /// before a new one starts. The new swap is deferred into the PreviewManager callback, which is
    /// also where enterCell is recorded.
    /// </summary>
    public void TeleportPointerEnterShipCell(ShipCell shipCell)
    {
        if (shipCell.shipData is EnemyShipData)
        {
            return;
        }
        if (!Singleton<DragManager>.Instance().isDragging || !Singleton<PreviewManager>.Instance().isExchanging)
        {
            return;
        }
        if (TeleportPreviewCheck(shipCell))
        {
            bool pointerInSelf = false;
            // The cell now at the start coordinate is the one displaced by the current preview, so
            // hovering it means returning to the origin. In that case the preview is only
            // reverted.
            if (shipCell.coor == Singleton<PreviewManager>.Instance().startCoor)
            {
                pointerInSelf = true;
            }

            if (Singleton<PreviewManager>.Instance().isPreviewing)
            {
                TeleportPreviewOver();
                teleport = true;
                Singleton<PreviewManager>.Instance().EndPreview();
            }

            if (pointerInSelf)
            {
                Singleton<PreviewManager>.Instance().enterCell = null;
                return;
            }

            Singleton<PreviewManager>.Instance().StartPreview(() =>
            {
                Singleton<PreviewManager>.Instance().enterCell = shipCell;

                if (exchangeCell != null)
                {
                    exchangeCell.OnExchangePreview();
                }

                TeleportPreview(shipCell);
            }, null, null);
        }
    }

    /// <summary>
    /// The start cell sits at the previewed target, so leaving it means leaving the target.
    /// TeleportEnd then reverts.
    /// </summary>
    public void TeleportPointerExitShipCell(ShipCell shipCell)
    {
        if (shipCell.shipData is EnemyShipData)
        {
            return;
        }
        if (Singleton<PreviewManager>.Instance().isExchanging && shipCell == Singleton<PreviewManager>.Instance().startCell)
        {
            Singleton<PreviewManager>.Instance().enterCell = null;
        }
    }

    /// <summary>
    /// The Cancel subscription added here is removed in OnDestroy, which also clears any open
    /// exchange.
    /// </summary>
    public override void InitController(ShipData shipData)
    {
        base.InitController(shipData);

        Singleton<UIManager>.Instance().input.actions["Cancel"].performed += Cancel;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Singleton<UIManager>.Instance().input.actions["Cancel"].performed -= Cancel;

        TeleportClear();
    }

    /// <summary>
    /// A cancel from a control whose display name equals RareColor.esc is ignored. Any other cancel
    /// during an exchange goes to the DragManager.
    /// </summary>
    private void Cancel(InputAction.CallbackContext callbackContext)
    {
        if (callbackContext.control.displayName == RareColor.esc)
        {
            return;
        }
        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            Singleton<DragManager>.Instance().CancelSelectAndRemoved();
        }
    }

}
