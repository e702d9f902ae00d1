using System;
using System.Runtime.CompilerServices;
using Tool.Database;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The battle's rules, in-process: a row's result, the break gauge and its treasure, teleports,
    /// the battleground's colour filter, a skill's clone.
    /// </summary>
    public class BattleRulesTests
    {
        [Theory]
        [InlineData(7, 4, 3, ResultStatus.win)]
        [InlineData(2, 5, -3, ResultStatus.lose)]
        [InlineData(4, 4, 0, ResultStatus.equal)]
        public void ARowIsWonByTheHigherLaserTotalByTheDifference(int player, int enemy, int result, ResultStatus status)
        {
            BattleResultInfo row = new BattleResultInfo(0, null, null, 0, 0, player, enemy);
            row.GetResult();
            Assert.Equal(result, row.result);
            Assert.Equal(status, row.resultStatus);
        }

        [Fact]
        public void TheBreakGaugeBreaksAtZeroAndRefillsAfterTheSkippedTurn()
        {
            EnemyShipController enemy = new GameObject("Enemy").AddComponent<EnemyShipController>();
            BreakSystem gauge = new BreakSystem
            {
                enemyShipController = enemy,
                breakLimit = 2,
                breakCount = new DynamicValue<int>(2),
                breakCountPreview = new DynamicValue<int>(2),
            };

            gauge.BreakCount(1);
            Assert.Equal(1, gauge.breakCount.Value);
            Assert.False(gauge.breakTurn);

            gauge.BreakCount(3);
            Assert.Equal(0, gauge.breakCount.Value);
            Assert.True(gauge.breakTurn);

            // While broken, nothing refills it; once the skipped turn has passed, it refills.
            gauge.BreakRecover();
            Assert.Equal(0, gauge.breakCount.Value);
            enemy.AISequence.breakTurn = 0;
            gauge.BreakRecover();
            Assert.Equal(2, gauge.breakCount.Value);
        }

        [Fact]
        public void TheFirstBreakOfEachTurnGivesTheCannonsAddedPowerOnce()
        {
            // A treasure that gives each own cannon 1 added power at the first break of a turn:
            // a second break in the same turn gives nothing, the first of the next turn gives again.
            // The ship holds one cannon, built as the ship's visual builds its units.
            Fixtures.FreshEngine();
            ShipDatasManager ships = Singleton<ShipDatasManager>.Instance();
            ItemManager items = Singleton<ItemManager>.Instance();
            PlayerShipData data = ships.currentPlayerShipData = new PlayerShipData(7);
            PlayerShipController ship = new GameObject("Ship").AddComponent<PlayerShipController>();
            ship.shipData = data;
            ShipCell cell = data.GetEquipedShipCells().Find(c => c.unitData.GetData().Type == (int)ShipUnitTag.Cannon);
            PlayerShipUnitController cannon = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipUnitResources).AddComponent<PlayerShipUnitController>();
            cannon.InitShipUnit(ship, cell);
            items.AddTreasure(new DataTreasure { ID = 999002, SkillPath = "Skills/Treasures/" + nameof(TS_FirstBreakPowerAdded), Args = new[] { 1 } });
            items.treasures[0].skill.OnInitController(ship);
            EnemyShipController enemy = new GameObject("Enemy").AddComponent<EnemyShipController>();
            BreakSystem gauge = new BreakSystem { enemyShipController = enemy, breakCount = new DynamicValue<int>(1) };
            try
            {
                gauge.Break();
                enemy.AISequence.breakTurn = 0;
                gauge.Break();
                Assert.Equal(1, cannon.GetUnitPowerAddedTotal());

                Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnInit);
                enemy.AISequence.breakTurn = 0;
                gauge.Break();
                Assert.Equal(2, cannon.GetUnitPowerAddedTotal());
            }
            finally
            {
                items.ClearTreasure();
                Fixtures.FreshEngine();
                ships.currentPlayerShipData = null;
            }
        }

        [Fact]
        public void AForcedTeleportIsNotUndoneByAPreviewThatMovedNothing()
        {
            // A teleport preview onto the cell itself moves nothing. Once it has ended, a forced
            // teleport of that cell stays when the next preview ends.
            EnemyShipData data = new EnemyShipData(101);
            data.InitGrid();
            EnemyShipController enemy = new GameObject("Enemy").AddComponent<EnemyShipController>();
            enemy.shipData = data;
            Vector2Int from = data.shipAsset.coors[0], to = data.shipAsset.coors[1];
            ShipCell cell = data.grid.GetContent(from.x, from.y);

            enemy.StartTeleportPreview(cell, cell);
            enemy.TeleportPreviewOver();
            enemy.StartTeleportForce(from, to);
            enemy.TeleportPreviewOver();

            Assert.Equal(to, cell.coor);
            Assert.Same(cell, data.grid.GetContent(to.x, to.y));
        }

        [Fact]
        public void TheColourFilterMovesToTheNewBattleground()
        {
            // The filter set on one battleground follows to the next one and tints it.
            Fixtures.FreshEngine();
            new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            Define.globalLight = new GameObject("Global Light 2D").AddComponent<UnityEngine.Rendering.Universal.Light2D>();
            BackgroundManager backgrounds = Singleton<BackgroundManager>.Instance();
            backgrounds.Init();
            Color red = new Color(1, 0, 0, 0.5f), blue = new Color(0, 0, 1, 0.5f);

            backgrounds.LoadBattleground("Background_1");
            backgrounds.SetColorFilterToCurrentBackground(red);
            Transform filter = backgrounds.currentBackgroundController.transform.Find("BattlegroundColorFilter(Clone)");
            backgrounds.LoadBattleground("Background_2");
            backgrounds.SetColorFilterToCurrentBackground(blue);

            Assert.Same(backgrounds.currentBackgroundController.transform, filter.parent);
            Assert.Equal(blue, filter.GetComponent<SpriteRenderer>().color);
        }

        [Fact]
        public void CollectingACloneOfASkillLeavesItsUnitsBuffs()
        {
            // Skill_SelfPowerUp counts down: in battle its unit holds a Buff_CountDown. A clone of the
            // skill shares that unit; its collection must not take the buff away.
            ShipShowController ship = Fixtures.ShowShip(new UnitData(11003, 1));
            try
            {
                ShipUnitController unit = ship.shipData.FindShipUnitByCoor(0, 1);
                unit.skill.OnInitController(unit);
                DropAClone(unit.skill);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                EngineLoop.Step();

                Assert.NotNull(unit.GetBuff<Buff_CountDown>());
            }
            finally
            {
                EngineLoop.Reset();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DropAClone(ShipUnitSkill skill)
        {
            skill.Clone();
        }
    }
}
