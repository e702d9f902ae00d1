/*
 * Option and OptionContent model one choice inside an encounter event and the effects it runs. An
 * Option is built from its content pieces: their numeric args fill the translated description,
 * each piece may rewrite placeholders in it, and each piece's Check decides whether the choice is
 * available. When the choice is taken, Do rolls one piece per group by weight, runs it, and then
 * jumps to another event, ends the event, or hangs it up. The OptionContent base gives subclasses
 * helpers to query player units, read and write shared values in Define.defineValue, and queue
 * text for the next event's description. Several OC_2370 subclasses cooperate through one shared
 * list stored under key 2370.
 */
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;

public class Option
{
    /// <summary>
    /// Translated description after argument formatting and after each content's OnOptionInit has
    /// replaced its placeholders.
    /// </summary>
    public string des;
    /// <summary>
    /// Event to open after Do; zero ends the event instead. Do fills it from the chosen content's
    /// first jumpID, and a content can overwrite it during its own Do.
    /// </summary>
    public int jumpID;
    /// <summary>
    /// Index in optionContents of the piece Do rolled; with several groups it ends as the last
    /// group's pick.
    /// </summary>
    public int currentContentIndex;
    /// <summary>
    /// False once any content's Check fails in Init; Do returns at once while it is false.
    /// </summary>
    public bool check;
    /// <summary>
    /// Set by CheckShip and CheckRace when their test fails.
    /// </summary>
    public bool isHide;
    /// <summary>
    /// When a content sets this during Do, the event is hung up at this option's order instead of
    /// jumping or ending.
    /// </summary>
    public bool isHangUp;
    public int eventID;
    public int raceSpecial;
    public int order;
    public List<OptionContent> optionContents = new List<OptionContent>();
    public List<Item> items = new List<Item>();
    /// <summary>
    /// Strings passed to the next event through EncounterEvent.Event; Init clears them.
    /// </summary>
    public List<string> nextDesReplaces = new List<string>();
    /// <summary>
    /// Maps "&lt;OP{option order}&gt;[placeholder]" to the text that replaced the placeholder in
    /// des.
    /// </summary>
    public Dictionary<string, string> currentDesReplaces = new Dictionary<string, string>();
    public EncounterEvent encounterEvent;

    public Option()
    {
    }

    public Option(EncounterEvent encounterEvent, List<OptionContent> optionContents, string des, int eventID, int order, int raceSpecial)
    {
        this.encounterEvent = encounterEvent;
        this.optionContents = optionContents;
        this.eventID = eventID;
        this.order = order;
        this.raceSpecial = raceSpecial;

        currentDesReplaces.Clear();
        // Flattens all contents' args, in list order, into one format array: contents with args
        // {5} and {2,3} give {0}=5, {1}=2 and {2}=3 in the translated text.
        List<int> argsList = new List<int>();
        for (int i = 0; i < optionContents.Count; i++)
        {
            for (int j = 0; j < optionContents[i].args.Length; j++)
            {
                argsList.Add(optionContents[i].args[j]);
            }
        }
        // string.Format needs an object array, so the ints are boxed by copying through an
        // ArrayList adapter.
        object[] argsMerge = System.Collections.ArrayList.Adapter(argsList).ToArray(typeof(object)) as object[];

        try
        {
            this.des = string.Format(LeanLocalization.GetTranslationText(des), argsMerge);
        }
        catch (Exception)
        {
            // When formatting throws, for example on a placeholder index beyond the merged args,
            // the first data record's ID is logged so the event can be found, and the exception is
            // rethrown.
            Debug.LogError(encounterEvent.dataEncounterEvents[0].ID);
            throw;
        }

        // The back-reference must be set before OnOptionInit and Init, because the replace helpers
        // and several checks write into the owning option.
        foreach (var item in optionContents)
        {
            item.option = this;
            item.OnOptionInit(ref this.des);
        }

        // Runs last so every check sees the option's final description and back-references.
        Init();
    }

    /// <summary>
    /// Recomputes availability and can be called again to refresh it. It stops at the first content
    /// whose Check fails, so later contents' checks, and side effects such as OC_Choice's roll, do
    /// not run.
    /// </summary>
    public void Init()
    {
        check = true;
        nextDesReplaces.Clear();
        foreach (var item in optionContents)
        {
            if (!item.Check())
            {
                check = false;
                return;
            }
        }
    }

