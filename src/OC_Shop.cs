/*
 * Opens the standard shop. The option is hung up while the panel is open, and the ended-event
 * callback runs when the shop finishes. Units come from the shared ShopGetShipUnits and treasures
 * from GetTreasures. The item tips panel is hidden once the shop panel is ready.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_Shop : OptionContent
{
    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(ShopGetShipUnits, GetTreasures, ToEventOver);
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		});		
    }

	/// <summary>
	/// Draws shopTreasureNum treasures using the three shop treasure rarity settings, keeping only
	/// those that pass CheckShopTreasure.
	/// </summary>
	private List<DataTreasure> GetTreasures()
    {
		return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}
