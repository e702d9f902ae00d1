/*
 * Base for skills attached to treasure items. Init binds the treasure's data, ship data and item,
 * mirrors the item's stored count in the count dynamic value, copies the data's Args into args and
 * runs InitNormalSkill. OnInitController later binds a ship controller, runs InitBattleSkill and
 * subscribes PreviewCount to previewStart. RemoveListener undoes the battle part and
 * RemoveInitListener undoes the normal part. Power created through CreatePower also plays the
 * treasure's image on the battle panel.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using Utils;

public class TreasureSkill : BattleSkill
{
    // 依附的圣遗物
    public ItemTreasure itemTreasure;
    // 激活次数
    public DynamicValue<int> count;
    /// <summary>
    /// Preview copy of count, set from count by PreviewCount at each preview start.
    /// </summary>
    public DynamicValue<int> countPreview;
    // 数据
    public DataTreasure dataTreasure;
    // 附加参数
    public List<int> args = new List<int>();

    public virtual void Init(DataTreasure dataTreasure, ShipData shipData, ItemTreasure itemTreasure)
    {
        this.dataTreasure = dataTreasure;
        this.shipData = shipData;
        this.itemTreasure = itemTreasure;
        // 初始化计数变量
        count = new DynamicValue<int>(this.itemTreasure.count);
        // Each change to count is written back to the item, so the item holds the current value.
        // The cell's count text is refreshed when a cell exists.
        count.callback += () =>
        {
            this.itemTreasure.count = count.Value;
            if(itemTreasure.treasureCell!=null)
                itemTreasure.treasureCell.RefreshCountText();
        };

        countPreview = new DynamicValue<int>(this.itemTreasure.count);
        countPreview.callback += () =>
        {
            this.itemTreasure.count = count.Value;
        };

        // 初始化附加参数
        for (int i = 0; i < dataTreasure.Args.Length; i++)
        {
            // Subclasses read their parameters by index from this list, for example args[0] and
            // args[1], in the order of the data's Args.
            args.Add(dataTreasure.Args[i]);
        }

        // 执行一下初始化脚本
        InitNormalSkill();
    }

    // 变为具体某个战舰的专属圣遗物
    public virtual void OnInitController(ShipController shipController)
    {
        this.shipController = shipController;

        // 初始化进入战斗相关代码
        InitBattleSkill();
        // Paired with the removal in RemoveListener.
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, PreviewCount);
    }

    private void PreviewCount(ShipUnitController target)
    {
        countPreview.Value = count.Value;
    }

    /// <summary>
    /// 移除初始化继承代码
    /// </summary>
    public void RemoveInitListener()
    {
        RemoveNormalSkill();
    }

    /// <summary>
    /// 移除战斗相关代码
    /// </summary>
    public virtual void RemoveListener()
    {
        RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewCount);
    }

    /// <summary>
    /// 当圣遗物消失时调用
    /// </summary>
    public virtual void OnRemove()
    {
    }

    /// <summary>
    /// 闪烁图标
    /// </summary>
    protected void Blink()
    {
        if (itemTreasure.treasureCell != null)
            itemTreasure.treasureCell.Blink();
    }

    protected void BlinkPreview()
    {
        if (itemTreasure.treasureCell != null)
            itemTreasure.treasureCell.Blink();
    }

    /// <summary>
    /// 每个圣遗物重写它，让圣遗物背包栏显示不同的sprite
    /// </summary>
    public virtual Sprite GetSprite()
    {
        // Loads from the data's mod ID and sprite path.
        return Mods.ModUtils.LoadSprite(dataTreasure.modID, dataTreasure.SpritePath, "");
    }

    protected void SetSprite(string path)
    {
        if (itemTreasure.treasureCell != null)
        {
            itemTreasure.treasureCell.itemImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(path);
            // The blink image gets the same sprite, so blinking shows the new icon.
            itemTreasure.treasureCell.blinkImage.sprite = itemTreasure.treasureCell.itemImage.sprite;
        }
    }

    protected void CorePosImageEffect()
    {
        BattlePanel battlePanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
        // Plays only when the battle panel exists and is active and the treasure has a cell.
        if (battlePanel != null && battlePanel.gameObject.activeSelf && itemTreasure.treasureCell != null)
        {
            battlePanel.ImageEffect(itemTreasure.treasureCell.itemImage.sprite);
        }
    }

    protected override EnergyData CreatePower()
    {
        // The image effect plays before the base class creates the power.
        CorePosImageEffect();
        return base.CreatePower();
    }

    protected void DisableTreasure()
    {
        itemTreasure.DisableTreasure();
    }
}