    public void Do()
    {
        if (!check)
        {
            return;
        }

        encounterEvent.currentOption = this;
        // Groups contents by group number, keeping list order inside each group; every group
        // contributes exactly one piece.
        Dictionary<int, List<OptionContent>> dic = new Dictionary<int, List<OptionContent>>();
        for (int i = 0; i < optionContents.Count; i++)
        {
            if (!dic.ContainsKey(optionContents[i].group))
            {
                dic.Add(optionContents[i].group, new List<OptionContent>() { optionContents[i] });
            }
            else
            {
                dic[optionContents[i].group].Add(optionContents[i]);
            }
        }

        OptionContent trueIndex = null;
        foreach (var item in dic)
        {
            Dictionary<OptionContent, int> temp = new Dictionary<OptionContent, int>();
            foreach (var item2 in item.Value)
            {
                temp.Add(item2, item2.weight);
            }

            // Each group's contents go with their weights to CaculateWeight, keyed by the event
            // ID, and the returned content is the one that runs.
            trueIndex = Utils.UtilsClass.CaculateWeight(temp, "poll_chance_" + encounterEvent.ID);
            currentContentIndex = optionContents.IndexOf(trueIndex);
            // jumpID is set before the content's Do so the content can still override it, as
            // ToEventCancel and OC_CheckUnitByValue_1710 do. A pick with an empty jumpID leaves
            // the earlier value, so across groups the last pick that has a jump wins.
            if (trueIndex.jumpID.Length != 0)
            {
                jumpID = trueIndex.jumpID[0];
            }
            trueIndex.Do();
        }
        // Fires after every group has run and before control leaves the event.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.optionTrigger, this);

        // A hung-up option leaves the event open; contents that set isHangUp finish later on their
        // own, for example through ToEventOver.
        if (!isHangUp)
        {
            if (jumpID != 0)
            {
                EncounterEvent.Event(jumpID, nextDesReplaces, -1, true);
            }
            else
            {
                EncounterEvent.EventOver();
            }
        }
        else
        {
            EncounterEvent.EventHangUp(order);
        }
    }
}

/// <summary>
/// Base class for one effect piece of an option. Data rows configure it through Init, and
/// subclasses override OnOptionInit, Check and Do.
/// </summary>
public class OptionContent
{
    /// <summary>
    /// Relative chance of this piece against the others in its group.
    /// </summary>
    public int weight;
    /// <summary>
    /// Pieces sharing a group number are alternatives, and Do runs one of them.
    /// </summary>
    public int group;
    /// <summary>
    /// Integer arguments that feed the option's description format and each subclass's own logic.
    /// </summary>
    public int[] args;
    /// <summary>
    /// First entry is the event Option.Do jumps to after this piece runs; a second entry, when
    /// present, is the cancel target used by ToEventCancel.
    /// </summary>
    public int[] jumpID;
    /// <summary>
    /// Number N of the "[N]" placeholder that the ReplayceOrder overloads replace.
    /// </summary>
    public int order;

    /// <summary>
    /// Excluded from LitJson serialization so the serializer does not follow the back-reference
    /// into the owning option.
    /// </summary>
    [LitJson.Extensions.JsonIgnore]
    public Option option;

    public OptionContent()
    {
    }

    public void Init(int weight, int group, int[] args, int[] jumpID, int order)
    {
        this.weight = weight;
        this.group = group;
        this.args = args;
        this.jumpID = jumpID;
        this.order = order;
    }

    /// <summary>
    /// Called once from the Option constructor with the formatted description; overrides rewrite it
    /// in place through the replace helpers.
    /// </summary>
    public virtual void OnOptionInit(ref string des)
    {
    }

    /// <summary>
    /// Records the item on the owning option's items list.
    /// </summary>
    protected void SignItemInfo(Item item)
    {
        option.items.Add(item);
    }

    /// <summary>
    /// Default piece is always available; overrides returning false make the whole option
    /// unavailable.
    /// </summary>
    public virtual bool Check()
    {
        return true;
    }

    public virtual void Do()
    {
    }

    /// <summary>
    /// Points the option at the second configured jump; with fewer than two entries the jump stays
    /// unchanged.
    /// </summary>
    protected virtual void ToEventCancel()
    {
        if (jumpID.Length > 1)
        {
            option.jumpID = jumpID[1];
        }
    }

    /// <summary>
    /// Same navigation as Option.Do's non-hang-up branch, for pieces that finish later, such as
    /// after a hung-up choice.
    /// </summary>
    protected virtual void ToEventOver()
    {
        if (option.jumpID != 0)
        {
            EncounterEvent.Event(option.jumpID, option.nextDesReplaces, -1, true);
        }
        else
        {
            EncounterEvent.EventOver();
        }
    }

