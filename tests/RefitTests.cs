using System.IO;
using Xunit;

namespace Tests
{
    public class RefitTests
    {
        private static string ShipSave(PlayerSession game)
        {
            return Path.Combine(game.dataPath, "Save", "0", "Save", "ship.json");
        }

        [Fact]
        public void TheBountyDockRepairsTheHullOnceAPhase()
        {
            PlayerSession started = EncounterEventTests.StartRunPastTheTutorials();
            // The hull took a beating before the run was taken up again.
            File.WriteAllText(ShipSave(started), File.ReadAllText(ShipSave(started)).Replace("\"currentHP\":30", "\"currentHP\":10"));
            PlayerSession game = new PlayerSession(started.dataPath).Run(
                "wait 2", "click Continue", "wait 3", "show", "click Bounty Dock", "click Repair the hull.", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("/hpText | Text | 10/30\n", screens[0]);
            Assert.Contains("/hpText | Text | 30/30\n", screens[1]);
            // Its price: the dock is spent for this phase, and the run is saved repaired.
            Assert.DoesNotContain("| Button | Bounty Dock", screens[1]);
            Assert.Contains("| Button | Bounty Shop", screens[1]);
            Assert.Contains("\"currentHP\":30", File.ReadAllText(ShipSave(game)));
            Assert.Contains("{\"id\":140,\"finished\":true}", File.ReadAllText(Path.Combine(game.dataPath, "Save", "0", "Save", "wantedProcess.json")));
        }

        [Fact]
        public void TheBountyWorkshopUpgradesTheUnitDraggedIntoItsSlot()
        {
            PlayerSession game = EncounterEventTests.StartRunPastTheTutorials(
                "click Bounty Workshop", "click Upgrade a unit.", "show",
                "drag 12001/Name/Button Slot_0", "show", "click Confirm", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("ChangeUnitPanel/Text | Text | Upgrade a unit.", screens[0]);
            Assert.Contains("ChangeUnitPanel/Slots/Slot_0 | Button", screens[0]);
            Assert.DoesNotContain("ChangeUnitPanel/OverButton | Button", screens[0]);
            // The unit in the slot is shown as it is and as it will be.
            Assert.Contains("ChangeUnitPanel/UnitInfoArea/UnitPanel/ItemTips(Clone)/baseTran/BaseDes(Clone)/Text | Text | Loading it restores 1 Shield.", screens[1]);
            Assert.Contains("ChangeUnitPanel/UnitInfoArea/ChangePanel/ItemTips(Clone)/baseTran/BaseDes(Clone)/Text | Text | Loading it restores 2 Shield.", screens[1]);
            Assert.Contains("ChangeUnitPanel/OverButton | Button | Confirm", screens[1]);
            // Confirmed, the workshop is spent and the ship is saved with the unit one level up.
            Assert.DoesNotContain("ChangeUnitPanel", screens[2]);
            Assert.DoesNotContain("| Button | Bounty Workshop", screens[2]);
            Assert.Contains("\"lv\":2,\"id\":12001", File.ReadAllText(ShipSave(game)));
        }
    }
}
