/*
 * Builds the reward cells a player picks from before taking a bounty. The base cell looks up its
 * description text, image and button children, routes the button's click, hover and select events
 * to virtual hooks, and stores the reward item. Each subclass overrides Refresh to fill the
 * description from a localized template, often formatted with a number or name read from a cast of
 * the item. Init must run first because Refresh and SetImage use the looked-up children; it calls
 * Refresh before SetImage, so an override of SetImage can read the new item. The treasure and unit
 * cells also show item tips, choosing hover or selection by whether the last input device was a
 * touchscreen.
 */
using System.Linq;
using Lean.Localization;
using Mods;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using static BountyCell;

/// <summary>
/// 接取通缉前选择的基础奖励的格子
/// 子类新增设定图片、对应奖励的说明与formatParameters
/// </summary>
public class BountyBaseCell : BasePanel
{
    /// <summary>
    /// Reward item last passed to Refresh; read by subclass SetImage and tip code after Init.
    /// </summary>
    public Item item;
    protected TMPro.TextMeshProUGUI des;
    public ButtonExtension buttonExtension;
    protected Image itemImage;
    protected Image bottonImage;
    /// <summary>
    /// Run on click; may be null, which OnClick checks before calling it.
    /// </summary>
    protected UnityAction callback;
    protected RewardTag rewardTag;
    protected EventTrigger eventTrigger;

    /// <summary>
    /// The child lookups must come before Refresh, since every subclass Refresh writes to des and
    /// some use itemImage. Refresh runs before SetImage so that a SetImage override reading item
    /// sees the item passed here.
    /// </summary>
    public virtual void Init(Item item, RewardTag rewardTag, UnityAction callback)
    {
        this.callback = callback;
        this.rewardTag = rewardTag;
        this.des = this.GetController<TMPro.TextMeshProUGUI>("Des");
        itemImage = this.GetController<Image>("Image");
        bottonImage = this.GetController<Image>("ButtonImage");
        buttonExtension = GetComponentInChildren<ButtonExtension>();

        // Each event goes to a virtual method, so subclasses change behaviour by overriding rather
        // than binding new listeners.
        buttonExtension.AddOnClick(OnClick);
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);

        buttonExtension.AddOnSelect(Select);
        buttonExtension.AddOnDeselect(Deselect);

        Refresh(item);
        SetImage();
    }

    protected virtual void OnClick()
    {
        if (callback != null)
        {
            callback();
        }
    }

    public virtual void SetImage()
    {
        // The default picture depends only on the reward tag, not on the item's contents.
        itemImage.sprite = Wanted.GetSpriteByTag(rewardTag);
    }

    /// <summary>
    /// Subclasses call this first and then write their own text, so item is current once their
    /// override finishes.
    /// </summary>
    public virtual void Refresh(Item item)
    {
        this.item = item;
    }

    /// <summary>
    /// The base cell does nothing on hover or selection; the treasure and unit cells override these
    /// four hooks.
    /// </summary>
    public virtual void OnPointEnter()
    {

    }

    public virtual void OnPointExit()
    {

    }

    public virtual void Select()
    {

    }

    public virtual void Deselect()
    {

    }
}

/// <summary>
/// 自由选择
/// </summary>
public class BountyChoiceCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = LeanLocalization.GetTranslationText("BountyCell/BountyChoiceCell/Des");
    }
}

/// <summary>
/// 星币格子
/// </summary>
public class BountyCoinCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        // The item must be an ItemCoin: otherwise the as-cast yields null and reading num throws.
        // Its num fills the template's first placeholder.
        des.text = string.Format(LeanLocalization.GetTranslationText("BountyCell/BountyCoinCell/Des"), (item as ItemCoin).num);


    }
}

/// <summary>
/// 海图点数
/// </summary>
public class BountyCorePointCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = string.Format(LeanLocalization.GetTranslationText("BountyCell/BountyCorePointCell/Des"), (item as ItemCorePoint).num);
    }
}

/// <summary>
/// 海图事件
/// </summary>
public class BountyEventCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        // The event ID finds a record in the encounter event data; that record's Name is itself a
        // localization key, translated before being inserted into the template.
        des.text = string.Format(LeanLocalization.GetTranslationText("BountyCell/BountyEventCell/Des"), LeanLocalization.GetTranslationText(DataEncounterEventsManager.Instance().GetDataByID((item as ItemEvent).eventID).Name));

    }
}

/// <summary>
/// 扩张船位
/// </summary>
public class BountyExpansionCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = LeanLocalization.GetTranslationText("BountyCell/BountyExpansionCell/Des");
    }
}

