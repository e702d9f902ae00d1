using Xunit;

namespace Tests
{
    public class HistoryTests
    {
        [Fact]
        public void AGivenUpRunOpensItsStatisticsFromTheHistory()
        {
            PlayerSession first = new PlayerSession().Run("wait 2", "click New Game", "click Slot_0", "click Confirm", "wait 2",
                "click Close", "click Vanguard", "click Start", "wait 8", "click Got it", "wait 2", "quit");

            PlayerSession game = new PlayerSession(first.dataPath).Run("wait 2", "click Give Up", "click Confirm", "wait 3",
                "click Continue", "wait 3", "click Back", "wait 2", "click History", "wait 2",
                "click HistorySlot(Clone)/Open", "wait 3", "show", "click Back", "wait 2", "show", "quit");

            string[] screens = game.output.Split("\n\n");
            // The past run is loaded with its statistics; a lost run offers no boss rush.
            Assert.Contains("HistoryProcessStatistics/Title | Text | Run Statistics", screens[0]);
            Assert.Contains("HistoryProcessStatistics/content/enemyTextRow/enemyText | Text | 0", screens[0]);
            Assert.Contains("HistoryProcessStatistics/content/enemyBossRow/enemyBoss | Text | None", screens[0]);
            Assert.Contains("HistoryProcessStatistics/content/unitTextRow/unitText | Text | 0 (0 common, 0 rare, 0 epic)", screens[0]);
            Assert.Contains("HistoryProcessStatistics/Back | Button | Back", screens[0]);
            Assert.DoesNotContain("HistoryProcessStatistics/BossFight | Button", screens[0]);
            Assert.Contains("BannerPanel/bannerHover/headName | Text | Rookie Hunter - Ada", screens[0]);
            // Back returns to the history list and puts the run away again.
            Assert.Contains("HistoryPanel/content/HistorySlot(Clone)/shipText | Text | Vanguard", screens[1]);
            Assert.DoesNotContain("BannerPanel", screens[1]);
        }
    }
}
