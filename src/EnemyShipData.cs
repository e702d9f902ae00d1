/*
 * Builds an enemy ship's runtime data from its database row. ReadFromCSV fetches the row by ID. It
 * then chooses an asset path and stat values from the active wanted process's advance flags. It
 * loads the ship asset from a mod first, falls back to bundled resources, and seeds current HP and
 * shield. InitGrid reads the loaded asset to build or reinitialise the cell grid, and
 * GetShipCenter and GetOrigionOffset read it too, so ReadFromCSV must run before any of them.
 */
using Tool.Database;
using UnityEngine;
using Mods;

public class EnemyShipData : ShipData, IData
{
    public DataEnemyShip dataShip;
    public EnemyShipAsset shipAsset;
    public EnemyType enemyType;
    /// <summary>
    /// Set from BreakCount, or from BreakCount_1 when the wanted process has advance_break set.
    /// </summary>
    public int breakLimit;

    /// <summary>
    /// The body is empty, so the row, asset and stats stay unset until ReadFromCSV runs.
    /// </summary>
    public EnemyShipData(int dataID) : base(dataID)
    {

    }

    public override void ReadFromCSV()
    {
        dataShip = Tool.Database.DataEnemyShipManager.Instance().GetDataByID(dataID);

        enemyType = (EnemyType)dataShip.EnemyType;

        #region Wanted
        // With a wanted process active, the highest damage level set wins. lv3 is tested before
        // lv2 and lv1, so with both lv2 and lv3 set, ShipDataPath_3 is used. With none set, the
        // base ShipDataPath stays.
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            string path = dataShip.ShipDataPath;
            if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_damage_lv3)
            {
                path = dataShip.ShipDataPath_3;
            }
            else if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_damage_lv2)
            {
                path = dataShip.ShipDataPath_2;
            }
            else if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_damage_lv1)
            {
                path = dataShip.ShipDataPath_1;
            }

            // Reset so that a skipped or failed mod load leaves null, which triggers the resources
            // fallback below.
            shipAsset = null;

            if(dataShip.modID != null)
            {
                shipAsset = ModUtils.LoadEnemyShipAsset(path, dataShip.modID);
            }
            // Falls back to the asset under enemyScriptPath when there is no mod ID or the mod
            // lookup returned null.
            if (shipAsset == null)
            {
                shipAsset = Singleton<ResourcesManager>.Instance().Load<EnemyShipAsset>(FilePath.enemyScriptPath + path);
            }
        }
        else
        {
            // Without a wanted process the base path is used, with the same order: mod first, then
            // resources.
            shipAsset = null;
            if (dataShip.modID != null)
            {
                shipAsset = ModUtils.LoadEnemyShipAsset(dataShip.ShipDataPath, dataShip.modID);
            }
            if (shipAsset == null)
            {
                shipAsset = Singleton<ResourcesManager>.Instance().Load<EnemyShipAsset>(FilePath.enemyScriptPath + dataShip.ShipDataPath);
            }
        }


        // If both loads returned null, shipAsset is null and this dereference throws.
        shipCenter = shipAsset.ShipCenter;
        shipSize = shipAsset.Size;

        maxHP = dataShip.HP;
        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_hp)
        {
            maxHP = dataShip.HP_1;
        }

        breakLimit = dataShip.BreakCount;
        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_break)
        {
            breakLimit = dataShip.BreakCount_1;
        }

        // Custom-mode scaling treats enemyHP as a percentage and applies it after the HP choice
        // above. For example, maxHP 250 with enemyHP 40 gives (int)(250 * 0.4) = 100. A value of
        // 100 is skipped because it would change nothing.
        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.isCusMod && Singleton<WantedManager>.Instance().wantedProcess.cusMod.enemyHP != 100)
        {
            maxHP = (int)(maxHP * (Singleton<WantedManager>.Instance().wantedProcess.cusMod.enemyHP / 100f));
            // Truncation can reach 0, for example 3 HP at 20% gives (int)0.6 = 0, so HP is clamped
            // to at least 1.
            if (maxHP <= 0) maxHP = 1;
        }

        #endregion
        // Starts at full HP. The shield resets to maxShield, which this method does not set.
        currentHP = maxHP;
        currentShield = maxShield;
    }

    public override Vector2Int GetShipCenter()
    {
        return shipAsset.ShipCenter;
    }

    /// <summary>
    /// Negates the ship center. For example, center (3, 2) gives (-3, -2, 0).
    /// </summary>
    public override Vector3 GetOrigionOffset()
    {
        return -new Vector3(shipAsset.ShipCenter.x * 1f, GetShipCenter().y * 1f, 0);
    }

    public override void InitGrid(float cellSize = 1f)
    {
        // The first call builds the grid. Later calls keep the existing cells and only re-run Init
        // on each one.
        if(grid == null)
        {
            // The grid spans the asset's Size. A coordinate gets a cell only if it appears in
            // shipAsset.coors; every other coordinate gets null.
            grid = new GridMap<ShipCell>(shipAsset.Size.x, shipAsset.Size.y, cellSize, Vector3.zero,
                   (GridMap<ShipCell> cell, Vector2Int coor) =>
                   {
                       if (shipAsset.coors.Contains(coor))
                       {
                           // coors and shipCellAssets are parallel lists, so a coordinate's index
                           // picks its cell asset.
                           EnemyShipCellAsset cellAsset = shipAsset.shipCellAssets[shipAsset.coors.IndexOf(coor)];
                           // unitID 0 gives an Empty cell and -1 gives a None cell. Any other
                           // value gives an Equipped cell.
                           if (cellAsset.unitID == 0)
                           {
                               return new ShipCell(this, coor, cellAsset, ShipCellStatus.Empty);
                           }
                           else if (cellAsset.unitID == -1)
                           {
                               return new ShipCell(this, coor, cellAsset, ShipCellStatus.None);
                           }
                           else
                           {
                               return new ShipCell(this, coor, cellAsset, ShipCellStatus.Equipped);
                           }
                       }
                       else
                       {
                           return null;
                       }
                   });
        }
        else
        {
            grid.TraversalGridContent((ShipCell cell) =>
            {
                cell.Init(this);
            });
        }
    }
}
