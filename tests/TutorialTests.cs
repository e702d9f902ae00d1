using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// A player past every tutorial but the named one starts a run of Vanguard; the save then
        /// says the first bounty's battle is won (as the game writes it before the rewards).
        /// </summary>
        private static PlayerSession StartRunBefore(string tutorial)
        {
            PlayerSession game = PlayerSession.WithNewSave().ChangeSave(save =>
            {
                PlayerSession.FinishTutorials(save);
                save["tutorials"].AsArray().First(t => (string)t["panelName"] == "UI/Tutorial/" + tutorial)["isOver"] = false;
            });
            game.Run("wait 2", "click Continue", "wait 2", "click Vanguard", "click Start", "wait 5", "quit");
            string process = Path.Combine(game.dataPath, "Save", "0", "Save", "wantedProcess.json");
            File.WriteAllText(process, File.ReadAllText(process).Replace("\"battleOver\":0", "\"battleOver\":1"));
            return game;
        }

        [Fact]
        public void TheRetryTutorialShowsInTheFirstBossBattleAndOnceReadOpensTheEncyclopedia()
        {
            // The third bounty is won, so leaving its vacation leads to the rank's boss.
            PlayerSession game = StartRunBefore("Tutorial_Re");
            string process = Path.Combine(game.dataPath, "Save", "0", "Save", "wantedProcess.json");
            File.WriteAllText(process, File.ReadAllText(process).Replace("\"currentSmallPhase\":0", "\"currentSmallPhase\":2"));
            game.Run("wait 2", "click Continue", "wait 3", "click 5 coins", "click +1 max moves", "click Choose a unit", "wait 2",
                "click ChoicePanel/Skip", "wait 3", "click Continue", "click Confirm", "wait 5",
                "click Enter Battle", "wait 3", "show", "click Got it", "show", "quit");
            PlayerSession menu = new PlayerSession(game.dataPath).Run("wait 2", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("BannerPanel/right/Re | Button | Retry", screens[0]);
            Assert.Contains("Tutorial_Re/content/Des | Text | A boss battle can be retried", screens[0]);
            Assert.Contains("Tutorial_Re/content/Confirm | Button | Got it", screens[0]);
            Assert.DoesNotContain("Tutorial_Re", screens[1]);
            Assert.Contains("LauncherPanel/ButtonLayOut/Dic | Button | Encyclopedia", menu.output);
        }

        [Fact]
        public void TheFirstUnitChoiceCannotBeSkippedAndTheBountyEndsOnceTheUnitIsSet()
        {
            PlayerSession game = StartRunBefore("Tutorial_Unit");
            game.Run("wait 2", "click Continue", "wait 3", "click 5 coins", "click +1 max moves", "click Choose a unit", "wait 2", "show",
                "key esc", "wait 1", "show",
                "click ChoicePanel/Content/ItemCell(Clone)/ImageButton", "wait 1", "show", "click Got it",
                "drag ItemCell(Clone)/ImageButton Ship(Clone)/Body/Cell(Clone)", "wait 2", "show");

            string[] screens = game.output.Split("\n\n");
            // The choice offers no Skip, and Escape leaves it open.
            Assert.Contains("ChoicePanel/Content/ItemCell(Clone)/ImageButton | Button", screens[0]);
            Assert.DoesNotContain("ChoicePanel/Skip", screens[0]);
            Assert.Contains("ChoicePanel/Content/ItemCell(Clone)/ImageButton | Button", screens[1]);
            // The unit taken, the tutorial asks for it to be set on the ship; set, the bounty ends.
            Assert.Contains("Tutorial_Unit/content/Confirm | Button | Got it", screens[2]);
            Assert.DoesNotContain("BountyPanel", screens[3]);
            Assert.Contains("VacationEventPanel/Continue | Button | Continue", screens[3]);
            Assert.Contains("\"bountyOver\":true", File.ReadAllText(Path.Combine(game.dataPath, "Save", "0", "Save", "wantedProcess.json")));
        }

        [Fact]
        public void AFirstBountyResumedAfterItsUnitWasTakenEndsOnceTheUnitIsSet()
        {
            PlayerSession game = StartRunBefore("Tutorial_Unit");
            game.Run("wait 2", "click Continue", "wait 3", "click Choose a unit", "wait 2", "click ChoicePanel/Content/ItemCell(Clone)/ImageButton", "wait 1", "quit");
            PlayerSession resumed = new PlayerSession(game.dataPath).Run("wait 2", "click Continue", "wait 3", "click 5 coins", "click +1 max moves", "wait 1", "show",
                "click Got it", "drag ItemCell(Clone)/ImageButton Ship(Clone)/Body/Cell(Clone)", "wait 2", "show");

            string[] screens = resumed.output.Split("\n\n");
            // The rewards claimed, the tutorial still asks for the unit taken before the quit; set, the rest stop opens.
            Assert.Contains("Tutorial_Unit/content/Confirm | Button | Got it", screens[0]);
            Assert.DoesNotContain("VacationEventPanel", screens[0]);
            Assert.Contains("VacationEventPanel/Continue | Button | Continue", screens[1]);
        }
    }
}
