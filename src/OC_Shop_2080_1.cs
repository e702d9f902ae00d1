/*
 * Opens a shop that tracks spending and sets the option's jumpID to 2081 once the total reaches
 * args[0]. Spend is counted from buy events while the panel is shown, and is also compared with
 * the panel's currentSpend when it opens or closes. OnShow subscribes to buy events and OnHide
 * unsubscribes, and each calls CheckSpend first.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_Shop_2080_1 : OptionContent
{
	private int total;

    public override void Do()
    {
		// Resets the spend counter for each visit, since the field outlives a single Do.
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
		// The threshold test uses >=. With args[0] = 100, buys of 60 and then 40 set the jump.
		if (total >= args[0])
		{		
			option.jumpID = 2081;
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
	/// Keeps the larger of the counted total and panel.currentSpend, then applies the threshold.
	/// For example, total 30 and currentSpend 50 give 50, and with args[0] = 40 jumpID becomes
	/// 2081. A null panel leaves everything unchanged.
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
				option.jumpID = 2081;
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
