/*
 * Works out, shows and charges shop prices. Init stores the item and builds a discount rate from
 * the argument, a custom-mode percentage and a global shop discount. It then asks the subclass for
 * a base price by whether the item is a unit or a treasure. GetPrice applies an optional surcharge
 * and then the rate, SetPriceText colours the label by affordability and discount, and CostPrice
 * takes the price from star coins, ship HP or steal points. The static ShopPanel.free and the
 * per-instance free flag make items cost nothing, except in the steal variant, which checks only
 * ShopPanel.free.
 */
using HarmonyLib;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// 处理价格类属性，包含三种模式通用部分和独特部分
/// </summary>
public class ShopPrice
{
    /// <summary>
    /// Set only by the InitUnitBasePrice and InitTreasureBasePrice overrides; it stays 0 in the
    /// base class or for an item that is neither unit nor treasure, giving a price of 0.
    /// </summary>
    protected int basePrice;
    protected Item item;
    public int times;
    /// <summary>
    /// Per-item free flag, checked together with the shop-wide ShopPanel.free.
    /// </summary>
    public bool free;

    protected float discountRate_ = 1;
    /// <summary>
    /// The getter clamps a negative stored rate to 0, so the discount never makes a price negative.
    /// Compound assignments read through the getter: a stored -0.1 reads as 0, and then subtracting
    /// 0.05 stores -0.05.
    /// </summary>
    protected float discountRate
    {
        get
        {
            if (discountRate_ < 0)
            {
                return 0;
            }
            else
            {
                return discountRate_;
            }
        }

        set
        {
            discountRate_ = value;
        }
    }

    public static Color normalColor = UtilsClass.GetColor255(229, 249, 255, 255);
    public static Color goodColor = UtilsClass.GetColor255(102, 255, 102, 255);
    public static Color badColor = UtilsClass.GetColor255(255, 102, 102, 255);
    public static Color overPriceColor = UtilsClass.GetColor255(255, 102, 204, 255);
    public static Color soldAndLackColor = UtilsClass.GetColor255(130, 143, 153, 255);

    /// <summary>
    /// Rate steps in order: the argument, then plus the custom-mode percentage, then minus the shop
    /// discount percentage. For example, argument 1, cusMod.shopPrice 20 and shopDiscount 10 give 1
    /// + 0.2 - 0.1 = 1.1. Base prices come from virtual methods, so the subclass decides them.
    /// </summary>
    public void Init(Item item, float discountRate = 1)
    {
        this.item = item;
        this.discountRate = discountRate;
        times = 1;
        if (WantedManager.Instance().wantedProcess.isCusMod)
        {
            if (WantedManager.Instance().wantedProcess.cusMod.shopPrice != 0)
            {
                this.discountRate += (float)WantedManager.Instance().wantedProcess.cusMod.shopPrice / 100f;
            }
        }
        this.discountRate -= (float)Define.defineValue.shopDiscount / 100f;
        // The two type checks are independent; an item matching neither leaves basePrice
        // unchanged.
        if (item is ShopItemUnit)
        {
            InitUnitBasePrice((item as ShopItemUnit).unitData);
        }
        if (item is ShopItemTreasure)
        {
            InitTreasureBasePrice((item as ShopItemTreasure).dataTreasure);
        }
    }

    /// <summary>
    /// offset is a percentage: 15 lowers the rate by 0.15. The label is redrawn at once so its
    /// number and colour follow.
    /// </summary>
    public void AddDiscount(float offset, TextMeshProUGUI text)
    {
        discountRate -= offset / 100f;

        SetPriceText(text);
    }

    protected virtual void InitUnitBasePrice(UnitData unitData)
    {

    }

    protected virtual void InitTreasureBasePrice(DataTreasure dataTreasure)
    {

    }

    public virtual void SetPriceText(TextMeshProUGUI text)
    {

    }

    /// <summary>
    /// The int cast truncates. For example, base 100 with the surcharge gives 120, and a rate of
    /// 0.85 gives 102.
    /// </summary>
    public virtual int GetPrice()
    {
        if (ShopPanel.free || free)
        {
            return 0;
        }
        return (int)(GetAdvancePrice() * discountRate);
    }

    protected virtual int GetAdvancePrice()
    {
        //绝望商店（卖更贵）
        if (WantedManager.Instance().wantedProcess.processAdvance.advance_shopPriceHigher)
        {
            // Adds a 20% surcharge, truncated: a base of 13 becomes 15 (15.6 cut down).
            return (int)(basePrice * 1.2f);
        }

        return basePrice;
    }

