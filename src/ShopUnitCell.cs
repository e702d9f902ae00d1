/*
 * Shop slot for unit items that forwards hover, selection and display to an ItemCell on the same
 * object. On top of the base slot behavior it adds only a flash colored by rarity. Selection
 * always reaches the ItemCell, while the inherited static selection tracking runs only on
 * touchscreens.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ShopUnitCell : ShopBaseCell
{
    ItemCell itemCell;

    protected override void Awake()
    {
        base.Awake();
        itemCell = GetComponent<ItemCell>();
    }

    public override void VFXEffectEquipt(float time, string sound = null)
    {
        // Empty slots get no flash. Otherwise item must be an ItemUnit, and its rarity of 0 to 2
        // sets the color.
        if (item == null) return;

        switch ((item as ItemUnit).unitData.GetData().Rare)
        {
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

        DOTween.To(() => time, (end) => time = end, 0f, time).SetEase(Ease.OutQuart)
        .OnComplete(() => equiptEffectForUI.gameObject.SetActive(false));

        if (sound != null)
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
    }

    public override void Init(Item item, System.Action callback)
    {
        // base.Init already runs this class's Refresh override, which fills itemCell if Awake has
        // not run yet.
        base.Init(item, callback);
        //没有准备好
        if (itemCell == null)
            itemCell = GetComponent<ItemCell>();

        itemCell.Init(item as ItemUnit, false, ShowDir.up);
    }

    public override void Refresh(Item item)
    {
        base.Refresh(item);
        //没有准备好
        if (itemCell == null)
            itemCell = GetComponent<ItemCell>();
        // A null item clears the ItemCell through its Refresh that takes no arguments; otherwise
        // the ItemCell shows the unit.
        if (item != null)
            itemCell.Refresh(item as ItemUnit);
        else itemCell.Refresh();
    }

    public override void OnPointEnter()
    {
        // Pointer hover skips the base outline and goes entirely to the ItemCell, on every device.
        itemCell.OnPointEnter();
    }

    public override void OnPointExit()
    {
        itemCell.OnPointExit();
    }

    public override void Select()
    {
        itemCell.Select();
        if (Singleton<UIControllerManager>.Instance().lastDevice is not Touchscreen)
            return;
        base.Select();
    }

    public override void Deselect()
    {
        itemCell.Deselect();
        if (Singleton<UIControllerManager>.Instance().lastDevice is not Touchscreen)
            return;
        base.Deselect();
    }

    public void Clear()
    {
        item = null;
    }
}
