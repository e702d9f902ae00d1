using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Battle events: from total level 10 a bounty can carry one, shown in its battle, whose rule
    /// pays out when the battle ends.
    /// </summary>
    public class BattleEventTests
    {
        private const string cannon = "Ship/7/Name/Body/ShipUnit/11001/Name/Button";
        private const string cannon2 = cannon + "#2";
        private const string support = "Ship/7/Name/Body/ShipUnit/12001/Name/Button";

        private static string Drag(string core, string unit)
        {
            return "drag \"" + core + "\" \"" + unit + "\"";
        }

        [Fact]
        public void ABountyOffersBattleEventsAndTheChosenOnePaysOutAfterTheBattle()
        {
            // A level-10 player past the tutorials is offered Bram with the random talent Event
            // Broker (a choice of battle events on every bounty).
            PlayerSession game = PlayerSession.WithNewSave().ChangeSave(save =>
            {
                PlayerSession.FinishTutorials(save);
                save["totalLV"] = 10;
                save["saveDataShips"][0]["pilots"] = JsonNode.Parse(
                    "[{\"save_ID\":10001,\"seed\":1,\"shipID\":7,\"randomTalentIDs\":[20006,20005]}," +
                    "{\"save_ID\":10002,\"seed\":2,\"shipID\":7,\"randomTalentIDs\":[20001,20005]}]");
            });

            game.Run("wait 2", "click Continue", "wait 2", "click Vanguard", "wait 1", "click PilotPanel_0/SelectButton",
                "click SeedButton", "click SetSeedPanel/Input", "key BETEST00", "click SetSeedPanel/Confirm", "click Start", "wait 6", "show",
                "click WantedPanelBattleEventChoice(Clone)/1", "click Enter Battle", "wait 5", "show",
                Drag("4Purple", support), Drag("4White", cannon), Drag("3Blue", cannon), Drag("2White", cannon2), "key space", "wait 10",
                Drag("4White", cannon), Drag("3Blue", cannon2), Drag("2White", cannon2), "key space", "wait 10",
                Drag("2Purple", support), Drag("4Blue", cannon), Drag("2White", cannon2), "key space", "wait 10",
                Drag("3White", cannon), Drag("3Blue", cannon2), Drag("2White", cannon2), "key space", "wait 10", "show", "quit");

            string[] screens = game.output.Split("\n\n");
            // The first bounty offers two battle events; the second is chosen at first.
            string choice = "WantedPanel/backgroundBase/WantedPanelBattleEventChoice(Clone)/";
            Assert.Contains(choice + "Title | Text | Battle event", screens[0]);
            Assert.Contains(choice + "0 | Button\n", screens[0]);
            Assert.Contains(choice + "1 | Button | Chosen", screens[0]);
            Assert.DoesNotContain(choice + "2 |", screens[0]);
            // The chosen event is shown in the battle.
            Assert.Contains("BattlePanel/eventPanel/eventName | Text | Spare Time", screens[1]);
            Assert.Contains("BattlePanel/eventPanel/eventEffect | Text | Each round left before round 6 gives a day.", screens[1]);
            // Won in round 4: two rounds to spare give two more spare days among the rewards.
            Assert.DoesNotContain("BattlePanel", screens[2]);
            Assert.Contains("BountyPanel/Content/BountyCell(Clone)#4 | Button | +2 spare days", screens[2]);
            string run = File.ReadAllText(Path.Combine(game.dataPath, "Save", "0", "Save", "wantedProcess.json"));
            Assert.Contains("\"battleEventID\":2", run);
            Assert.Contains("\"extraDays\":2", run);
        }
    }
}
