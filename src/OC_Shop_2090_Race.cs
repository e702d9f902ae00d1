/*
 * Opens a normal-priced shop with free-themed banners, using the shared unit source and the usual
 * filtered treasure draw. It then calls SetFree with the entries 2 and 3. The option is hung up
 * until the shop ends.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_Shop_2090_Race : OptionContent
{
    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(ShopGetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/FreeLeft_1", "ShopPanel/Banner/FreeRight_1");
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
			// Passes a two-element array of 2 and 3. Here SetFree runs after the item tips panel
			// is hidden.
			panel.SetFree(new int[2] { 2, 3 });
		});		
    }

	private List<DataTreasure> GetTreasures()
    {
		return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}
