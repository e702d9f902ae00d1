/*
 * Opens a normal-priced shop with free-themed banners and marks items free with SetFree. Units
 * come from the shared source and treasures from the usual filtered draw. The option stays hung up
 * until the ended-event callback.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_Shop_2090 : OptionContent
{
    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(ShopGetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/FreeLeft_1", "ShopPanel/Banner/FreeRight_1");
			// Passes a one-element array whose single entry is 0. SetFree is called before the
			// tips panel is hidden.
			panel.SetFree(new int[1]);
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		});		
    }

	private List<DataTreasure> GetTreasures()
    {
		return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}
