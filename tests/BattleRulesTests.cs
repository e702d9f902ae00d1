using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The battle's rules, in-process: a row's result, the break gauge.</summary>
    public class BattleRulesTests
    {
        [Theory]
        [InlineData(7, 4, 3, ResultStatus.win)]
        [InlineData(2, 5, -3, ResultStatus.lose)]
        [InlineData(4, 4, 0, ResultStatus.equal)]
        public void ARowIsWonByTheHigherLaserTotalByTheDifference(int player, int enemy, int result, ResultStatus status)
        {
            BattleResultInfo row = new BattleResultInfo(0, null, null, 0, 0, player, enemy);
            // GetResult fills result and resultStatus, with result being the player total minus
            // the enemy total: 7 - 4 = 3 is a win, 2 - 5 = -3 a loss.
            row.GetResult();
            Assert.Equal(result, row.result);
            Assert.Equal(status, row.resultStatus);
        }

        [Fact]
        public void TheBreakGaugeBreaksAtZeroAndRefillsAfterTheSkippedTurn()
        {
            EnemyShipController enemy = new GameObject("Enemy").AddComponent<EnemyShipController>();
            // breakLimit is the value BreakRecover refills to, as the last assertion expects.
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

            // Damage beyond what is left stops at 0 (1 - 3 gives 0, not -2) and sets breakTurn.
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
    }
}
