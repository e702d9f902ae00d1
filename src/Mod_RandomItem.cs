/*
 * Each class here is an event option that draws one ship unit through RandomTypes in OnOptionInit.
 * When the draw returns nothing, the option is hidden. Otherwise the unit's localized name and
 * rarity colour are written into the option text through ReplayceOrder. Check reports whether a
 * unit was drawn, and Do appends the name to the next description; in most classes Do also hands
 * the unit to the ItemManager singleton. OnOptionInit must run before Do, because Do dereferences
 * the stored unit without a null test. The variants differ in how args map onto the random
 * filters, and in whether a pick is saved to or restored from dictionary lists keyed by the event
 * id, the first encounter event's group, or args[0].
 */
using Lean.Localization;

/// <summary>
/// Draws one ship unit from up to three positional args and grants it on Do.
/// </summary>
public class OC_RandomShipUnit : OptionContent
{
    /// <summary>
    /// Holds the unit drawn in OnOptionInit. It stays null when the draw fails, and that null is
    /// what both Check and the hide logic test.
    /// </summary>
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // Args are read by position: args[0] is cast to RandomRareLimit, args[1] to
        // RandomUnitLimit, and args[2] is passed through as is. Missing trailing args fall back to
        // the Null limits and 0. For example, args {2} gives rare limit (RandomRareLimit)2,
        // RandomUnitLimit.Null and 0. The last argument is a key built from the runtime class
        // name, here "key_OC_RandomShipUnit".
        if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2], null, "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0, null, "key_" + GetType().Name);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        #endregion

        #region Check
        // A failed draw hides the option and returns here, so no text replacement is done and no
        // item info is registered.
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }
        #endregion


        // The item info is attached only when ReplayceOrder reports true for the localized name
        // and the rarity colour.
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    /// <summary>
    /// Matches the hide rule in OnOptionInit: the option counts as usable only when a unit was
    /// drawn.
    /// </summary>
    public override bool Check()
    {
        if (unitData == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Appends the unit's localized name in its rarity colour to the next description, then adds
    /// the same UnitData instance to the inventory.
    /// </summary>
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
        Singleton<ItemManager>.Instance().AddItem(unitData);
    }
}

/// <summary>
/// Draws only units that have a power slot. Trailing args then become slot refit types that Do
/// attaches before adding the unit.
/// </summary>
public class OC_RandomShipUnitAndAddSlot : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // Unlike the other classes there is no branch on args.Length, so args must hold at least
        // three entries. The filter keeps only units whose PowerSlot array is non-empty.
        unitData = RandomTypes.RandomByShipUnitByRandomTypeFunc((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2], null, (data) =>
        {
            if (data.PowerSlot.Length > 0)
            {
                return true;
            }
            return false;
        }, "key_" + GetType().Name);
        #endregion

        #region Check
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }
        #endregion

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override bool Check()
    {
        if(unitData != null)
        {
            return true;
        }
        return false;
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));

        // Every argument from index 3 on is cast to a SlotRefitType. For args {a, b, c, 5, 7} the
        // loop runs for i = 3 and i = 4: it adds refit types 5 and 7 to the unit and appends each
        // one's translated refit string to the next description. With exactly three args the loop
        // does nothing.
        for (var i = 3; i < args.Length; i++)
        {
            unitData.slotRefitTypes.Add((SlotRefitType)args[i]);
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(UnitData.GetRefitString((SlotRefitType)args[i]), null, true));
        }

        // The unit is added only after its refit list has been filled, so the instance handed over
        // already carries those refits.
        Singleton<ItemManager>.Instance().AddItem(unitData);
    }
}


