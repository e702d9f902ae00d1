using System;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Picks up to useTimes of the player's units for an encounter option. selectFunc refuses a unit
/// by answering null (null lets every unit through); the option gets the picks in action on
/// confirm. The hovered or last picked unit is shown beside the slots with its tip.
/// </summary>
public class SelectUnitPanel : BaseHandleUnitPanel
{
    private ItemCell selectCell;
    private ItemTipsPanel unitPanel;

    protected override void Awake()
    {
        base.Awake();
        selectCell = GetController<ItemCell>("SelectCell");
        unitPanel = GetController<ItemTipsPanel>("UnitPanel");
    }

    public void Init(Func<UnitData, UnitData> selectFunc, Action<List<UnitData>> action, UnityAction closeToPanel, UnityAction cancelToPanel, string tranlatedDes, int useTimes = 1, bool hasEqualUseTimes = false)
    {
        this.selectFunc = selectFunc;
        this.action = action;
        this.closeToPanel = closeToPanel;
        this.cancelToPanel = cancelToPanel;
        this.des = tranlatedDes;
        this.useTimes = useTimes;
        this.hasEqualUseTimes = hasEqualUseTimes;
        OnInit();
    }

    /// <summary>Leaving a hovered unit shows the last pick again, or nothing.</summary>
    protected override void ShowInfoExit(UnitData unitData)
    {
        if (DragManager.Instance().isDragging)
        {
            return;
        }
        if (selectInputLists.Count > 0)
        {
            currentUnitDataInput = selectInputLists[selectInputLists.Count - 1];
            currentUnitDataOutput = selectOutputLists[selectOutputLists.Count - 1];
            SetCheck(true);
            SeletedCreateTips();
        }
        else
        {
            ClearInfo();
        }
    }

    /// <summary>While dragging with nothing shown, the dragged ship cell or inventory cell is previewed.</summary>
    protected override void Update()
    {
        base.Update();
        if (DragManager.Instance().isDragging && null == currentUnitDataInput)
        {
            if (null != ShipUnitVisual.draggingShipCell)
            {
                ShowInfoCheck(ShipUnitVisual.draggingShipCell.unitData);
            }
            else if (null != ItemCell.draggingItemCell)
            {
                ShowInfoCheck(ItemCell.draggingItemCell.unitData);
            }
        }
    }

    /// <summary>A dropped preview gives way to the last pick before the base handling runs.</summary>
    protected override void DragEnd(object dragObject, UnitData unitData)
    {
        if (unitData == currentUnitDataInput)
        {
            ShowInfoExit(unitData);
        }
        base.DragEnd(dragObject, unitData);
    }

    public override void SeletedCreateTips()
    {
        selectCell.Refresh(currentUnitDataInput);
        unitPanel.Clear();
        unitPanel.CreateTip(currentUnitDataInput);
    }
}
