/*
 * Shows a treasure reward whose look depends on its rarity, read from dataTreasure.Rare as 0, 1 or
 * 2. Refresh loads a normal and a hover background sprite for that rarity, plus the item sprite.
 * The equip effect is tinted with the matching rarity colour. Hovering, or touch selection, swaps
 * in the hover background and opens the item tips panel. As in the talent cell, the hover handlers
 * return on a touchscreen and Select and Deselect return on every other device, so each input path
 * opens the tip once.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.VFX;
using Mods;
public class RewardTreasureCell : RewardBaseCell
{
    public ShowDir showDir = ShowDir.up;
    /// <summary>
    /// Both sprites are set by Refresh and swapped into lightBackground on enter and exit, or on
    /// select and deselect.
    /// </summary>
    private Sprite normalBackgroundSprite;
    private Sprite hoverBackgroundSprite;
    public Image lightBackground;

    protected override void Awake()
    {
        base.Awake();
        lightBackground = GetController<Image>("LightBackground");
    }
    
    //重写
    public override void VFXEffectEquipt(float time, string sound = null)
    {
        // A Rare value outside 0 to 2 leaves the effect colour as it was last set.
        switch (((ItemTreasure)item).dataTreasure.Rare)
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
        // Unlike the base version, the tween is kept in tweenVE so OnDestroy can kill it, and this
        // override plays no animAuto show.
        tweenVE = DOTween.To(() => time, (end) => time = end, 0, time).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            equiptEffectForUI.gameObject.SetActive(false);
        });
        if (sound != null)
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
    }

    public override void Refresh(Item item)
    {
        base.Refresh(item);
        // Rare values 0, 1 and 2 choose the white, blue and orange panel sprites; any other value
        // keeps the sprites from the previous Refresh, which are null on the first call.
        switch (((ItemTreasure)item).dataTreasure.Rare)
        {
            case 0:
                normalBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_white");
                hoverBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_white_hover");
                break;
            case 1:
                normalBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_blue");
                hoverBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_blue_hover");
                break;
            case 2:
                normalBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_orange");
                hoverBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_orange_hover");
                break;
        }
        lightBackground.sprite = normalBackgroundSprite;
        DataTreasure data = ((ItemTreasure)item).dataTreasure;
        // An empty folder argument is passed here, where the talent cell passes its icon folder.
        itemImage.sprite = ModUtils.LoadSprite(data.modID, data.SpritePath, "");
    }
    public override void OnPointEnter()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        base.OnPointEnter();
        lightBackground.sprite = hoverBackgroundSprite;
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            // CreateTip receives the whole item and this transform, whereas the talent cell builds
            // its tip from the talent data alone.
            panel.CreateTip(item, showDir, base.transform);
            panel.SetPos(transform.position,GetComponent<RectTransform>(),1.5f);
        }, false);
    }
    public override void OnPointExit()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        base.OnPointExit();
        lightBackground.sprite = normalBackgroundSprite;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    public override void Select()
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen))
            return;
        base.Select();

        // The base hover is called directly because this class's OnPointEnter returns on a
        // touchscreen, the only device that gets this far.
        base.OnPointEnter();

        lightBackground.sprite = hoverBackgroundSprite;
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(item, showDir, base.transform);
            panel.SetPos(transform.position, GetComponent<RectTransform>(),1.5f);
        }, false);
    }

    public override void Deselect()
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen))
            return;
        base.Deselect();
        // base.OnPointExit clears the outline material without the touchscreen check that this
        // class's override adds.
        base.OnPointExit();

        lightBackground.sprite = normalBackgroundSprite;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    private void OnDisable()
    {
        // Hides the shared tips panel whenever the cell is disabled, whichever cell opened it.
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    public void Clear()
    {
        // Drops the item reference; Refresh must set a new ItemTreasure before any handler that
        // casts item runs again.
        item = null;
    }
}
