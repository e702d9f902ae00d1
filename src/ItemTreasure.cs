using System;
using System.Collections;
using HarmonyLib;
using LitJson.Extensions;
using Tool.Database;

/// <summary>
/// A treasure the player holds, is offered or can buy. treasureID, count and activeStatus are
/// saved with the run (treasure.json); the table row, the skill and the cell are not: the row is
/// looked up again from treasureID, and the loader calls AddSkill on each treasure.
/// </summary>
public class ItemTreasure : Item
{
    public int treasureID;
    /// <summary>
    /// The skill's activation count, written back by TreasureSkill.count so it is saved.
    /// </summary>
    public int count;
    /// <summary>
    /// False once the treasure has been used up (DisableTreasure); its cell is then greyed.
    /// </summary>
    public bool activeStatus = true;

    /// <summary>
    /// True for a treasure just gained, until its cell has played the arrival animation; a loaded
    /// treasure is not new.
    /// </summary>
    [JsonIgnore]
    public bool firstAdd;
    [JsonIgnore]
    public TreasureSkill skill;
    [JsonIgnore]
    public TreasureCell treasureCell;

    private DataTreasure _dataTreasure;

    [JsonIgnore]
    public DataTreasure dataTreasure
    {
        get
        {
            if (_dataTreasure == null)
            {
                _dataTreasure = DataTreasureManager.Instance().GetDataByID(treasureID);
            }
            return _dataTreasure;
        }
    }

    public ItemTreasure()
    {
    }

    public ItemTreasure(DataTreasure dataTreasure, ItemType itemType) : base(itemType)
    {
        this.treasureID = dataTreasure.ID;
        this._dataTreasure = dataTreasure;
        this.firstAdd = true;
    }

    public ItemTreasure(int treasureID, ItemType itemType) : base(itemType)
    {
        this.treasureID = treasureID;
        this.firstAdd = true;
    }

    /// <summary>
    /// Makes the TreasureSkill named by the row's SkillPath and binds it to this treasure and the
    /// player's ship. An empty SkillPath leaves skill null.
    /// </summary>
    public void AddSkill()
    {
        DataTreasure data = dataTreasure;
        if (data == null || data.SkillPath == null || data.SkillPath == "")
        {
            return;
        }
        Type type = AccessTools.TypeByName(FilePath.GetNameWithPath(data.SkillPath));
        if (type == null)
        {
            DebugLog.LogError(FilePath.GetNameWithPath(data.SkillPath) + " Path is Invalid");
            return;
        }
        skill = Activator.CreateInstance(type) as TreasureSkill;
        skill.Init(data, Singleton<ShipDatasManager>.Instance().currentPlayerShipData, this);
    }

    /// <summary>
    /// Marks the treasure as used up and greys its cell.
    /// </summary>
    public void DisableTreasure()
    {
        activeStatus = false;
        if (treasureCell != null)
        {
            treasureCell.OnDisableTreasure(this);
        }
    }

    /// <summary>
    /// 格式化描述
    /// </summary>
    public static string FormatDescription(DataTreasure dataTreasure)
    {
        string description = Lean.Localization.LeanLocalization.GetTranslationText(dataTreasure.Description);
        var args = (object[])ArrayList.Adapter(dataTreasure.Args).ToArray(typeof(object));
        try
        {
            // A literal backslash-n in the table text becomes a real line break.
            return string.Format(description, args).Replace("\\n", "\n");
        }
        catch (Exception)
        {
            DebugLog.LogError(dataTreasure.ID);
            throw;
        }
    }

    public static string FormatDescription(TMPro.TextMeshProUGUI text, DataTreasure dataTreasure)
    {
        var args = (object[])ArrayList.Adapter(dataTreasure.Args).ToArray(typeof(object));
        try
        {
            return string.Format(text.text, args).Replace("\\n", "\n");
        }
        catch (Exception)
        {
            DebugLog.LogError(dataTreasure.ID);
            throw;
        }
    }
}
