using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    public class AchievementTests
    {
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
            // A run at its first bounty; the save then says the battle was won, with its kill and its
            // lines in the run's statistics (as the game writes them after the win).
            PlayerSession first = EncounterEventTests.StartRunPastTheTutorials();
            string run = Path.Combine(first.dataPath, "Save", "0", "Save", "wantedProcess.json");
            File.WriteAllText(run, File.ReadAllText(run).Replace("\"battleOver\":0", "\"battleOver\":1")
                .Replace("\"killEnemyIDs\":[]", "\"killEnemyIDs\":[101]").Replace("\"normalKill\":0", "\"normalKill\":1")
                .Replace("\"maxLinePower\":0", "\"maxLinePower\":6").Replace("\"maxTotalPower\":0", "\"maxTotalPower\":11"));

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
            Assert.Equal(6, (int)vanguard["maxLineTotal"]);
            Assert.Equal(11, (int)vanguard["maxRoundTotal"]);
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
            Assert.Equal(2, rows.Count(line => line.EndsWith("| Text | Best row 6")));
            Assert.DoesNotContain("Exception", game.errors + game.output);
        }
    }
}
