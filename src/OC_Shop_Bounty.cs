/*
 * Opens a normal-priced shop with bounty banners, stocked from the shared unit source and the
 * filtered treasure draw. The bounty is marked finished within Do itself, without waiting for the
 * shop to close.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_Shop_Bounty : OptionContent
{
    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(ShopGetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/BountyLeft_1", "ShopPanel/Banner/BountyRight_1");
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		});
		// Runs straight after ShowPanel is requested, so it does not depend on the panel callback
		// having run.
		SetBountyFinished();
    }

	private List<DataTreasure> GetTreasures()
    {
		return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}
