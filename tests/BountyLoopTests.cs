using System.IO;
using Xunit;

namespace Tests
{
    public class BountyLoopTests
    {
        private const string cannon = "Ship/7/Name/Body/ShipUnit/11001/Name/Button";
        private const string cannon2 = cannon + "#2";
        private const string support = "Ship/7/Name/Body/ShipUnit/12001/Name/Button";

        private static readonly string[] claimRewardsAndLeave =
        {
            "wait 2", "click Continue", "wait 3", "click BountyCell(Clone)#1", "click BountyCell(Clone)#1",
            "click BountyCell(Clone)#1", "wait 2", "click ChoicePanel/Skip", "wait 3", "click Continue", "click Confirm", "wait 5",
        };

        private static string Drag(string core, string unit)
        {
            return "drag \"" + core + "\" \"" + unit + "\"";
        }

        private static string[] Join(string[] first, params string[] then)
        {
            string[] all = new string[first.Length + then.Length];
            first.CopyTo(all, 0);
            then.CopyTo(all, first.Length);
            return all;
        }

        private static string RunFile(PlayerSession game, string name)
        {
            return Path.Combine(game.dataPath, "Save", "0", "Save", name);
        }

        private static void Edit(string file, string from, string to)
        {
            string text = File.ReadAllText(file);
            Assert.Contains(from, text);
            File.WriteAllText(file, text.Replace(from, to));
        }

        /// <summary>
        /// A player past the tutorials (level 1, so the seed can be set) starts a run of Vanguard on
        /// a set seed, so its hands and enemies are the same every time, and is at the first bounty.
        /// </summary>
        internal static PlayerSession StartSeededRun()
        {
            PlayerSession game = PlayerSession.WithNewSave().ChangeSave(save =>
            {
                PlayerSession.FinishTutorials(save);
                save["totalLV"] = 1;
            });
            game.Run("wait 2", "click Continue", "wait 2", "click Vanguard", "click SeedButton", "click SetSeedPanel/Input",
                "key LOOPTEST00C00000", "click SetSeedPanel/Confirm", "show", "click Start", "wait 5", "quit");
            Assert.Contains("ShipSelectPanel/rightContent/SeedButton | Button | Seed LOOPTEST-00C00000", game.output);
            return game;
        }

        [Fact]
        public void AfterTheVacationTheNextBountyIsFoughtToAWin()
        {
            // The first bounty is won (as the save says before the rewards); its rewards are taken.
            PlayerSession game = StartSeededRun();
            Edit(RunFile(game, "wantedProcess.json"), "\"battleOver\":0", "\"battleOver\":1");

            game.Run(Join(claimRewardsAndLeave, "show", "click Enter Battle", "wait 3", "show",
                Drag("2Purple", support), Drag("4White", cannon), Drag("3White", cannon), Drag("2White", cannon2), "key space", "wait 10", "show",
                Drag("4Blue", cannon), Drag("3Blue", cannon2), Drag("2White", cannon2), "key space", "wait 10",
                Drag("3White", cannon), Drag("4Purple", support), Drag("2White", cannon2), "key space", "wait 10",
                Drag("4Blue", cannon), Drag("3Blue", cannon), Drag("2White", cannon2), "key space", "wait 10", "show"));

            string[] screens = game.output.Split("\n\n");
            // Leaving the vacation searches the next target: the second bounty of twelve.
            Assert.Contains("WantedPanel/CrimeName | Text | Captain 101", screens[0]);
            Assert.Contains("BannerPanel/center/Phase/phaseLVText | Text | 2/12", screens[0]);
            Assert.DoesNotContain("VacationEventPanel", screens[0]);
            // Its battle deals a hand from the ship's cores, not the tutorial's.
            Assert.Contains("PowerRoot/2Purple | Button | 2", screens[1]);
            Assert.Contains("PowerRoot/4White | Button | 4", screens[1]);
            Assert.Contains("EnemyShip/101/Name/ShipCanvas/HPBarPanel(Clone)/HPText | Text | 20/20", screens[1]);
            Assert.Contains("BattlePanel/Round | Text | Turn 2", screens[2]);
            Assert.Contains("EnemyShip/101/Name/ShipCanvas/HPBarPanel(Clone)/HPText | Text | 14/20", screens[2]);
            // Four turns win it; the rewards of the second bounty follow.
            Assert.DoesNotContain("BattlePanel", screens[3]);
            Assert.Contains("BountyPanel/Content/BountyCell(Clone) | Button | 5 coins", screens[3]);
            Assert.Contains("\"battleOver\":1", File.ReadAllText(RunFile(game, "wantedProcess.json")).Replace(" ", ""));
        }

