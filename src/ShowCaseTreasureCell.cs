/*
 * Showcase cell for a treasure definition rather than an owned item. Refresh picks backgrounds by
 * rarity, loads the icon through Mods.ModUtils and shows locked entries as black silhouettes that
 * ignore raycasts. Pointer events on devices other than touchscreens, and Select and Deselect on
 * touchscreens, swap the background, show or hide the tips panel and turn the base class's
 * scroll-drift check on or off.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ShowCaseTreasureCell : ShowCaseBaseCell
{
    public ShowDir showDir;

    Sprite normalBackgroundSprite;
    Sprite hoverBackgroundSprite;

    public Image lightBackground;

    DataTreasure dataTreasure;

    protected override void Awake()
    {
        base.Awake();
        lightBackground = GetController<Image>("LightBackground");
    }

    /// <summary>
    /// This public overload must run before the bool overload, which reads dataTreasure without
    /// checking it.
    /// </summary>
    public void Refresh(DataTreasure dataTreasure, bool unlock)
    {
        this.dataTreasure = dataTreasure;

        Refresh(unlock);
    }

    protected override void Refresh(bool unlock)
    {
        base.Refresh(unlock);

        // An unknown rarity keeps the previously loaded sprites.
        switch (dataTreasure.Rare)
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
        itemImage.sprite = Mods.ModUtils.LoadSprite(dataTreasure.modID, dataTreasure.SpritePath);

        // When locked, the icon is tinted black and raycasts are disabled, so the pointer does not
        // hit the button image; every handler below also returns early while locked.
        if (unlock)
        {
            itemImage.color = Color.white;
            buttonExtension.image.raycastTarget = true;
        }
        else
        {
            itemImage.color = Color.black;
            buttonExtension.image.raycastTarget = false;
        }
    }

    public override void OnPointEnter()
    {
        if (!unlock)
            return;
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        base.OnPointEnter();
        // The y at the start of hover is saved so that Update can deselect once the list scrolls
        // past the limit.
        selecting = true;
        y = transform.position.y;

        lightBackground.sprite = hoverBackgroundSprite;
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System,
        (panel) =>
        {
            // The tip is built from the treasure definition, not from an item instance.
            panel.CreateTip(dataTreasure, showDir, transform);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        });
    }

    public override void OnPointExit()
    {
        if (!unlock)
            return;
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        base.OnPointExit();
        lightBackground.sprite = normalBackgroundSprite;

        // Cleared so that Update stops checking drift once hover ends.
        selecting = false;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    public override void Select()
    {
        if (!unlock)
            return;
        if (Singleton<UIControllerManager>.Instance().lastDevice is not Touchscreen)
            return;
        // The touch path swaps the background and shows the tip, but unlike OnPointEnter it
        // applies no outline material.
        selecting = true;
        y = transform.position.y;

        lightBackground.sprite = hoverBackgroundSprite;
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System,
        (panel) =>
        {
            panel.CreateTip(dataTreasure, showDir, transform);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        });
    }

    public override void Deselect()
    {
        if (!unlock)
            return;
        if (Singleton<UIControllerManager>.Instance().lastDevice is not Touchscreen)
            return;
        lightBackground.sprite = normalBackgroundSprite;

        selecting = false;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}
