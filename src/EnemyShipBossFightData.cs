/*
 * Loads the stats for a boss enemy ship. It picks the DataBossFight row for dataID whose BossLV is
 * one above HistoryBossFightProcess.current, then loads the ship asset from that row's path and
 * takes size, center, HP and break count from it. When a custom wanted mod sets enemyHP to
 * something other than 100, HP is scaled by that percentage. InitGrid builds the cell grid from
 * the asset's coordinate and cell lists, or reinitialises the cells of an existing grid.
 */
using UnityEngine;
using Tool.Database;

public class EnemyShipBossFightData : EnemyShipData, IData
{
    DataBossFight dataBossFight;
    public EnemyShipBossFightData(int dataID) : base(dataID)
    {

    }

    public override void ReadFromCSV()
    {
        dataShip = DataEnemyShipManager.Instance().GetDataByID(dataID);
        enemyType = (EnemyType)dataShip.EnemyType;
        // Example: a current value of 0 selects the row with BossLV 1. A matching row must exist,
        // or dataBossFight stays null when it is read below.
        int bossLV = HistoryBossFightProcess.current + 1;
        foreach (DataBossFight d in DataBossFightManager.Instance().GetDataListByID(dataID))
        {
            if (d.BossLV == bossLV)
            {
                dataBossFight = d;
                break;
            }
        }
        shipAsset = Singleton<ResourcesManager>.Instance().Load<EnemyShipAsset>(dataBossFight.ShipDataPath);
        shipCenter = shipAsset.ShipCenter;
        shipSize = shipAsset.Size;
        maxHP = dataBossFight.HP;
        breakLimit = dataBossFight.BreakCount;

        if (Singleton<WantedManager>.Instance().wantedProcess != null
            && Singleton<WantedManager>.Instance().wantedProcess.isCusMod
            && Singleton<WantedManager>.Instance().wantedProcess.cusMod.enemyHP != 100)
        {
            // enemyHP is a percentage, and the cast truncates. Example: 1000 HP at 150 gives 1500.
            // At 0, the result is 0 and is raised to 1, so the boss always has at least 1 HP.
            maxHP = (int)(maxHP * (Singleton<WantedManager>.Instance().wantedProcess.cusMod.enemyHP / 100f));
            if (maxHP <= 0)
            {
                maxHP = 1;
            }
        }


        currentHP = maxHP;
        // maxShield is not set in this method, so the shield starts from whatever value it already
        // holds.
        currentShield = maxShield;
    }

    public override Vector2Int GetShipCenter()
    {
        return shipAsset.ShipCenter;
    }
    public override Vector3 GetOrigionOffset()
    {
        // Negates the ship center so the center cell lands on the origin. Example: a center of
        // (3,2) gives (-3,-2,0).
        return -new Vector3(shipAsset.ShipCenter.x * 1f, GetShipCenter().y * 1f, 0);
    }
    public override void InitGrid(float cellSize = 1f)
    {
        // An existing grid is kept and its cells are re-bound to this data instead of being
        // rebuilt.
        if(grid != null)
        {
            grid.TraversalGridContent(cell => { cell.Init(this); });
            return;
        }
        grid = new GridMap<ShipCell>(shipAsset.Size.x, shipAsset.Size.y, cellSize, Vector3.zero, (cell, coor) =>
        {
            // coors and shipCellAssets are matched by index, so the two lists must stay parallel.
            // A unitID of 0 makes an Empty cell, -1 makes a None cell, and any other value makes
            // an Equipped cell. Coordinates missing from the asset produce null grid entries.
            if (shipAsset.coors.Contains(coor))
            {
                var content = shipAsset.shipCellAssets[shipAsset.coors.IndexOf(coor)];
                if (content.unitID == 0)
                {
                    return new ShipCell(this, coor, content, ShipCellStatus.Empty);
                }
                if (content.unitID == -1)
                {
                    return new ShipCell(this, coor, content, ShipCellStatus.None);
                }
                return new ShipCell(this, coor, content, ShipCellStatus.Equipped);
            }
            return null;
        });
    }
}
