/*
 * Opens a shop of units tagged Cannon, passing 2 as the fourth Init argument, with offer-themed
 * banners. Treasures use the usual filtered draw. The option stays hung up until the ended-event
 * callback.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_Shop_Cannon : OptionContent
{
    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(GetShipUnits, GetTreasures, ToEventOver, 2, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/OffLeft_1", "ShopPanel/Banner/OffRight_1");
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		});
    }

	private List<UnitData> GetShipUnits()
    {
		// Calls RandomDataShipUnitsByRare directly, not through ShopGetShipUnits, with the Cannon
		// tag and no filter. So every unit offered carries the Cannon tag under the configured
		// count and rarity settings.
		return RandomTypes.RandomDataShipUnitsByRare(Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.Cannon, null, null, "Shop(Spec)");
    }

	private List<DataTreasure> GetTreasures()
    {
		return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}
