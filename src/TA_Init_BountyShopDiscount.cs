/*
 * Applies a random discount to every treasure and unit in the shop. It runs each time the shop
 * refreshes, and once at process init if the process is already inited and the shop panel is open.
 * Each cell gets its own roll between 100 - args[1] and 100 - args[0], which is passed to
 * AddDiscount with the cell's price.
 */
using Utils;

public class TA_Init_BountyShopDiscount : TalentSkill, IRefreshShop, IProcessInited
{
    public void OnProcessInited()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.inited)
        {
            var shopPanel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
            if (shopPanel != null)
            {
                if (shopPanel.gameObject.activeSelf)
                {
                    OnRefreshShop();
                }
            }
        }
    }

    public void OnRefreshShop()
    {
        var shopPanel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
        if (shopPanel == null)
        {
            return;
        }
        // For example, args[0]=10 and args[1]=30 give a roll range from 70 to 90.
        var high = -args[1] + 100;
        var low = 100 - args[0];
        foreach (var item in shopPanel.itemCells)
        {
            int discount = UtilsClass.RandomRange(high, low, "key_" + GetType().Name);
            // Only treasure and unit items receive the discount; other shop items keep their
            // price.
            if (item.item is ShopItemTreasure)
            {
                (item.item as ShopItemTreasure).price.AddDiscount(discount, item.price);
            }
            if (item.item is ShopItemUnit)
            {
                (item.item as ShopItemUnit).price.AddDiscount(discount, item.price);
            }
        }
    }
}