    /// <summary>
    /// Sorting by order hands the keyed picker the same input order whatever order GetPlayerUnits
    /// returns.
    /// </summary>
    protected UnitData GetRandomUnit(string key = "poll_shipunit_default")
    {
        List<UnitData> units = UnitData.GetPlayerUnits();
        units.Sort((UnitData i, UnitData j) => i.order - j.order);
        return Utils.UtilsClass.GetRandom(units, key);
    }

    /// <summary>
    /// Counts equipped ship cells plus stored item units.
    /// </summary>
    protected int GetUnitNum()
    {
        int num = 0;

        num += Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells().Count;
        num += Singleton<ItemManager>.Instance().itemUnits.Count;
        return num;
    }

    /// <summary>
    /// Same two sources as GetUnitNum, counting only units whose data Rare equals rare.
    /// </summary>
    protected int GetUnitNumByRare(int rare)
    {
        int num = 0;

        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.GetData().Rare == rare)
            {
                num++;
            }
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.GetData().Rare == rare)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Looks in stored item units first, then equipped cells; returns null when neither holds the
    /// ID.
    /// </summary>
    protected UnitData GetUnit(int ID)
    {
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.id == ID)
            {
                return item.unitData;
            }
        }

        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.id == ID)
            {
                return item.unitData;
            }
        }

        return null;
    }

    /// <summary>
    /// Each found ID is removed from the caller's list, so afterward IDs holds only the IDs that
    /// were not found. Equipped cells are searched before stored units.
    /// </summary>
    protected List<UnitData> GetUnits(List<int> IDs)
    {
        List<UnitData> units = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (IDs.Contains(item.unitData.id))
            {
                IDs.Remove(item.unitData.id);
                units.Add(item.unitData);
            }
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (IDs.Contains(item.unitData.id))
            {
                IDs.Remove(item.unitData.id);
                units.Add(item.unitData);

            }
        }

        return units;
    }

    /// <summary>
    /// Static variant; IDs in except are left out, and a null except leaves nothing out.
    /// </summary>
    public static UnitData GetRandomUnit(List<int> except = null, string key = "poll_shipunit_default")
    {
        List<UnitData> unitDatas = new List<UnitData>();
        foreach (var item in UnitData.GetPlayerUnits())
        {
            if (except == null || !except.Contains(item.id))
            {
                unitDatas.Add(item);
            }
        }
        unitDatas.Sort((UnitData i, UnitData j) => i.order - j.order);
        return Utils.UtilsClass.GetRandom(unitDatas, key);
    }

    /// <summary>
    /// Same as GetRandomUnit but keeps only units that CheckUpgradeable accepts.
    /// </summary>
    public static UnitData GetRandomUpgradeableUnit(List<int> except = null, string key = "poll_shipunit_default")
    {
        List<UnitData> unitDatas = new List<UnitData>();
        foreach (var item in UnitData.GetPlayerUnits())
        {
            if (UnitData.CheckUpgradeable(item))
            {
                if (except == null || !except.Contains(item.id))
                {
                    unitDatas.Add(item);
                }
            }
        }
        unitDatas.Sort((UnitData i, UnitData j) => i.order - j.order);
        return Utils.UtilsClass.GetRandom(unitDatas, key);
    }

    /// <summary>
    /// Upgradeable, non-excepted units sorted by order; RandomValues draws num of them with the
    /// given key.
    /// </summary>
    public static List<UnitData> GetRandomUpgradeableUnits(int num, List<int> except = null, string key = "poll_shipunit_default")
    {
        List<UnitData> unitDatas = new List<UnitData>();
        foreach (var item in UnitData.GetPlayerUnits())
        {
            if (UnitData.CheckUpgradeable(item))
            {
                if (except == null || !except.Contains(item.id))
                {
                    unitDatas.Add(item);
                }
            }
        }
        unitDatas.Sort((UnitData i, UnitData j) => i.order - j.order);
        return Utils.UtilsClass.RandomValues(unitDatas, num, key);
    }

    /// <summary>
    /// Adds a data Type filter before the upgradeable and except filters.
    /// </summary>
    public static UnitData GetRandomUpgradeableUnitByType(int type, List<int> except = null, string key = "poll_shipunit_default")
    {
        List<UnitData> unitDatas = new List<UnitData>();
        foreach (var item in UnitData.GetPlayerUnits())
        {
            if (item.GetData().Type == type)
            {
                if (UnitData.CheckUpgradeable(item))
                {
                    if (except == null || !except.Contains(item.id))
                    {
                        unitDatas.Add(item);
                    }
                }
            }
        }
        unitDatas.Sort((UnitData i, UnitData j) => i.order - j.order);
        return Utils.UtilsClass.GetRandom(unitDatas, key);
    }

    /// <summary>
    /// Upgradeable units with no except list, drawn through RandomValues.
    /// </summary>
    protected List<UnitData> GetRandomUpgradeableUnitsCanLowThanNum(int num, string key = "poll_shipunit_default")
    {
        List<UnitData> unitDatas = new List<UnitData>();
        foreach (var item in UnitData.GetPlayerUnits())
        {
            if (UnitData.CheckUpgradeable(item))
            {
                unitDatas.Add(item);
            }
        }
        unitDatas.Sort((UnitData i, UnitData j) => i.order - j.order);
        return Utils.UtilsClass.RandomValues(unitDatas, num, key);
    }

    /// <summary>
    /// Collects Cannon-type units, equipped cells first and then stored units.
    /// </summary>
    protected List<UnitData> GetAllCannon()
    {
        List<UnitData> unitDatas = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.GetData().Type == (int)SS.UN.UnitType.Cannon)
            {
                unitDatas.Add(item.unitData);
            }
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.GetData().Type == (int)SS.UN.UnitType.Cannon)
            {
                unitDatas.Add(item.unitData);
            }
        }
        return unitDatas;
    }

    /// <summary>
    /// Same as GetAllCannon for Device-type units.
    /// </summary>
    protected List<UnitData> GetAllDevice()
    {
        List<UnitData> unitDatas = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.GetData().Type == (int)SS.UN.UnitType.Device)
            {
                unitDatas.Add(item.unitData);
            }
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.GetData().Type == (int)SS.UN.UnitType.Device)
            {
                unitDatas.Add(item.unitData);
            }
        }
        return unitDatas;
    }

    /// <summary>
    /// With order 1 on an option of order 2, "[1]" in des becomes the colored content, and
    /// "&lt;OP2&gt;[1]" is recorded with that text. Returns false and changes nothing when the
    /// placeholder is missing.
    /// </summary>
    protected bool ReplayceOrder(ref string des, string content, Color color)
    {
        if (des.Contains("[" + order + "]"))
        {
            var newContent = RareColor.GetColorForm(ColorUtility.ToHtmlStringRGB(color), content);
            des = des.Replace("[" + order + "]", newContent);
            // Dictionary.Add throws on a key already present, so each placeholder can be recorded
            // once per option.
            option.currentDesReplaces.Add("<OP" + option.order + ">" + "[" + order + "]", newContent);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as the Color overload, with the color given as a hex string.
    /// </summary>
    protected bool ReplayceOrder(ref string des, string content, string color)
    {
        if (des.Contains("[" + order + "]"))
        {
            var newContent = RareColor.GetColorForm(color, content);
            des = des.Replace("[" + order + "]", newContent);
            option.currentDesReplaces.Add("<OP" + option.order + ">" + "[" + order + "]", newContent);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uncolored variant of ReplayceOrder.
    /// </summary>
    protected bool ReplayceOrder(ref string des, string content)
    {
        if (des.Contains("[" + order + "]"))
        {
            des = des.Replace("[" + order + "]", content);
            option.currentDesReplaces.Add("<OP" + option.order + ">" + "[" + order + "]", content);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses an explicit placeholder number instead of this piece's order.
    /// </summary>
    protected bool ReplayceIndex(int index, ref string des, string content)
    {
        if (des.Contains("[" + index + "]"))
        {
            des = des.Replace("[" + index + "]", content);
            option.currentDesReplaces.Add("<OP" + option.order + ">" + "[" + index + "]", content);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Replaces an arbitrary substring and records it under the option's prefix.
    /// </summary>
    protected bool Replayce(ref string des, string ori, string content)
    {
        if (des.Contains(ori))
        {
            des = des.Replace(ori, content);
            option.currentDesReplaces.Add("<OP" + option.order + ">" + ori, content);
            return true;
        }
        return false;
    }

    protected bool Replayce(ref string des, string ori, string content, Color color)
    {
        if (des.Contains(ori))
        {
            var newContent = RareColor.GetColorForm(ColorUtility.ToHtmlStringRGB(color), content);
            des = des.Replace(ori, newContent);
            option.currentDesReplaces.Add("<OP" + option.order + ">" + ori, newContent);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Event values are keyed by the decimal string of key; setting overwrites an existing value.
    /// </summary>
    protected void SetDicValue(int key, int value)
    {
        if (Define.defineValue.eventValues.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventValues[key.ToString()] = value;
        }
        else
        {
            Define.defineValue.eventValues.Add(key.ToString(), value);
        }
    }
    /// <summary>
    /// Returns -1 when the key is absent, so a stored -1 cannot be told apart from a missing one.
    /// </summary>
    protected int GetDicValue(int key)
    {
        if (Define.defineValue.eventValues.ContainsKey(key.ToString()))
        {
            return Define.defineValue.eventValues[key.ToString()];
        }
        return -1;
    }
    protected void ClearDicValue(int key)
    {
        if (Define.defineValue.eventValues.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventValues.Remove(key.ToString());
        }
    }
    /// <summary>
    /// Appends value, creating the list the first time the key is used.
    /// </summary>
    protected void SetDicListValue(int key, int value)
    {
        if (!Define.defineValue.eventListValues.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventListValues.Add(key.ToString(), new List<int>());
        }
        Define.defineValue.eventListValues[key.ToString()].Add(value);
    }

    /// <summary>
    /// Overwrites one slot; index must be below the list's count, as the List indexer throws
    /// otherwise.
    /// </summary>
    protected void SetDicListValue(int key, int index, int value)
    {
        if (!Define.defineValue.eventListValues.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventListValues.Add(key.ToString(), new List<int>());
        }
        Define.defineValue.eventListValues[key.ToString()][index] = value;
    }

    /// <summary>
    /// Returns the stored list itself, or null when the key was never set.
    /// </summary>
    protected List<int> GetDicListValue(int key)
    {
        if (Define.defineValue.eventListValues.ContainsKey(key.ToString()))
        {
            return Define.defineValue.eventListValues[key.ToString()];
        }
        return null;
    }
    /// <summary>
    /// Empties the list but keeps the key, so GetDicListValue afterward returns an empty list, not
    /// null.
    /// </summary>
    protected void ClearDicListValue(int key)
    {
        if (Define.defineValue.eventListValues.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventListValues[key.ToString()].Clear();
        }
    }
    /// <summary>
    /// The Global methods follow the same rules on the separate eventValuesGlobal and
    /// eventListValuesGlobal dictionaries.
    /// </summary>
    protected void SetDicValueGlobal(int key, int value)
    {
        if (Define.defineValue.eventValuesGlobal.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventValuesGlobal[key.ToString()] = value;
        }
        else
        {
            Define.defineValue.eventValuesGlobal.Add(key.ToString(), value);
        }
    }
    protected int GetDicValueGlobal(int key)
    {
        if (Define.defineValue.eventValuesGlobal.ContainsKey(key.ToString()))
        {
            return Define.defineValue.eventValuesGlobal[key.ToString()];
        }
        return -1;
    }
    protected void ClearDicValueGlobal(int key)
    {
        if (Define.defineValue.eventValuesGlobal.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventValuesGlobal.Remove(key.ToString());
        }
    }
    protected void SetDicListValueGlobal(int key, int value)
    {
        if (!Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventListValuesGlobal.Add(key.ToString(), new List<int>());
        }
        Define.defineValue.eventListValuesGlobal[key.ToString()].Add(value);
    }

    protected void SetDicListValueGlobal(int key, int index, int value)
    {
        if (!Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventListValuesGlobal.Add(key.ToString(), new List<int>());
        }
        Define.defineValue.eventListValuesGlobal[key.ToString()][index] = value;
    }

    protected List<int> GetDicListValueGlobal(int key)
    {
        if (Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
        {
            return Define.defineValue.eventListValuesGlobal[key.ToString()];
        }
        return null;
    }

    /// <summary>
    /// Does nothing when the key is missing or index is not below the list's count.
    /// </summary>
    protected void RemoveDicListValueGlobal(int key, int index)
    {
        if (Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
        {
            if (Define.defineValue.eventListValuesGlobal[key.ToString()] != null && Define.defineValue.eventListValuesGlobal[key.ToString()].Count > index)
            {
                Define.defineValue.eventListValuesGlobal[key.ToString()].RemoveAt(index);
            }
        }
    }
    protected void ClearDicListValueGlobal(int key)
    {
        if (Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
        {
            Define.defineValue.eventListValuesGlobal[key.ToString()].Clear();
        }
    }

    /// <summary>
    /// Queues the text as given, with no color wrapping.
    /// </summary>
    protected void AddNextDesTranslatedRalace(string replace, bool noColor)
    {
        option.nextDesReplaces.Add(replace);
    }
    /// <summary>
    /// Queues the text wrapped in the importentKey color.
    /// </summary>
    protected void AddNextDesTranslatedRalace(string replace)
    {
        option.nextDesReplaces.Add(RareColor.GetColorForm(RareColor.importentKey, replace));
    }
    protected void AddNextDesTranslatedRalace(string replace, Color color)
    {
        option.nextDesReplaces.Add(RareColor.GetColorForm(ColorUtility.ToHtmlStringRGB(color), replace));
    }

    /// <summary>
    /// Marks the current bounty event finished and raises bountyEventFinished once; an already
    /// finished match is skipped and the search goes on.
    /// </summary>
    protected void SetBountyFinished()
    {
        foreach (var item in Singleton<WantedManager>.Instance().wantedProcess.bountyEvents)
        {
            if (item.id == Singleton<WantedManager>.Instance().wantedProcess.currentBountyEvents)
            {
                if (!item.finished)
                {
                    item.finished = true;
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.bountyEventFinished);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A failed ship test also hides the option, not just disabling it.
    /// </summary>
    protected bool CheckShip(int[] targetIDs)
    {
        int shipID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        if (targetIDs.Contains(shipID))
        {
            return true;
        }
        option.isHide = true;
        return false;
    }

    /// <summary>
    /// A pilot of Race.All passes any list; otherwise the race's int value must appear in targets,
    /// or the option is hidden.
    /// </summary>
    protected bool CheckRace(int[] targets)
    {
        Race race = Singleton<ShipDatasManager>.Instance().currentPilotData.race;
        if (race == Race.All)
        {
            return true;
        }
        foreach (var item in targets)
        {
            if ((int)race == item)
            {
                return true;
            }
        }
        option.isHide = true;
        return false;
    }

    protected bool CheckRace(int target)
    {
        Race race = Singleton<ShipDatasManager>.Instance().currentPilotData.race;
        if (race == Race.All)
        {
            return true;
        }
        if ((int)race == target)
        {
            return true;
        }
        option.isHide = true;
        return false;
    }

    /// <summary>
    /// True only for treasures gained through Resource or BlackMarket.
    /// </summary>
    protected bool CheckShopTreasure(DataTreasure dataTreasure)
    {
        if (dataTreasure.GainType == (int)ShopCostType.Resource || dataTreasure.GainType == (int)ShopCostType.BlackMarket)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shop roll with the configured count, rare values and upgrade rate, no tag limit and the key
    /// "Shop(A)".
    /// </summary>
    protected List<UnitData> ShopGetShipUnits()
    {
        return ShopGetShipUnits(RandomTypes.RandomDataShipUnitsByRare, Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, null, "Shop(A)");
    }

    /// <summary>
    /// For num of at least 2 with no tag limit, one Cannon-tagged and one Support-tagged unit are
    /// rolled first. With num 5, func then draws 3 more while excluding those two IDs and excepts,
    /// and the cannon and support units are appended at the end.
    /// </summary>
    protected List<UnitData> ShopGetShipUnits(Func<int, int, int, int, float, ShipUnitTag, List<int>, Func<DataShipUnit, bool>, string, List<UnitData>> func, int num, int rare_0, int rare_1, int rare_2, float upgradeRate, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit, List<int> excepts = null, Func<DataShipUnit, bool> check = null, string key = null)
    {
        if (num >= 2 && shipUnitTag == ShipUnitTag.NoLimit)//确保主副炮
        {
            var cannonUnits = func(1, rare_0, rare_1, rare_2, upgradeRate, ShipUnitTag.Cannon, excepts, check, key);
            var supportUnits = func(1, rare_0, rare_1, rare_2, upgradeRate, ShipUnitTag.Support, excepts, check, key);
            if (cannonUnits.Count == 0 || supportUnits.Count == 0)//如果没有主炮/副炮
            {
                return func(num, rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, excepts, check, key);
            }

            // A new ID list is built so the caller's excepts list is not modified.
            List<int> ids = new List<int>();
            foreach (var item in cannonUnits)
            {
                ids.Add(item.id);
            }
            foreach (var item in supportUnits)
            {
                ids.Add(item.id);
            }
            if (excepts != null)
            {
                foreach (var item in excepts)
                {
                    ids.Add(item);
                }
            }
            List<UnitData> units = null;
            // With num exactly 2 the result is only the cannon and support units.
            if (num > 2)
            {
                units = func(num - 2, rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, ids, check, key);
            }
            else
            {
                units = new List<UnitData>();
            }
            foreach (var item in cannonUnits)
            {
                units.Add(item);
            }
            foreach (var item in supportUnits)
            {
                units.Add(item);
            }
            return units;
        }
        else
        {
            return func(num, rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, excepts, check, key);
        }
    }

    /// <summary>
    /// OptionContent is not a MonoBehaviour, so the coroutine runs on the MonoManager singleton.
    /// </summary>
    protected void ExtraSave()
    {
        Singleton<MonoManager>.Instance().StartCoroutine(ExtraSaveNextFrame());
    }

    /// <summary>
    /// Waits for the end of the current frame before saving, so the save includes changes made
    /// later in the same frame.
    /// </summary>
    System.Collections.IEnumerator ExtraSaveNextFrame()
    {
        yield return StaticTool.waitForEndOfFrame;
        Singleton<SaveManager>.Instance().Save();
    }
}


/// <summary>
/// Adds again each shared 2370 point chosen by args, which are 1-based indices into the first three
/// entries; args {1,3} add points[0] and points[2], each with an info message.
/// </summary>
public class OC_2370_Copy : OptionContent
{
    public override void Do()
    {
        var points = GetDicListValue(2370);
        for (int i = 0; i < args.Length; i++)
        {
            var point = points[args[i] - 1];
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(point);
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), point));
        }
    }
}
/// <summary>
/// Available only with at least three power weights. On first use it stores the three picked powers
/// sorted ascending and then three zero show flags: picks 7, 2 and 4 give [2,4,7,0,0,0]. An
/// existing non-empty list is kept as it is.
/// </summary>
public class OC_2370_Init : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Count < 3)
        {
            return false;
        }

        var points = GetDicListValue(2370);
        if (points == null || points.Count == 0)
        {
            points = new List<int>();
            foreach (var item in Utils.UtilsClass.RandomValues(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights, 3, "key_" + GetType().Name))
            {
                points.Add(item.power);
            }
            points.Sort();

            foreach (var item in points)
            {
                SetDicListValue(2370, item);
            }

            foreach (var item in points)
            {
                SetDicListValue(2370, 0);
            }
        }
        return true;
    }
}
/// <summary>
/// For each 1-based arg, removes the first power weight equal to that shared point; the break is
/// needed because removing inside foreach would throw on the next step.
/// </summary>
public class OC_2370_Remove : OptionContent
{
    public override void Do()
    {
        var points = GetDicListValue(2370);
        for (int i = 0; i < args.Length; i++)
        {
            var point = points[args[i] - 1];
            foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
            {
                if (item.power == point)
                {
                    Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerWeight(item);
                    Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), item.power));
                    break;
                }
            }
        }
    }
}
/// <summary>
/// Queues the three shared points for the next description, showing "*" where the flag at index 3
/// to 5 is zero. [2,4,7,0,1,0] gives "*", "4", "*"; any args reveal all three.
/// </summary>
public class OC_2370_SetNextString : OptionContent
{
    public override void Do()
    {
        var points = GetDicListValue(2370);
        int show0 = points[3];
        int show1 = points[4];
        int show2 = points[5];

        if (args.Length != 0)
        {
            show0 = show1 = show2 = 1;
        }

        if (show0 == 0)
        {
            AddNextDesTranslatedRalace("*");
        }
        else
        {
            AddNextDesTranslatedRalace(points[0].ToString());
        }
        if (show1 == 0)
        {
            AddNextDesTranslatedRalace("*");
        }
        else
        {
            AddNextDesTranslatedRalace(points[1].ToString());
        }
        if (show2 == 0)
        {
            AddNextDesTranslatedRalace("*");
        }
        else
        {
            AddNextDesTranslatedRalace(points[2].ToString());
        }
    }
}
/// <summary>
/// Sets the show flag for 1-based point args[0]: args {2} writes 1 at index 4, revealing points[1].
/// </summary>
public class OC_2370_ShowNum : OptionContent
{
    public override void Do()
    {
        SetDicListValue(2370, 2 + args[0], 1);
    }
}
/// <summary>
/// Available when vacation days are saved, or else only while the vacation event panel exists and
/// onVacation is set.
/// </summary>
public class OC_AddDays : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.vacationDaysSave)
        {
            return true;
        }
        else
        {
            if (Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel) == null)
            {
                return false;
            }
            else
            {
                if (VacationEventPanel.onVacation)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
    public override void Do()
    {
        // Adds args[0] days to the wanted process.
        Singleton<WantedManager>.Instance().wantedProcess.AddDays(args[0]);
    }

}
/// <summary>
/// Sorts the ship's power list ascending in place and adds its last, largest power once more,
/// queuing it for the next text: powers 3, 8 and 5 add another 8. The list must hold at least one
/// entry.
/// </summary>
public class OC_AddGreatestPower : OptionContent
{
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Sort((p1, p2) => p1.power.CompareTo(p2.power));
        var powers = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights;
        string target = powers[powers.Count - 1].power.ToString();
        AddNextDesTranslatedRalace(target);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), target));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(powers[powers.Count - 1].power);
    }
}
/// <summary>
/// Same as OC_AddGreatestPower for power colors, where the largest is the one last after sorting
/// with the colors' CompareTo.
/// </summary>
public class OC_AddGreatestPowerColor : OptionContent
{
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Sort((p1, p2) => p1.powerColors.CompareTo(p2.powerColors));
        var powers = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights;
        string target = PowerData.GetPowerColorDes(powers[powers.Count - 1].powerColors);
        AddNextDesTranslatedRalace(target);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), target));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight(powers[powers.Count - 1].powerColors);
    }
}
/// <summary>
/// args[0] is the power value and args[1] the count, and both are queued for the next text. Args
/// {6,3} add three 6s, with one info message each.
/// </summary>
public class OC_AddPower : OptionContent
{
    public override void Do()
    {
        AddNextDesTranslatedRalace(args[0].ToString());
        AddNextDesTranslatedRalace(args[1].ToString());
        for (int i = 0; i < args[1]; i++)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(args[0]);
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), args[0]));
        }
    }
}
/// <summary>
/// Adds the color args[0], shows its description and queues it for the next text.
/// </summary>
public class OC_AddPowerColor : OptionContent
{
    public override void Do()
    {
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), PowerData.GetPowerColorDes((PowerColor)args[0])));
        AddNextDesTranslatedRalace(PowerData.GetPowerColorDes((PowerColor)args[0]));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight((PowerColor)args[0]);
    }
}
/// <summary>
/// Reads three stored filters, where -1, also returned for absent keys, means no constraint. Slot
/// need 2 means two or more power slots, 1 exactly one and 0 none; up 2 demands Rare above 0. A
/// null result from the roll moves the option's jump to the event after jumpID[0], overriding what
/// Option.Do set.
/// </summary>
public class OC_CheckUnitByValue_1710 : OptionContent
{
    public override void Do()
    {
        int need = GetDicValue(1710);
        int slotNeed = GetDicValue(1711);
        int up = GetDicValue(1712);
        //筛选单位 到动态选项
        var units = RandomTypes.RandomByShipUnitByRandomTypeFunc(RandomRareLimit.Null, RandomUnitLimit.Null, 2, null, (dataShipUnit) =>
        {
            var slot = dataShipUnit.PowerSlot.Length;
            if (need == dataShipUnit.Type || need == -1)
            {
                if ((slotNeed == 2 && slot >= 2) || (slotNeed == 1 && slot == 1) || (slotNeed == 0 && slot == 0) || slotNeed == -1)
                {
                    if ((up == 2 && dataShipUnit.Rare > 0) || up != 2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }, "nil");
        if (units == null)
        {
            option.jumpID = jumpID[0] + 1;
            return;
        }
    }
}
/// <summary>
/// Check rolls unitChoiceNum+1 candidates, using args[0] as the rare limit and args[1] as the unit
/// limit, and keeps them for Do. An empty roll makes the option unavailable, and every Init rolls
/// again.
/// </summary>
public class OC_Choice : OptionContent
{
    List<UnitData> datas;
    public override bool Check()
    {
        datas = RandomTypes.RandomByChoicesByRandomType(Define.defineValue.unitChoiceNum + 1, (RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0, null, "key_" + GetType().Name);
        if (datas.Count == 0)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        // Hanging up keeps Option.Do from leaving the event; the choice callback navigates with
        // ToEventOver and then saves at the end of the frame.
        option.isHangUp = true;
        Singleton<WantedManager>.Instance().ShowChioce(datas, null, (chosen) =>
        {
            ToEventOver();
            ExtraSave();
        }, true);
    }
}
