using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The options of a new run on the ship selection: the difficulty, the pilot offers and their
    /// reroll, and the seed, which replays a run.
    /// </summary>
    public class NewRunSetupTests
    {
        /// <summary>
        /// A save made through the game, then raised as a player's who had played more: total level
        /// 10 (random talents, the seed button), 3 rolls, and the first ship beaten up to difficulty 3.
        /// </summary>
        private static string SaveAtLevel10()
        {
            return PlayerSession.WithNewSave().ChangeSave(save =>
            {
                save["totalLV"] = 10;
                save["roll"] = 3;
                save["saveDataShips"][0]["difficulty"] = 3;
            }).dataPath;
        }

        private static readonly string[] toTheShip = { "wait 2", "click Continue", "wait 2", "click Close", "click Vanguard", "wait 1" };

        private static readonly string[] startToTheBounty = { "click Start", "wait 8", "click Got it", "wait 2", "click Got it", "click Got it", "show" };

        private static string Line(string screen, string path)
        {
            return screen.Split('\n').First(line => line.Contains(path));
        }

        private static JsonNode Run(PlayerSession game)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(game.dataPath, "Save/0/Save/wantedProcess.json")));
        }

        [Fact]
        public void ASeedGivenInAnotherSessionReplaysTheRun()
        {
            PlayerSession first = new PlayerSession(SaveAtLevel10()).Run(toTheShip.Concat(new[]
            {
                "click PilotPanel_1/SelectButton", "wait 1", "click SeedButton", "show",
                "click Input", "key SEED1234", "click Confirm", "show",
            }).Concat(startToTheBounty).Concat(new[] { "click right/Seed", "show" }).ToArray());

            string[] screens = first.output.Split("\n\n");
            Assert.Contains("SetSeedPanel/Input | InputField | \"\"", screens[0]);
            Assert.Contains("SetSeedPanel/Confirm | Button | Confirm", screens[0]);
            // The seed is the typed world part and the chosen pilot's part.
            string seed = Line(screens[1], "ShipSelectPanel/rightContent/SeedButton").Split(" | Seed ")[1];
            Assert.StartsWith("SEED1234-", seed);
            string pilot = Line(screens[1], "SelectButton | Button | Selected").Split("/SelectButton")[0];
            string pilotName = Line(screens[1], pilot + "/Name").Split(" | ")[2];
            // The banner tells the run's seed.
            Assert.Contains("CommonTips/des | Text | Seed " + seed, screens[3]);

            // Another player's save, with other offers, given the same seed once a pilot is picked.
            PlayerSession second = new PlayerSession(SaveAtLevel10()).Run(toTheShip.Concat(new[]
            {
                "click PilotPanel_0/SelectButton", "wait 1", "click SeedButton", "click Input", "key " + seed, "click Confirm", "show",
            }).Concat(startToTheBounty).ToArray());

            string[] again = second.output.Split("\n\n");
            Assert.Contains("ShipSelectPanel/rightContent/SeedButton | Button | Seed " + seed, again[0]);
            Assert.Contains("TalentPanel/PilotPanel_0/Name | Text | " + pilotName, again[0]);
            Assert.Contains("TalentPanel/PilotPanel_0/SelectButton | Button | Selected", again[0]);
            // The same first bounty, rewards and start.
            foreach (string path in new[] { "WantedPanel/CrimeName", "WantedPanel/Ship", "BannerPanel/left/Coin/coinText", "BannerPanel/bannerHover/headName" })
            {
                Assert.Equal(Line(screens[2], path), Line(again[1], path));
            }
            Assert.Equal(
                screens[2].Split('\n').Count(line => line.Contains("RewardContent/RewardTag")),
                again[1].Split('\n').Count(line => line.Contains("RewardContent/RewardTag")));
            JsonNode run = Run(first);
            JsonNode replay = Run(second);
            Assert.Equal(seed, (string)replay["full_seed"]);
            Assert.Equal(run["currentWanted"].ToJsonString(), replay["currentWanted"].ToJsonString());
            Assert.Equal(run["wantedPhases"]["enemyIDs"].ToJsonString(), replay["wantedPhases"]["enemyIDs"].ToJsonString());
        }

        [Fact]
        public void AShipKeepsItsPilotOffersWhenAnotherShipIsPickedAndThenItAgain()
        {
            PlayerSession game = new PlayerSession(SaveAtLevel10()).Run(toTheShip.Concat(new[]
            {
                "show", "click Shifter", "wait 1", "click Vanguard", "wait 1", "show",
            }).ToArray());

            string[] screens = game.output.Split("\n\n");
            string[] before = screens[0].Split('\n').Where(line => line.Contains("TalentPanel/PilotPanel_")).ToArray();
            Assert.Contains(before, line => line.Contains("PilotPanel_2/Name | Text |"));
            Assert.Equal(before, screens[1].Split('\n').Where(line => line.Contains("TalentPanel/PilotPanel_")));
        }

        [Fact]
        public void ARerollSpendsARollAndOffersTheChosenPilotAndTheChosenDifficultyAppliesToTheRun()
        {
            PlayerSession game = new PlayerSession(SaveAtLevel10()).Run(toTheShip.Concat(new[]
            {
                "show", "click Up", "click Up", "click Up", "click Up", "show", "click Down", "show",
                "click SelectPilotButton", "wait 1", "show",
                "click ShipContentForPilot(Clone)/PilotHead(Clone)/buttonExtension#3", "wait 1",
                "click RollButton", "show", "click PilotPanel_0/SelectButton", "wait 1", "show",
                "click Start", "wait 5", "show",
            }).Concat(startToTheBounty.Skip(2)).ToArray());

            string[] screens = game.output.Split("\n\n");
            // Three pilots are offered, each with two random talents, and three rolls are left.
            foreach (string panel in new[] { "PilotPanel_0", "PilotPanel_1", "PilotPanel_2" })
            {
                Assert.Contains("TalentPanel/" + panel + "/RandomTalents/TalentSlotAndDes(Clone)/talentName#2 | Text |", screens[0]);
            }
            Assert.Contains("ShipSelectPanel/centerContent/RollButton | Button | Roll 3", screens[0]);
            Assert.Contains("ShipSelectPanel/Difficulty/DifficultyNumText | Text | 0", screens[0]);
            Assert.Contains("ShipSelectPanel/Difficulty/Up | Button | >", screens[0]);
            Assert.DoesNotContain("ShipSelectPanel/Difficulty/Down | Button", screens[0]);
            // Up stops at the ship's highest difficulty.
            Assert.Contains("ShipSelectPanel/Difficulty/DifficultyNumText | Text | 3", screens[1]);
            Assert.DoesNotContain("ShipSelectPanel/Difficulty/Up | Button", screens[1]);
            Assert.Contains("ShipSelectPanel/Difficulty/DifficultyInfoHighest | Text | Difficulty 2: your ship starts the run damaged.", screens[2]);
            // Choose Pilot lists the ship's pilots, by the level that unlocks them, after an empty head.
            Assert.Contains("PilotSelectPanel/baseContent/ShipContentForPilot(Clone)/PilotHeadEmpty(Clone)/buttonExtension | Button", screens[3]);
            Assert.Contains("PilotSelectPanel/baseContent/ShipContentForPilot(Clone)/PilotHead(Clone)/buttonExtension#3 | Button", screens[3]);
            Assert.Contains("PilotSelectPanel/unlock | Text | Unlocked 3/3", screens[3]);
            // A reroll spends a roll and offers the chosen pilot (the third, Cora) first; choosing a
            // pilot hides the reroll.
            Assert.DoesNotContain("PilotSelectPanel", screens[4]);
            Assert.Contains("ShipSelectPanel/centerContent/RollButton | Button | Roll 2", screens[4]);
            Assert.Contains("TalentPanel/PilotPanel_0/Name | Text | Cora", screens[4]);
            Assert.Contains("TalentPanel/PilotPanel_0/SelectButton | Button | Selected", screens[5]);
            Assert.DoesNotContain("RollButton", screens[5]);
            JsonNode save = JsonNode.Parse(File.ReadAllText(Path.Combine(game.dataPath, "Save/Data/datas.json")))["saveDatas"][0];
            Assert.Equal(2, (int)save["roll"]);
            Assert.Equal(1, (int)save["statisticDatas"][0]["rerollTimes"]);
            // Difficulty 2 starts the run 8 hull down and shows its level on the banner.
            Assert.Contains("BannerPanel/left/HP/hpText | Text | 22/30", screens[7]);
            Assert.Contains("BannerPanel/center/Advance/advanceLV | Text | 2", screens[7]);
            Assert.Contains("BannerPanel/bannerHover/headName | Text | Trader - Cora", screens[7]);
            // Her talents are the run's: her own and her two random ones on the banner, and her own
            // (Investor) adds 5 coins to the 12 a run starts with.
            Assert.Equal(3, screens[7].Split('\n').Count(line => line.Contains("talentBase/TalentSlotResult(Clone)/talentSlot/buttonExtension")));
            Assert.True(int.Parse(Line(screens[7], "BannerPanel/left/Coin/coinText").Split(" | ")[2]) >= 17);
            // The pilot greets the run in its own words as it starts.
            Assert.Contains("MonologuePanel/Monologue(Clone)/pilot | Text | Cora", screens[6]);
            string greeting = Line(screens[6], "MonologuePanel/Monologue(Clone)/text");
            Assert.True(greeting.EndsWith("Coins loaded. Let's make a profit.") || greeting.EndsWith("Every bounty has a price. Let's collect."), greeting);
            JsonNode advance = Run(game)["processAdvance"];
            Assert.Equal(2, (int)advance["lv"]);
            Assert.True((bool)advance["advance_hurtInStart"]);
            Assert.False((bool)advance["advance_shopPriceHigher"]);
        }
    }
}
