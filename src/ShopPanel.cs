using System;
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The shop an encounter option opens. Init takes how to stock the shelves (the option's draws,
/// called again on each refresh), what to do on leaving, the free refreshes, and how goods are
/// paid (coins, hull points, coins for refitted units; steal points while the theft talent runs).
/// A purchase charges through the item's ShopPrice, hands the unit or treasure to ItemManager and
/// raises buyPre (before the hand-over) and buy; entering, restocking and leaving raise enterShop,
/// refreshedShop, enteredShop, leaveShop and leavedShop for the skills that care.
/// </summary>
public class ShopPanel : BasePanel
{
    /// <summary>While set, every price reads 0 (ShopPrice checks it).</summary>
    public static bool free;

    /// <summary>The units and treasures still on the shelves; a sold one leaves its list.</summary>
    public List<ShopItemUnit> itemUnits = new List<ShopItemUnit>();
    public List<ShopItemTreasure> itemTreasures = new List<ShopItemTreasure>();
    /// <summary>The cells in use, units first, each with the item it shows (null once sold).</summary>
    public List<ShopBaseCell> itemCells = new List<ShopBaseCell>();
    /// <summary>What was spent in this visit.</summary>
    public int currentSpend;

    private List<ShopUnitCell> unitCells = new List<ShopUnitCell>();
    private List<ShopTreasureCell> treasureCells = new List<ShopTreasureCell>();

    private Func<List<UnitData>> getUnits;
    private Func<List<DataTreasure>> getTreasures;
    private UnityAction closeCallback;
    private UnityAction onShow;
    private UnityAction onHide;
    private ShopPriceType shopPriceType;
    /// <summary>The price type the shop was opened with; the theft talent overrides it.</summary>
    private ShopPriceType initPriceType;
    private int refreshTimes;
    private int refreshPrice;
    private float effectTime;

    private TextMeshProUGUI refreshText;
    private TextMeshProUGUI bannerLeft;
    private TextMeshProUGUI bannerRight;
    private string defaultBannerLeft;
    private string defaultBannerRight;

    protected override void Awake()
    {
        base.Awake();
        refreshText = GetController<TextMeshProUGUI>("RefreshTimes");
        bannerLeft = GetController<TextMeshProUGUI>("BannerLeft");
        bannerRight = GetController<TextMeshProUGUI>("BannerRight");
        defaultBannerLeft = bannerLeft.text;
        defaultBannerRight = bannerRight.text;
    }

    /// <summary>
    /// Opens a visit. refreshTimes restocks are free of turns (the refresh treasures add theirs),
    /// each costing refreshPrice coins; effectTime is how long a restocked cell glows.
    /// </summary>
    public void Init(Func<List<UnitData>> getUnits, Func<List<DataTreasure>> getTreasures, UnityAction closeCallback, int refreshTimes = 0, int refreshPrice = 0, float effectTime = 0.5f, UnityAction onShow = null, UnityAction onHide = null, ShopPriceType shopPriceType = ShopPriceType.Normal, string bannerLeftKey = null, string bannerRightKey = null)
    {
        this.getUnits = getUnits;
        this.getTreasures = getTreasures;
        this.closeCallback = closeCallback;
        this.onShow = onShow;
        this.onHide = onHide;
        this.refreshTimes = refreshTimes + Define.defineValue.refreshShopTimes;
        this.refreshPrice = refreshPrice;
        this.effectTime = effectTime;
        initPriceType = shopPriceType;
        currentSpend = 0;
        bannerLeft.text = bannerLeftKey == null ? defaultBannerLeft : LeanLocalization.GetTranslationText(bannerLeftKey);
        bannerRight.text = bannerRightKey == null ? defaultBannerRight : LeanLocalization.GetTranslationText(bannerRightKey);

        Singleton<EventCenter>.Instance().EventTrigger(EventName.enterShop);
        Restock();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.enteredShop);
    }

    public override void Show()
    {
        base.Show();
        onShow?.Invoke();
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "Refresh":
                if (refreshTimes <= 0 || !Singleton<WantedManager>.Instance().wantedProcess.CostCoin(refreshPrice))
                {
                    return;
                }
                refreshTimes--;
                Restock();
                break;
            case "Close":
                Leave();
                break;
        }
    }

    private void Leave()
    {
        Singleton<EventCenter>.Instance().EventTrigger(EventName.leaveShop);
        Hide();
        onHide?.Invoke();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.leavedShop);
        Singleton<SaveManager>.Instance().Save();
        closeCallback?.Invoke();
    }

    /// <summary>New goods from the draws, priced, on the shelves.</summary>
    private void Restock()
    {
        itemUnits.Clear();
        itemTreasures.Clear();
        foreach (UnitData unitData in getUnits())
        {
            itemUnits.Add(new ShopItemUnit(unitData));
        }
        foreach (DataTreasure dataTreasure in getTreasures())
        {
            itemTreasures.Add(new ShopItemTreasure(dataTreasure));
        }
        SetPriceType();

        itemCells.Clear();
        int unitCount = Mathf.Max(itemUnits.Count, Define.defineValue.shopUnitNum);
        for (int i = 0; i < unitCount; i++)
        {
            ShopUnitCell cell = GetCell(unitCells, "UnitCell_", i);
            ShopItemUnit item = i < itemUnits.Count ? itemUnits[i] : null;
            cell.Init(item, () => Buy(cell));
            cell.VFXEffectEquipt(effectTime);
            itemCells.Add(cell);
        }
        HideCells(unitCells, unitCount);
        int treasureCount = Mathf.Max(itemTreasures.Count, Define.defineValue.shopTreasureNum);
        for (int i = 0; i < treasureCount; i++)
        {
            ShopTreasureCell cell = GetCell(treasureCells, "TreasureCell_", i);
            ShopItemTreasure item = i < itemTreasures.Count ? itemTreasures[i] : null;
            cell.Init(item, () => Buy(cell));
            cell.VFXEffectEquipt(effectTime);
            itemCells.Add(cell);
        }
        HideCells(treasureCells, treasureCount);

        RefreshPrice();
        RefreshTimesText();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshedShop);
    }

    private T GetCell<T>(List<T> cells, string prefix, int index) where T : ShopBaseCell
    {
        if (index >= cells.Count)
        {
            cells.Add(GetController<T>(prefix + index));
        }
        cells[index].gameObject.SetActive(true);
        return cells[index];
    }

    private static void HideCells<T>(List<T> cells, int used) where T : ShopBaseCell
    {
        for (int i = used; i < cells.Count; i++)
        {
            cells[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Prices every item on the shelves anew by the shop's way of paying: stealing while the theft
    /// talent holds points for this visit (talentSteal is -1 without the talent), else what Init
    /// was given. Treasures can be bought shopTreasureByTimes times.
    /// </summary>
    public void SetPriceType()
    {
        shopPriceType = Define.defineValue.talentSteal >= 0 ? ShopPriceType.Steal : initPriceType;
        foreach (ShopItemUnit item in itemUnits)
        {
            item.price = NewPrice();
            item.price.Init(item);
        }
        foreach (ShopItemTreasure item in itemTreasures)
        {
            item.price = NewPrice();
            item.price.Init(item);
            item.price.times = Define.defineValue.shopTreasureByTimes;
        }
    }

    private ShopPrice NewPrice()
    {
        switch (shopPriceType)
        {
            case ShopPriceType.Steal:
                return new ShopPrice_Steal();
            case ShopPriceType.Hp:
                return new ShopPrice_HP();
            case ShopPriceType.Refit:
                return new ShopPrice_Refit();
            default:
                return new ShopPrice_Normal();
        }
    }

    private static ShopPrice GetPrice(Item item)
    {
        if (item is ShopItemUnit unit)
        {
            return unit.price;
        }
        if (item is ShopItemTreasure treasure)
        {
            return treasure.price;
        }
        return null;
    }

    /// <summary>Redraws every price; discount (percent) is first taken off each.</summary>
    public void RefreshPrice(int discount = 0)
    {
        foreach (ShopBaseCell cell in itemCells)
        {
            ShopPrice price = GetPrice(cell.item);
            if (price == null)
            {
                continue;
            }
            if (discount != 0)
            {
                price.AddDiscount(discount, cell.price);
            }
            else
            {
                price.SetPriceText(cell.price);
            }
        }
    }

    /// <summary>A shop discount gained or lost during the visit, in percent.</summary>
    public void RefreshDiscount(int discount)
    {
        RefreshPrice(discount);
    }

    /// <summary>Makes the goods at these shelf places (units first, then treasures) free.</summary>
    public void SetFree(int[] indexes)
    {
        foreach (int index in indexes)
        {
            if (index < itemCells.Count)
            {
                ShopPrice price = GetPrice(itemCells[index].item);
                if (price != null)
                {
                    price.free = true;
                }
            }
        }
        RefreshPrice();
    }

    public void AddRefreshTimes(int num)
    {
        refreshTimes += num;
        RefreshTimesText();
    }

    private void RefreshTimesText()
    {
        refreshText.text = refreshTimes.ToString();
    }

    /// <summary>Every unit on the shelves, given for nothing.</summary>
    public void GetAllUnit()
    {
        foreach (ShopBaseCell cell in itemCells)
        {
            if (cell.item is ShopItemUnit unit)
            {
                Singleton<ItemManager>.Instance().AddItem(unit.unitData);
                itemUnits.Remove(unit);
                cell.SoldOut(unit.price);
            }
        }
        RefreshPrice();
    }

    private void Buy(ShopBaseCell cell)
    {
        Item item = cell.item;
        ShopPrice price = GetPrice(item);
        if (price == null)
        {
            return;
        }
        int cost = price.GetPrice();
        if (!price.CostPrice())
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Fail");
            return;
        }
        currentSpend += cost;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.buyPre, item, price, cost);
        if (item is ShopItemUnit unit)
        {
            itemUnits.Remove(unit);
            cell.SoldOut(price);
            Singleton<ItemManager>.Instance().AddItem(unit.unitData);
        }
        else if (item is ShopItemTreasure treasure)
        {
            price.times--;
            if (price.times <= 0)
            {
                itemTreasures.Remove(treasure);
                cell.SoldOut(price);
            }
            Singleton<ItemManager>.Instance().AddTreasure(treasure.dataTreasure);
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.buy, item, price, cost);
        RefreshPrice();
    }
}
