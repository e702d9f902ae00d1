/*
 * Opens a refit-priced shop of ship units that have at least one power slot. Each drawn unit
 * passes through UnitGetGoodRefits before the list reaches the panel. Treasures use the usual
 * filtered draw. The option stays hung up until the ended-event callback runs.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;
using Utils;

public class OC_ShopRefit : OptionContent
{
    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(GetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null, ShopPriceType.Refit, "ShopPanel/Banner/SlotRefitLeft_1", "ShopPanel/Banner/SlotRefitRight_1");
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		});		
    }

	private List<UnitData> GetShipUnits()
    {
		List<UnitData> list = ShopGetShipUnits(RandomTypes.RandomDataShipUnitsByRare, Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, (DataShipUnit data) =>
		{
			// Units with an empty PowerSlot array are rejected, so every offered unit has at least
			// one slot.
			if (data.PowerSlot.Length == 0)
			{
				return false;
			}
			return true;
		}, "Shop(Spec)");
		// Each unit in the returned list is passed to UnitGetGoodRefits before the list is
		// returned.
		foreach (var item in list)
		{
			UnitData.UnitGetGoodRefits(item);
		}
        return list;
    }

	private List<DataTreasure> GetTreasures()
    {
		return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}