    /// <summary>
    /// Having exactly the price in star coins is enough.
    /// </summary>
    protected virtual bool CheckPrice()
    {
        if (WantedManager.Instance().wantedProcess.starCoin >= GetPrice())
        {
            return true;
        }
        return false;
    }

    public virtual bool CostPrice()
    {
        if (ShopPanel.free || free)
        {
            return true;
        }
        if (WantedManager.Instance().wantedProcess.CostCoin(GetPrice()))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}

/// <summary>
/// 用血币购买
/// </summary>
public class ShopPrice_HP : ShopPrice
{
    /// <summary>
    /// Rarities 0, 1 and 2 pick the define prices; any other rarity leaves basePrice at its
    /// previous value. Units above level 1 add the upgrade price, and the total is then cut to 70%,
    /// truncated: 30 becomes 21.
    /// </summary>
    protected override void InitUnitBasePrice(UnitData unitData)
    {
        switch (unitData.GetData().Rare)
        {
            case 0:
                basePrice = Define.whitePrice;
                break;
            case 1:
                basePrice = Define.bluePrice;
                break;
            case 2:
                basePrice = Define.purplePrice;
                break;
        }
        if (unitData.lv > 1)
        {
            basePrice += Define.upgradePrice;
        }
        basePrice = (int)(basePrice * 0.7);

    }

    /// <summary>
    /// Rarity 1 gives 16, rarity 2 gives 22 and every other rarity gives 10; after the 70% cut
    /// these become 11, 15 and 7.
    /// </summary>
    protected override void InitTreasureBasePrice(DataTreasure dataTreasure)
    {
        basePrice = 10;
        switch (dataTreasure.Rare)
        {
            case 1:
                basePrice = 16;
                break;
            case 2:
                basePrice = 22;
                break;
        }
        basePrice = (int)(basePrice * 0.7);
    }

    /// <summary>
    /// Colours are chosen in order: free, unaffordable, discounted, marked up, normal. Only the
    /// rate decides discounted or marked up, so the surcharge alone does not turn the label pink.
    /// The price text is written only when the item is not free.
    /// </summary>
    public override void SetPriceText(TextMeshProUGUI text)
    {
        int price = GetPrice();

        if (ShopPanel.free || free)
        {
            text.text = LeanLocalization.GetTranslationText("ShopPanel/Free");
            text.color = goodColor;
        }
        else if (!CheckPrice())
        {
            text.color = badColor;
        }
        else if (discountRate < 1)
        {
            text.color = goodColor;
        }
        else if (discountRate > 1)
        {
            text.color = overPriceColor;
        }
        else
        {
            text.color = normalColor;
        }
        if (!(ShopPanel.free||free))
        {
            text.text = string.Format(LeanLocalization.GetTranslationText("ShopPanel/HPPriceImage"), price);
        }
    }

    public override int GetPrice()
    {
        if (ShopPanel.free || free)
        {
            return 0;
        }
        return (int)(GetAdvancePrice() * discountRate);
    }

    protected override bool CheckPrice()
    {
        // When the noLoseHPOut setting is on, any price is payable regardless of current HP.
        if (Define.defineValue.noLoseHPOut)
        {
            return true;
        }
        // The comparison is strict, so a purchase can never bring HP to 0 or below: with HP 21 and
        // price 21 this returns false.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP > GetPrice())
        {
            return true;
        }

        return false;
    }

    public override bool CostPrice()
    {
        if (ShopPanel.free || free)
        {
            return true;
        }
        if (!CheckPrice())
        {
            return false;
        }
        // Deducts by passing the negated price to the ship's HP setter.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(-GetPrice());
        return true;

    }
}

/// <summary>
/// 用星币购买
/// </summary>
public class ShopPrice_Normal : ShopPrice
{
    /// <summary>
    /// 根据棒子稀有度与等级获取初始购买价格
    /// </summary>
    /// <param name="unitData"></param>
    protected override void InitUnitBasePrice(UnitData unitData)
    {
        // Same rarity table as the HP shop, but without the 70% cut.
        switch (unitData.GetData().Rare)
        {
            case 0:
                basePrice = Define.whitePrice;
                break;
            case 1:
                basePrice = Define.bluePrice;
                break;
            case 2:
                basePrice = Define.purplePrice;
                break;
        }
        if (unitData.lv > 1)
        {
            basePrice += Define.upgradePrice;
        }
    }

