/*
 * Draws one marker per exchange the ship is allowed and keeps them showing how many exchanges
 * remain. Init builds the markers and subscribes Refresh to two exchange-change events. Refresh
 * colours the markers and tracks which ones are available in enableCells. Update then switches on
 * the ImageYoyo component of the cells that a pending preview exchange would use up. Hovering, or
 * selecting on a touchscreen, shows a tooltip with the current and maximum counts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeCell : BasePanel
{
    private ShipData shipData;
    /// <summary>
    /// May be null; Init, Update and the preview methods depend on it being set.
    /// </summary>
    private ShipController shipController;

    private SelectableExtension selectableExtension;
    /// <summary>
    /// The pointer handlers serve mouse and pad input, and the select handlers serve touch, so each
    /// tooltip path runs for only one kind of device.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        selectableExtension = GetComponent<SelectableExtension>();
        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);

        selectableExtension.AddOnSelect(Select);
        selectableExtension.AddDeselect(Deselect);
        
    }

    public virtual void Init(ShipData shipData, ShipController shipController)
    {
        this.shipData = shipData;
        this.shipController = shipController;

        // Builds exactly maxExchange markers up front; Refresh adds more later if the maximum
        // grows.
        for (int i = 0; i < shipData.maxExchange; i++)
        {
            CreateCell();
        }

        // Registers this cell on the controller so the controller can reach it; skipped for ships
        // without a controller.
        if (shipController != null)
        {
            (shipController as PlayerExchangeShipController).exchangeCell = this;
        }

        // Both the real and the preview exchange change go through Refresh; OnDestroy removes both
        // listeners.
        EventCenter.Instance().AddEventListener<ShipData, int>(EventName.exchangeChangeInBattle, Refresh);
        EventCenter.Instance().AddEventListener<ShipData, int>(EventName.exchangeChangeInBattlePreview, Refresh);

    }

    private string des;
    private void OnPointEnter()
    {
        // On touch devices the tooltip is driven by Select and Deselect instead, so hovering does
        // nothing here.
        if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }
        UIManager.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            // The localized description is filled with the current count first and the maximum
            // second, e.g. 2 and 3.
            des = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("ShipExchangeCell/Des", null, true), shipData.currentExchange, shipData.maxExchange);

            panel.CreateTip(true,
          Lean.Localization.LeanLocalization.GetTranslationText("ShipExchangeCell/Title", null, true), des, ShowDir.up, null);
            // Places the tip 0.18 world units above this cell.
            panel.SetPos(transform.position + Vector3.up * 0.18f, null, 1.5f);

        });
    }

    private void OnPointExit()
    {
        if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    private void Select()
    {
        // Mirror of OnPointEnter: this path runs only when the last input device was a
        // touchscreen.
        if (!(UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen))
        {
            return;
        }
        UIManager.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            des = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("ShipExchangeCell/Des", null, true), shipData.currentExchange, shipData.maxExchange);

            panel.CreateTip(true,
          Lean.Localization.LeanLocalization.GetTranslationText("ShipExchangeCell/Title", null, true), des, ShowDir.up, null);
            panel.SetPos(transform.position + Vector3.up * 0.18f, null, 1.5f);

        });
    }

    private void Deselect()
    {
        if (!(UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen))
        {
            return;
        }
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    private void OnDestroy()
    {
        // Removes the two listeners added in Init, so the event center holds no reference to a
        // destroyed cell.
        EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.exchangeChangeInBattle, Refresh);
        EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.exchangeChangeInBattlePreview, Refresh);
    }

    /// <summary>
    /// Markers in creation order; index i stands for the (i+1)th exchange.
    /// </summary>
    System.Collections.Generic.List<ImageYoyo> cells = new System.Collections.Generic.List<ImageYoyo>();

    private void CreateCell()
    {
        var cell = ResourcesManager.Instance().Load<GameObject>(FilePath.exchangeCell);

        var c = cell.GetComponent<ImageYoyo>();

        // SetParent keeps world position by default, so the scale is reset to one afterwards.
        c.transform.SetParent(transform);
        c.transform.localScale = Vector3.one;
        cells.Add(c);
    }

    /// <summary>
    /// The event's int argument is ignored, and the counts are read from shipData. Events for other
    /// ships return at once.
    /// </summary>
    private void Refresh(ShipData shipData, int current)
    {
        if (shipData != this.shipData)
        {
            return;
        }
        // Markers are only added, never removed, so a lowered maximum leaves the extra markers in
        // place.
        if (cells.Count< shipData.maxExchange)
        {
            for (int i = cells.Count; i < shipData.maxExchange; i++) 
            { CreateCell(); }
          
        }
        for (int i = 0; i < cells.Count; i++)
        {
            // Example: currentExchange 2 with 4 markers gives indices 0 and 1 the start colour and
            // indices 2 and 3 the end colour.
            if (shipData.currentExchange > i)
            {
                EnableCell(cells[i]);
            }
            else
            {
                DisableCell(cells[i]);
            }
        }
    }
    /// <summary>
    /// Subset of cells that are currently available, kept in index order by Refresh.
    /// </summary>
    System.Collections.Generic.List<ImageYoyo> enableCells = new System.Collections.Generic.List<ImageYoyo>();

    private void Update()
    {
        // Runs only during a preview exchange and only when a controller was given; otherwise
        // every available marker's ImageYoyo is turned off.
        if (PreviewManager.Instance().isExchanging && shipController != null)
        {
            if (enableCells.Count > 0)
            {
                for (int i = 0; i < enableCells.Count; i++)
                {

                    // Example: three available markers with previewCurrentExchange 1 turn off
                    // index 0 and turn on indices 1 and 2.
                    if (i >= shipController.previewCurrentExchange)
                    {
                        enableCells[i].enabled = true;
                    }
                    else
                    {
                        enableCells[i].enabled = false;
                    }
                }
            }
        }
        else
        {
            foreach (var cell in enableCells)
            {
                cell.enabled = false;
            }
        }
    }

    public bool CheckExchangeablePreview()
    {
        if (shipController.previewCurrentMove > 0)
        { return true; }
        else
        { return false; }
    }

    public void OnExchange()
    {
        // Spends one real exchange; the resulting change event is expected to reach Refresh.
        shipData.SetExchange_Battle(-1);
    }

    public void OnExchangePreview()
    {
        // Passed by ref, so the controller's preview counter itself is decreased by one.
        shipData.SetExchange_BattlePreview(ref shipController.previewCurrentExchange, -1);
    }

    /// <summary>
    /// Adds the cell without duplicates and leaves ImageYoyo off; Update decides whether it
    /// animates.
    /// </summary>
    private void EnableCell(ImageYoyo cell)
    {
        if (!enableCells.Contains(cell))
        {
            enableCells.Add(cell);
        }
        cell.enabled = false;
        cell.image.color = cell.startColor;
    }

    /// <summary>
    /// Removing the cell from enableCells keeps Update from reactivating it.
    /// </summary>
    private void DisableCell(ImageYoyo cell)
    {
        enableCells.Remove(cell);
        cell.enabled = false;
        cell.image.color = cell.endColor;
    }
}
