/*
 * Tests the run rules in process, without the player. Each test builds a run with
 * Fixtures.SeededRun and calls the code under test inside a using block of Fixtures.Run on that
 * run. Expected values come from the data tables or from stated prices. The rules covered are how
 * difficulty scales an enemy, how the custom HP percentage scales and floors it, how shop prices
 * rise, and how a bounty draws one enemy per phase.
 */
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules a run is played under: difficulty (ProcessAdvance), custom mode (CusMod), the
    /// phases of a bounty (WantedPhases) and shop prices.
    /// </summary>
    public class RunRuleTests
    {
        [Fact]
        public void DifficultyPicksTheEnemyLayoutHitPointsAndBreakLimit()
        {
            // Expected values are read from row 101 rather than fixed, so the test follows the
            // table.
            DataEnemyShip row = DataEnemyShipManager.Instance().GetDataByID(101);
            // Level: layout, HP, break limit.
            var expected = new (int lv, string layout, int hp, int breakLimit)[]
            {
                (0, row.ShipDataPath, row.HP, row.BreakCount),
                (1, row.ShipDataPath_1, row.HP, row.BreakCount),
                (4, row.ShipDataPath_1, row.HP_1, row.BreakCount),
                (5, row.ShipDataPath_2, row.HP_1, row.BreakCount),
                (7, row.ShipDataPath_2, row.HP_1, row.BreakCount_1),
                (8, row.ShipDataPath_3, row.HP_1, row.BreakCount_1),
            };
            // Between consecutive levels only one value changes. The layout moves at 1, 5 and 8,
            // HP at 4, and the break limit at 7. For example, level 4 has layout _1 and HP_1 but
            // still the base break limit.
            foreach (var level in expected)
            {
                // A new seeded run is made for each level. Its second argument is the difficulty
                // level of the row.
                using (Fixtures.Run(Fixtures.SeededRun("_LV", level.lv)))
                {
                    EnemyShipData enemy = new EnemyShipData(101);
                    // Assert.Same requires the enemy to hold the very object the resource manager
                    // returns for that path, not an equal copy.
                    Assert.Same(Singleton<ResourcesManager>.Instance().Load<EnemyShipAsset>(FilePath.enemyScriptPath + level.layout), enemy.shipAsset);
                    Assert.Equal(level.hp, enemy.maxHP);
                    // A new enemy starts at full health.
                    Assert.Equal(level.hp, enemy.currentHP);
                    Assert.Equal(level.breakLimit, enemy.breakLimit);
                }
            }
        }

        [Fact]
        public void CustomEnemyHitPointsScaleAndNeverReachZero()
        {
            // At level 4 the base HP is HP_1, as in the table of the test above.
            WantedProcess run = Fixtures.SeededRun("_CUS", 4);
            run.isCusMod = true;
            run.cusMod = new CusMod();
            int hp = DataEnemyShipManager.Instance().GetDataByID(101).HP_1;
            using (Fixtures.Run(run))
            {
                // The percentage is changed after the run is opened. A new EnemyShipData is built
                // for each value, so one run covers both cases. For example, 150 gives HP_1 * 1.5
                // truncated to int.
                run.cusMod.enemyHP = 150;
                Assert.Equal((int)(hp * 1.5f), new EnemyShipData(101).maxHP);
                run.cusMod.enemyHP = 1;
                // At 1 percent the result is expected to be exactly 1.
                Assert.Equal(1, new EnemyShipData(101).maxHP);
            }
        }

        [Fact]
        public void ShopPricesRiseAtLevelThreeAndWithTheCustomPercentage()
        {
            // The first treasure of rarity 1 is the item whose price is checked.
            DataTreasure blue = DataTreasureManager.Instance().GetDataList().First(t => t.Rare == 1);
            // Opens the given run, prices the treasure with the normal shop rule, and closes the
            // run again.
            int Price(WantedProcess run)
            {
                using (Fixtures.Run(run))
                {
                    ShopPrice price = new ShopPrice_Normal();
                    price.Init(new ShopItemTreasure(blue));
                    return price.GetPrice();
                }
            }
            // 16 at level 2 and 19 at level 3, so the rise starts at level three.
            Assert.Equal(16, Price(Fixtures.SeededRun("_P", 2)));
            Assert.Equal(19, Price(Fixtures.SeededRun("_P", 3)));
            WantedProcess custom = Fixtures.SeededRun("_P", 3);
            custom.isCusMod = true;
            custom.cusMod = new CusMod { shopPrice = -50 };
            // The custom percentage moves the rate the higher price is multiplied by: 19 * 0.5.
            Assert.Equal(9, Price(custom));
        }

        [Fact]
        public void ABountyWalksItsPhasesWithOneEnemyOfEachPhasesTier()
        {
            // There are three phases of four enemy slots each. The insert below adds a fifth slot
            // to the last phase, which makes 13 slots.
            WantedPhases phases = new WantedPhases();
            phases.InitPhase(new List<int> { 11, 12, 101, 1001 }, new List<int> { 21, 22, 201, 2001 }, new List<int> { 31, 32, 301, 3001 });
            // The extra boss of level 8 comes before the last fight.
            phases.phases[2].Insert(phases.phases[2].Count - 1, 4001);

            // The pool of in-game enemies is drawn from inside a seeded run, so the draw repeats
            // between test runs.
            List<int> pool = DataEnemyShipManager.Instance().GetDataListByInGame(true).Select(e => e.ID).ToList();
            using (Fixtures.Run(Fixtures.SeededRun("_PHASES")))
            {
                phases.InitEnemyIDs(pool);
            }
            List<int> seen = new List<int>();
            List<string> progress = new List<string>();
            // The current enemy is read before AddCurrentPhase moves on, so the first slot counts.
            // The loop ends when AddCurrentPhase returns false after the last slot.
            do
            {
                int enemy = phases.GetCurrentEnemyID();
                Assert.NotEqual(-1, enemy);
                // Each drawn enemy has the phase type that the reward row of its phase asks for.
                Assert.Equal(DataRewardManager.Instance().GetDataByPhase(phases.GetCurrentPhase()).EnemyPhaseType,
                    DataEnemyShipManager.Instance().GetDataByID(enemy).EnemyPhaseType);
                seen.Add(enemy);
                progress.Add(phases.GetCurrentProcess());
            }
            while (phases.AddCurrentPhase());

            Assert.Equal(13, seen.Count);
            // Drawn enemies leave the pool: none comes twice in a bounty.
            Assert.Equal(13, seen.Distinct().Count());
            // No drawn ID is left in the list, so InitEnemyIDs removes its draws from the list it
            // was given.
            Assert.Empty(seen.Intersect(pool));
            // Progress counts from one: index 4 is the fifth slot, shown as "5/13".
            Assert.Equal("1/13", progress[0]);
            Assert.Equal("5/13", progress[4]);
            Assert.Equal("13/13", progress[12]);
        }
    }
}
