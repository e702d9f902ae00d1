using System.IO;
using Xunit;

namespace Tests
{
    public class EncounterEventTests
    {
        /// <summary>
        /// A player who has been through the tutorials (the save's tutorials marked over) starts a
        /// run: the ship's bounty events wait in the inventory from the start.
        /// </summary>
        public static PlayerSession StartRunPastTheTutorials(params string[] commands)
        {
            PlayerSession game = PlayerSession.WithNewSave().ChangeSave(PlayerSession.FinishTutorials);
            string[] start = { "wait 2", "click Continue", "wait 2", "click Vanguard", "click Start", "wait 5" };
            string[] all = new string[start.Length + commands.Length];
            start.CopyTo(all, 0);
            commands.CopyTo(all, start.Length);
            return game.Run(all);
        }

        [Fact]
        public void ABountyEventOpensItsEncounterWithTheOptionsOfItsRows()
        {
            PlayerSession game = StartRunPastTheTutorials("show", "click Bounty Shop", "show", "click Leave.", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("BountyEventPanel/Content/VacationBountyEventButton(Clone) | Button | Bounty Shop", screens[0]);
            Assert.Contains("EncounterEventPanel/HeadText | Text | Bounty Shop", screens[1]);
            Assert.Contains("EncounterEventPanel/Des | Text | A trader opens the hold.", screens[1]);
            Assert.Contains("EncounterEventPanel/Options/Option_0 | Button | Browse the goods.", screens[1]);
            Assert.Contains("EncounterEventPanel/Options/Option_1 | Button | Leave.", screens[1]);
            Assert.DoesNotContain("WantedPanel", screens[1]);
            // Leaving ends the event: its panel goes and the bounty it hid comes back.
            Assert.DoesNotContain("EncounterEventPanel", screens[2]);
            Assert.Contains("WantedPanel/CrimeName", screens[2]);
        }
    }
}
