/*
 * Opens a shop priced in HP with HP banners. It otherwise uses the shared unit source, the usual
 * filtered treasure draw and the ended-event callback. The option stays hung up until the shop
 * ends.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_ShopHP : OptionContent
{
    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			// The arguments match the other shops, 0, 0, 0.5f and no show/hide callbacks. Only
			// ShopPriceType.Hp and the two banner paths differ.
			panel.Init(ShopGetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null, ShopPriceType.Hp, "ShopPanel/Banner/HPLeft_1", "ShopPanel/Banner/HPRight_1");
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		});		
    }

	private List<DataTreasure> GetTreasures()
    {
		return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}
