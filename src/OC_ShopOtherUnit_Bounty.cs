/*
 * Opens a bounty shop stocked from the other-unit and other-treasure pools. Both pools are
 * filtered to entries whose Pros contain a randomly chosen targetID. Do picks targetID before
 * requesting the panel, so the later GetShipUnits and GetTreasures calls share one ID. The bounty
 * is marked finished as soon as Do runs.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;
using Utils;
using System.Linq;

public class OC_ShopOtherUnit_Bounty : OptionContent
{
    /// <summary>
    /// Set once per Do and read by both stock filters.
    /// </summary>
    private int targetID;

    public override void Do()
    {
        option.isHangUp = true;
		// The candidates are the three listed IDs minus the current player ship's saveDataID.
		// Remove drops one match or does nothing. So a ship with saveDataID 77 leaves {7, 88}, and
		// any other ID leaves all three.
		List<int> list = new List<int>() { 7, 77, 88 };
        list.Remove(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID);
        targetID = list.GetRandom("Shop(Other)");
		Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
		{
			panel.Init(GetShipUnits, GetTreasures, ToEventOver, 4, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/BountyLeft_1", "ShopPanel/Banner/BountyRight_1");
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
			// Raises the talent event named by talentTrigger followed by "50046", once the panel
			// is set up.
			Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50046.ToString());
		});
		SetBountyFinished();
    }

	private List<UnitData> GetShipUnits()
    {
		return ShopGetShipUnits(RandomTypes.RandomOtherDataShipUnitsByRare, Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, (d) =>
		{
			// A unit is offered only if its Pros list includes the chosen targetID.
			if (d.Pros.Contains(targetID))
			{
				return true;
			}
			return false;
		}, "Shop(Other)");
    }

	private List<DataTreasure> GetTreasures()
    {
		return RandomTypes.RandomOtherDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasureAndTargetID, "Shop(Other)");
    }

	/// <summary>
	/// A treasure passes only when both the normal shop check and the targetID match hold.
	/// </summary>
	private bool CheckShopTreasureAndTargetID(DataTreasure dataTreasure)
    {
		if (CheckShopTreasure(dataTreasure) && dataTreasure.Pros.Contains(targetID))
		{
			return true;
		}
		return false;
    }
}
