/*
 * Rolls a ship unit and grants three of it. It uses the same argument-count rules and hiding as
 * the two-copy option.
 */
using Lean.Localization;
using UnityEngine;
using Object = System.Object;

public class OC_RandomSameShipUnitsThree : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        // Three args pass rarity limit, unit limit and a third number. Two args pass 0 as the
        // third. One arg uses no unit limit, and any other count, including zero, uses no limits.
        if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1],
                args[2], null,
                "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0,
                null,
                "key_" + GetType().Name);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], RandomUnitLimit.Null, 0, null,
                "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, null,
                "key_" + GetType().Name);
        }

        // A failed roll hides the option, and Check then refuses it.
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name),
                RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override bool Check()
    {
        if (unitData == null)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name),
            RareColor.GetColorByRare(unitData.GetData().Rare));

        // The rolled unit is added first; each later AddItem call takes its own clone of it.
        Singleton<ItemManager>.Instance().AddItem(unitData);

        UnitData secondUnitData = Utils.UtilsClass.Clone(unitData);
        Singleton<ItemManager>.Instance().AddItem(secondUnitData);

        UnitData thumbUnitData = Utils.UtilsClass.Clone(unitData);
        Singleton<ItemManager>.Instance().AddItem(thumbUnitData);
    }
}
