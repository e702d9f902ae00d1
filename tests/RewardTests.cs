using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class RewardTests
    {
        [Fact]
        public void TheRewardsOfAWonBountyAreClaimedThenTheSpareDaysGoToEncounters()
        {
            // A run at its first bounty; the save then says the battle was won (as the game writes it
            // before the reward screen), so Continue resumes at the rewards.
            PlayerSession game = EncounterEventTests.StartRunPastTheTutorials();
            string process = Path.Combine(game.dataPath, "Save", "0", "Save", "wantedProcess.json");
            File.WriteAllText(process, File.ReadAllText(process).Replace("\"battleOver\":0", "\"battleOver\":1"));

            game.Run("wait 2", "click Continue", "wait 3", "show",
                "click BountyCell(Clone)#1", "click BountyCell(Clone)#1", "click BountyCell(Clone)#1", "wait 2", "show",
                "click ChoicePanel/Content/ItemCell(Clone)/ImageButton", "wait 3", "show",
                "click Event_0", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("BountyPanel/Content/BountyCell(Clone) | Button | 5 coins", screens[0]);
            Assert.Contains("BountyPanel/Content/BountyCell(Clone)#2 | Button | +1 max moves", screens[0]);
            Assert.Contains("BountyPanel/Content/BountyCell(Clone)#3 | Button | Choose a unit", screens[0]);
            Assert.Contains("/coinText | Text | 12\n", screens[0]);

            // Coins and moves are taken at once; the unit choice opens its panel.
            Assert.Contains("/coinText | Text | 17\n", screens[1]);
            Assert.Contains("/moveText | Text | 3/3", screens[1]);
            Assert.Contains("BountyPanel/Content/BountyCell(Clone) | Button | Choose a unit", screens[1]);
            Assert.Contains("ChoicePanel/Content/ItemCell(Clone)/ImageButton | Button", screens[1]);
            Assert.Contains("ChoicePanel/Skip | Button | Skip", screens[1]);

            // The picked unit is in the bag; with no reward left the vacation map opens.
            Assert.DoesNotContain("BountyPanel", screens[2]);
            Assert.DoesNotContain("ChoicePanel", screens[2]);
            Assert.Matches(@"InventoryPanel/(Cannon|Support)Content/ItemCell\(Clone\)/ImageButton \| Button", screens[2]);
            Assert.Contains("VacationEventPanel/DaysText | Text | Spare days: 3", screens[2]);
            Assert.Matches(@"VacationEventPanel/VacationMapPanel/Buttons/Event_0 \| Button \| \d", screens[2]);
            Assert.Contains("\"bountyOver\":true", File.ReadAllText(process));

            // An encounter on the map spends its days and opens its event.
            Assert.Contains("EncounterEventPanel/Options/Option_0 | Button", screens[3]);
            Assert.DoesNotContain("Spare days: 3", screens[3]);
        }

        [Fact]
        public void AUnitRewardShowsItsUnitAndGoesToTheBag()
        {
            // The won bounty's save holds a unit (the Battery) among its rewards.
            PlayerSession game = EncounterEventTests.StartRunPastTheTutorials();
            string process = Path.Combine(game.dataPath, "Save", "0", "Save", "wantedProcess.json");
            string unit = "{\"lv\":1,\"id\":12002,\"slotRefitTypes\":[],\"args\":[],\"order\":-1,\"modID\":null,\"nameInMod\":null}";
            File.WriteAllText(process, new Regex("\"unitData\":null").Replace(
                File.ReadAllText(process).Replace("\"battleOver\":0", "\"battleOver\":1"), "\"unitData\":" + unit, 1));

            game.Run("wait 2", "click Continue", "wait 3", "show", "click BountyUnitCell(Clone)/buttonExtension", "wait 2", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("BountyPanel/Content/BountyUnitCell(Clone)/Des | Text | Battery", screens[0]);
            Assert.DoesNotContain("SupportContent/ItemCell(Clone)", screens[0]);
            Assert.DoesNotContain("BountyUnitCell", screens[1]);
            Assert.Contains("InventoryPanel/SupportContent/ItemCell(Clone)/ImageButton | Button", screens[1]);
        }
    }
}
