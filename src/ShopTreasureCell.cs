/*
 * Shop slot for treasure items. On Refresh it picks normal and hover background sprites by rarity
 * and loads the icon through Mods.ModUtils. While hovered or selected, it swaps to the hover
 * background and shows the shared item tips panel, and it hides them again afterwards. Pointer
 * enter and exit do this only for devices other than touchscreens, and Select and Deselect do it
 * only on touchscreens, so each input kind goes through exactly one pair.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ShopTreasureCell : ShopBaseCell
{
    public ShowDir showDir = ShowDir.up;

    /// <summary>
    /// Refresh caches these so the hover handlers can swap backgrounds without loading them again.
    /// </summary>
    Sprite normalBackgroundSprite;
    Sprite hoverBackgroundSprite;

    public Image lightBackground;

    protected override void Awake()
    {
        base.Awake();
        lightBackground = GetController<Image>("LightBackground");
    }

    public override void VFXEffectEquipt(float time, string sound = null)
    {
        // Unlike the base version, an empty slot gets no flash, and no entry animation plays.
        if (item == null) return;
        // Rarities 0, 1 and 2 map to three colors; any other value keeps the effect's previous
        // color.
        switch ((item as ItemTreasure).dataTreasure.Rare)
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

    public override void Refresh(Item item)
    {
        base.Refresh(item);

        // An empty slot keeps the backgrounds and icon of its previous item, because the base only
        // hides the content group.
        if (item == null) return;

        // A rarity outside 0 to 2 leaves both cached sprites as they were after the last refresh.
        switch ((item as ItemTreasure).dataTreasure.Rare)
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
        DataTreasure data = (item as ItemTreasure).dataTreasure;
        itemImage.sprite = Mods.ModUtils.LoadSprite(data.modID, data.SpritePath);
    }

    public override void OnPointEnter()
    {
        // On touch, Select handles the hover look instead, so pointer events are ignored.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        base.OnPointEnter();
        lightBackground.sprite = hoverBackgroundSprite;
        // Shows the shared tips panel and, in its callback, fills it with this item and positions
        // it against this cell's RectTransform.
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System,
        (panel) =>
        {
            panel.CreateTip(item, showDir, transform);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        });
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
        if (Singleton<UIControllerManager>.Instance().lastDevice is not Touchscreen)
            return;
        // This calls the base OnPointEnter directly, skipping this class's touch check, so the
        // outline material is applied.
        base.Select();
        base.OnPointEnter();
        lightBackground.sprite = hoverBackgroundSprite;
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System,
        (panel) =>
        {
            panel.CreateTip(item, showDir, transform);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        });
    }

    public override void Deselect()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is not Touchscreen)
            return;
        base.Deselect();
        // The base OnPointExit clears the outline; this class's own override would return early on
        // touch.
        base.OnPointExit();
        lightBackground.sprite = normalBackgroundSprite;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    public void Clear()
    {
        // Clear only drops the reference, and the visuals stay until the next Refresh.
        item = null;
    }

}
