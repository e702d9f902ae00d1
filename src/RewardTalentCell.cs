/*
 * Shows a talent reward: Refresh loads the talent's icon from its mod, and the shared tips panel
 * shows the talent beside the cell. On any device other than a touchscreen, the tip follows the
 * pointer through OnPointEnter and OnPointExit. On a touchscreen those handlers return early, and
 * Select and Deselect open and close the same tip instead.
 */
using DG.Tweening;
using System;
using Tool.Database;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine;
using Mods;

public class RewardTalentCell : RewardBaseCell
{
    public ShowDir showDir = ShowDir.up;

    public override void Refresh(Item item)
    {
        base.Refresh(item);
        // The cast is unchecked, so the cell needs an ItemTalent; after Clear, item is null and
        // this cast and the handlers below cannot use it.
        DataTalent data = ((ItemTalent)item).dataTalent;
        itemImage.sprite = ModUtils.LoadSprite(data.modID, data.Image, FilePath.iconTalent);
    }
    public override void OnPointEnter()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        base.OnPointEnter();
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            // A talent of Type 1 passes true to CreateTipTalent and every other type passes false;
            // the panel is then placed at this cell with the factor 1.5.
            if (((ItemTalent)item).dataTalent.Type == 1)
            {
                panel.CreateTipTalent(((ItemTalent)item).dataTalent, true, showDir);
            }
            else
            {
                panel.CreateTipTalent(((ItemTalent)item).dataTalent, false, showDir);
            }
            panel.SetPos(transform.position, GetComponent<RectTransform>(),1.5f);                       
        }, false);
    }
    public override void OnPointExit()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        base.OnPointExit();
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    public override void Select()
    {
        // On non-touch devices this returns before base.Select, so selecting is left unchanged for
        // them.
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen))
            return;
        base.Select();
       
        // Calls the base hover directly, because this class's OnPointEnter returns on a
        // touchscreen, and a touchscreen is the only device that reaches this line.
        base.OnPointEnter();
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            if (((ItemTalent)item).dataTalent.Type == 1)
            {
                panel.CreateTipTalent(((ItemTalent)item).dataTalent, true, showDir);
            }
            else
            {
                panel.CreateTipTalent(((ItemTalent)item).dataTalent, false, showDir);
            }
            panel.SetPos(transform.position, GetComponent<RectTransform>(),1.5f);
        }, false);
    }

    public override void Deselect()
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen))
            return;
        base.Deselect();
        base.OnPointExit();
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    private void OnDisable()
    {
        // Hides the shared tips panel whenever the cell is disabled, whichever cell opened it.
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
    public void Clear()
    {
        item = null;
    }
}
