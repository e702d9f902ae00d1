/*
 * Finds a ship unit using the first two values of the dictionary list stored under this option's
 * event ID. The option is hidden when the list is too short or no unit matches. Otherwise
 * OnOptionInit fills the description with the unit's colored name, and Do later adds that same
 * unit to the player's items.
 */
using System.Collections.Generic;
using Tool.Database;

public class OC_ShipUnitByDicList : OptionContent
{
    private DataShipUnit dataShipUnit;

    public override void OnOptionInit(ref string des)
    {
		List<int> list = GetDicListValue(option.eventID);
        // Both list[0] and list[1] are read below, so a list with fewer than two values hides the
        // option. Any values after the second are ignored.
        if (list.Count < 2)
        {
            option.isHide = true;
            return;
        }
        dataShipUnit = UnitData.GetDataShipUnit(list[0], list[1]);
        if (dataShipUnit == null)
        {
            option.isHide = true;
            return;
        }
        if (ReplayceOrder(ref des, Lean.Localization.LeanLocalization.GetTranslationText(dataShipUnit.Name), RareColor.GetColorByRare(dataShipUnit.Rare)))
        {
            SignItemInfo(new ItemUnit(dataShipUnit, ItemType.ShipUnit));
        }
	}

	public override void Do()
    {
        Singleton<ItemManager>.Instance().AddItem(new ItemUnit(dataShipUnit, ItemType.ShipUnit));
        AddNextDesTranslatedRalace(Lean.Localization.LeanLocalization.GetTranslationText(dataShipUnit.Name), RareColor.GetColorByRare(dataShipUnit.Rare));
    }
}
