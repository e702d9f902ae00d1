/*
 * Offers a treasure chosen by args[0]. During option setup it hides the option when no treasure
 * data resolves, and otherwise writes the localized, rarity-colored name into the description. Do
 * then adds the treasure to the item manager.
 */
using UnityEngine;
using Lean.Localization;
using Tool.Database;

public class OC_Treasure : OptionContent
{
    ItemTreasure itemTreasure;

    public override void OnOptionInit(ref string des)
    {
        itemTreasure = new ItemTreasure(args[0], ItemType.Treasure);
        if (itemTreasure.dataTreasure == null)
        {
            option.isHide = true;
        }
        else
        {
            if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(itemTreasure.dataTreasure.Name), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare)))
            {
                // Item info is attached only when ReplayceOrder reports that it wrote into the
                // description.
                SignItemInfo(itemTreasure);
            }
        }
    }

    public override void Do()
    {
        if (itemTreasure.dataTreasure == null)
        {
            return;
        }
        Singleton<ItemManager>.Instance().AddTreasure(itemTreasure);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(itemTreasure.dataTreasure.Name), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare));
    }
}
