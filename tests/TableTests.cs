/*
 * Checks the shipped data tables as the game loads them, through the Data*Manager singletons or
 * DataLoader directly. AssertNames is the shared check: every script column is reduced to a class
 * name and resolved by reflection against the base class the game expects for that table. The
 * layout test follows table paths to JSON assets under the resources root, then loads each through
 * ResourcesManager and checks the unit and controller names inside it. The last two tests drive
 * UnitData levelling and the treasure pool against the live tables; the pool test sets the shared
 * ShipDatasManager state and clears it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HarmonyLib;
using Tool.Database;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The shipped tables as the game reads them (Data*Manager over DataLoader): every name a row
    /// gives resolves to what the code makes of it.
    /// </summary>
    public class TableTests
    {
        /// <summary>
        /// Passes only for a class that exists, derives from or is TBase, and is concrete; the
        /// message names the table, row ID and path so a failing row can be found.
        /// </summary>
        private static void AssertNames<TBase>(string table, int id, string path)
        {
            // As the game resolves it: the last part of the path is a class name.
            Type type = AccessTools.TypeByName(FilePath.GetNameWithPath(path));
            // An abstract class would pass the assignability check alone, so it is rejected
            // separately.
            Assert.True(type != null && typeof(TBase).IsAssignableFrom(type) && !type.IsAbstract,
                table + " " + id + ": " + path + " is no " + typeof(TBase).Name);
        }

        [Fact]
        public void EveryScriptColumnNamesAClassOfItsKind()
        {
            foreach (DataShipUnit row in DataShipUnitManager.Instance().GetDataList())
            {
                AssertNames<ShipUnitSkill>("ShipUnit", row.ID, row.SkillPath);
            }
            foreach (DataTalent row in DataTalentManager.Instance().GetDataListByInGame(true))
            {
                AssertNames<TalentSkill>("Talent", row.ID, row.SkillPath);
            }
            foreach (DataTreasure row in DataTreasureManager.Instance().GetDataList())
            {
                AssertNames<TreasureSkill>("Treasure", row.ID, row.SkillPath);
            }
            foreach (DataBattleEvent row in DataBattleEventManager.Instance().GetDataListByInGame(true))
            {
                AssertNames<BattleEventSkill>("BattleEvent", row.ID, row.SkillPath);
            }
            // This table is read through DataLoader with its resource path rather than through a
            // manager.
            foreach (DataBattleChoiceOption row in DataLoader.Load<DataBattleChoiceOption>("Data/BattleChoiceOption"))
            {
                AssertNames<BattleChoiceOption>("BattleChoiceOption", row.ID, row.OptionScript);
            }
            foreach (DataPilot row in DataPilotManager.Instance().GetDataListByInGame(true))
            {
                AssertNames<PilotMono>("Pilot", row.ID, row.PilotMonologue);
                // A pilot's Talent ID must also match a talent row.
                Assert.NotNull(DataTalentManager.Instance().GetDataByID(row.Talent));
            }
            foreach (DataShip row in DataShipManager.Instance().GetDataList())
            {
                AssertNames<ShipSkill>("Ship", row.ID, row.ShipSkill);
            }
            foreach (DataEncounterEvents row in DataEncounterEventsManager.Instance().GetDataList())
            {
                foreach (string option in new[] { row.OptionScript1, row.OptionScript2, row.OptionScript3 })
                {
                    // Empty option slots are skipped, since an encounter may offer fewer than
                    // three options.
                    if (!string.IsNullOrEmpty(option))
                    {
                        AssertNames<OptionContent>("EncounterEvents", row.ID, option);
                    }
                }
            }
        }

        [Fact]
        public void EveryShipLayoutATableNamesIsShippedWithItsController()
        {
            // The existence check comes before Load, so a missing layout fails with its path as
            // the message.
            string root = UnityEngine.Resources.root;
            List<string> enemyLayouts = new List<string>();
            foreach (DataEnemyShip row in DataEnemyShipManager.Instance().GetDataListByInGame(true))
            {
                // All four layout columns of each enemy row are collected; a layout shared by
                // several rows is simply checked again.
                enemyLayouts.AddRange(new[] { row.ShipDataPath, row.ShipDataPath_1, row.ShipDataPath_2, row.ShipDataPath_3 });
            }
            foreach (string layout in enemyLayouts)
            {
                string path = FilePath.enemyScriptPath + layout;
                Assert.True(File.Exists(Path.Combine(root, path + ".json")), path);
                EnemyShipAsset asset = Singleton<ResourcesManager>.Instance().Load<EnemyShipAsset>(path);
                // The coordinate list and the cell asset list must be the same length.
                Assert.Equal(asset.coors.Count, asset.shipCellAssets.Count);
                // An asset has no row ID of its own, so 0 is passed for the message.
                AssertNames<AIController>("EnemyShipAsset", 0, asset.controller);
            }
            foreach (DataBossFight row in DataLoader.Load<DataBossFight>("Data/BossFight"))
            {
                // Boss layouts are only checked for existence, and their path is used without the
                // enemy script prefix.
                Assert.True(File.Exists(Path.Combine(root, row.ShipDataPath + ".json")), row.ShipDataPath);
            }
            foreach (DataShip row in DataShipManager.Instance().GetDataList())
            {
                Assert.True(File.Exists(Path.Combine(root, row.ShipDataPath + ".json")), row.ShipDataPath);
                PlayerShipAsset asset = Singleton<ResourcesManager>.Instance().Load<PlayerShipAsset>(row.ShipDataPath);
                Assert.Equal(asset.coors.Count, asset.shipCellAssets.Count);
                // A unit a layout starts with is a unit of the table.
                foreach (PlayerShipCellAsset cell in asset.shipCellAssets)
                {
                    // A unitID of 0 or below is an empty cell; any other must give a row at the
                    // cell's level.
                    Assert.True(cell.unitID <= 0 || UnitData.GetDataShipUnit(cell.unitID, cell.unitLv) != null, row.ShipDataPath + " " + cell.unitID);
                }
            }
        }

        [Fact]
        public void AUnitLevelsThroughItsRowsAndReadsTheRowOfItsLevel()
        {
            // The test assumes unit 11001 has three rows in level order: level 1 reads rows[0],
            // two LvUp calls reach rows[2], and a third fails.
            List<DataShipUnit> rows = DataShipUnitManager.Instance().GetDataListByID(11001);
            UnitData unit = new UnitData(11001, 1);
            Assert.Same(rows[0], unit.GetData());
            // A level change drops the read row: the next read is the new level's.
            Assert.True(unit.LvUp());
            Assert.Same(rows[1], unit.GetData());
            Assert.True(unit.LvUp());
            // No row above the last level.
            Assert.False(unit.LvUp());
            Assert.Same(rows[2], unit.GetData());
        }

        [Fact]
        public void TheOtherShipsTreasurePoolLeavesOutTheCurrentShipsOwn()
        {
            // A treasure whose Pros list the current ship is its own, not another ship's.
            ShipDatasManager ships = Singleton<ShipDatasManager>.Instance();
            ships.currentPlayerShipData = new PlayerShipData(7);
            try
            {
                // The ID is read back from the ship data rather than assumed to be 7.
                int ship = ships.currentPlayerShipData.GetSaveDataID();
                Assert.Empty(RandomTypes.GetOtherTreasurePool().Where(d => d.Pros.Contains(ship)).Select(d => d.ID));
            }
            finally
            {
                // Clearing the shared current ship keeps later tests from seeing it.
                ships.currentPlayerShipData = null;
            }
        }
    }
}