/// <summary>
/// Keeps the drawn unit stable across re-inits by saving its id and level in the list stored under
/// the first encounter event's group.
/// </summary>
public class OC_RandomShipUnitByDic : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Have Dic
        // When the list holds exactly two values, they are the id and level saved further down, in
        // that order. The unit is rebuilt from them instead of being drawn again.
        var dic = GetDicListValue(option.encounterEvent.dataEncounterEvents[0].EventGroup);

        if (dic != null && dic.Count == 2)
        {
            unitData = new UnitData(dic[0], dic[1]);

            if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
            }
            return;
        }
        else
        if (dic != null)
        {
            // A list with any other count is emptied and its stored value cleared, so the fresh
            // draw below starts from an empty list.
            dic.Clear();
            ClearDicValue(option.encounterEvent.dataEncounterEvents[0].EventGroup);
        }
        #endregion


        #region Init
        // Same positional mapping and defaults as OC_RandomShipUnit.
        if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2], null, "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0, null, "key_" + GetType().Name);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        #endregion

        #region Check
        // A failed draw stores nothing, so the next init finds no saved pair and draws again.
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }
        else
        {
            // Saved as id then lv, so the restore branch above reads them back as dic[0] and
            // dic[1].
            SetDicListValue(option.encounterEvent.dataEncounterEvents[0].EventGroup, unitData.id);
            SetDicListValue(option.encounterEvent.dataEncounterEvents[0].EventGroup, unitData.lv);
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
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
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
        Singleton<ItemManager>.Instance().AddItem(unitData);
    }
}

public class OC_RandomShipUnitByEquiptLimitByCompare : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // args[0] is passed first and args[1] is cast to CompareTag. They are followed by the rare
        // limit, the unit limit and the pass-through value, each defaulting as in the other
        // classes. With fewer than two or more than five args no draw runs, and the null check
        // below hides the option if unitData is still null.
        if (args.Length == 5)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(args[0], (CompareTag)args[1], (RandomRareLimit)args[2], (RandomUnitLimit)args[3], args[4], null, "key_" + GetType().Name);
        }
        else if (args.Length == 4)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(args[0], (CompareTag)args[1], (RandomRareLimit)args[2], (RandomUnitLimit)args[3], 0, null, "key_" + GetType().Name);
        }
        else if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(args[0], (CompareTag)args[1], (RandomRareLimit)args[2], RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(args[0], (CompareTag)args[1], RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        #endregion

        #region Check
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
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
        Singleton<ItemManager>.Instance().AddItem(unitData);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}

/// <summary>
/// Draws a ship unit through the genera-based picker, with the genera value taken from args[0].
/// </summary>
public class OC_RandomShipUnitByGenera : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // args[0] goes first to the genera draw, so the remaining filters sit one position later
        // than in OC_RandomShipUnit. An empty args array makes no draw, which leaves unitData to
        // the null check below.
        if (args.Length == 4)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], (RandomRareLimit)args[1], (RandomUnitLimit)args[2], args[3], null, "key_" + GetType().Name);
        }
        else if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], (RandomRareLimit)args[1], (RandomUnitLimit)args[2], 0, null, "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], (RandomRareLimit)args[1], RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        #endregion

        #region Check
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override bool Check()
    {
        if (unitData != null)
        {
            return true;
        }
        return false;
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddItem(unitData);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}

/// <summary>
/// Draws a ship unit and records its id under this option's event id.
/// </summary>
public class OC_RandomShipUnitByNoRepeat : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // The list of ids recorded under this option's event id is handed to the draw. Each
        // successful pick's id is appended to it below, so later draws under the same event
        // receive every earlier pick.
        var dic = GetDicListValue(option.eventID);

        if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2], dic, "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0, dic, "key_" + GetType().Name);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], RandomUnitLimit.Null, 0, dic, "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, dic, "key_" + GetType().Name);
        }
        #endregion
        #region Check
        if (unitData != null)
        {
            // The id is recorded only after a successful draw; a failed draw leaves the list
            // unchanged and hides the option.
            SetDicListValue(option.eventID, unitData.id);
        }
        else
        {
            option.isHide = true;
            return;
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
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
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
        Singleton<ItemManager>.Instance().AddItem(unitData);
    }
}

public class OC_RandomShipUnitByNoRepeatByDic : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // Same as OC_RandomShipUnitByNoRepeat, except the id list is kept under the first
        // encounter event's group. Every option that reads that group key therefore shares one
        // list.
        var dic = GetDicListValue(option.encounterEvent.dataEncounterEvents[0].EventGroup);

        if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2], dic, "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0, dic, "key_" + GetType().Name);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], RandomUnitLimit.Null, 0, dic, "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, dic, "key_" + GetType().Name);
        }
        #endregion
        #region Check
        if (unitData != null)
        {
            SetDicListValue(option.encounterEvent.dataEncounterEvents[0].EventGroup, unitData.id);
        }
        else
        {
            option.isHide = true;
            return;
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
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
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
        Singleton<ItemManager>.Instance().AddItem(unitData);
    }
}

