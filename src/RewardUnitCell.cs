/*
 * A reward-screen cell for a unit item that passes hover, selection and display to an ItemCell on
 * the same object. It adds a flash effect colored by rarity and a hover sound. Selection always
 * reaches the ItemCell, but the inherited selection logic runs only when the last input device was
 * a touchscreen.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.InputSystem;

public class RewardUnitCell : RewardBaseCell
{
    ItemCell itemCell;

    protected override void Awake()
    {
        base.Awake();
        itemCell = GetComponent<ItemCell>();
    }

    public override void VFXEffectEquipt(float time, string sound = null)
    {
        // The effect color comes from the unit's rarity, and a rarity outside 0 to 2 keeps the
        // effect's previous color. item must be a non-null ItemUnit here.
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
        // The tween counts the local copy of time down to zero over time seconds and works only as
        // a timer; when it completes, the effect is hidden. The tween is kept in tweenVE.
        tweenVE = DOTween.To(() => time, (end) => time = end, 0f, time).SetEase(Ease.OutQuart)
        .OnComplete(() => equiptEffectForUI.gameObject.SetActive(false));

        if (sound != null)
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
    }

    public override void Init(Item item, System.Action callback)
    {
        base.Init(item, callback);
        itemCell.Init(item as ItemUnit, false, ShowDir.up);
    }

    public override void Refresh(Item item)
    {
        base.Refresh(item);
    }

    public override void OnPointEnter()
    {
        itemCell.OnPointEnter();
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Hover_Short");
    }

    public override void OnPointExit()
    {
        itemCell.OnPointExit();
    }

    public override void Select()
    {
        itemCell.Select();
        // On mouse, keyboard or gamepad only the ItemCell is told; the inherited selection
        // bookkeeping runs just for touch.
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

    private void OnDisable()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    public void Clear()
    {
        item = null;
    }
}
