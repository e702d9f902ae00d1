/*
 * Opens a bounty shop stocked from the player's own belongings. It picks four random player units,
 * passed as clones, and three random owned treasures with two IDs excluded. The banners are bounty
 * ones and pricing is normal. The bounty is marked finished right after the panel is requested.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;
using Utils;

public class OC_ShopSelfUnit_Bounty : OptionContent
{
    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(GetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/BountyLeft_1", "ShopPanel/Banner/BountyRight_1");
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		});
		SetBountyFinished();
    }

	private List<UnitData> GetShipUnits()
    {
		List<UnitData> list = new List<UnitData>();
		// Picks four player units at random and adds the result of Clone for each, not the unit
		// object itself.
		foreach (var item in UnitData.GetPlayerUnits().RandomValues(4, "Shop(Self)"))
		{
			list.Add((UnitData)item.Clone());
		}
		return list;
    }

	private List<DataTreasure> GetTreasures()
    {
		List<ItemTreasure> list = new List<ItemTreasure>();
		foreach (var item in Singleton<ItemManager>.Instance().treasures)
		{
			// Treasures 4008 and 5054 are filtered out before the three random picks, so they
			// never appear here.
			if (item.treasureID == 4008 || item.treasureID == 5054)
			{
				continue;
			}
			list.Add(item);
		}
		List<DataTreasure> list2 = new List<DataTreasure>();
		// Only the dataTreasure of each picked owned treasure is returned to the panel.
		foreach (var item in list.RandomValues(3, "Shop(Self)"))
		{
			list2.Add(item.dataTreasure);
		}
		return list2;
    }
}