    protected override void InitTreasureBasePrice(DataTreasure dataTreasure)
    {
        basePrice = 10;
        switch (dataTreasure.Rare)
        {
            case 1:
                basePrice = 16;
                // Returning inside the switch keeps 16 or 22; every other rarity keeps 10.
                return;
            case 2:
                basePrice = 22;
                return;
        }
    }

    /// <summary>
    /// 根据与购买价格不同显示的颜色也不同，相等则为灰色，大于则为粉红，小于则为绿色
    /// </summary>
    /// <param name="text"></param>
    public override void SetPriceText(TextMeshProUGUI text)
    {
        int price = GetPrice();

        if (ShopPanel.free || free)
        {
            text.text = LeanLocalization.GetTranslationText("ShopPanel/Free");
            text.color = goodColor;
        }
        else if (!CheckPrice())
        {
            text.color = badColor;
        }
        else if (discountRate < 1)
        {
            text.color = goodColor;
        }
        else if (discountRate > 1)
        {
            text.color = overPriceColor;
        }
        else
        {
            text.color = normalColor;
        }
        if (!(ShopPanel.free || free))
        {
            text.text = string.Format(LeanLocalization.GetTranslationText("ShopPanel/PriceImage"), price);
        }
        
    }
    /// <summary>
    /// 获取商品购买价格
    /// </summary>
    /// <returns></returns>
    public override int GetPrice()
    {
        if (ShopPanel.free || free)
        {
            return 0;
        }
        return (int)(GetAdvancePrice() * discountRate);
    }

    /// <summary>
    /// 检查是否能购买商品
    /// </summary>
    /// <returns></returns>
    protected override bool CheckPrice()
    {
        if (WantedManager.Instance().wantedProcess.starCoin >= GetPrice())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <returns></returns>
    public override bool CostPrice()
    {
        if (ShopPanel.free || free)
        {
            return true;
        }
        if (WantedManager.Instance().wantedProcess.CostCoin(GetPrice()))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}

/// <summary>
/// 新增的改造概念，购买价格相较于一般价格提高30%
/// </summary>
public class ShopPrice_Refit : ShopPrice_Normal
{
    /// <summary>
    /// Only units are marked up; treasures use the normal prices. The result is truncated: 40
    /// becomes 52.
    /// </summary>
    protected override void InitUnitBasePrice(UnitData unitData)
    {
        base.InitUnitBasePrice(unitData);
        basePrice =  (int)(basePrice * 1.3f);
    }
}

/// <summary>
/// 新增的调查商店，使用调查积分购买
/// 不会再根据折扣计算价格
/// </summary>
public class ShopPrice_Steal : ShopPrice
{
    /// <summary>
    /// Every unit and treasure costs one steal point; GetPrice returns basePrice directly, so
    /// discounts and the surcharge do not apply.
    /// </summary>
    protected override void InitUnitBasePrice(UnitData unitData)
    {
        basePrice = 1;
    }

    protected override void InitTreasureBasePrice(DataTreasure dataTreasure)
    {
        basePrice = 1;
    }

    /// <summary>
    /// 根据能否偷取显示不同的文本与颜色
    /// </summary>
    /// <param name="text"></param>
    public override void SetPriceText(TextMeshProUGUI text)
    {
        // Unlike the other modes, the per-item free flag is ignored here; only the shop-wide flag
        // makes stealing free.
        if (ShopPanel.free)
        {
            text.text = LeanLocalization.GetTranslationText("ShopPanel/Free");
            text.color = goodColor;
        }
        else if (!CheckPrice())
        {
            text.text = LeanLocalization.GetTranslationText("ShopPanel/StealRun");
            text.color = badColor;
        }
        else
        {
            text.text = LeanLocalization.GetTranslationText("ShopPanel/Steal");
            text.color = goodColor;
        }
        
    }
    /// <summary>
    /// 获取商品购买价格
    /// </summary>
    /// <returns></returns>
    public override int GetPrice()
    {
        if (ShopPanel.free)
        {
            return 0;
        }
        return basePrice;
    }

    /// <summary>
    /// 检查是否能购买商品
    /// </summary>
    /// <returns></returns>
    protected override bool CheckPrice()
    {
        // Points come from the global talentSteal value rather than from coins or HP.
        if (Define.defineValue.talentSteal >= GetPrice())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <returns></returns>
    public override bool CostPrice()
    {
        if (ShopPanel.free)
        {
            return true;
        }

        if(!CheckPrice())
        {
            return false;
        }
        // Spent points are taken straight from the global value, so every steal shop draws on one
        // shared pool.
        Define.defineValue.talentSteal -= GetPrice();
        return true;
    }
}
