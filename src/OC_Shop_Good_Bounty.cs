/*
 * Opens a bounty-bannered shop with two fewer units and two fewer treasures than usual. Both draws
 * replace the configured rarity settings with 0, 0 and 100. The option stays hung up until the
 * ended-event callback.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_Shop_Good_Bounty : OptionContent
{
    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(GetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/BountyLeft_1", "ShopPanel/Banner/BountyRight_1");
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		});
    }

	private List<UnitData> GetShipUnits()
    {
		// Count is shopUnitNum - 2; for example, a setting of 6 draws 4 units. The three rarity
		// arguments are fixed at 0, 0 and 100, and no extra filter is applied.
		return ShopGetShipUnits(RandomTypes.RandomDataShipUnitsByRare, Define.defineValue.shopUnitNum - 2, 0, 0, 100, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, null, "Shop(Spec)");
    }

	private List<DataTreasure> GetTreasures()
    {
		// Count is shopTreasureNum - 2 with rarity settings 0, 0 and 100. Results still pass
		// CheckShopTreasure.
		return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum - 2, 0, 0, 100, null, CheckShopTreasure, "Shop(Spec)");
    }
}