/// <summary>
/// Draws a ship unit limited to one rarity tier, chosen by the integer stored under this option's
/// event id.
/// </summary>
public class OC_RandomShipUnitBySignRare : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // The stored value selects a single tier: 0, 1 and 2 map to OnlyRare_1, OnlyRare_2 and
        // OnlyRare_3. Any other value, such as 5, keeps the OnlyRare_1 default.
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

        
        // Because the stored rarity takes the rare-limit slot, args[0] here is the unit limit and
        // args[1] is the pass-through value.
        if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(rarelimit, (RandomUnitLimit)args[0], args[1], null, "key_" + GetType().Name);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(rarelimit, (RandomUnitLimit)args[0], 0, null, "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(rarelimit, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        #endregion


        #region Check
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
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
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
        Singleton<ItemManager>.Instance().AddItem(unitData);
    }
}

/// <summary>
/// Passes the group's id list to the draw without ever adding the new pick to it.
/// </summary>
public class OC_RandomShipUnitIgnoreSignDic : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // The id list under the first encounter event's group goes to the draw. Unlike the
        // NoRepeat variants, the pick is never appended to it.
        var dic = GetDicListValue(option.encounterEvent.dataEncounterEvents[0].EventGroup);
        if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2], dic, "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0, dic, "key_" + GetType().Name);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], RandomUnitLimit.Null, 0, dic, "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, dic, "key_" + GetType().Name);
        }
        #endregion

        #region Check
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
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
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
        Singleton<ItemManager>.Instance().AddItem(unitData);
    }
}

/// <summary>
/// Draws a ship unit and overwrites the list under the key in args[0] with that unit's ID and
/// level.
/// </summary>
public class OC_RandomShipUnitSignDicList : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // args[0] is the key of the list the pick is written to, so the random filters start at
        // args[1]. With one argument or none, both limits are Null.
        if (args.Length == 4)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2], args[3], null, "key_" + GetType().Name);
        }
        else if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2], 0, null, "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        #endregion

        #region Check
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }
        else
        {
            // Any earlier pick stored under the key is dropped first, so the list holds only this
            // unit.
            ClearDicListValue(args[0]);
            // Stored as ID then Lv. OC_RandomShipUnitSignDicListEventID reads this same layout
            // back as dic[0] and dic[1] when it finds a list under that key.
            SetDicListValue(args[0], unitData.GetData().ID);
            SetDicListValue(args[0], unitData.GetData().Lv);
        }
        #endregion


        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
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

    /// <summary>
    /// Do only appends the name to the next description; it does not add the unit to the
    /// ItemManager.
    /// </summary>
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}

/// <summary>
/// Reuses a unit previously saved under the key in args[0], or draws and saves a new one.
/// </summary>
public class OC_RandomShipUnitSignDicListEventID : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        #region Init
        // If a list already exists under the key in args[0], the unit is rebuilt from the pool
        // using its first two entries, ID then level, and no draw happens. Otherwise a unit is
        // drawn with the filters from args[1] on, and its ID and level are stored under that key
        // so a repeat init reuses it. With more than four args the draw branch makes no draw.
        var dic = GetDicListValue(args[0]);
        if (dic == null)
        {
            if (args.Length == 4)
            {
                unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2], args[3], null, "key_" + GetType().Name);
            }
            else if (args.Length == 3)
            {
                unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2], 0, null, "key_" + GetType().Name);
            }
            else if (args.Length == 2)
            {
                unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
            }
            else if (args.Length == 1)
            {
                unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
            }
            #region Check
            if (unitData == null)
            {
                option.isHide = true;
                return;
            }
            else
            {
                SetDicListValue(args[0], unitData.GetData().ID);
                SetDicListValue(args[0], unitData.GetData().Lv);
            }
            #endregion
        }
        else
        {
            unitData = UnitData.GetUnitDataFromPool(dic[0], dic[1]);
        }

        #endregion

        #region Check
        // In the restore branch, this check catches a null returned by GetUnitDataFromPool; the
        // draw branch has already returned on null.
        if (unitData == null)
        {
            option.isHide = true;
            return;
        }
        #endregion

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare)))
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

    /// <summary>
    /// Like OC_RandomShipUnitSignDicList, Do only appends the name and does not add the unit to the
    /// ItemManager.
    /// </summary>
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name, null, true), RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}
