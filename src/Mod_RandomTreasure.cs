/*
 * Event options that pick one treasure during OnOptionInit and hide the option when none comes
 * back. Otherwise they write the treasure's localized name and rarity colour into the option text
 * through ReplayceOrder. Do wraps the stored DataTreasure in a new ItemTreasure for the
 * ItemManager and appends the name to the next description, so it relies on OnOptionInit having
 * set dataTreasure. The classes differ in how args choose the rarity limit or genera, in whether
 * picked ids are recorded under the event id, and in whether rarity values are built from the
 * current phase.
 */
using System.Linq;
using Lean.Localization;
using Tool.Database;

/// <summary>
/// Draws one treasure, optionally limited to the rarity given in args[0].
/// </summary>
public class OC_RandomTreasure : OptionContent
{
    private DataTreasure dataTreasure;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // When args[0] is the only argument, it is cast to RandomRareLimit. Any other count,
        // including two or more, falls back to RandomRareLimit.Null. The key is built from the
        // runtime class name.
        if (args.Length == 1)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[0], null, "key_" + GetType().Name);
        }
        else
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, null, "key_" + GetType().Name);
        }
        #endregion

        #region Check
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }
        #endregion

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    /// <summary>
    /// A new ItemTreasure is built here rather than reusing the one given to SignItemInfo; both
    /// wrap the same DataTreasure.
    /// </summary>
    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

public class OC_RandomTreasureByGenera : OptionContent
{
    private DataTreasure dataTreasure;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // args[0] is required and passed first. A second argument sets the rare limit; without
        // one, Null is used.
        if (args.Length == 2)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomTypeByGenera(args[0], (RandomRareLimit)args[1], null, "key_" + GetType().Name);
        }
        else
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomTypeByGenera(args[0], RandomRareLimit.Null, null, "key_" + GetType().Name);
        }
        #endregion

        #region Check
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }
        #endregion

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

public class OC_RandomTreasureByNoRepeat : OptionContent
{
    private DataTreasure dataTreasure;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // Ids recorded under this event are handed to the draw. The chosen treasure's ID is
        // appended after a successful pick, so later inits under the same event pass it along too.
        var dic = GetDicListValue(option.eventID);

        if (args.Length == 1)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[0], dic, "key_" + GetType().Name);
        }
        else
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, dic, "key_" + GetType().Name);
        }
        #endregion

        #region Check
        if (dataTreasure != null)
        {
            SetDicListValue(option.eventID, dataTreasure.ID);
        }
        else
        {
            option.isHide = true;
            return;
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

public class OC_RandomTreasureByRares : OptionContent
{
    private DataTreasure dataTreasure;

    public override void OnOptionInit(ref string des)
    {
        // These three values are filled by GetRareByPhase. Then each tier whose index 0, 1 or 2 is
        // missing from args is forced to 0. For args {0, 2}, the second value is zeroed while the
        // first and third keep what GetRareByPhase set; if args contain none of these indices, all
        // three become 0.
        var rare_1_bits = 0;
        var rare_2_bits = 0;
        var rare_3_bits = 0;
        RandomTypes.GetRareByPhase(ref rare_1_bits,ref rare_2_bits,ref rare_3_bits);

        if (args.Contains(0) == false)
        {
            rare_1_bits = 0;
        }
        if (args.Contains(1) == false)
        {
            rare_2_bits = 0;
        }
        if (args.Contains(2) == false)
        {
            rare_3_bits = 0;
        }

        // Uses a fixed key string rather than one built from the class name, and passes null for
        // both list arguments.
        dataTreasure = RandomTypes.RandomDataTreasureByRare(rare_1_bits, rare_2_bits, rare_3_bits, null, null, "poll_treasure_elite");


        #region Check
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

public class OC_RandomTreasureBySignRare : OptionContent
{
    private DataTreasure dataTreasure;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // Stored 0, 1 and 2 give OnlyRare_1, OnlyRare_2 and OnlyRare_3; any other value keeps
        // OnlyRare_1. This class reads no args.
        int rare = GetDicValue(option.eventID);
        RandomRareLimit rarelimit = RandomRareLimit.OnlyRare_1;
        switch (rare)
        {
            case 0:
                rarelimit = RandomRareLimit.OnlyRare_1;
                break;
            case 1:
                rarelimit = RandomRareLimit.OnlyRare_2;
                break;
            case 2:
                rarelimit = RandomRareLimit.OnlyRare_3;
                break;
            default:
                break;
        }

        dataTreasure = RandomTypes.RandomByTreasureByRandomType(rarelimit, null, "key_" + GetType().Name);
        #endregion
        #region Check
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }
        #endregion

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name, null, true), RareColor.GetColorByRare(dataTreasure.Rare));
    }
}
