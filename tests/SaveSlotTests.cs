/*
 * Checks the save slot menu end to end. Each test first plays slot 0 to its first bounty in one
 * process. It then restarts on the same data folder to act on the slots and checks both the
 * printed screens and the profile file datas.json. The last two tests edit version numbers in that
 * file between the two sessions, which makes the game offer to delete the older save or run on
 * launch.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class SaveSlotTests
    {
        /// <summary>
        /// This is the same path as in NewRunTests but with no "show", so the first session prints
        /// no screens. Afterwards slot 0 holds a saved run.
        /// </summary>
        private static readonly string[] toFirstBounty =
        {
            "wait 2", "click New Game", "click Slot_0", "click Confirm", "wait 2",
            "click Close", "click Vanguard", "click Start", "wait 8",
            "click Got it", "wait 2", "click Got it", "click Got it",
        };

        [Fact]
        public void SlotsAreSwitchedRenamedAndDeleted()
        {
            PlayerSession first = new PlayerSession().Run(toFirstBounty);

            // The screens are, in order: [0] the launcher after Back on the new slot 1 named
            // "Second", [1] the slot panel, [2] the launcher after picking slot 0, [3] the delete
            // question, [4] the panel after deleting, and [5] the launcher after picking slot 1.
            PlayerSession game = new PlayerSession(first.dataPath).Run(
                "wait 2", "click New Game", "click Slot_1", "click Input", "key Second", "click Confirm", "wait 2",
                "click Close", "click Back", "show",
                "click New Game", "show", "click Slot_0", "show",
                "click New Game", "click Rename_1", "click Input", "key Rookie", "click Confirm",
                "click Delete_0", "show", "click Confirm", "show", "click Slot_1", "show");

            string[] screens = game.output.Split("\n\n");
            // The new slot has no run: the menu offers to start one and nothing to give up.
            Assert.Contains("LauncherPanel/ButtonLayOut/Continue | Button | Start Game", screens[0]);
            Assert.DoesNotContain("ButtonLayOut/Cancel", screens[0]);
            Assert.Contains("SaveDataPanel/SaveData_0/Slot_0 | Button | SaveData_0", screens[1]);
            Assert.Contains("SaveDataPanel/SaveData_1/Slot_1 | Button | Second", screens[1]);
            // Only the current slot carries the mark, and that is slot 1 until slot 0 is picked.
            Assert.Contains("SaveDataPanel/SaveData_1/CurrentMark | Text | Current", screens[1]);
            Assert.DoesNotContain("SaveData_0/CurrentMark", screens[1]);
            // Back on the first slot, its run can be continued or given up.
            Assert.DoesNotContain("SaveDataPanel", screens[2]);
            // Picking slot 0 closes the panel and makes slot 0 current, with its run from the
            // first session.
            Assert.Contains("LauncherPanel/ButtonLayOut/Continue | Button | Continue", screens[2]);
            Assert.Contains("LauncherPanel/ButtonLayOut/Cancel | Button | Give Up", screens[2]);
            // Deleting asks first; then the slot is empty and the renamed one keeps its new name.
            Assert.Contains("CheckConfirmPanel/Info | Text | Delete this save?", screens[3]);
            Assert.Contains("SaveDataPanel/SaveData_0/Slot_0 | Button | Empty Slot", screens[4]);
            // An empty slot offers no Delete button.
            Assert.DoesNotContain("Delete_0", screens[4]);
            Assert.Contains("SaveDataPanel/SaveData_1/Slot_1 | Button | Rookie", screens[4]);
            // Slot 1, now named Rookie, has no run.
            Assert.Contains("LauncherPanel/ButtonLayOut/Continue | Button | Start Game", screens[5]);

            string pack = File.ReadAllText(Path.Combine(game.dataPath, "Save", "Data", "datas.json")).Replace(" ", "");
            Assert.Contains("\"playerName\":\"Rookie\"", pack);
            // After the delete, the name of slot 0 is gone from the file entirely.
            Assert.DoesNotContain("SaveData_0", pack);
            // The current slot is 1 because Slot_1 was the last one picked.
            Assert.Contains("\"currentSaveData\":1", pack);
            // Deleting the slot also empties its folder, including the run saved there by the
            // first session.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(game.dataPath, "Save", "0")));
        }

        [Fact]
        public void ASaveFromAnOlderVersionIsRepairedOnConfirm()
        {
            PlayerSession first = new PlayerSession().Run(toFirstBounty);
            string datas = Path.Combine(first.dataPath, "Save", "Data", "datas.json");
            string pack = File.ReadAllText(datas).Replace(" ", "");
            // The roll count starts at 5, which is the baseline for the +10 checked below.
            Assert.Contains("\"roll\":5", pack);
            // Lowering forceDeleteVer from 10 to 9 makes the save look older. The text was
            // stripped of spaces first, so the exact match holds.
            File.WriteAllText(datas, pack.Replace("\"forceDeleteVer\":10", "\"forceDeleteVer\":9"));

            // The dialog is already shown on the launch screen, before any click.
            PlayerSession game = new PlayerSession(first.dataPath).Run("wait 2", "show", "click Confirm", "click Continue", "wait 2", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("CheckConfirmPanel/Info | Text | This save comes from an older version.", screens[0]);
            Assert.Contains("CheckConfirmPanel/Confirm | Button | Confirm", screens[0]);
            // The run is gone: Continue now opens the ship selection, with the 10 rolls added.
            Assert.Contains("ShipSelectPanel/selectGroup/ShipSelectButton(Clone) | Button | Vanguard", screens[1]);
            Assert.DoesNotContain("WantedPanel", screens[1]);
            pack = File.ReadAllText(datas).Replace(" ", "");
            Assert.Contains("\"forceDeleteVer\":10", pack);
            // 5 + 10 = 15.
            Assert.Contains("\"roll\":15", pack);
            // The saved run is deleted along with the old version mark being raised.
            Assert.False(File.Exists(Path.Combine(first.dataPath, "Save", "0", "Save", "wantedProcess.json")));
        }

        /// <summary>A run saved under an older delete version is given up on confirm for 10 rolls; a cancelled dialog gives none.</summary>
        [Fact]
        public void ARunFromAnOlderVersionIsGivenUpForTenRollsOnlyOnConfirm()
        {
            PlayerSession first = new PlayerSession().Run(toFirstBounty);
            string datas = Path.Combine(first.dataPath, "Save", "Data", "datas.json");
            // Lowering deleteVer from 1 to 0 marks only the run as older, unlike forceDeleteVer
            // above.
            File.WriteAllText(datas, File.ReadAllText(datas).Replace(" ", "").Replace("\"deleteVer\":1", "\"deleteVer\":0"));

            // The first Continue shows the dialog as screens[0]. CancelButton closes it; the
            // second Continue opens it again and Confirm gives the run up. The last Continue then
            // opens the ship selection as screens[1].
            PlayerSession game = new PlayerSession(first.dataPath).Run("wait 2", "click Continue", "show", "click CancelButton",
                "click Continue", "click Confirm", "wait 3", "click Continue", "wait 3", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("CheckConfirmPanel/Info | Text | This save comes from an older version. Its run in progress will be deleted, and you get 10 rolls in return.", screens[0]);
            Assert.Contains("ShipSelectPanel/selectGroup/ShipSelectButton(Clone) | Button | Vanguard", screens[1]);
            string pack = File.ReadAllText(datas).Replace(" ", "");
            Assert.Contains("\"deleteVer\":1", pack);
            // The same path as the test above starts at 5 rolls. 15 means the cancelled dialog
            // added nothing and the confirmed one added 10 once.
            Assert.Contains("\"roll\":15", pack);
        }
    }
}
