using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class ClickBuffTests
    {
        private const string cell = "Ship/88/Name/Body/ShipUnit/12005/Name/Button";
        private const string uses = "Ship/88/Name/Body/ShipUnit/12005/Name/exhibitContent/Exhibit(Clone)/text | Text | ";

        private static int WhiteTwos(string screen)
        {
            return Regex.Matches(screen, @"PowerRoot/2White(#\d+)? \| Button \| 2").Count;
        }

        /// <summary>
        /// A player past the tutorials at LV 4 takes the Painter, whose Energy Cell is used by clicking
        /// it (Times): hovering it previews the core it makes, a click makes it, once a turn.
        /// </summary>
        [Fact]
        public void ClickingTheEnergyCellPreviewsAndCreatesAWhiteCoreOnceATurn()
        {
            PlayerSession game = PlayerSession.WithNewSave().ChangeSave(save =>
            {
                save["totalLV"] = 4;
                PlayerSession.FinishTutorials(save);
            });

            game = new PlayerSession(game.dataPath).Run("wait 2", "click Continue", "wait 2", "show", "click Close",
                "click Painter", "click PilotPanel_0/SelectButton", "wait 1", "click Start", "wait 5", "click Enter Battle", "wait 3", "show",
                "hover " + cell, "show",
                "click " + cell, "show", "click " + cell, "show",
                "key space", "wait 10", "click " + cell, "show");

            string[] screens = game.output.Split("\n\n");
            // The level unlocks the other ships.
            Assert.Contains("ProcessOverUnlockPanel/Des | Text | Shifter", screens[0]);
            Assert.Contains("BattlePanel/Round | Text | Turn 1", screens[1]);
            Assert.Contains(uses + "2", screens[1]);
            int cores = WhiteTwos(screens[1]);
            // Hovering it shows its tip and previews the core and the use it would spend.
            Assert.Contains("ShipTipsPanel/ItemTips(Clone)/nameTextLean | Text | Energy Cell", screens[2]);
            Assert.Contains("BattlePanel/powerCreatePreviewBase/PreviewPower(Clone)/text | Text | 2", screens[2]);
            Assert.Contains(uses + "1", screens[2]);
            Assert.Equal(cores, WhiteTwos(screens[2]));
            // The click makes a White core of 2 in the hand and spends a use.
            Assert.Equal(cores + 1, WhiteTwos(screens[3]));
            Assert.DoesNotContain("powerCreatePreviewBase/PreviewPower", screens[3]);
            Assert.Contains(uses + "1", screens[3]);
            // Once a turn: a second click does nothing; next turn it works again, spending the last use.
            Assert.Equal(cores + 1, WhiteTwos(screens[4]));
            Assert.Contains("BattlePanel/Round | Text | Turn 2", screens[5]);
            Assert.Contains(uses + "0", screens[5]);
            Assert.InRange(WhiteTwos(screens[5]), 1, 99);
            Assert.DoesNotContain("Exception", game.errors + game.output);
        }
    }
}