        [Fact]
        public void ARetriedBattleStartsOverAndALostOneEndsTheRun()
        {
            // The hull is down to 1 before the first battle.
            PlayerSession game = StartSeededRun();
            Edit(RunFile(game, "ship.json"), "\"currentHP\":30", "\"currentHP\":1");

            game.Run("wait 2", "click Continue", "wait 3", "click Enter Battle", "wait 3", Drag("4White", cannon), "show",
                "click Retry", "wait 5", "show", "click Enter Battle", "wait 3", "show",
                "key space", "show", "click Confirm", "wait 10", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("Ship/7/Name/Body/ShipUnit/11001/Name/slotBase/UnitSlot(Clone)/textMesh | Text | 4", screens[0]);
            Assert.Contains("BannerPanel/right/Re | Button | Retry", screens[0]);
            // Retry goes back before the battle, and the battle starts over with the same hand.
            Assert.Contains("WantedPanel/EnterBattle | Button | Enter Battle", screens[1]);
            Assert.DoesNotContain("BattlePanel", screens[1]);
            Assert.Contains("PowerRoot/4White | Button | 4", screens[2]);
            Assert.Contains("BattlePanel/Round | Text | Turn 1", screens[2]);
            Assert.Contains("Ship/7/Name/ShipCanvas/HPBarPanel(Clone)/HPText | Text | 1/30", screens[2]);
            // Ending the turn unloaded would lose the ship; asked first, then the run is over.
            Assert.Contains("CheckConfirmPanel/Info | Text | Your ship will go down this turn. End the turn anyway?", screens[3]);
            Assert.Contains("ProcessOverPanel/First/hunterLVObj/hunterLV | Text | Failed", screens[4]);
            Assert.Contains("ProcessOverPanel/Statistics/reTextRow/reText | Text | 1", screens[4]);
            Assert.Contains("ProcessOverPanel/Confirm | Button | Continue", screens[4]);
            Assert.DoesNotContain("BattlePanel", screens[4]);
        }

        [Fact]
        public void TheLastBountyOfARankPromotesAndWarpsToTheNext()
        {
            // The save says the fourth bounty (the rank's boss) is won.
            PlayerSession game = StartSeededRun();
            string process = RunFile(game, "wantedProcess.json");
            Edit(process, "\"battleOver\":0", "\"battleOver\":1");
            Edit(process, "\"currentSmallPhase\":0", "\"currentSmallPhase\":3");

            game.Run(Join(claimRewardsAndLeave, "show", "click Warp", "wait 8", "show"));

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("WantedProcessChangePanel/nameText | Text | Rookie Hunter - Ada is promoted", screens[0]);
            Assert.Contains("WantedProcessChangePanel/desUp | Text | The bounties of Hunter Rank I are settled:", screens[0]);
            Assert.Contains("WantedProcessChangePanel/desDown | Text | New rank: Hunter Rank II", screens[0]);
            Assert.Contains("WantedProcessChangeInfo(Clone)/dangerText#4 | Text | High", screens[0]);
            Assert.Contains("WantedProcessChangePanel/Confirm | Button | Warp", screens[0]);
            Assert.DoesNotContain("WantedPanel", screens[0]);
            // After the warp the first bounty of the next rank waits.
            Assert.DoesNotContain("WantedProcessChangePanel", screens[1]);
            Assert.Contains("BannerPanel/center/Phase/phaseLVText | Text | 5/12", screens[1]);
            Assert.Contains("WantedPanel/EnterBattle | Button | Enter Battle", screens[1]);
        }
    }
}