/// <summary>
/// 额外天数
/// </summary>
public class BountyExtraDaysCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = string.Format(LeanLocalization.GetTranslationText("BountyCell/BountyExtraDaysCell/Des"), (item as ItemExtraDays).num);


    }
}

/// <summary>
/// 灵活移动
/// </summary>
public class BountyMoveCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = string.Format(LeanLocalization.GetTranslationText("BountyCell/BountyMoveCell/Des"), (item as ItemMove).move);

    }
}

/// <summary>
/// 整备
/// </summary>
public class BountyRestoreCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = LeanLocalization.GetTranslationText("BountyCell/BountyRestoreCell/Des");
    }
}

/// <summary>
/// 半修
/// </summary>
public class BountyRestoreHalfCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = LeanLocalization.GetTranslationText("BountyCell/BountyRestoreCellHalf/Des");
    }
}

public class BountyTalentChoiceCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = LeanLocalization.GetTranslationText("BountyCell/BountyTalentChoiceCell/Des");
    }
}
public class BountyTreasureCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        // The treasure's Name is a localization key, so it is translated before being inserted.
        des.text = string.Format(LeanLocalization.GetTranslationText("BountyCell/BountyTreasureCell/Des"), LeanLocalization.GetTranslationText((item as ItemTreasure).dataTreasure.Name));
    
    }

    /// <summary>
    /// Replaces the tag-based picture with the treasure's own sprite, loaded by its mod ID and
    /// sprite path. The white colour leaves the sprite untinted, as an Image's colour multiplies
    /// its sprite.
    /// </summary>
    public override void SetImage()
    {
        itemImage.GetComponent<ButtonExtraImageProperty>().enabled = false;
        var treasure = (item as ItemTreasure).dataTreasure;
        itemImage.sprite = ModUtils.LoadSprite(treasure.modID, treasure.SpritePath);
        itemImage.color = Color.white;
    }

    /// <summary>
    /// Hover tips are shown only for non-touch devices; touch input shows the same tip through
    /// Select instead, so each device uses one path.
    /// </summary>
    public override void OnPointEnter()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }
        // The panel is set up in the callback: the tip for this item opens to the left and is
        // placed from this cell's position and RectTransform.
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, delegate (ItemTipsPanel panel)
        {
            panel.CreateTip(item, ShowDir.left);
            panel.SetPos(this.transform.position, GetComponent<RectTransform>(),2f);
        });
    }

    public override void OnPointExit()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    /// <summary>
    /// The reverse of the hover check: on a touchscreen, selecting the cell opens the tip, because
    /// there is no hover.
    /// </summary>
    public override void Select()
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen))
        {
            return;
        }
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, delegate (ItemTipsPanel panel)
        {
            panel.CreateTip(item, ShowDir.left);
            panel.SetPos(this.transform.position, GetComponent<RectTransform>(), 2f);
        });
    }

    public override void Deselect()
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen))
        {
            return;
        }
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}

/// <summary>
/// 新增的自选宝物
/// </summary>
public class BountyTreasureChoiceCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = LeanLocalization.GetTranslationText("BountyCell/BountyTreasureChoiceCell/Des");
    
    }
}

public class BountyUnitCell : BountyBaseCell
{
    /// <summary>
    /// Child cell that draws the unit and handles its tips; this cell forwards its hover and select
    /// hooks to it.
    /// </summary>
    private ItemCell itemCell;

    /// <summary>
    /// itemCell is fetched before base.Init, since base.Init calls Refresh, which this class
    /// overrides to use itemCell.
    /// </summary>
    public override void Init(Item item, RewardTag rewardTag, UnityAction callback)
    {
        itemCell = GetComponentInChildren<ItemCell>();
        base.Init(item, rewardTag, callback);
        // Runs after base.Init, so the itemCell.Refresh reached through base.Init's Refresh call
        // happens before itemCell.Init.
        itemCell.Init(item as ItemUnit, false, ShowDir.left);
    }

    public override void Refresh(Item item)
    {
        base.Refresh(item);
        itemCell.Refresh(item as ItemUnit);
        // The description is the unit's translated name, taken from its unit data record.
        des.text = LeanLocalization.GetTranslationText((item as ItemUnit).unitData.GetData().Name);
        itemImage.color = Color.white;
    }

    public override void OnPointEnter()
    {
        itemCell.OnPointEnter();
    }

    public override void OnPointExit()
    {
        itemCell.OnPointExit();
    }

    /// <summary>
    /// Passes null as event data, since this call does not come from a pointer event.
    /// </summary>
    public override void Select()
    {
        itemCell.Select(null);
    }

    public override void Deselect()
    {
        itemCell.Deselect(null);
    }
}
