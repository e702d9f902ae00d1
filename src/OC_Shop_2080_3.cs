/*
 * Opens a spend-tracking shop that sets jumpID to 2083 after spending reaches args[0]. total sums
 * costs from buy events received between OnShow and OnHide. CheckSpend, run on both, lifts total
 * to the panel's currentSpend when that is higher. Closing the shop calls ToEventOver through
 * Close.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_Shop_2080_3 : OptionContent
{
	private int total;

    public override void Do()
    {
		// The counter is reset per Do so a previous visit's spend is not carried over.
		total = 0;
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(ShopGetShipUnits, GetTreasures, Close, 0, 0, 0.5f,OnShow, OnHide);
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		});		
    }

    private void OnBuy(Item item, ShopPrice shopPrice, int cost)
    {
		total += cost;
		// Uses >=, so with args[0] = 80 a total of exactly 80 sets the jump.
		if (total >= args[0])
		{		
			option.jumpID = 2083;
		}
    }

	private void OnShow()
    {
		CheckSpend();
		Singleton<EventCenter>.Instance().AddEventListener<Item, ShopPrice, int>(EventName.buy, OnBuy);
	}

	private void OnHide()
    {
		CheckSpend();
		Singleton<EventCenter>.Instance().RemoveEventListener<Item, ShopPrice, int>(EventName.buy, OnBuy);
    }

	/// <summary>
	/// total only moves up here. Total 10 and currentSpend 35 give 35, and total 40 with
	/// currentSpend 35 stays 40. Without a panel nothing changes.
	/// </summary>
	private void CheckSpend()
    {
		var panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
		if (panel != null)
        {
			if (panel.currentSpend > total)
			{
				total = panel.currentSpend;
			}
			if (total >= args[0])
			{
				option.jumpID = 2083;
			}
		}
	}

	private void Close()
    {
		ToEventOver();
    }

	private List<DataTreasure> GetTreasures()
    {
		return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}
