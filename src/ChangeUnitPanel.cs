/*
 * Adapts the unit-selection panel for changing units. Each hovered or dragged unit is shown next
 * to the unit selectFunc turns it into, in two cells and two tip panels. When the pointer leaves,
 * the display falls back to a pair that is already selected. Over applies every selected
 * input-output pair with UnitData.RefreshPlayerUnit before the base class invokes its callback and
 * closes. Init must be called before Show to set the mapping, the callbacks and the slot count.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ChangeUnitPanel : BaseHandleUnitPanel
{
    public GameObject changeUnit;
    public ItemTipsPanel unitPanel;
    public ItemTipsPanel changePanel;
    public ItemCell selectCell;
    public ItemCell changedCell;


    /// <summary>
    /// Receives the input list, the output list and the active slots before any unit is refreshed.
    /// Init resets it to null, so it has to be assigned after Init.
    /// </summary>
    public System.Action<List<UnitData>, List<UnitData>, List<UnitSelectSlot>> overAction;

    /// <summary>
    /// selectOutputLists must hold a result at each index of selectInputLists. Example: with three
    /// units selected, leaving an unselected unit shows pair 2, and leaving the second selected
    /// unit shows pair 1.
    /// </summary>
    protected override void ShowInfoExit(UnitData unitData)
    {
        if (DragManager.Instance().isDragging) return;
        if (selectInputLists.Count > 0)
        {
            int value = selectInputLists.Count - 1;
            if (selectInputLists.Contains(unitData))
            {
                value = selectInputLists.IndexOf(unitData);
            }
            currentUnitDataInput = selectInputLists[value];
            currentUnitDataOutput = selectOutputLists[value];
            SetCheck(true);
            if (selectCell.unitData != currentUnitDataInput) SeletedCreateTips();
        }
        else
        {
            ClearInfo();
            SetCheck(false);
        }
    }

    protected override void Update()
    {
        base.Update();
        // The base ignores hover during a drag, so the dragged unit is previewed here. The check
        // repeats every frame until OnHoverCheck accepts the unit and currentUnitDataInput is set.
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

    protected override void DragEnd(object dragObject, UnitData unitData)
    {
        // If the dropped unit is the one being previewed, the display falls back to a selected
        // pair before the base logic runs.
        if (unitData == currentUnitDataInput)
        {
            ShowInfoExit(unitData);
        }
        base.DragEnd(dragObject, unitData);
    }

    public override void SeletedCreateTips()
    {
        selectCell.Refresh(currentUnitDataInput);
        changedCell.Refresh(currentUnitDataOutput);
        unitPanel.Clear();
        unitPanel.CreateTip(currentUnitDataInput);
        changePanel.Clear();
        changePanel.CreateTip(currentUnitDataOutput);
        // Both tip panels are moved 2000 units along x, and Delay disables their vertical
        // component. After the end of the frame, once the new tips are built, Delay moves both
        // panels back and enables the component again.
        unitPanel.transform.localPosition += new Vector3(2000, 0);
        changePanel.transform.localPosition += new Vector3(2000, 0);
        StartCoroutine(Delay());
    }

    IEnumerator Delay()
    {
        unitPanel.vertical.enabled = false;
        changePanel.vertical.enabled = false;
        yield return StaticTool.waitForEndOfFrame;
        unitPanel.transform.localPosition -= new Vector3(2000, 0);
        changePanel.transform.localPosition -= new Vector3(2000, 0);
        unitPanel.vertical.enabled = true;
        changePanel.vertical.enabled = true;
    }

    public virtual void Init(System.Func<UnitData, UnitData> selectFunc,
        UnityAction closeToPanel,
        UnityAction cancelToPanel,
        string tranlatedDes,
        int useTimes = 1,
        bool hasEqualUseTimes = false)
    {
        this.selectFunc = selectFunc;
        this.closeToPanel = closeToPanel;
        this.useTimes = useTimes;
        this.cancelToPanel = cancelToPanel;
        this.hasEqualUseTimes = hasEqualUseTimes;
        overAction = null;
        this.des = tranlatedDes;
        OnInit();
    }

    /// <summary>
    /// overAction runs first, while the units are still unchanged. Then each input at index i is
    /// refreshed to the output at the same index, and a spark plays on each slot that holds an
    /// input.
    /// </summary>
    public override void Over()
    {
        if (null != overAction)
        {
            overAction(selectInputLists, selectOutputLists, currentSlots);
        }
        for (int i = 0; i < selectInputLists.Count; i++)
        {
            UnitData.RefreshPlayerUnit(selectInputLists[i], selectOutputLists[i]);
        }
        AudioManager.Instance().PlaySound(FilePath.sound + "Slot/Slot_Reform");
        foreach (var item in currentSlots)
        {
            if (null != item.unitDataInput)
            {
                UIManager.Instance().VFXUIEffect("UI_UnitChangeSpark", item.ve.transform.position, 2);
            }
        }
        base.Over();
    }
}
