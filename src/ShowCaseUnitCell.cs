/*
 * Showcase cell for a unit definition that drives an ItemCell on the same object. Refresh passes
 * it the data and the lock state. Hover and selection are gated by device and lock as in the
 * treasure showcase, and are forwarded to the ItemCell while the base class tracks scroll drift.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ShowCaseUnitCell : ShowCaseBaseCell
{
    public ItemCell itemCell;

    public ShowDir showDir = ShowDir.up;

    private UnitData unitData;

    protected override void Awake()
    {
        base.Awake();

        itemCell = GetComponent<ItemCell>();
        // The ItemCell starts empty here, and each Refresh fills it with unitData.
        itemCell.Init(null, false, showDir);
        itemCell.buttonExtension.GetComponent<AutoNavigationWithWeight>().SetDisable();
    }

    public void Refresh(UnitData unitData, bool unlock = true)
    {
        this.unitData = unitData;

        Refresh(unlock);
    }

    protected override void Refresh(bool unlock = true)
    {
        base.Refresh(unlock);
        itemCell.Refresh(unitData);
        itemCell.SetUnlock(unlock);

        // If this ItemCell is the current static target, exiting and then entering again reruns
        // its hover handling against the new data.
        if (ItemCell.targetItemCell == itemCell)
        {
            itemCell.OnPointExit();
            itemCell.OnPointEnter();
        }
    }

    public override void OnPointEnter()
    {
        if (!unlock)
            return;
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        selecting = true;
        // Saved so that Update can deselect when the list scrolls past the drift limit.
        y = transform.position.y;

        itemCell.OnPointEnter();
    }

    public override void OnPointExit()
    {
        if (!unlock)
            return;
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        selecting = false;
        itemCell.OnPointExit();
    }

    public override void Select()
    {
        if (!unlock)
            return;
        if (Singleton<UIControllerManager>.Instance().lastDevice is not Touchscreen)
            return;
        selecting = true;
        y = transform.position.y;

        itemCell.Select();
    }

    public override void Deselect()
    {
        if (!unlock)
            return;
        if (Singleton<UIControllerManager>.Instance().lastDevice is not Touchscreen)
            return;
        selecting = false;
        itemCell.Deselect();
    }
}
