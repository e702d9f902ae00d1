/*
 * Works like the event-ID lookup, but the dictionary list key comes from args[0]. The unit from
 * its first two values is shown by colored name and granted in Do. A short list or a missing unit
 * hides the option.
 */
using System.Collections.Generic;
using Tool.Database;

public class OC_ShipUnitByDicListEventID : OptionContent
{
    private DataShipUnit dataShipUnit;

    public override void OnOptionInit(ref string des)
    {
		List<int> list = GetDicListValue(args[0]);
        // Two values are needed as the unit keys. For example, a list of {5} hides the option,
        // while {5, 2, 9} uses 5 and 2.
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
