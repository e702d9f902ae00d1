using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    public class AchievementTests
    {
        private const string cannon = "Ship/7/Name/Body/ShipUnit/11001/Name/Button";
        private const string cannon2 = cannon + "#2";
        private const string support = "Ship/7/Name/Body/ShipUnit/12001/Name/Button";

        private static string Drag(string core, string unit)
        {
            return "drag \"" + core + "\" \"" + unit + "\"";
        }

        private static JsonNode Profile(string dataPath)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "Save/Data/datas.json")))["saveDatas"][0];
        }

        private static JsonNode Vanguard(JsonNode profile)
        {
            return profile["statisticDatas"].AsArray().First(data => (int)data["pro"] == 7);
        }

        [Fact]
        public void AWonBattleCountsIntoTheShipsStatisticsWhenTheRunIsGivenUpAndTheCreditsEarnTheirAchievement()
        {
            // The first battle, played to a win as in BattleTests.
            PlayerSession first = new PlayerSession().Run(
                "wait 2", "click New Game", "click Slot_0", "click Confirm", "wait 2", "click Close",
                "click Vanguard", "click Start", "wait 8", "click Got it", "wait 2", "click Got it", "click Got it",
                "click Enter Battle", "wait 3",
                Drag("2White", cannon), Drag("2White", cannon2), Drag("3White", cannon), Drag("4White", cannon2),
                "click Next", "key space", "wait 10", "click Next", "click Part3",
                Drag("3White", cannon), Drag("3White", cannon2), Drag("2Purple", support), "key space", "wait 10",
                Drag("3White", cannon), Drag("2Blue", cannon2), Drag("2Blue", cannon2), "key space", "wait 10",
                Drag("5White", cannon), Drag("4White", cannon2), Drag("3Purple", support), "key space", "wait 10", "quit");

            // The kill is the run's until the run ends; the ship's statistics are still empty.
            JsonNode run = JsonNode.Parse(File.ReadAllText(Path.Combine(first.dataPath, "Save/0/Save/wantedProcess.json")));
            Assert.Single(run["processStatistics"]["killEnemyIDs"].AsArray());
            JsonNode before = Profile(first.dataPath);
            Assert.Equal(0, (int)Vanguard(before)["enemyCount"]);
            Assert.Equal(0, (int)Vanguard(before)["totalLose"]);
            // The tutorial battle reaches none of the battle achievements' counts.
            Assert.All(before["achievementDatas"].AsArray(), achievement => Assert.Equal(0, (int)achievement["count"]));

            // The player has seen the Re tutorial, so the menu offers the encyclopedia.
            first.ChangeSave(save => save["tutorials"].AsArray().First(t => (string)t["panelName"] == "UI/Tutorial/Tutorial_Re")["isOver"] = true);

            PlayerSession game = new PlayerSession(first.dataPath).Run(
                "wait 2", "click Give Up", "click Confirm", "wait 3", "click Continue", "wait 3", "click Back", "wait 2",
                "click NameList", "wait 2", "click CloseButton", "wait 2",
                "click Dic", "wait 1", "click AchievementAndStatisctics", "wait 1", "show", "quit");

            // Giving up is a loss of the Vanguard with its one kill, its lines and its time.
            JsonNode after = Profile(first.dataPath);
            JsonNode vanguard = Vanguard(after);
            Assert.Equal(1, (int)vanguard["totalLose"]);
            Assert.Equal(0, (int)vanguard["totalWin"]);
            Assert.Equal(1, (int)vanguard["enemyCount"]);
            Assert.Equal(0, (int)vanguard["bossCount"]);
            Assert.Equal(0, (int)vanguard["winningStreak"]);
            Assert.Equal(-1, (int)vanguard["fastestTime_S"]);
            Assert.InRange((int)vanguard["maxLineTotal"], 1, (int)vanguard["maxRoundTotal"]);
            Assert.True((int)vanguard["playTime_M"] * 60 + (int)vanguard["playTime_S"] > 0);
            Assert.All(after["statisticDatas"].AsArray().Where(data => (int)data["pro"] != 7),
                data => Assert.Equal(0, (int)data["totalLose"]));
            // Opening the credits is the one achievement this session earns.
            Assert.Equal(new[] { 11001 }, after["achievementDatas"].AsArray()
                .Where(achievement => (int)achievement["count"] > 0).Select(achievement => (int)achievement["id"]).ToArray());
            Assert.Equal(1, (int)after["achievementDatas"].AsArray().First(achievement => (int)achievement["id"] == 11001)["count"]);

            // The statistics page shows the loss and the kill, for the ship and in the total.
            string page = game.output.Split("\n\n").Last(screen => screen.Contains("StatisticsDicSlot"));
            string[] rows = page.Split('\n').Where(line => line.Contains("StatisticsDicSlot(Clone)")).ToArray();
            Assert.Equal(2, rows.Count(line => line.EndsWith("| Text | Losses 1")));
            Assert.Equal(2, rows.Count(line => line.EndsWith("| Text | Enemies defeated 1")));
            Assert.Equal(2, rows.Count(line => line.EndsWith("| Text | Best row " + (int)vanguard["maxLineTotal"])));
            Assert.DoesNotContain("Exception", game.errors + game.output);
        }
    }
}
