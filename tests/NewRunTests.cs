/*
 * Plays the game from its first launch to the first bounty and checks each printed screen and the
 * files written to the data folder. Each "show" command adds one screen to the output, and
 * splitting on blank lines gives them in order. The second test starts a new player process on the
 * first session's data folder, as after a restart, and expects Continue to reopen the same bounty
 * without its tutorials.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class NewRunTests
    {
        /// <summary>
        /// There are eight "show" commands here, so the screens run from screens[0] to screens[7].
        /// Adding or removing a show shifts every index the assertions use.
        /// </summary>
        private static readonly string[] toFirstBounty =
        {
            "wait 2", "click New Game", "show", "click Slot_0", "show", "click Confirm", "wait 2", "show",
            "click Close", "click Vanguard", "show", "click Start", "wait 8", "show",
            "click Got it", "wait 2", "show", "click Got it", "show", "click Got it", "show",
        };

        [Fact]
        public void ANewRunOpensOnItsFirstBountyAndIsSaved()
        {
            PlayerSession game = new PlayerSession().Run(toFirstBounty);

            // screens[0] is printed before New Game, screens[1] after picking the slot, and
            // screens[2] after Confirm.
            string[] screens = game.output.Split("\n\n");
            Assert.Contains("SaveDataPanel/SaveData_0/Slot_0 | Button | Empty Slot", screens[0]);
            Assert.Contains("SaveDataRenamePanel/Input | InputField | \"SaveData_0\"", screens[1]);
            Assert.Contains("SaveDataRenamePanel/Confirm | Button | Confirm", screens[1]);
            // The save is made and the ship selection opens: the first ship is free, the others
            // locked, and the first pilot is announced as unlocked; no pilot is offered before a ship.
            Assert.Contains("ShipSelectPanel/selectGroup/ShipSelectButton(Clone) | Button | Vanguard", screens[2]);
            Assert.Contains("| Text | Unlocks at LV 2", screens[2]);
            Assert.DoesNotContain("PilotPanel_", screens[2]);
            Assert.Contains("ProcessOverUnlockPanel/Des | Text | Ada", screens[2]);
            // Spaces are stripped from the file before matching, so the check does not depend on
            // how the JSON is spaced.
            Assert.Contains("\"playerName\":\"SaveData_0\"", File.ReadAllText(Path.Combine(game.dataPath, "Save", "Data", "datas.json")).Replace(" ", ""));
            // Picking the ship offers its pilot with the pilot's talent; the lone pilot is taken, so Start shows.
            Assert.Contains("ShipSelectPanel/centerContent/TalentPanel/PilotPanel_0/Name | Text | Ada", screens[3]);
            Assert.Contains("ShipSelectPanel/rightContent/Start | Button | Start", screens[3]);
            Assert.Contains("| Text | Steady Hand", screens[3]);
            Assert.DoesNotContain("ProcessOverUnlockPanel", screens[3]);
            // Starting the run explains bounties first; the bounty screens open once it is read.
            Assert.Contains("Tutorial_Wanted/Confirm | Button | Got it", screens[4]);
            Assert.DoesNotContain("WantedPanel", screens[4]);
            Assert.Contains("WantedPanel/CrimeName | Text |", screens[5]);
            Assert.Contains("WantedPanel/DangerRow/Danger | Text | Low", screens[5]);
            Assert.Contains("WantedPanel/Rewards/RewardContent/RewardTag(Clone) | Selectable", screens[5]);
            Assert.Contains("WantedPanel/EnterBattle | Button | Enter Battle", screens[5]);
            // A new run starts with 12 coins, and the restart test below expects the same amount
            // after Continue.
            Assert.Contains("BannerPanel/left/Coin/coinText | Text | 12", screens[5]);
            Assert.Contains("BannerPanel/down/Talents/talentBase/TalentSlotResult(Clone)", screens[5]);
            Assert.Contains("InventoryPanel/Upgrade | Button | Upgrade Preview", screens[5]);
            Assert.Contains("Tutorial_Wanted_2_UnitSet/content/Confirm | Button | Got it", screens[5]);
            Assert.Contains("Tutorial_Wanted_3_TreasureSet/content/Confirm | Button | Got it", screens[6]);
            // screens[7] follows the third "Got it", so no tutorial panel is left open over the
            // bounty.
            Assert.DoesNotContain("System/Tutorial_", screens[7]);
            Assert.Contains("WantedPanel/EnterBattle | Button | Enter Battle", screens[7]);
            // The run is saved in the slot.
            string save = Path.Combine(game.dataPath, "Save", "0", "Save");
            Assert.True(File.Exists(Path.Combine(save, "wantedProcess.json")));
            Assert.True(File.Exists(Path.Combine(save, "ship.json")));
        }

        [Fact]
        public void ContinueAfterARestartReopensTheRun()
        {
            PlayerSession first = new PlayerSession().Run(toFirstBounty);
            // screens[7] is the last bounty screen of the first session.
            string bounty = first.output.Split("\n\n")[7];
            // The CrimeName line is cut out whole, up to its newline, so the restarted game must
            // show this very crime and not just any.
            string target = bounty.Substring(bounty.IndexOf("WantedPanel/CrimeName"));
            target = target.Substring(0, target.IndexOf('\n'));

            // Passing the same dataPath runs a new process on the saved data. Its screens[0] is
            // the launcher and screens[1] is shown after Continue.
            PlayerSession game = new PlayerSession(first.dataPath).Run("wait 2", "show", "click Continue", "wait 4", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("LauncherPanel/ButtonLayOut/Continue | Button | Continue", screens[0]);
            Assert.Contains(target, screens[1]);
            Assert.Contains("WantedPanel/EnterBattle | Button | Enter Battle", screens[1]);
            Assert.Contains("BannerPanel/left/Coin/coinText | Text | 12", screens[1]);
            // The tutorials were read in the first session, and they do not come back after the
            // restart.
            Assert.DoesNotContain("System/Tutorial_", screens[1]);
        }
    }
}
