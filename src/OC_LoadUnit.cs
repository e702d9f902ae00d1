/*
 * Grants a unit kept in the current save's bounty save-and-load slot, or a random rare-1 unit when
 * the slot is empty. If neither exists, the placeholder shows the generic "Unit" text and Check
 * returns false.
 */
using Lean.Localization;
using UnityEngine;

public class OC_LoadUnit : OptionContent
{
    private UnitData target;

    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        // A unit held over in the save takes priority over a fresh random roll.
        target = Singleton<SaveManager>.Instance().GetCurrentSaveShipData().unitDataForBountyEventSaveAndLoad;


        if (target == null)
        {
            target = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.OnlyRare_1, RandomUnitLimit.Null, 0, null,
                "key_" + GetType().Name);
        }
        if (target == null)
        {
            // With no unit, the raw "[order]" placeholder is replaced by hand so the text still
            // reads sensibly.
            des = des.Replace("[" + order + "]", LeanLocalization.GetTranslationText("Unit"));
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(target.GetData().Name),
                RareColor.GetColorByRare(target.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(target, ItemType.ShipUnit));
        }
    }

    public override bool Check()
    {
        if (target == null)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddItem(target);

        // The slot is cleared after granting, so the same stored unit cannot be loaded a second
        // time.
        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().unitDataForBountyEventSaveAndLoad = null;
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(target.GetData().Name),
            RareColor.GetColorByRare(target.GetData().Rare));
    }
}
