/// <summary>
/// Looks up a ship unit by the first two option arguments and hides the option when no unit is
/// found. Otherwise it puts the unit's translated name, colored by its rarity, into the
/// description, and attaches the unit as item info only when that replacement succeeds. Do gives
/// the player the unit and carries the same colored name into the next description. Do relies on
/// OnOptionInit having set dataShipUnit first.
/// </summary>
public class OC_ShipUnit : OptionContent
{
    private Tool.Database.DataShipUnit dataShipUnit;

    public override void OnOptionInit(ref string des)
    {
        dataShipUnit = UnitData.GetDataShipUnit(args[0], args[1]);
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
