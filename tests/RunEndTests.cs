/*
 * Tests how a run ends when it is given up. A first player process makes a save and starts a
 * Vanguard run, then quits so the run is on disk. A second process on the same data folder gives
 * the run up and reads the end screen, the save files and the history. Each "show" command prints
 * one screen, and the screens are separated by blank lines, so the output splits into screens
 * indexed in command order.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    public class RunEndTests
    {
        [Fact]
        public void GivingUpARunEndsItAsALossIntoTheHistoryWhichShowsItsStatistics()
        {
            // This first session only prepares the data folder: a new save in slot 0 and a started
            // Vanguard run past the first tutorial prompt. Quitting leaves the run file on disk.
            PlayerSession first = new PlayerSession().Run("wait 2", "click New Game", "click Slot_0", "click Confirm", "wait 2",
                "click Close", "click Vanguard", "click Start", "wait 8", "click Got it", "wait 2", "quit");
            string run = Path.Combine(first.dataPath, "Save", "0", "Save", "wantedProcess.json");
            // This precondition matters because the later File.Exists check is false only if
            // giving up actually deleted the run file.
            Assert.True(File.Exists(run));

            // Passing the first session's dataPath resumes the game as after a restart. The seven
            // "show" commands become screens 0 to 6.
            PlayerSession game = new PlayerSession(first.dataPath).Run("wait 2", "show", "click Give Up", "show",
                "click Confirm", "wait 3", "show", "click Continue", "wait 3", "click Back", "wait 2", "show",
                "click History", "wait 2", "show",
                "click HistorySlot(Clone)/Open", "wait 3", "show", "click Back", "wait 2", "show", "quit");

            string[] screens = game.output.Split("\n\n");
            // With a run in progress the menu offers to give it up, and asks first.
            Assert.Contains("LauncherPanel/ButtonLayOut/Cancel | Button | Give Up", screens[0]);
            Assert.DoesNotContain("/CusMod | Button", screens[0]);
            Assert.Contains("CheckConfirmPanel/Info | Text | Give up this run? It ends as a loss.", screens[1]);
            Assert.Contains("CheckConfirmPanel/Confirm | Button | Confirm", screens[1]);
            // The run ends as a loss with its statistics.
            Assert.Contains("ProcessOverPanel/First/titleResult | Text | Run Over", screens[2]);
            Assert.Contains("ProcessOverPanel/First/hunterLVObj/hunterLV | Text | Failed", screens[2]);
            Assert.Contains("ProcessOverPanel/Statistics/shipTextRow/shipText | Text | Vanguard", screens[2]);
            Assert.Contains("ProcessOverPanel/Confirm | Button | Continue", screens[2]);
            // The run is gone from the save and kept in the history.
            Assert.False(File.Exists(run));
            Assert.Contains("LauncherPanel/ButtonLayOut/History | Button | History", screens[3]);
            // Once the run is over, the menu no longer offers Cancel (Give Up).
            Assert.DoesNotContain("/Cancel | Button", screens[3]);
            Assert.Contains("HistoryPanel/content/HistorySlot(Clone)/shipText | Text | Vanguard", screens[4]);
            Assert.Contains("HistoryPanel/content/HistorySlot(Clone)/resultText | Text | Lose", screens[4]);
            // The history entry must also be on disk under History/0, not only shown on screen.
            string manifest = File.ReadAllText(Path.Combine(first.dataPath, "History", "0", "manifest.json"));
            Assert.Contains("_7_10000_0_Lose", manifest);
            Assert.Contains("\"is_win\":false", manifest);
            // The past run opens with its statistics; a lost run offers no boss rush.
            Assert.Contains("HistoryProcessStatistics/Title | Text | Run Statistics", screens[5]);
            Assert.Contains("HistoryProcessStatistics/content/enemyTextRow/enemyText | Text | 0", screens[5]);
            Assert.Contains("HistoryProcessStatistics/content/enemyBossRow/enemyBoss | Text | None", screens[5]);
            Assert.Contains("HistoryProcessStatistics/content/unitTextRow/unitText | Text | 0 (0 common, 0 rare, 0 epic)", screens[5]);
            Assert.DoesNotContain("HistoryProcessStatistics/BossFight | Button", screens[5]);
            Assert.Contains("BannerPanel/bannerHover/headName | Text | Rookie Hunter - Ada", screens[5]);
            // Back returns to the history list and puts the run away again.
            Assert.Contains("HistoryPanel/content/HistorySlot(Clone)/shipText | Text | Vanguard", screens[6]);
            Assert.DoesNotContain("BannerPanel", screens[6]);
        }

        [Fact]
        public void ARunEndThatReachesAShipsLevelPresentsTheShip()
        {
            // A hunter at LV 2, the Shifter's level, whose pilots of that level are unlocked already.
            PlayerSession game = new PlayerSession().Run("wait 2", "click New Game", "click Slot_0", "click Confirm", "wait 2",
                "click Close", "click Vanguard", "click Start", "wait 8", "click Got it", "wait 2", "quit").ChangeSave(save =>
                {
                    // The total level and the first ship's level are raised to 2 after the first
                    // session quit, so the next session loads them.
                    save["totalLV"] = 2;
                    save["saveDataShips"][0]["lv"] = 2;
                    foreach (JsonNode pilot in save["saveDataPilots"].AsArray())
                    {
                        // Every pilot except ID 10002 is marked unlocked; that one stays locked.
                        pilot["unlock"] = (int)pilot["ID"] != 10002;
                    }
                });

            // Run reuses this session and overwrites its output, so the screens below hold only
            // these two "show" results.
            game.Run("wait 2", "click Give Up", "click Confirm", "wait 6", "show", "click Unlock", "wait 2", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("ProcessOverPanel/Unlock | Button | Unlocks", screens[0]);
            // When the run end has something to unlock, the Unlock button takes the place of
            // Continue.
            Assert.DoesNotContain("ProcessOverPanel/Confirm | Button", screens[0]);
            Assert.Contains("ProcessOverUnlockPanel/Des | Text | Shifter", screens[1]);
        }
    }
}
