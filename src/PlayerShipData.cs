/*
 * Holds a player ship's layout, stats, skill and power weights. It loads them from the ship's
 * DataShip row and its PlayerShipAsset, then builds the grid of ShipCells from the asset's
 * coordinate list. Each add or remove of a power or power-colour weight is announced through
 * coreAddChange or coreRemoveChange. The shipSkill property creates the ship skill lazily by type
 * name, falling back from skillOwnerShipID to saveDataID and then to a plain ShipSkill.
 * ResetDataIDInProcess switches to another ship row and moves existing units onto the new grid,
 * shifted by the change in ship center, or out to inventory or items when they do not fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using LitJson.Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerShipData : ShipData, IData
{
    /// <summary>
    /// Filled by ReadFromCSV from the row for dataID.
    /// </summary>
    public Tool.Database.DataShip dataShip { get; private set; }
    /// <summary>
    /// Index-aligned with coors: InitGrid finds a cell's asset at coors.IndexOf of that cell's
    /// coordinate.
    /// </summary>
    public List<PlayerShipCellAsset> playerShipCellAsset;
    /// <summary>
    /// Skill赋值
    /// </summary>
    public int skillOwnerShipID = -1;
    private ShipSkill _shipSkill;
    [JsonIgnore]
    public ShipSkill shipSkill
    {
        // Resolution order: the cached skill if present, else the type named by the owner row's
        // ShipSkill. If that row is absent or names nothing, the owner becomes saveDataID and that
        // row is tried, else a plain ShipSkill is used. For example, if row 5 has an empty
        // ShipSkill, the lookup moves to the row for saveDataID.
        get
        {
            if (skillOwnerShipID == -1)
            {
                skillOwnerShipID = dataID;

                if (_shipSkill != null)
                {
                    _shipSkill.Remove();
                }
                _shipSkill = null;
            }
            if (_shipSkill != null)
                return _shipSkill;
            Tool.Database.DataShip shipDataInSkillOwner = Tool.Database.DataShipManager.Instance().GetDataByID(skillOwnerShipID);
            if (shipDataInSkillOwner != null && !string.IsNullOrEmpty(shipDataInSkillOwner.ShipSkill))
            {
                // AccessTools.TypeByName resolves the class by name, and Activator builds it with
                // its parameterless constructor.
                _shipSkill = Activator.CreateInstance(AccessTools.TypeByName(shipDataInSkillOwner.ShipSkill)) as ShipSkill;
            }
            else
            {
                // The owner ID stays at saveDataID afterwards, so later rebuilds read that row
                // until ResetDataID sets -1.
                skillOwnerShipID = saveDataID;
                shipDataInSkillOwner = Tool.Database.DataShipManager.Instance().GetDataByID(skillOwnerShipID);
                if (shipDataInSkillOwner != null && !string.IsNullOrEmpty(shipDataInSkillOwner.ShipSkill))
                {
                    _shipSkill = Activator.CreateInstance(AccessTools.TypeByName(shipDataInSkillOwner.ShipSkill)) as ShipSkill;
                }
                else
                {
                    _shipSkill = new();
                }
            }
            // Args is read only when the owner row exists; the default skill keeps its own args
            // otherwise.
            if (shipDataInSkillOwner != null)
                _shipSkill.args = shipDataInSkillOwner.Args.ToList();
            _shipSkill.shipData = this;
            // Re-reading the property returns the _shipSkill just cached.
            return shipSkill;
        }
    }
    public List<PowerWeight> powerWeights = new();
    public List<PowerColorWeight> powerColorWeights = new();
    public List<Vector2Int> coors = new List<Vector2Int>();
    /// <summary>
    /// Leaves the grid unbuilt; InitGrid needs shipSize, coors and playerShipCellAsset loaded
    /// first.
    /// </summary>
    public PlayerShipData()
    {

    }

    public PlayerShipData(int dataID) : base(dataID)
    {
        InitGrid();
    }
    /// <summary>
    /// Setting grid to null forces InitGrid to build new cells; with a grid present it would only
    /// re-init the old ones.
    /// </summary>
    public override void ResetDataID(int dataID)
    {
        this.dataID = dataID;
        skillOwnerShipID = -1;
        ReadFromCSV();
        grid = null;
        InitGrid();
    }
    /// <summary>
    /// Captures the old grid and center before ReadFromCSV and InitGrid replace them, so units can
    /// be carried across.
    /// </summary>
    public override void ResetDataIDInProcess(int dataID)
    {
        var shipCells = grid;
        var beforeCenter = shipCenter;
        // Wanted mode holds when both a wanted process and a current player ship exist; it sends
        // displaced units to ItemManager instead of inventoryUnits.
        bool inWanted = Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<ShipDatasManager>.Instance().currentPlayerShipData != null;
        var skill = shipSkill;
        this.dataID = dataID;
        ReadFromCSV();
        grid = null;
        InitGrid();

        // Units keep their position relative to the center: old center (3,2) and new center (4,2)
        // give offset (1,0), so a unit at (1,1) goes to (2,1).
        Vector2Int centerOffset = shipCenter - beforeCenter;
        if (inWanted)
        {
            // In wanted mode, each unit already preset on the new grid becomes a ShipUnit item
            // that is added and then sent to a cell.
            grid.TraversalGridContent(shipCell =>
            {
                ItemUnit itemUnit = null;
                if (shipCell.unitData != null)
                {
                    itemUnit = new ItemUnit(shipCell.unitData, ItemType.ShipUnit);
                    Singleton<ItemManager>.Instance().AddItem(itemUnit);
                    Singleton<ItemManager>.Instance().ToCell(itemUnit);
                }
            });
        }
        shipCells.TraversalGridContent(shipCell =>
        {
            if (shipCell.unitData != null)
            {
                Vector2Int coor = shipCell.coor + centerOffset;
                ShipCell newShipCell = grid.GetContent(coor.x, coor.y);
                // An old unit is placed only where the shifted cell exists, has a status other
                // than None and accepts that unit. A unit already there is moved out first.
                if (newShipCell != null && newShipCell.shipCellStatus != ShipCellStatus.None && newShipCell.CheckEquipable(shipCell.unitData))
                {
                    if (newShipCell.unitData != null)
                    {
                        if (!inWanted)
                        {
                            inventoryUnits.Add(newShipCell.unitData);
                        }
                        else
                            Singleton<ItemManager>.Instance().ToItem(newShipCell.unitData);
                    }
                    newShipCell.unitData = shipCell.unitData;
                    newShipCell.shipCellStatus = ShipCellStatus.Equipped;
                }
                else
                {
                    // An old unit that cannot be placed leaves the ship by the same route as a
                    // displaced unit.
                    if (!inWanted)
                    {
                        inventoryUnits.Add(shipCell.unitData);
                    }
                    else
                        Singleton<ItemManager>.Instance().ToItem(shipCell.unitData);
                }
            }
            shipCell = null;
        });
        // Releases the old grid's listeners once all its units have been moved.
        shipCells.ClearListener();
    }
    /// <summary>
    /// Modded ships try the mod loader first. The ResourcesManager path is used when modID is null
    /// or the mod load returns nothing.
    /// </summary>
    public override void ReadFromCSV()
    {
        dataShip = Tool.Database.DataShipManager.Instance().GetDataByID(dataID);
        PlayerShipAsset playerShipAsset = null;

        if (dataShip.modID != null)
        {
            playerShipAsset = Mods.ModUtils.LoadPlayerShipAsset(dataShip.ShipDataPath, dataShip.modID);
        }
        if (playerShipAsset == null)
        {
            playerShipAsset = Singleton<ResourcesManager>.Instance().Load<PlayerShipAsset>(dataShip.ShipDataPath);
        }
        shipSize = playerShipAsset.Size;
        coors = playerShipAsset.coors;
        shipCenter = playerShipAsset.ShipCenter;
        playerShipCellAsset = playerShipAsset.shipCellAssets;
        // HP, move and cores are set only when the row names a ship skill or is marked InGame;
        // otherwise they keep their prior values.
        if (!string.IsNullOrEmpty(dataShip.ShipSkill) || dataShip.InGame)
        {
            maxHP = dataShip.HP;
            currentHP = maxHP;
            maxMove = dataShip.Move;
            currentMove = maxMove;
            InitCore(dataShip.PowerCoreWeight, dataShip.PowerColorWeight);
        }
    }
    public override Vector2Int GetShipCenter()
    {
        return shipCenter;
    }
    /// <summary>
    /// Places the ship center at the origin: center (3,2) gives (-3,-2,0).
    /// </summary>
    public override Vector3 GetOrigionOffset()
    {
        return -new Vector3(shipCenter.x * 1f, shipCenter.y * 1f, 0);
    }
    /// <summary>
    /// Only colour weights receive OnLoad; power weights are left as loaded.
    /// </summary>
    public void OnLoad()
    {
        foreach (var item in powerColorWeights)
        {
            item.OnLoad();
        }
    }
    /// <summary>
    /// Each array holds counts per index: index i adds that many weights of value i+1, or of
    /// PowerColor i+1. For example powers {2,0,1} gives weights 1, 1, 3. Both lists are cleared
    /// first without remove events, and each add fires coreAddChange.
    /// </summary>
    public void InitCore(int[] powers, int[] powerColors)
    {
        powerWeights.Clear();
        powerColorWeights.Clear();
        // A null array leaves its list empty.
        if (powers != null)
            for (var i = 0; i < powers.Length; i++)
            {
                if (powers[i] != 0)
                    for (var j = 0; j < powers[i]; j++)
                    {
                        AddPowerWeight(i + 1);
                    }
            }
        if (powerColors != null)
            for (var i = 0; i < powerColors.Length; i++)
            {
                if (powerColors[i] != 0)
                    for (var j = 0; j < powerColors[i]; j++)
                    {
                        AddPowerColorWeight((PowerColor)(i + 1));
                    }
            }
    }

    public void AddPowerWeight(int power)
    {
        PowerWeight val = new(power);

        powerWeights.Add(val);
        Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreAddChange, val);
    }
    public void AddPowerColorWeight(PowerColor powerColor)
    {
        PowerColorWeight weight = new(new PowerColors(powerColor));
        powerColorWeights.Add(weight);
        Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreAddChange, weight);
    }
    public void AddPowerColorWeight(PowerColors powerColors)
    {
        PowerColorWeight weight = new(powerColors);
        powerColorWeights.Add(weight);
        Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreAddChange, weight);
    }

    /// <summary>
    /// coreRemoveChange is fired whether or not the weight was in the list.
    /// </summary>
    public void RemovePowerWeight(PowerWeight power)
    {
        powerWeights.Remove(power);
        Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, power);
    }
    public void RemovePowerWeightAt(int index)
    {
        var power = powerWeights[index];
        powerWeights.RemoveAt(index);
        Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, power);
    }
    public void RemovePowerColorWeight(PowerColorWeight powerColor)
    {
        powerColorWeights.Remove(powerColor);
        Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, powerColor);
    }
    /// <summary>
    /// Removes only the first weight whose colours match, and fires nothing when none matches.
    /// </summary>
    public void RemovePowerColorWeight(PowerColors powerColors)
    {
        PowerColorWeight powerColorWeight = null;
        foreach (var item in powerColorWeights)
        {
            if (item.powerColors.EqualColors(powerColors))
            {
                powerColorWeight = item;
                break;
            }
        }
        if (powerColorWeight != null)
        {
            powerColorWeights.Remove(powerColorWeight);
            Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, powerColorWeight);
        }
    }
    public void RemovePowerColorWeightAt(int index)
    {
        var powerColor = powerColorWeights[index];
        powerColorWeights.RemoveAt(index);
        Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, powerColor);
    }

    /// <summary>
    /// Unlike RemovePowerWeight, this also takes each weight out of PowerManager's powerCore. The
    /// remove events fire from a copy only after every core removal is done, and the list is
    /// emptied last.
    /// </summary>
    public void ClearCore()
    {
        List<PowerWeight> temp = new();
        foreach (var item in powerWeights)
        {
            Singleton<PowerManager>.Instance().powerCore.RemoveWeight(item);
            temp.Add(item);
        }
        foreach (var item in temp)
        {
            Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, item);
        }
        powerWeights.Clear();
    }
    /// <summary>
    /// Same sequence as ClearCore, against powerColorWeights and the powerColorCore.
    /// </summary>
    public void ClearColorCore()
    {
        List<PowerColorWeight> temp = new();
        foreach (var item in powerColorWeights)
        {
            Singleton<PowerManager>.Instance().powerColorCore.RemoveWeight(item);
            temp.Add(item);
        }

        foreach (var item in temp)
        {
            Singleton<EventCenter>.Instance().EventTrigger<object>(EventName.coreRemoveChange, item);
        }
        powerColorWeights.Clear();
    }

    /// <summary>
    /// Coordinates missing from coors get a null cell. Listed ones take their status from the
    /// asset's unitID: 0 gives Empty, -1 gives None, and any other value gives Equipped.
    /// </summary>
    public override void InitGrid(float cellSize = 1)
    {
        if (grid != null)
        {
            grid.TraversalGridContent(cell => cell.Init(this));
            return;
        }
        grid = new GridMap<ShipCell>(shipSize.x, shipSize.y, cellSize, Vector3.zero, (cell, coor) =>
        {
            if (coors.Contains(coor))//判断此三角形位置有无舰船格子，无则跳过该格（以此三角形为左中点的内接矩形格）
            {
                PlayerShipCellAsset cellAsset = playerShipCellAsset[coors.IndexOf(coor)];
                if (cellAsset.unitID == 0)
                    return new ShipCell(this, coor, cellAsset, ShipCellStatus.Empty);
                else if (cellAsset.unitID == -1)
                    return new ShipCell(this, coor, cellAsset, ShipCellStatus.None);
                else
                    return new ShipCell(this, coor, cellAsset, ShipCellStatus.Equipped);
            }
            return null;
        });
    }
    /// <summary>
    /// Always true under noLoseHPOut. Otherwise the change is refused if it would bring HP to zero
    /// or below: at 5 HP an offset of -5 fails and -4 passes.
    /// </summary>
    public bool CheckNormalHP(int offset)
    {
        if (Define.defineValue.noLoseHPOut)
            return true;

        if (currentHP + offset <= 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Under noLoseHPOut a negative offset is dropped and noDamage_normal fires instead. Zero and
    /// positive offsets always reach the base method.
    /// </summary>
    public override void SetHP_Normal(int offset)
    {
        if (Define.defineValue.noLoseHPOut && offset < 0)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.noDamage_normal);

            return;
        }

        base.SetHP_Normal(offset);
    }
}
